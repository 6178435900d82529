/*
 * Shows the properties a SendDialogController has pending, lets the user exclude some, and sends
 * the rest on a BackgroundWorker while marking each row's outcome. Construction binds the list,
 * subscribes to the controller's response and last-request events, and, for any non-default
 * SendDialogMode, starts sending at once. Per-property responses are marshalled to the UI thread
 * through DoDispatch to update the matching row. The last-request event keeps the error
 * dictionary, notes whether the abort was a transaction timeout and shows the log button. A close
 * attempted during a send is cancelled and the worker asked to stop; the final close resets the
 * send flags, cleans up and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using static SyveTor.Tools.Enums;
using SyveTor.Tools.ObservableCollectionMt;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for SendDialog.xaml
    /// </summary>
    public partial class SendDialog
    {
        /// <summary>
        /// Stores the send-worker.
        /// </summary>
        private BackgroundWorker _sendWorker;

        /// <summary>
        /// Stores if the window is currently closing.
        /// </summary>
        private bool _isWindowClosing;

        /// <summary>
        /// Stores if the last send-operation was aborted because of a timeout.
        /// </summary>
        private bool _timeOutError;

        public SendDialog(SendDialogController controllerClass)
        {
            InitializeComponent();

            // Starts with the checkbox template; Send swaps in the image template for progress
            // states.
            SetTemplateForFirstColumn(false);

            // With a null controller the dialog stays empty and unsubscribed, and Send returns at
            // once because DataContext is not a controller.
            if (controllerClass == null)
                return;

            DataContext = controllerClass;
            xList.ItemsSource = GetPendingPropertyList(controllerClass);
            RegisterTheSendEventHandlers();

            // Any mode other than the enum default sends immediately, with the button disabled so
            // SendButtonClick ignores clicks.
            if (controllerClass.SendDialogMode != default(SendDialogMode))
            {
                SendButton.IsEnabled = false;
                Send();
            }

        }

        /// <summary>
        /// Calling base first raises the Closing event; if a handler cancelled the close, the
        /// cleanup below is skipped and runs only on the close that actually happens.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel)
                return;

            ResetTheSendToNetworkFlags();
            CleanupTheSendPreparations();
            DeregisterTheSendEventHandlers();

            if (SendErrors != null)
                SendErrors.Clear();
        }

        /// <summary>
        /// In case we got a very sophisticated DataSource,
        /// we might need to pass out some events for update
        /// reasons like a little console-window / listbox-log
        /// that shows the user, what exactly has been set
        /// in 'write-all'-mode.
        /// </summary>
        private void RegisterTheSendEventHandlers()
        {
            if (DataContext is SendDialogController)
            {
                (DataContext as SendDialogController).LastSentRequestHasReturned += DataSourceLastSentRequestHasReturned;
                (DataContext as SendDialogController).ResponseFromNetwork += DataSourceReceivedPropertyCallback;
            }
        }

        private void DataSourceReceivedPropertyCallback(object sender, BacEyeResponseFromNetworkEventArgs e)
        {
            var sourceAsBacnetPropertyObject = sender as BACnetPropertyObject;
            if (sourceAsBacnetPropertyObject != null)
            {
                // The response may arrive off the UI thread, so the row update is dispatched; the
                // row is matched by e.PropertyObject, not by sender.
                DoDispatch(() => SetSendSuccessForProperty(e.PropertyObject, e.Succeeded));
            }
        }

        private void DataSourceLastSentRequestHasReturned(object sender, EventArgs e)
        {
            var dataSource = sender as SendDialogController;
            if (dataSource != null)
            {
                // Keeps the controller's own dictionary instance, so the Clear on close also
                // empties the controller's errors.
                SendErrors = dataSource.SendErrors;

                var errorBasic = dataSource.AbortError as SolreZo.BACnet.BACnetBaseLibrary.BACnetError;
                // Only an AbortTsmTimeout abort sets the flag; any other or missing abort error
                // clears it.
                _timeOutError = errorBasic != null && errorBasic.ErrorCode == SolreZo.BACnet.BACnetBaseLibrary.eBACnetErrorCode.AbortTsmTimeout;

                DoDispatch(() => LogButton.Visibility = Visibility.Visible);
            }
        }

        /// <summary>
        /// In case we need to invoke something.
        /// </summary>
        public void DoDispatch(Action action)
        {
            // Dispatcher.Invoke is synchronous, so a worker-thread caller waits until the UI
            // thread has run the action.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(action, DispatcherPriority.Normal);
                return;
            }
            action();
        }

        /// <summary>
        /// Takes the stored send-errors and
        /// creates a log out of these.
        /// </summary>
        private static string CreateErrorLog(IEnumerable<KeyValuePair<BACnetPropertyObject, object>> sendErrors, bool timeOutError)
        {
            var logBuilder = new StringBuilder();

            if (sendErrors != null)
            {
                foreach (var error in sendErrors)
                {
                    // Each entry becomes "Caption: value", a newline, then a separator line.
                    logBuilder.Append(error.Key.Caption).Append(": ").Append(error.Value);
                    logBuilder.Append("\n");

                    logBuilder.AppendLine("-------------------------");
                }
            }

            if (timeOutError)
            {
                // The resource key is built from the enum name, giving
                // "eBACnetErrorCode_AbortTsmTimeout", whose text is formatted into AbortBecauseOf.
                logBuilder.Append(
                    string.Format(StringTables.Resources.AbortBecauseOf, 
                    EnumDescriptions.ResourceManager.GetString("eBACnetErrorCode_" + 
                    SolreZo.BACnet.BACnetBaseLibrary.eBACnetErrorCode.AbortTsmTimeout, EnumDescriptions.Culture)));

                logBuilder.Append("\r\n" + DialogsText.STR_SENDDIALOG_TIMEOUT_APP);
            }

            return logBuilder.ToString();
        }

        private void SetSendSuccessForProperty(BACnetPropertyObject propertyObject, bool succeeded)
        {
            // Linear search by reference that stops at the first matching row; Refresh then
            // redraws the view and reapplies the filter.
            foreach (var item in xList.ItemsSource)
            {
                var prop = item as BACnetPropertyObjectItem;
                if (prop != null && prop.PropertyObject == propertyObject)
                {
                    prop.SendingSucceeded = succeeded;
                    break;
                }
            }

            xList.Items.Refresh();
        }

        private void SetTemplateForFirstColumn(bool sending)
        {
            if (sending)
            {
                firstColumn.CellTemplate = Resources["imageTextTemplate"] as DataTemplate;
                return;
            }
            firstColumn.CellTemplate = Resources["checkBoxTemplate"] as DataTemplate;
        }

        /// <summary>
        /// Infuses the stored control-bound property-object-array into
        /// a list that can be transfered to the listbox as datasource.
        /// </summary>
        List<BACnetPropertyObjectItem> GetPendingPropertyList(SendDialogController controller)
        {
            var result = new List<BACnetPropertyObjectItem>();

            // Each pending property becomes one row with its caption, in dictionary enumeration
            // order.
            foreach (var item in controller.PendingProperties.Keys)
            {
                var caption = controller.PendingProperties[item];
                var insert = new BACnetPropertyObjectItem(item, caption);
                result.Add(insert);
            }
            return result;
        }

        /// <summary>
        /// Deregisters events from the domain object.
        /// </summary>
        private void DeregisterTheSendEventHandlers()
        {
            if (DataContext is SendDialogController)
            {
                (DataContext as SendDialogController).LastSentRequestHasReturned -= DataSourceLastSentRequestHasReturned;
                (DataContext as SendDialogController).ResponseFromNetwork -= DataSourceReceivedPropertyCallback;
            }
        }

        private void CleanupTheSendPreparations()
        {
            var controller = DataContext as SendDialogController;
            if (controller != null)
                controller.CleanupSendPreparations();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        // Resets the send to network-flags for the next operation
        private void ResetTheSendToNetworkFlags()
        {
            var controller = DataContext as SendDialogController;
            if (controller != null)
            {
                // Sets SendToNetwork back to true on every pending property, so exclusions made
                // here do not carry into the next send.
                foreach (var pendingProperty in controller.PendingProperties.Keys)
                {
                    pendingProperty.SendToNetwork = true;
                }
            }
        }

        private void SendButtonClick(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while the button is disabled, for example during an automatic send.
            if (SendButton != null && !SendButton.IsEnabled)
                return;

            Send();
        }

        private void Send()
        {
            var dataSource = DataContext as SendDialogController;
            if (dataSource == null)
                return;

            // Use the wait-cursor and disable the send-button.
            Cursor = Cursors.Wait;
            // A disabled button also keeps a second worker from being started.
            SendButton.IsEnabled = false;

            // Show the images for the progress-states.
            SetTemplateForFirstColumn(true);

            // Filter all items for sending, that are not marked => excluded by the user.
            xList.Items.Filter = this.ShowOnlyPropertiesWhereSendToNetworkIsTrueFilter;

            // Cancellation is enabled so OnWindowClosing can call CancelAsync.
            _sendWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _sendWorker.DoWork += OnSendWorkerDoWork;
            _sendWorker.RunWorkerCompleted += OnSendWorkerCompleted;
            // The controller goes in as the argument; DoWork reads it back from Argument on the
            // worker thread.
            _sendWorker.RunWorkerAsync(dataSource);
        }

        private void OnSendWorkerDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            var parameter = doWorkEventArgs.Argument as SendDialogController;
            if (parameter == null)
                return;

            parameter.SendToNetwork(sender as BackgroundWorker);
        }

        private void OnSendWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            // Runs on the UI thread for a worker started from it, so controls can be touched
            // directly.
            Cursor = null;
            CancelButton.IsEnabled = true;

            var backgroundWorker = sender as BackgroundWorker;
            if (backgroundWorker == null)
                return;

            // Handlers are detached so this worker holds no references to the dialog.
            backgroundWorker.RunWorkerCompleted -= OnSendWorkerCompleted;
            backgroundWorker.DoWork -= OnSendWorkerDoWork;

            var sendDialogController = DataContext as SendDialogController;
            // Closes when the user tried to close during the send, or when the mode asks to close
            // after sending and no errors occurred.
            if (_isWindowClosing 
                || (sendDialogController != null 
                && sendDialogController.SendDialogMode == SendDialogMode.CloseDialogAfterSending && !sendDialogController.ErrorsOccured))
                Close();
        }

        /// <summary>
        /// Shows only properties for send, where the property of the item is marked.
        /// </summary>
        private bool ShowOnlyPropertiesWhereSendToNetworkIsTrueFilter(object listItem)
        {
            var result = false;
            var asProperty = listItem as BACnetPropertyObjectItem;
            if (asProperty != null)
            {
                result = asProperty.SendToNetwork;
            }
            return result;
        }

        private void LogButtonClick(object sender, RoutedEventArgs e)
        {
            var showLogDialog = new DialogShowLog(CreateErrorLog(SendErrors, _timeOutError));
            showLogDialog.ShowDialog();
        }

        /// <summary>
        /// Null until the last-request event has arrived; CreateErrorLog skips a null dictionary.
        /// </summary>
        private DictionaryMt<BACnetPropertyObject, object> SendErrors { get; set; }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // CancelAsync only requests a stop; the close is cancelled and the flag makes
            // OnSendWorkerCompleted call Close again once the worker ends.
            if (_sendWorker != null && _sendWorker.IsBusy)
            {
                _isWindowClosing = true;
                _sendWorker.CancelAsync();
                e.Cancel = true;
            }
        }
    }
}

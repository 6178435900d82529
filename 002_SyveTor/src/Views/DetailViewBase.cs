/*
 * Base class for WPF detail views whose DataContext is a DetailViewController exposing BACnet
 * property objects; it keeps labels and input controls in step with those objects and drives the
 * send and refresh buttons. Derived views supply the buttons and the proprietary tab through the
 * virtual properties; the base getters throw, and a null return makes the logic skip that element.
 * Send and refresh both subscribe to the controller's ErrorReport and RefreshedDataAction before
 * calling RefreshData, and OnControllerDataRefreshed detaches both and re-marks every property.
 * Marking reflects over the DataContext and reads Exists, IsReadOnly and Caption from each
 * property object. It then styles the label and enables or disables the controls bound to that
 * property. UI work goes through DoDipatch, so callers on worker threads are marshalled to the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyveTor.Controls;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Views
{
    public class DetailViewBase : UserControl
    {
        protected const string DETAILDATASOURCE = "DataSource";

        protected DetailViewBase()
        {
            // Marking and the proprietary tab are deferred to Loaded because both search the
            // element tree, which the constructor has not built yet.
            Loaded += DetailViewLoadedEventHandler;
        }

        /// <summary>
        /// Runs the action synchronously on the UI thread, directly when already there and
        /// otherwise through Dispatcher.Invoke. Invoke blocks the caller until the action finishes,
        /// so variables assigned in the lambda are set on return.
        /// </summary>
        protected void DoDipatch(Action action)
        {
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Called when a changed value is dropped; its label goes back to normal weight, while the
        /// Added handler below sets bold to mark a pending edit.
        /// </summary>
        protected void OnDataSourceChangedValuePropertyObjectRemoved(object sender, PropertyChangedEventArgs e)
        {
            SetPropertyLabelFontWeight(e.PropertyName, FontWeights.Normal);
        }

        protected void OnDataSourceChangedValuePropertyObjectAdded(object sender, PropertyChangedEventArgs e)
        {
            SetPropertyLabelFontWeight(e.PropertyName, FontWeights.Bold);
        }

        /// <summary>
        /// Looks up the TextBlockLabel that UIHelper.FindChild matches to the property name and
        /// sets its weight; if nothing matches, nothing happens. Dispatched, so it may be called
        /// from any thread.
        /// </summary>
        protected void SetPropertyLabelFontWeight(string propertyName, FontWeight fontWeight)
        {
            DoDipatch(() =>
            {
                var textBlockLabel = UIHelper.FindChild<TextBlockLabel>(this, propertyName);
                if (textBlockLabel != null)
                {
                    textBlockLabel.FontWeight = fontWeight;
                }
            });
        }

        /// <summary>
        /// Derived views must override this and the two properties below, because the base getters
        /// throw InvalidOperationException. Returning null is allowed and makes the send, refresh
        /// and tab logic skip that element.
        /// </summary>
        protected virtual Button SendButton
        {
            get { throw new InvalidOperationException(); }
        }

        protected virtual Button RefreshButton
        {
            get { throw new InvalidOperationException(); }
        }

        protected virtual TabItem TabItemProperietaryProperties
        {
            get { throw new InvalidOperationException(); }
        }

        #region ListView PopUp Handling

        /// <summary>
        /// Opens the pop-up list of the ViewListControl that raised the event; ListClosing hides it
        /// again.
        /// </summary>
        protected void ListClick(object sender, RoutedEventArgs e)
        {
            ViewListControl.ShowListView(sender);
        }

        protected void ListClosing(object sender, RoutedEventArgs e)
        {
            ViewListControl.HideListView(sender);
        }

        #endregion

        #region DependencyPropertyAccessors

        /// <summary>
        /// Reads a dependency property from any thread; the dispatch is synchronous, so ret already
        /// holds GetValue's result when it is returned.
        /// </summary>
        protected object DoGetValue(DependencyProperty dp)
        {
            object ret = 0;
            DoDipatch(() => ret = GetValue(dp));
            return ret;
        }

        protected void DoSetValue(DependencyProperty dp, object value)
        {
            DoDipatch(() => SetValue(dp, value));
        }

        #endregion

        #region SendButtonHandling

        /// <summary>
        /// The SendButton getter is read first, so a derived view that does not override it throws
        /// here. Only a DetailViewController raising "ChangedValues" counts. The button is enabled
        /// while ChangedValueCount is above zero: 2 pending edits enable it, 0 disables it.
        /// </summary>
        protected virtual void OnDataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (SendButton == null)
            {
                return;
            }

            var controller = sender as DetailViewController;
            if (controller != null && e.PropertyName == "ChangedValues")
            {
                var enableButton = controller.ChangedValueCount > 0;
                DoDipatch(() => SendButton.IsEnabled = enableButton);
            }
        }

        protected void OnSendButtonClick(object sender, RoutedEventArgs e)
        {
            SendButtonAction();
        }

        /// <summary>
        /// Writes all changed data from Gui to Controller single 
        /// objects and issues the "send" action for each of them.
        /// Finally refreshes shown data
        /// </summary>
        private void SendButtonAction()
        {
            // Without a licence nothing can be sent; the user gets a message and nothing is sent.
            if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
            {
                MessageBox.Show(StringTables.Resources.FunctionNotLicensedMessage,StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
                return;
            }

            // Sending needs a DetailViewController as DataContext; with any other DataContext the
            // action does nothing.
            var controller = DataContext as DetailViewController;
            if (controller == null)
            {
                return;
            }

            // The dialog is modal, so the using block disposes the send controller only after it
            // closes. A non-null AbortError ends the action here and skips the refresh.
            using (SendDialogController sendController = new SendDialogController(controller))
            {
                SendDialog sendDialog = new SendDialog(sendController);
                sendDialog.ShowDialog();
                if (sendController.AbortError != null)
                {
                    return;
                }
            }

            // The refresh button stays disabled until OnControllerDataRefreshed enables it again.
            if (RefreshButton != null)
            {
                RefreshButton.IsEnabled = false;
            }
            
            // Handlers are attached before RefreshData so that a completion or error raised during
            // the call is caught; OnControllerDataRefreshed removes both.
            controller.ErrorReport += OnControllerRefreshDataError;
            controller.RefreshedDataAction += OnControllerDataRefreshed;
            controller.RefreshData();
        }
        #endregion

        #region RefreshButtonHandling

        /// <summary>
        /// Errors raised while the controller is still sending are ignored, so only refresh
        /// failures are reported. Of those, only AbortTsmTimeout shows a message; any other error
        /// code is silent.
        /// </summary>
        private void OnControllerRefreshDataError(object sender, BACnetErrorReportEventArgs e)
        {
            var controller = sender as DetailViewController;
            if (controller != null && controller.IsSending)
            {
                return;
            }

            var el = e.BACnetError as BACnetError;
            if (el != null && el.ErrorCode == eBACnetErrorCode.AbortTsmTimeout)
            {
                string header = StringTables.Resources.MessageHeaderRefreshingData;
                // The resource key is built from the enum name: AbortTsmTimeout gives
                // "eBACnetErrorCode_AbortTsmTimeout". It is looked up in the EnumDescriptions
                // culture and inserted into the AbortBecauseOf format.
                string message =
                    string.Format(StringTables.Resources.AbortBecauseOf,
                                  EnumDescriptions.ResourceManager.GetString("eBACnetErrorCode_" + el.ErrorCode,
                                                                             EnumDescriptions.Culture));
                // The message box is owned by the main window and also receives e.Report.
                DetailMessageBox.Show(Application.Current.MainWindow, header, message, e.Report, DetailMessageBox.MessageBoxButton.Ok, DetailMessageBox.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The button disables itself first, so it cannot be pressed again while a refresh is
        /// running.
        /// </summary>
        protected void OnRefreshButtonClick(object sender, RoutedEventArgs e)
        {
            if (RefreshButton != null)
            {
                RefreshButton.IsEnabled = false;
            }

            var controller = DataContext as DetailViewController;
            if (controller == null)
            {
                return;
            }

            // A refresh would replace pending edits, so the user must confirm. OK discards them
            // through FlushChangedValuesLists and disables sending; Cancel re-enables refresh and
            // stops.
            if (controller.ChangedValueCount > 0)
            {
                MessageBoxResult res = MessageBox.Show(DialogsText.DetailViewBacnet_DismissChangesMessageBox,
                                                       DialogsText.DetailViewBACnet_CaptionDismissChangesMessageBox,
                                                       MessageBoxButton.OKCancel);
                if (res == MessageBoxResult.OK)
                {
                    controller.FlushChangedValuesLists();
                    if (SendButton != null)
                    {
                        SendButton.IsEnabled = false;
                    }
                }
                else
                {
                    if (RefreshButton != null)
                    {
                        RefreshButton.IsEnabled = true;
                    }
                    return;
                }
            }

            // Uses the same subscribe-then-refresh order as after sending, and both handlers are
            // removed in OnControllerDataRefreshed.
            controller.ErrorReport += OnControllerRefreshDataError;
            controller.RefreshedDataAction += OnControllerDataRefreshed;
            controller.RefreshData();
        }

        #endregion

        /// <summary>
        /// This may be called off the UI thread, so all work is dispatched. Both handlers are
        /// detached, so later errors from this controller no longer raise the abort message.
        /// </summary>
        private void OnControllerDataRefreshed()
        {
            // Existence and read-only state are read anew, so every label and control is re-marked
            // before refresh is enabled again.
            DoDipatch(() =>
                          {
                              var controller = DataContext as DetailViewController;
                              if (controller != null)
                              {
                                  controller.ErrorReport -= OnControllerRefreshDataError;
                                  controller.RefreshedDataAction -= OnControllerDataRefreshed;
                              }
                              MarkAllNonExistingProperties();
                              if (RefreshButton != null)
                              {
                                  RefreshButton.IsEnabled = true;
                              }
                          });
        }

        #region NonExistingStrikedThroughHandling

        /// <summary>
        /// The label is found through the logical tree by the property object's caption, then
        /// greyed and struck through.
        /// </summary>
        protected void StrikeThroughLabelOfNonExistingProperties(string propertyName)
        {
            var textBlockLabel = UIHelper.FindTextBlockLabelByLogicalTree(this, propertyName);
            if (textBlockLabel != null)
            {
                textBlockLabel.Foreground = Brushes.Gray;
                textBlockLabel.TextDecorations.Add(new TextDecoration { Location = TextDecorationLocation.Strikethrough });
            }
        }

        /// <summary>
        /// Undoes the struck-through look: black foreground, and every text decoration is removed.
        /// </summary>
        protected void ResetLabelOfProperties(string propertyName)
        {
            TextBlockLabel textBlockLabel = UIHelper.FindTextBlockLabelByLogicalTree(this, propertyName);
            if (textBlockLabel != null)
            {
                textBlockLabel.Foreground = Brushes.Black;
                textBlockLabel.TextDecorations.Clear();
            }
        }

        /// <summary>
        /// Disables each TextBoxView whose Text binding uses this property name. Text and tooltip
        /// are cleared only when propertyExists is exactly false; for null, or for an existing
        /// read-only property, the shown value stays.
        /// </summary>
        private void DisableTextBoxViews(string propertyName, bool? propertyExists)
        {
            List<TextBoxView> textBoxViews = UIHelper.FindFrameworkElementByBinding<TextBoxView>(this, propertyName, TextBox.TextProperty);
            if (textBoxViews.Count > 0)
            {
                foreach (TextBoxView textBoxView in textBoxViews)
                {
                    if (propertyExists == false)
                    {
                        textBoxView.Text = string.Empty;
                        textBoxView.ToolTip = string.Empty;
                    }
                    textBoxView.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Re-enables the same controls; text cleared by the disable step is not restored here.
        /// </summary>
        private void EnableTextBoxViews(string propertyName)
        {
            List<TextBoxView> textBoxViews = UIHelper.FindFrameworkElementByBinding<TextBoxView>(this, propertyName, TextBox.TextProperty);
            if (textBoxViews.Count > 0)
            {
                foreach (TextBoxView textBoxView in textBoxViews)
                {
                    textBoxView.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Same rules as DisableTextBoxViews, applied to TextBlockView controls matched through
        /// TextBlock.TextProperty.
        /// </summary>
        private void DisableTextBlockViews(string propertyName, bool? propertyExists)
        {
            List<TextBlockView> textBlockViews = UIHelper.FindFrameworkElementByBinding<TextBlockView>(this, propertyName, TextBlock.TextProperty);
            if (textBlockViews.Count > 0)
            {
                foreach (TextBlockView textBlockView in textBlockViews)
                {
                    if (propertyExists == false)
                    {
                        textBlockView.Text = string.Empty;
                        textBlockView.ToolTip = string.Empty;
                    }
                    textBlockView.IsEnabled = false;
                }
            }
        }

        private void EnableTextBlockViews(string propertyName)
        {
            List<TextBlockView> textBlockViews = UIHelper.FindFrameworkElementByBinding<TextBlockView>(this, propertyName, TextBlock.TextProperty);
            if (textBlockViews.Count > 0)
            {
                foreach (TextBlockView textBlockView in textBlockViews)
                {
                    textBlockView.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Check boxes, list, date-time and EpicsEditControl controls are only enabled or disabled;
        /// their values are never cleared, whatever propertyExists is.
        /// </summary>
        private void DisableCheckBoxes(string propertyName)
        {
            List<CheckBox> checkboxes = UIHelper.FindFrameworkElementByBinding<CheckBox>(this, propertyName, CheckBox.IsCheckedProperty);
            if (checkboxes.Count > 0)
            {
                foreach (CheckBox checkBox in checkboxes)
                {
                    checkBox.IsEnabled = false;
                }
            }
        }

        private void EnableCheckBoxes(string propertyName)
        {
            List<CheckBox> checkboxes = UIHelper.FindFrameworkElementByBinding<CheckBox>(this, propertyName, CheckBox.IsCheckedProperty);
            if (checkboxes.Count > 0)
            {
                foreach (CheckBox checkBox in checkboxes)
                {
                    checkBox.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// These lookups test the list for null rather than Count, so an empty list simply runs an
        /// empty loop.
        /// </summary>
        private void DisableListViewControls(string propertyName)
        {
            List<ViewListControl> listViewControls = UIHelper.FindFrameworkElementByBinding<ViewListControl>(this, propertyName, ViewListControl.CurrentValueProperty);
            if (listViewControls != null)
            {
                foreach (ViewListControl listControl in listViewControls)
                {
                    listControl.IsEnabled = false;
                }
            }
        }

        private void EnableListViewControls(string propertyName)
        {
            List<ViewListControl> listViewControls = UIHelper.FindFrameworkElementByBinding<ViewListControl>(this, propertyName, ViewListControl.CurrentValueProperty);
            if (listViewControls != null)
            {
                foreach (ViewListControl listControl in listViewControls)
                {
                    listControl.IsEnabled = true;
                }
            }
        }

        private void DisableDateTimeControls(string propertyName)
        {
            List<DateTimeControl> dateTimeControls = UIHelper.FindFrameworkElementByBinding<DateTimeControl>(this, propertyName, DateTimeControl.CurrentValueProperty);
            if (dateTimeControls != null)
            {
                foreach (DateTimeControl dateTimeControl in dateTimeControls)
                {
                    dateTimeControl.IsEnabled = false;
                }
            }
        }

        private void EnableDateTimeControls(string propertyName)
        {
            List<DateTimeControl> dateTimeControls = UIHelper.FindFrameworkElementByBinding<DateTimeControl>(this, propertyName, DateTimeControl.CurrentValueProperty);
            if (dateTimeControls != null)
            {
                foreach (DateTimeControl dateTimeControl in dateTimeControls)
                {
                    dateTimeControl.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// EpicsEditControl is locked through IsReadOnly rather than IsEnabled.
        /// </summary>
        private void DisableEpicsEditControls(string propertyName)
        {
            List<EpicsEditControl> epicsEditControls = UIHelper.FindFrameworkElementByBinding<EpicsEditControl>(this, propertyName, EpicsEditControl.TextProperty);
            if (epicsEditControls != null)
            {
                foreach (EpicsEditControl epicsEditControl in epicsEditControls)
                {
                    epicsEditControl.IsReadOnly = true;
                }
            }
        }

        private void EnableEpicsEditControls(string propertyName)
        {
            List<EpicsEditControl> epicsEditControls = UIHelper.FindFrameworkElementByBinding<EpicsEditControl>(this, propertyName, EpicsEditControl.TextProperty);
            if (epicsEditControls != null)
            {
                foreach (EpicsEditControl epicsEditControl in epicsEditControls)
                {
                    epicsEditControl.IsReadOnly = false;
                }
            }
        }

        /// <summary>
        /// Matched by the Value binding, but a missing property still clears Text and ToolTip.
        /// </summary>
        private void DisableTextBoxViewDoubleControls(string propertyName, bool? propertyExists)
        {
            List<TextBoxViewDouble> textBoxViewDoubleControls = UIHelper.FindFrameworkElementByBinding<TextBoxViewDouble>(this, propertyName, TextBoxViewDouble.ValueProperty);
            if (textBoxViewDoubleControls != null)
            {
                foreach (TextBoxViewDouble textBoxViewDouble in textBoxViewDoubleControls)
                {
                    if (propertyExists == false)
                    {
                        textBoxViewDouble.Text = string.Empty;
                        textBoxViewDouble.ToolTip = string.Empty;
                    }
                    textBoxViewDouble.IsEnabled = false;
                }
            }
        }

        private void EnableTextBoxViewDoubleControls(string propertyName)
        {
            List<TextBoxViewDouble> textBoxViewDoubleControls = UIHelper.FindFrameworkElementByBinding<TextBoxViewDouble>(this, propertyName, TextBoxViewDouble.ValueProperty);
            if (textBoxViewDoubleControls != null)
            {
                foreach (TextBoxViewDouble textBoxViewDouble in textBoxViewDoubleControls)
                {
                    textBoxViewDouble.IsEnabled = true;
                }
            }
        }
        #endregion

        #region MarkMissingPropertiesHandling

        /// <summary>
        /// DataContext is read on the UI thread. Only public instance properties are returned, and
        /// with no DataContext the array is empty, so marking does nothing.
        /// </summary>
        private PropertyInfo[] GetAllProperties()
        {
            var allProperties = new PropertyInfo[0];
            DoDipatch(() =>
                          {
                              if (DataContext != null)
                              {
                                  allProperties = DataContext.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                              }
                          });

            return allProperties;
        }

        /// <summary>
        /// Runs on load and after each refresh. For each BACnet property object it styles the label
        /// by Exists and enables or disables the bound controls by Exists and IsReadOnly.
        /// </summary>
        public void MarkAllNonExistingProperties()
        {
            var dataContextPropertyInfos = GetAllProperties();
            // The filter compares the direct base type, so only types deriving immediately from
            // BACnetPropertyObject are handled. BACnetPropertyObject itself and deeper subclasses
            // are skipped.
            foreach (var propertyInfo in dataContextPropertyInfos.Where(p => p.PropertyType.BaseType == typeof(BACnetPropertyObject)))
            {
                // Properties whose object is null are skipped, and their controls keep their
                // current state.
                var propertyInfoValue = propertyInfo.GetValue(DataContext, null);
                if (propertyInfoValue == null)
                {
                    continue;
                }
                var propertyCaption = GetCaptionOfTheProperty(propertyInfoValue);
                var exists = GetValueOfTheExistsProperty(propertyInfoValue);
                var isReadOnly = GetValueOfTheIsReadOnlyProperty(propertyInfoValue);

                //set the Style for the FrameworkElements depending the DataContext objects "exists" value
                if (exists == false)
                {
                    StrikeThroughLabelOfNonExistingProperties(propertyCaption);
                }
                else
                {
                    // Exists true or null both reset the label; only an explicit false strikes it
                    // through.
                    ResetLabelOfProperties(propertyCaption);
                }

                //mark all UIElements which focus the Property or the existing Property Object
                if (exists == false || isReadOnly == true)
                {
                    // Bindings use the property name without its first eight characters, so a
                    // twelve-character name keeps its last four, and the name needs at least eight
                    // characters. Passing exists lets text be cleared only when the property is
                    // missing.
                    var currentPropertyName = propertyInfo.Name.Remove(0, 8);

                    DisableTextBoxViews(currentPropertyName, exists);
                    DisableTextBlockViews(currentPropertyName, exists);
                    DisableTextBoxViewDoubleControls(currentPropertyName, exists);
                    DisableCheckBoxes(currentPropertyName);
                    DisableListViewControls(currentPropertyName);
                    DisableDateTimeControls(currentPropertyName);
                    DisableEpicsEditControls(currentPropertyName);
                }
                else
                {
                    // Controls are enabled only when Exists is not false and IsReadOnly is not
                    // true, so null values leave them editable.
                    var currentPropertyName = propertyInfo.Name.Remove(0, 8);

                    EnableTextBoxViews(currentPropertyName);
                    EnableTextBlockViews(currentPropertyName);
                    EnableTextBoxViewDoubleControls(currentPropertyName);
                    EnableCheckBoxes(currentPropertyName);
                    EnableListViewControls(currentPropertyName);
                    EnableDateTimeControls(currentPropertyName);
                    EnableEpicsEditControls(currentPropertyName);
                }
            }
        }

        /// <summary>
        /// Reads a property named Exists by reflection and returns null when the type has none or
        /// its value is null. A non-boolean value would throw InvalidCastException at the cast.
        /// </summary>
        private static bool? GetValueOfTheExistsProperty(object propertyInfoValue)
        {
            bool? ret;
            ret = null;
            var propertyOfTheValue = propertyInfoValue.GetType().GetProperty("Exists");
            if (propertyOfTheValue != null)
            {
                var resExists = propertyOfTheValue.GetValue(propertyInfoValue, null);

                if (resExists != null)
                {
                    ret = (bool?)resExists;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same lookup and null rules as GetValueOfTheExistsProperty, for IsReadOnly.
        /// </summary>
        private static bool? GetValueOfTheIsReadOnlyProperty(object propertyInfoValue)
        {
            bool? ret;

            ret = null;
            var propertyOfTheValue = propertyInfoValue.GetType().GetProperty("IsReadOnly");
            if (propertyOfTheValue != null)
            {
                var resExists = propertyOfTheValue.GetValue(propertyInfoValue, null);

                if (resExists != null)
                {
                    ret = (bool?)resExists;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns Caption's ToString, or an empty string when there is none; the caption is the
        /// key used to find the label.
        /// </summary>
        private static string GetCaptionOfTheProperty(object propertyInfoValue)
        {
            var ret = string.Empty;

            var propertyOfTheValue = propertyInfoValue.GetType().GetProperty("Caption");
            if (propertyOfTheValue != null)
            {
                var resExists = propertyOfTheValue.GetValue(propertyInfoValue, null);
                if (resExists != null)
                {
                    ret = resExists.ToString();
                }
            }

            return ret;
        }

        #endregion

        #region LoadHandling

        /// <summary>
        /// WPF can raise Loaded again when the view is re-added to the tree, and each run puts a
        /// fresh ProprietaryPropertiesControl in the tab. The tab getter is read only when the
        /// DataContext is a DetailViewController.
        /// </summary>
        protected void DetailViewLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            MarkAllNonExistingProperties();
            var controller = DataContext as DetailViewController;
            if (controller != null && TabItemProperietaryProperties != null)
            {
                TabItemProperietaryProperties.Visibility = Visibility.Visible;
                TabItemProperietaryProperties.Content = new ProprietaryPropertiesControl(controller);
            }

            // A DeviceViewControllerBACnet DataContext also reloads its data here, with no refresh
            // handlers attached for this call.
            var bacnetController = DataContext as DeviceViewControllerBACnet;
            if (bacnetController != null)
            {
                bacnetController.RefreshData();
            }
        }

        #endregion



        /// <summary>
        /// Command behind the Ctrl+S shortcut: Execute runs the send action, and CanExecute follows
        /// the send button's enabled state.
        /// </summary>
        private sealed class SendKeyCommand : ICommand
        {
            private readonly Action _delegateAction;
            private readonly Func<bool> _isSendButtonEnabled;

            public SendKeyCommand(Action delegateAction, Func<bool> isSendButtonEnabled)
            {
                _delegateAction = delegateAction;
                _isSendButtonEnabled = isSendButtonEnabled;
            }

            public void Execute(object parameter)
            {
                _delegateAction.Invoke();
            }

            public bool CanExecute(object parameter)
            {
                return _isSendButtonEnabled.Invoke();
            }

            public event EventHandler CanExecuteChanged;
        }

        /// <summary>
        /// False when the view has no send button, so the shortcut cannot run then.
        /// </summary>
        private bool IsSendButtonEnabled()
        {
            return SendButton != null && SendButton.IsEnabled;
        }

        /// <summary>
        /// Binds Ctrl+S on this view to the same send path as the button, including the licence
        /// check.
        /// </summary>
        private void AddKeyBinding()
        {
            KeyBinding saveValuesKeyBinding = new KeyBinding
            {
                Command = new SendKeyCommand(SendButtonAction, IsSendButtonEnabled),
                Key = Key.S,
                Modifiers = ModifierKeys.Control
            };
            InputBindings.Add(saveValuesKeyBinding);
        }
    }
}

/*
 * A window that lists notification class objects in a data grid and lets the user add or remove
 * one recipient destination on the checked entries. The destination is either the built-in one or
 * an edited one, chosen by radio button. Choosing or editing the destination calls ResetSelection,
 * which cancels any running load and starts a new load on a BackgroundWorker. Adding and removing
 * run as worker jobs on the two buttons, and their completion handlers re-enable the controls.
 * Closing is held off while a job runs, and is deferred while a load is being cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using SyveTor.Controls;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Tools;

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views
{
    public partial class ListViewNotificationClassRescipient : ListViewBase, IWindow
    {
        #region private fields

        /// <summary>
        /// The current loading worker, replaced on each reload and set to null once its completion
        /// has been handled; completions from any other worker are ignored.
        /// </summary>
        private BackgroundWorker _bwLoading;
        /// <summary>
        /// Set while OnIsSelectedChecked resets a checkbox itself, so the event raised by that
        /// reset is not handled as a user click.
        /// </summary>
        private bool _checkIsRejected;

        #endregion

        #region public constructor

        /// <summary>
        /// constructs control with DataSource
        /// </summary>
        /// <param name="dataSource">controller</param>
        public ListViewNotificationClassRescipient(ListViewControllerNotificationClassRecipient dataSource)
        {
            InitializeComponent();
            Title = "BACeye - " + StringTables.Resources.ListViewNotificationClassRecipient;
            dataSource.Window = this;
            // DataSource is assigned before RbBacEye is checked, because
            // RadioButtonDestination_Checked returns early while DataSource is null.
            DataSource = dataSource;
            InitializeDataGrid();
            RbBacEye.IsChecked = true;
            // A null worker here means checking RbBacEye started no load, so the destination
            // handler is called directly to start the first load.
            if (_bwLoading == null)
            {
                RadioButtonDestination_Checked(null, null);
            }
            XDataGridNotificationClassObjects.Sorted += OnDataGridSorted;
        }

        /// <summary>
        /// Property-changed callback for DataSourceProperty; it keeps DataContext equal to the new
        /// controller, including null after the window closes.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var window = o as ListViewNotificationClassRescipient;
            if (window != null)
            {
                window.SetDataSource();
            }
        }

        /// <summary>
        /// DataContext
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(ListViewControllerNotificationClassRecipient),
                                        typeof(ListViewNotificationClassRescipient), new PropertyMetadata(null, OnDataSourceChanged));

        public ListViewControllerNotificationClassRecipient DataSource
        {
            get { return (ListViewControllerNotificationClassRecipient)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        #endregion public constructor

        #region private methods

        /// <summary>
        /// Makes the controller the binding source for the XAML bindings.
        /// </summary>
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }
        #endregion

        #region protected members and methods

        /// <summary>
        /// These overrides give the shared list-view base class this window's grid, controller,
        /// filter panel and search box.
        /// </summary>
        protected override DataGrid DataGrid
        {
            get { return XDataGridNotificationClassObjects; }
        }

        protected override ListViewController ListViewController
        {
            get { return DataSource; }
        }

        protected override Grid FilterGrid
        {
            get { return xFilterGrid; }
        }

        protected override TextBox SearchTextBox
        {
            get { return xSearchText; }
        }

        #endregion protected members and methods

        #region event handler

        #region Loading window

        /// <summary>
        /// Starts a fresh load and is also called from ResetSelection, so it can run many times;
        /// each call builds a new worker, and a replaced worker's completion is ignored.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _bwLoading = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = false };
            _bwLoading.DoWork += OnBwDoLoading;
            _bwLoading.RunWorkerCompleted += OnBwRunWorkerLoadingCompleted;
            _bwLoading.WorkerReportsProgress = true;
            _bwLoading.WorkerSupportsCancellation = true;
            XProgessDevices.Visibility = Visibility.Visible;
            XProgressObjects.Visibility = Visibility.Visible;
            // DataSource is read here and passed as the argument, so OnBwDoLoading works on the
            // argument and does not read the window property.
            _bwLoading.RunWorkerAsync(DataSource);
        }

        /// <summary>
        /// Runs the load through the controller and passes the worker on, so the load can check
        /// CancellationPending; the result is marked cancelled only if cancellation was requested
        /// by the time the load returns.
        /// </summary>
        void OnBwDoLoading(object sender, DoWorkEventArgs e)
        {
            var dataSource = e.Argument as ListViewControllerNotificationClassRecipient;
            if (dataSource == null)
            {
                return;
            }
            var bw = sender as BackgroundWorker;
            dataSource.LoadNotificationClassObjects(bw);               
            if (bw != null && bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            Thread.Sleep(150);
        }

        /// <summary>
        /// Detaches its handlers first, so a replaced worker leaves no subscriptions behind even
        /// when its result is ignored.
        /// </summary>
        private void OnBwRunWorkerLoadingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            if (bw != null)
            {
                bw.DoWork -= OnBwDoLoading;
                bw.RunWorkerCompleted -= OnBwRunWorkerLoadingCompleted;
            }
            // A completion that arrives after the worker has been released or replaced is ignored.
            if (_bwLoading == null || bw != _bwLoading)
            {
                return;
            }
            _bwLoading = null;
            // A cancelled current load comes from OnClosing, which cancelled the load and held the
            // close, so the close is finished here. Cancels from ResetSelection never reach this
            // line, because _bwLoading already points at the new worker.
            if (e.Cancelled)
            {
                Cursor = null;
                Close();
                return;
            }
            // The progress bars stay visible from OnLoaded until the current load finishes.
            XProgessDevices.Visibility = Visibility.Hidden;
            XProgressObjects.Visibility = Visibility.Hidden;
        }
        #endregion

        #region Buttons

        /// <summary>
        /// Gets the destination now and stores it as the button's worker argument, then attaches
        /// the work and completion handlers; OnBwRunWorkerAddingCompleted detaches them, so they
        /// stay attached for one run only.
        /// </summary>
        private void OnAddToRecipientsClicked(object sender, RoutedEventArgs e)
        {
            var bacnetDestination = DataSource.GetBacEyeDestination();
            DataSource.ClearSendSuccess();
            DataSource.ClearSendErrors();
            XBtnClose.Visibility = Visibility.Hidden;
            XBtnStop.Visibility = Visibility.Visible;
            // The other button stays disabled until the completion handler recomputes both buttons
            // from the controller.
            XBtnRemoveFromRecipients.IsEnabled = false;
            XBtnAddToRecipients.BgWorkerArgument = bacnetDestination;
            XBtnAddToRecipients.DoWork += OnBwDoAdding;
            XBtnAddToRecipients.RunWorkerCompleted += OnBwRunWorkerAddingCompleted;
        }

        /// <summary>
        /// Passes the destination stored at click time, read from e.Argument, to the controller
        /// together with the worker, so AddToRecipients can check CancellationPending.
        /// </summary>
        private void OnBwDoAdding(object sender, DoWorkEventArgs e)
        {    
            var dataSource = DataSource;
            if (dataSource == null)
            {
                return;
            }
            var bw = sender as BackgroundWorker;
            dataSource.AddToRecipients(e.Argument as BACnetDestination, bw);               
            if (bw != null && bw.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Restores the Close button and the cursor, and re-enables Stop, which OnStopClicked
        /// disabled, when the job was cancelled.
        /// </summary>
        private void OnBwRunWorkerAddingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            XBtnClose.Visibility = Visibility.Visible;
            if (e.Cancelled)
            {
                XBtnStop.IsEnabled = true;
                Cursor = null;
            }
            XBtnStop.Visibility = Visibility.Hidden;                      
            XBtnAddToRecipients.DoWork -= OnBwDoAdding;
            XBtnAddToRecipients.RunWorkerCompleted -= OnBwRunWorkerAddingCompleted;
            // Recomputes both buttons from the controller, which also undoes the IsEnabled = false
            // set on the other button at click time.
            EnableAddRemoveRecipients();
        }

        /// <summary>
        /// Works like OnAddToRecipientsClicked, except that no destination is passed; the
        /// controller removes the recipient from its own state.
        /// </summary>
        private void OnRemoveFromRecipientsClicked(object sender, RoutedEventArgs e)
        {
            DataSource.ClearSendSuccess();
            DataSource.ClearSendErrors();
            XBtnClose.Visibility = Visibility.Hidden;
            XBtnStop.Visibility = Visibility.Visible;
            XBtnAddToRecipients.IsEnabled = false;
            XBtnRemoveFromRecipients.DoWork += OnBwDoRemoving;
            XBtnRemoveFromRecipients.RunWorkerCompleted += OnBwRunWorkerRemovingCompleted;
        }

        private void OnBwDoRemoving(object sender, DoWorkEventArgs e)
        {
            var dataSource = DataSource;
            if (dataSource == null)
            {
                return;
            }
            var bw = sender as BackgroundWorker;
            dataSource.RemoveFromRecipients(bw);
            if (bw != null && bw.CancellationPending)
            {
                e.Cancel = true;
            }
        }

       /// <summary>
       /// Same cleanup as the adding completion, for the remove button's handlers.
       /// </summary>
       private void OnBwRunWorkerRemovingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            XBtnClose.Visibility = Visibility.Visible;
            if (e.Cancelled)
            {
                XBtnStop.IsEnabled = true;
                Cursor = null;
            }
            XBtnStop.Visibility = Visibility.Hidden;
            XBtnRemoveFromRecipients.DoWork -= OnBwDoRemoving;
            XBtnRemoveFromRecipients.RunWorkerCompleted -= OnBwRunWorkerRemovingCompleted;
            EnableAddRemoveRecipients();
       }

        #endregion Buttons

        protected override void OnClosing(CancelEventArgs e)
        {
            // While an add or remove is running, closing is cancelled and the base class is not
            // called.
            if (XBtnAddToRecipients.IsBusy || XBtnRemoveFromRecipients.IsBusy)
            {
                e.Cancel = true;
                return;
            }
            var dataSource = DataSource;            
            // If the controller reports that it cancelled the running load, closing waits with a
            // busy cursor; OnBwRunWorkerLoadingCompleted then calls Close again after setting
            // _bwLoading to null.
            if (dataSource != null && dataSource.CancelLoading(_bwLoading))
            {
                Cursor = Cursors.Wait;
                e.Cancel = true;
                return;
            }
            base.OnClosing(e);            
        }

        /// <summary>
        /// Detaches the sort handler, releases the loaded objects and breaks the link between
        /// window and controller in both directions.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            XDataGridNotificationClassObjects.Sorted -= OnDataGridSorted;
            var dataSource = DataSource;
            if (dataSource != null)
            {
                dataSource.UnloadNotificationClassObjects();
                dataSource.ClearSendErrors();
                dataSource.Window = null;
                // Setting the property to null also clears DataContext through
                // OnDataSourceChanged.
                DataSource = null;
            }
            base.OnClosed(e);
        }


		private void OnSwitchFilterButtonClicked(object sender, RoutedEventArgs e)
		{
			// Toggles the filter panel: a collapsed panel is shown, and any other state hides it.
			// The rows are then recoloured with no sorted column.
			ShowDataGridFilter(FilterGrid.Visibility == Visibility.Collapsed);
            SetDataGridRowColors(null);
		}

        protected override void ShowDataGridFilter(bool useFilter)
		{
			base.ShowDataGridFilter(useFilter);
			XSwitchFilterButtonOn.Visibility = useFilter ? Visibility.Visible : Visibility.Collapsed;
            XSwitchFilterButtonOff.Visibility = useFilter ? Visibility.Collapsed : Visibility.Visible;
		}

		private void OnDataGridDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}

		private void OnDataGridMenuOpening(object sender, ContextMenuEventArgs e)
		{}

        /// <summary>
        /// After the base search filter runs, the first column that has a sort direction is found
        /// again, so the colouring keeps following the current sort; it is null when no column is
        /// sorted.
        /// </summary>
        protected override void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            base.OnSearchTextChanged(sender, e);
            var sortedColumn = XDataGridNotificationClassObjects.Columns.FirstOrDefault(col => col.SortDirection != null);
            SetDataGridRowColors(sortedColumn);
        }

        protected override void OnFilterChanged(object sender, RoutedEventArgs e)
        {
            base.OnFilterChanged(sender, e);
            var sortedColumn = XDataGridNotificationClassObjects.Columns.FirstOrDefault(col => col.SortDirection != null);
            SetDataGridRowColors(sortedColumn);
        }

		private void OnDataGridSorted(object sender, DataGridSortedEventArgs dataGridSortedEventArgs)
		{
			SetDataGridRowColors(dataGridSortedEventArgs.Column);
		}

        /// <summary>
        /// Maps each realised row's position on screen to its entry and hands this map to the
        /// controller for background colouring, with the sorted column's DisplayIndex or -1 when
        /// the grid is unsorted.
        /// </summary>
        private void SetDataGridRowColors(DataGridColumn sortedColumn)
        {
			var controller = DataSource;
			var items = XDataGridNotificationClassObjects.ItemsSource;
			if (controller == null || items == null)
            {
                return;
            }
            var indexedItems = new Dictionary<int, ListViewControllerNotificationClassRecipient.NotificationClassListEntry>();
            foreach (ListViewControllerNotificationClassRecipient.NotificationClassListEntry item in XDataGridNotificationClassObjects.ItemsSource)
            {
                // Scrolling each item into view makes the grid create its row, so that the cell
                // content of the last column and the row holding it can be found.
                XDataGridNotificationClassObjects.ScrollIntoView(item, XDataGridNotificationClassObjects.Columns.Last());
                var visualElement = XDataGridNotificationClassObjects.Columns.Last().GetCellContent(item);
                if (visualElement == null)
                {
                    continue;
                }
                // Items without cell content or a containing row have no visible position and are
                // left out of the map.
                var dataGridRow = DataGridRow.GetRowContainingElement(visualElement.Parent as FrameworkElement);
                if (dataGridRow == null)
                {
                    continue;
                }
                // GetIndex gives the displayed position, not the position in ItemsSource. For
                // example, after a descending sort, the entry shown third is stored under key 2.
                var index = dataGridRow.GetIndex();
                indexedItems[index] = item;
            }
			if (sortedColumn != null)
			{
				controller.SetIndexedItemsBackgroundColor(indexedItems, sortedColumn.DisplayIndex);
            } 
			else
			{
				controller.SetIndexedItemsBackgroundColor(indexedItems, -1);
			}
            ListViewControllerNotificationClassRecipient.NotificationClassListEntry firstItem;
            // The loop leaves the grid scrolled to the end, so it is scrolled back to the entry at
            // position 0 if one was mapped.
            if (indexedItems.TryGetValue(0, out firstItem))
            {
                XDataGridNotificationClassObjects.ScrollIntoView(firstItem, XDataGridNotificationClassObjects.Columns.First());
            }
            indexedItems.Clear();
        }

        /// <summary>
        /// Handles a row checkbox; it applies the new checked state to the clicked entry and to
        /// every entry currently selected in the grid.
        /// </summary>
        private void OnIsSelectedChecked(object sender, RoutedEventArgs e)
        {
            if (_checkIsRejected)
            {
                return;
            }
            var isSelectedCheck = sender as CheckBox;
            // Without a licence the check is undone, with _checkIsRejected set, and a licensing
            // message is shown.
            if (isSelectedCheck != null && Licensing.CurrentLicenseType == Licensing.LicenseType.None)
            {
                _checkIsRejected = true;
                isSelectedCheck.IsChecked = false;
                MessageBox.Show(StringTables.Resources.FunctionNotLicensedMessage, StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
                _checkIsRejected = false;
                return;
            }
            var sourceControl = e.OriginalSource as FrameworkElement;
            ListViewControllerNotificationClassRecipient.NotificationClassListEntry item;
            // Returns when the checkbox is indeterminate, when no list entry is behind the clicked
            // element, or when the entry already has this state, so repeated events change
            // nothing.
            if (isSelectedCheck == null || isSelectedCheck.IsChecked == null || sourceControl == null ||
                (item = sourceControl.DataContext as ListViewControllerNotificationClassRecipient.NotificationClassListEntry) == null ||
                    item.IsSelected == isSelectedCheck.IsChecked.Value)
                return;
            item.IsSelected = isSelectedCheck.IsChecked.Value;
            // Extends the change to the whole multi-selection, so ticking one box ticks every
            // selected row.
            foreach (var selectedItem in XDataGridNotificationClassObjects.SelectedItems.OfType<ListViewControllerNotificationClassRecipient.NotificationClassListEntry>())
            {
                selectedItem.IsSelected = isSelectedCheck.IsChecked.Value;
            }
            EnableAddRemoveRecipients();
        }

        /// <summary>
        /// Enables each button according to the controller's CanAddToRecipients and
        /// CanRemoveFromRecipients; it does nothing once DataSource is null.
        /// </summary>
        private void EnableAddRemoveRecipients()
        {
            var controller = DataSource;
            if (controller != null)
            {
                XBtnRemoveFromRecipients.IsEnabled = controller.CanRemoveFromRecipients;
                XBtnAddToRecipients.IsEnabled = controller.CanAddToRecipients;
            }
        }
 
        private void OnSelectAllChecked(object sender, RoutedEventArgs e)
        {
            var isSelectedCheck = sender as CheckBox;
			if (isSelectedCheck != null)
            {
                if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
                {
                    // The header checkbox is two-state, so IsChecked always has a value here.
                    // Unchecking is still allowed without a licence, so the reset above does not
                    // show the message twice.
                    if (isSelectedCheck.IsChecked.Value)
                    {
                        MessageBox.Show(StringTables.Resources.FunctionNotLicensedMessage, StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
                        isSelectedCheck.IsChecked = false;
                    }
                    return;
                }
                // An indeterminate header state counts as unchecked.
                DataSource.SetSelectionOfAllVisibleListEntries(isSelectedCheck.IsChecked.HasValue && isSelectedCheck.IsChecked.Value);
                EnableAddRemoveRecipients();
            }
        }

        /// <summary>
        /// Requests cancellation of whichever job is running and disables Stop until that job's
        /// completion handler re-enables it.
        /// </summary>
        private void OnStopClicked(object sender, RoutedEventArgs e)
        {
            if (XBtnAddToRecipients.IsBusy)
            {
                XBtnAddToRecipients.CancelAsync();
                XBtnStop.IsEnabled = false;
                Cursor = Cursors.Wait;
            }
            if (XBtnRemoveFromRecipients.IsBusy)
            {
                XBtnRemoveFromRecipients.CancelAsync();
                XBtnStop.IsEnabled = false;
                Cursor = Cursors.Wait;
            }
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens a modal dialog that shows the controller's error log.
        /// </summary>
        private void OnShowLogClicked(object sender, RoutedEventArgs routedEventArgs)
        {
            var dialogShowLog = new DialogShowLog(DataSource.ErrorLog);
            dialogShowLog.ShowDialog();
        }
        #endregion
        #region IWindow

        /// <summary>
        /// These explicit IWindow members forward to the window's own Show, Activate and Close, so
        /// the controller can drive the window through its Window property.
        /// </summary>
        void IWindow.Show()
        {
            Show();
        }

        bool IWindow.Activate()
        {
            return Activate();
        }

        void IWindow.Close()
        {
            Close();
        }

        #endregion
        /// <summary>
        /// Opens a modal editor on the same controller; only on OK are the text boxes refreshed
        /// from the controller's values and the list reloaded.
        /// </summary>
        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            var ctrl = new DetailViewControllerEditBacNetRecipient(DataSource);
            var dlg = new EditBacNetRecipient(ctrl, true);
            dlg.ShowDialog();
            if (dlg.DialogResult != null && dlg.DialogResult.Value)
            {
                TxtAddress.Text = DataSource.Address;
                // The numbers are formatted with the invariant culture, so they display the same
                // in every locale.
                TxtInstNo.Text = DataSource.InstanceNo.ToString(CultureInfo.InvariantCulture);
                TxtNetNo.Text = DataSource.NetNo.ToString(CultureInfo.InvariantCulture);
                TxtRecType.Text = DataSource.RecType.Value;
                ResetSelection(sender, e);
            }
        }
        /// <summary>
        /// Handles the destination radio buttons; it does nothing while DataSource is null, for
        /// example after the window has closed.
        /// </summary>
        private void RadioButtonDestination_Checked(object sender, RoutedEventArgs e)
        {
            if (DataSource == null)
            {
                return;
            }
            var isBacEye = RbBacEye.IsChecked.HasValue && RbBacEye.IsChecked.Value;
            // OutBorder is shown only for the non-default destination.
            OutBorder.Visibility = isBacEye ? Visibility.Hidden : Visibility.Visible;
            // Tells the controller which destination to use before ResetSelection reloads the
            // list.
            DataSource.UseBacEyeData = isBacEye;
            ResetSelection(sender, e);
        }

        private void ResetSelection(object sender, RoutedEventArgs e)
        {
            // Each call cancels any running loader and starts a fresh loading worker, so changing the
            // destination or editing the recipient reloads the list. The constructor reaches this
            // path too, through the Checked event raised by setting RbBacEye or through the
            // direct call after it when no load was started.
            if (_bwLoading != null)
            {
                _bwLoading.CancelAsync();
            }
            // The send results, send errors and entry selection all belong to the previous
            // destination, so they are cleared before the new load starts.
            DataSource.ClearSendSuccess();
            DataSource.ClearSendErrors();
            DataSource.ClearSelection();
            OnLoaded(sender, e);
        }
    }
}

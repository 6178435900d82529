/*
 * Window that lists devices in a DataGrid and writes the ones selected for export to an EDE file
 * on a BackgroundWorker. The constructor loads the controller's data and binds it. StartImport
 * checks the license, asks for a target file and reads the delimiter and encoding from the radio
 * buttons. It then starts the worker, which calls WriteEdeFileToDisk while a wait indicator is
 * marshalled to the UI thread. On completion the buttons are restored and an error is shown, or
 * else the selection is cleared unless the write set _noReset. The worker is then discarded, so
 * each export builds a new one. Cancel sets the controller's flag and cancels the worker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.StringTables;
using SyveTor.Tools;
using System.ComponentModel;
using System.Windows.Threading;
using SyveTor.Controls;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for EDEExport.xaml
    /// </summary>
    public partial class EDEExport : IWindow
    {
        /// <summary>
        /// Static, so shared by every EDEExport instance; StartImport empties it at the start of
        /// each export.
        /// </summary>
        private static readonly Dictionary<int, int> MapStateTextReferenceToContId = new Dictionary<int, int>();
        private static readonly Dictionary<int, string> StateTexte = new Dictionary<int, string>();
        /// <summary>
        /// Cleared before each export and passed by ref to WriteEdeFileToDisk; if it is true after
        /// a successful run, the device selection is kept.
        /// </summary>
        private bool _noReset;
        /// <summary>
        /// Created lazily by InitBackGroundWorker and set back to null in BwRunWorkerCompleted, so
        /// it is null whenever no export is running.
        /// </summary>
        private BackgroundWorker _bw;
        #region properties

        #region DataSource

        /// <summary>
        /// property to access the controller. This is an dependency propterty
        /// </summary>
        public EDEExportController DataSource
        {
            get { return (EDEExportController)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        /// <summary>
        /// changes data source
        /// </summary>
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        /// <summary>
        /// static method delegate when data source is changed. Call property changed method
        /// </summary>
        /// <param name="o">EDEExport</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            EDEExport win = o as EDEExport;
            if (win != null)
                win.SetDataSource();
        }
        /// <summary>
        /// Dependency property of datasor, holding the controller of the export interface
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(EDEExportController), typeof(EDEExport), new PropertyMetadata(null, OnDataSourceChanged));
        #endregion
        protected override System.Windows.Controls.DataGrid DataGrid
        {
            get { return DevicesGrid; }
        }
        /// <summary>
        /// Returns DataSource, so it stays null until the constructor assigns the controller.
        /// </summary>
        protected override ListViewController ListViewController
        {
            get { return DataSource; }
        }
        #endregion

        #region filter and search bar

        protected override void OnFilterChanged(object sender, RoutedEventArgs e)
        {
            base.OnFilterChanged(sender, e);
        }

        /// <summary>
        /// Clicked switch filter off or on button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSwitchFilterButtonClicked(object sender, RoutedEventArgs e)
        {
            // A collapsed filter grid means the filter is hidden, so a click shows it, and a click
            // on a visible filter hides it.
            ShowDataGridFilter(FilterGrid.Visibility == Visibility.Collapsed);
        }
        /// <summary>
        /// Show the the filter and change filter switch buttons visability
        /// </summary>
        /// <param name="useFilter">true: show filter; false: hide filter</param>
        protected override void ShowDataGridFilter(bool useFilter)
        {
            base.ShowDataGridFilter(useFilter);
            // The on and off buttons are shown one at a time: "on" while the filter is visible,
            // "off" while it is hidden.
            xSwitchFilterButtonOn.Visibility = (useFilter) ? (Visibility.Visible) : (Visibility.Collapsed);
            xSwitchFilterButtonOff.Visibility = (useFilter) ? (Visibility.Collapsed) : (Visibility.Visible);
        }
        /// <summary>
        /// Grid with filter controls for the nested data grid
        /// </summary>
        protected override Grid FilterGrid { get { return xFilterGrid; } }
        /// <summary>
        /// textbox that will be searched in nested data grid
        /// </summary>
        protected override TextBox SearchTextBox { get { return xSearchText; } }

        #endregion

        /// <summary>
        /// Set from the save dialog on the UI thread and read by BwDoWork on the worker thread.
        /// </summary>
        private string _fileName = string.Empty;

        public EDEExport(EDEExportController dataSource)
        {
            InitializeComponent();
            // Data is loaded before the controller becomes DataSource, so the grid is bound to
            // filled data.
            dataSource.LoadData();
            dataSource.Window = this;        
            DataSource = dataSource;
            // Runs after DataSource is set, because ListViewController returns DataSource.
            InitializeDataGrid();
            Closing += EDEExport_Closing;
            if (DevicesGrid != null && DevicesGrid.ItemsSource != null)
            {
                // Forces the default view to re-run its filter and sort over the freshly loaded
                // items.
                CollectionViewSource.GetDefaultView(DevicesGrid.ItemsSource).Refresh();
            }            
        }

        private void EDEExport_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        

        /// <summary>
        /// Items are rejected by default. Only a DeviceViewControllerBACnet that is both shown in
        /// the device list and has backup files in the selected archive passes; any other item is
        /// filtered out.
        /// </summary>
        private void CollectionViewSourceFilter(object sender, FilterEventArgs e)
        {
            e.Accepted = false;
            DeviceViewControllerBACnet device = e.Item as DeviceViewControllerBACnet;
            if (device != null && device.ShowInDeviceList && device.HasBackupFilesInCurrentlySelectedArchiveFile)
            {
                e.Accepted = true;
            }
        }
        #region ControlEvents

        /// <summary>
        /// Select-all handler: each grid item with a valid vendor takes the checkbox state, and
        /// devices with an invalid vendor keep their current selection. An indeterminate (null)
        /// checkbox counts as unchecked.
        /// </summary>
        private void CheckBoxViewChecked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            if (ck != null)
            {
                foreach (EDEDevice dev in DevicesGrid.Items)
                {
                    //only valid vendors can be selected
                    if (dev.IsVendorValid)
                        dev.IsSelectedForExport = (ck.IsChecked.HasValue && ck.IsChecked.Value);

                }
                if (DevicesGrid != null && DevicesGrid.ItemsSource != null)
                {
                    // Refresh redraws the rows so their row checkboxes show the new selection.
                    CollectionViewSource.GetDefaultView(DevicesGrid.ItemsSource).Refresh();
                }
            }
        }


        private void StartImport(object sender, RoutedEventArgs e)
        {
            // Licensing check
            if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
            {
                System.Windows.MessageBox.Show(SyveTor.StringTables.Resources.FunctionNotLicensedMessage, SyveTor.StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
                return;
            }
            EDEExportController dataControl = DataContext as EDEExportController;
            if (dataControl != null)
            {
                // Per-export state is reset before the dialog, so a cancelled dialog also leaves
                // it empty.
                _fileName = string.Empty;
                _noReset = false;
                MapStateTextReferenceToContId.Clear();
                StateTexte.Clear();
                System.Windows.Forms.SaveFileDialog savefile = dataControl.GetSaveFileDialog();

                try
                {
                    // Only OK continues; any other result ends the method without exporting.
                    if (savefile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Delimiter and Encoding read radio buttons, which can only be touched on
                        // the UI thread, so they are captured here before the worker starts.
                        dataControl.Delimiter = Delimiter;
                        dataControl.Encoding = Encoding;
                        _fileName = savefile.FileName;
                        savefile.Dispose();
                        //write file  
                        InitBackGroundWorker();

                        // A fresh worker is never busy, but the guard keeps a second run from
                        // starting while one is active.
                        if (!_bw.IsBusy)
                        {
                            btnCancel.IsEnabled = true;
                            btnExport.IsEnabled = false;
                            progBarDev.Visibility = Visibility.Visible;
                            progBarSteps.Visibility = Visibility.Visible;
                            // The DataContext is passed as the argument; BwDoWork casts it back to
                            // EDEExportController.
                            _bw.RunWorkerAsync(this.DataContext);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This catches failures from the dialog or from starting the worker;
                    // exceptions thrown inside BwDoWork arrive in RunWorkerCompleted as e.Error.
                    MessageBox.Show(ex.Message, DialogsText.EDEExport_WriteEdeFileToDisk_EDE_Datei_erstellen_, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
               
            }

        }

        /// <summary>
        /// Tab wins over comma when both are checked; if neither is checked, semicolon is used.
        /// </summary>
        private string Delimiter
        {
            get
            {
                if (rBtnTab.IsChecked != null && rBtnTab.IsChecked.Value)
                {
                    return "\t";
                }
                else if (rBtnKomma.IsChecked != null && rBtnKomma.IsChecked.Value)
                {
                    return ",";
                }
                return ";";
            }          
            

        }

        /// <summary>
        /// Anything other than a checked UTF radio button yields Encoding.Unicode, which is UTF-16
        /// little-endian.
        /// </summary>
        private Encoding Encoding
        {
            get
            {
                if (rBtnUTF.IsChecked != null && rBtnUTF.IsChecked.Value)
                {
                    return Encoding.UTF8;
                }
                return Encoding.Unicode;

            }
        }

        /// <summary>
        /// Clears the export flag on every grid item, regardless of vendor, then refreshes the view
        /// so the checkboxes redraw.
        /// </summary>
        private void ResetComponets()
        {
            foreach (EDEDevice dev in DevicesGrid.Items)
            {
                dev.IsSelectedForExport = false;
            }

            if (DevicesGrid != null && DevicesGrid.ItemsSource != null)
            {
                CollectionViewSource.GetDefaultView(DevicesGrid.ItemsSource).Refresh();
            }
        }

        private void SchließenClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Cancelling takes three steps: it raises the controller's CancelationFlag, stops
        /// ItemsStore loading and requests cancellation on the worker.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            EDEExportController dataControl = DataContext as EDEExportController;
            if (dataControl != null)
            {
                dataControl.CancelationFlag = true;
            }
            ItemsStore.SharedInstance.StopLoading(false);
            // CancelAsync only sets CancellationPending, which BwDoWork never reads, so the
            // controller can only see the stop request through CancelationFlag.
            _bw.CancelAsync();
        }


        #endregion

        #region BackGroundWorker
        /// <summary>
        /// inicialize the background worker thread
        /// </summary>
        private void InitBackGroundWorker()
        {
            // The handlers are attached only when a new worker is built, so they are never
            // subscribed twice.
            if (_bw == null)
            {
                _bw = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
                _bw.DoWork += BwDoWork;
                _bw.ProgressChanged += BwProgressChanged;
                _bw.RunWorkerCompleted += BwRunWorkerCompleted;
                _bw.WorkerReportsProgress = true;
                _bw.WorkerSupportsCancellation = true;
            }
        }

        private void BwProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Runs on the worker thread, so UI changes go through DoDispatch.
        /// </summary>
        private void BwDoWork(object sender, DoWorkEventArgs e)
        {
            EDEExportController edeExport = e.Argument as EDEExportController;
            if (edeExport != null)
            {
                // Clearing the flag at the start keeps an earlier cancel from stopping this new
                // export.
                edeExport.CancelationFlag = false;
                DoDispatch(() => {
                    wait.Visibility = Visibility.Visible;
                });
                // Blocks this worker thread until the file is written; the method can set _noReset
                // through the ref argument.
                edeExport.WriteEdeFileToDisk(_fileName, ref _noReset);
                DoDispatch(() => {
                    wait.Visibility = Visibility.Collapsed;
                });
            }
        }
        /// <summary>
        /// Runs the action directly when already on the UI thread; otherwise Dispatcher.Invoke runs
        /// it synchronously and waits until the UI thread has executed it.
        /// </summary>
        protected void DoDispatch(Action action)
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
        /// Raised on the UI thread because the worker was started from it, so controls can be set
        /// directly here.
        /// </summary>
        private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnCancel.IsEnabled = false;
            btnExport.IsEnabled = true;
            progBarDev.Visibility = Visibility.Hidden;
            progBarSteps.Visibility = Visibility.Hidden;
            // The device selection is cleared unless the export failed or asked to keep it
            // through _noReset.
            if (e.Error != null)
            {
                // An exception in WriteEdeFileToDisk skips the collapse in BwDoWork, so the wait
                // indicator is hidden here instead.
                wait.Visibility = Visibility.Collapsed;
                MessageBox.Show(e.Error.Message, DialogsText.EDEExport_WriteEdeFileToDisk_EDE_Datei_erstellen_, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else if (!_noReset)
                ResetComponets();

            // Unhooking and dropping the worker makes the next StartImport build a fresh one
            // through InitBackGroundWorker.
            _bw.DoWork -= BwDoWork;
            _bw.ProgressChanged -= BwProgressChanged;
            _bw.RunWorkerCompleted -= BwRunWorkerCompleted;
            _bw = null;
        }

        #endregion

        /// <summary>
        /// Per-row checkbox: the row's EDEDevice takes the checkbox state, with null treated as
        /// false. Unlike select-all, this handler does not check IsVendorValid.
        /// </summary>
        private void ckSelect_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null && cb.DataContext != null)
            {
                EDEDevice dev = cb.DataContext as EDEDevice;
                if (dev != null)
                {
                    dev.IsSelectedForExport = (cb.IsChecked.HasValue && cb.IsChecked.Value);
                }
               
            }
        }

        #region IWindow Members

        /// <summary>
        /// The IWindow members forward to the Window's own Show, Activate and Close.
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
      
    }

}

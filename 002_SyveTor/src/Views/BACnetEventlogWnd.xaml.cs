/*
 * Shows a BACnet event log in a WPF window, reads its log buffer on demand and exports the loaded
 * records to a CSV file. The constructor puts the controller into a dependency property, whose
 * change callback makes it the DataContext, and copies its read-range filter into a control that
 * is placed in the window on load. Reading and exporting each run on their own BackgroundWorker,
 * which is created when needed and detached and dropped in its completion handler. The export
 * button starts disabled and is enabled by a read that ends without cancel, error or abort error,
 * or by a successful export.
 */
namespace SyveTor.Views
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    using SyveTor.Controls;
    using SyveTor.Factory.Controller;
    using SyveTor.Factory.Controller.BACnet;
    using SyveTor.Tools;

    public partial class BACnetEventlogWnd : Window
    {
        /// <summary>
        /// The change callback only runs when the stored value actually changes, and each time it
        /// does, the DataContext follows the new controller.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
         DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetEventLog), typeof(BACnetEventlogWnd), new PropertyMetadata(null, OnDataSourceChanged));
        /// <summary>
        /// Worker for reading the log buffer; it is null between reads because its completion
        /// handler unhooks and clears it.
        /// </summary>
        private BackgroundWorker _bw;

        /// <summary>
        /// Worker for the CSV export, created and cleared the same way as the read worker.
        /// </summary>
        private BackgroundWorker _bwCSV;

        /// <summary>
        /// Path chosen in the save dialog. It is written on the UI thread before the export worker
        /// starts and is read by that worker.
        /// </summary>
        private string _fileName = string.Empty;

        private ReadRangeFilter _readRangeFilter;
        /// <summary>
        /// A null eventLog fails when its ReadRangeFilter is read, after DataSource has already
        /// been set to null.
        /// </summary>
        public BACnetEventlogWnd(DetailViewControllerBACnetEventLog eventLog)
        {
            this.InitializeComponent();
            DataSource = eventLog;
            _readRangeFilter = new ReadRangeFilter(eventLog.ReadRangeFilter);
        }

        #region DP get/set

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var wnd = o as BACnetEventlogWnd;
            if (wnd != null)
            {
                wnd.SetDataSource();
            }
        }

        public DetailViewControllerBACnetEventLog DataSource
        {
            get
            {
                return (DetailViewControllerBACnetEventLog)GetValue(DataSourceProperty);
            }
            set
            {
                SetValue(DataSourceProperty, value);
            }
        }

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion DP get/set

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region NotifyPropertyChanged

        /// <summary>
        /// Copying the handler to a local first means a subscriber that detaches between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        public virtual void NotifyPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion NotifyPropertyChanged

        #region Events

        private void OnCSVExport_Click(object sender, RoutedEventArgs e) 
        {
            // Without a licence this stops here before the export controller is touched.
            if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
            {
                MessageBox.Show(SyveTor.StringTables.Resources.FunctionNotLicensedMessage, SyveTor.StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
                return;
            }

            // With no export controller, the click does nothing.
            var logBufferController = DataSource.EventLogCSVExportController;
            if (logBufferController != null)
            {
                var fileSaveDialog = logBufferController.GetSaveFileDialog();
                _fileName = string.Empty;
                try
                {
                    if (fileSaveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The loaded records are handed to the controller before the worker
                        // starts, so the export writes the data currently shown.
                        logBufferController.ListBACNetEventLogRecord = DataSource.PropertyLogBuffer.Value;
                        _fileName = fileSaveDialog.FileName;
                        fileSaveDialog.Dispose();
                        InitCSVBackGroundWorker();
                        // If an export is already running, the new request is dropped after the
                        // dialog closes.
                        if (!_bwCSV.IsBusy)
                        {
                            // Start the save process.                                
                            _xBusyIndicator.Visibility = Visibility.Visible;
                            _xCSVExportBtn.IsEnabled = false;
                            _bwCSV.RunWorkerAsync(logBufferController);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // This catch only sees errors from the dialog or from starting the worker;
                    // errors during the write arrive in BwCSVRunWorkerCompleted as e.Error.
                    MessageBox.Show(ex.Message, SyveTor.StringTables.Resources.ProductName, 
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        private void OnReadLogBuffer_Click(object sender, RoutedEventArgs e)
        {
            ReadEventLogBuffer();
        }

        /// <summary>
        /// Export stays disabled until a read has succeeded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _xCSVExportBtn.IsEnabled = false;
            _xBusyIndicator.Visibility = Visibility.Hidden;
            _xReadRangeFilter.Content = _readRangeFilter;
        }

        #endregion Events

        #region Private Methods

        /// <summary>
        /// DataSource is passed as the worker argument because a DependencyObject's properties
        /// cannot be read from the worker thread. The read button is not disabled, so a click
        /// during a read finds the worker busy and is ignored.
        /// </summary>
        private void ReadEventLogBuffer()
        {
            InitBackGroundWorker();
            if (!_bw.IsBusy)
            {
                _xBusyIndicator.Visibility = Visibility.Visible;
                _bw.RunWorkerAsync(DataSource);
            }
        }

        #region BackgroundWorker

        /// <summary>
        /// A worker is only created when none exists, so handlers are attached once per read.
        /// </summary>
        private void InitBackGroundWorker()
        {
            if (_bw == null)
            {
                _bw = new BackgroundWorker
                          {
                              WorkerSupportsCancellation = true,
                              WorkerReportsProgress = true
                          };
                _bw.DoWork += BwDoWork;
                _bw.ProgressChanged += BwProgressChanged;
                _bw.RunWorkerCompleted += BwRunWorkerCompleted;

                _bw.WorkerReportsProgress = true;
                _bw.WorkerSupportsCancellation = true;
            }
        }

        void BwProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// If ReadEventLog returns false, the read is marked cancelled and the polling loop is
        /// skipped. Otherwise the loop checks ReadLogBufferCompleted every 100 ms until it is set.
        /// </summary>
        private void BwDoWork(object sender, DoWorkEventArgs e)
        {
            var logBuffer = e.Argument as DetailViewControllerBACnetEventLog;
            if (logBuffer != null)
            {
                if (!logBuffer.ReadEventLog())
                {
                    e.Cancel = true;
                }
                while (!logBuffer.ReadLogBufferCompleted && !e.Cancel)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            e.Result = logBuffer;
        }

        /// <summary>
        /// After a cancel or error, e.Result cannot be read because it throws, so the controller is
        /// taken from DataSource instead. An abort error recorded by the controller is shown, and
        /// it also keeps export disabled.
        /// </summary>
        private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Use the Completed event to reset the
            // state of the UI.
            _xBusyIndicator.Visibility = Visibility.Hidden;
            SolreZo.BACnet.BACnetBaseLibrary.BACnetErrorReply abortError = null;
            
            var logBuffer = (e.Cancelled || e.Error != null)
                ? DataSource
                : e.Result as DetailViewControllerBACnetEventLog;
            if (logBuffer != null)
            {
                abortError = logBuffer.AbortError;
                if (abortError != null)
                {
                    MessageBox.Show(this, abortError.ToString(), SyveTor.StringTables.Resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            if (e.Cancelled || (e.Error != null) || (abortError != null))
            {
                _xCSVExportBtn.IsEnabled = false;
            }
            else
            {
                _xCSVExportBtn.IsEnabled = true;
                // Clearing ItemsSource first makes the grid rebuild even when the property returns
                // the same list instance.
                _xLogbufferDatagrid.ItemsSource = null;
                _xLogbufferDatagrid.ItemsSource = DataSource.PropertyLogBuffer.Value;
            }
            // Detaching and clearing the worker lets the next read start with a fresh one.
            _bw.DoWork -= BwDoWork;
            _bw.ProgressChanged -= BwProgressChanged;
            _bw.RunWorkerCompleted -= BwRunWorkerCompleted;
            _bw = null;
        }


        private void InitCSVBackGroundWorker()
        {
            if (_bwCSV == null)
            {
                _bwCSV = new BackgroundWorker
                {
                    WorkerSupportsCancellation = true,
                    WorkerReportsProgress = true
                };
                _bwCSV.DoWork += BwCSVDoWork;
                _bwCSV.ProgressChanged += BwCSVProgressChanged;
                _bwCSV.RunWorkerCompleted += BwCSVRunWorkerCompleted;

                _bwCSV.WorkerReportsProgress = true;
                _bwCSV.WorkerSupportsCancellation = true;
            }
        }

        void BwCSVProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Any exception thrown by the write is caught by BackgroundWorker and handed to the
        /// completion handler as e.Error.
        /// </summary>
        private void BwCSVDoWork(object sender, DoWorkEventArgs e)
        {
            var logBufferController = e.Argument as EventLogCSVExportController;
            if (logBufferController != null)
            {
                logBufferController.WriteTrendlogBufferFile(_fileName);
            }
        }

        private void BwCSVRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Use the Completed event to reset the
            // state of the UI.
            _xBusyIndicator.Visibility = Visibility.Hidden;
            // A cancelled or failed export disables export; only a failed one shows a message.
            if (e.Cancelled)
            {
                _xCSVExportBtn.IsEnabled = false;
            }
            else if (e.Error != null)
            {
                _xCSVExportBtn.IsEnabled = false;
                MessageBox.Show(this, e.Error.Message, SyveTor.StringTables.Resources.ProductName,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                _xCSVExportBtn.IsEnabled = true;
            }

            // As with the read worker, the export worker is discarded so the next export creates a
            // new one.
            _bwCSV.DoWork -= BwCSVDoWork;
            _bwCSV.ProgressChanged -= BwCSVProgressChanged;
            _bwCSV.RunWorkerCompleted -= BwCSVRunWorkerCompleted;
            _bwCSV = null;
        }

        #endregion BackgroundWorker


        #endregion Private Methods

    }
}

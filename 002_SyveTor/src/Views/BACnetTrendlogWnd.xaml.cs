/*
 * Reads a BACnet trend log buffer on a background thread and shows the records in a data grid. It
 * also plots the numeric records in a chart and can write the buffer to a CSV file on a second
 * background worker. The controller passed to the constructor becomes the DataSource, and the
 * property change callback copies it into DataContext for the XAML bindings. The read button
 * starts a worker that calls ReadTrendLog and polls until the buffer is complete; its completion
 * handler reports abort errors, rebinds the grid, builds the chart points and enables export. Each
 * worker is created for one run and then unhooked and dropped when it completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SyveTor.Controls;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using Resources = SyveTor.StringTables.Resources;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für BACnetTrendlogWnd.xaml
    /// </summary>
    public partial class BACnetTrendlogWnd : Window
    {
        #region Constructor

        public BACnetTrendlogWnd(DetailViewControllerBACnetTrendLog trendLog)
        {
            InitializeComponent();
            // Setting DataSource runs OnDataSourceChanged, which assigns DataContext;
            // InitializeComponent must come first so the bindings exist when the context arrives.
            DataSource = trendLog;
            _trendlogChart = new BACnetTrendlogChart();
            // The filter control wraps the controller's own ReadRangeFilter and is placed into its
            // host in Window_Loaded, not here.
            _readRangeFilter = new ReadRangeFilter(trendLog.ReadRangeFilter);
        }
        #endregion

        #region Members

        private readonly BACnetTrendlogChart _trendlogChart;
        private readonly ReadRangeFilter _readRangeFilter;
        /// <summary>
        /// Both workers stay null between runs: the Init methods create them and the completion
        /// handlers set them back to null.
        /// </summary>
        private BackgroundWorker _bwCSV;
        private BackgroundWorker _bw;
        #endregion

        #region Eventhandling

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public events

        /// <summary>
        /// Change callback for DataSourceProperty; WPF passes the owning object, and anything that
        /// is not this window type is ignored.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var trendlogWnd = o as BACnetTrendlogWnd;
            if (trendlogWnd != null)
                trendlogWnd.SetDataSource();
        }
        #endregion

        #region Public Properties

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof (DetailViewControllerBACnetTrendLog),
                typeof (BACnetTrendlogWnd), new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewControllerBACnetTrendLog DataSource
        {
            get { return (DetailViewControllerBACnetTrendLog) GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Copying the delegate to a local first means an unsubscribe between the null check and
        /// the call cannot leave a null handler to invoke.
        /// </summary>
        public virtual void NotifyPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region Private methods

        private void OnCSVExport_Click(object sender, RoutedEventArgs e)
        {
            // Without a licence the user gets a message instead of the export.
            if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
            {
                MessageBox.Show(StringTables.Resources.FunctionNotLicensedMessage, StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
                return;
            }
            // A controller without an export controller makes the click do nothing.
            var tlHandler = DataSource.TrendLogCSVExportController;
            if (tlHandler != null)
            {
                System.Windows.Forms.SaveFileDialog sfd = tlHandler.GetSaveFileDialog();
                // Cleared so that a cancelled dialog does not leave an earlier path for the worker
                // to use.
                _fileName = string.Empty;
                try
                {
                    if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The buffer records are handed to the export controller on the UI thread
                        // before the worker starts, because the worker only receives the
                        // controller.
                        tlHandler.ListBACNetLogRecord = DataSource.PropertyLogBuffer.Value;

                        // _fileName is written here on the UI thread and read by BwCSVDoWork on
                        // the worker thread; the worker gets the path only through this field.
                        _fileName = sfd.FileName;
                        sfd.Dispose();
                        InitCSVBackGroundWorker();
                        // If a previous export is still running, _bwCSV is that same busy worker,
                        // so this click shows the dialog but starts nothing.
                        if (!_bwCSV.IsBusy)
                        {
                            _xBusyIndicator.Visibility = Visibility.Visible;
                            _xCSVExportBtn.IsEnabled = false;
                            _bwCSV.RunWorkerAsync(tlHandler);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only errors from the dialog or from setting up the worker arrive here;
                    // exceptions thrown inside the worker reach BwCSVRunWorkerCompleted as
                    // e.Error.
                    MessageBox.Show(ex.Message, StringTables.Resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private string _fileName = string.Empty;

        private void OnReadLogBuffer_Click(object sender, RoutedEventArgs e)
        {
            ReadTrendLogBuffer();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Export stays disabled until a buffer read completes without error, since the export
            // needs the records that the read fills in.
            _xCSVExportBtn.IsEnabled = false;
            _xChartControl.Content = _trendlogChart;
            _xReadRangeFilter.Content = _readRangeFilter;
            _xBusyIndicator.Visibility = Visibility.Hidden;
            // The chart tab is shown only after a read yields at least one chartable point.
            _xTabChart.Visibility = Visibility.Hidden;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _trendlogChart.Clean();
        }

        private void ReadTrendLogBuffer()
        {
            // A click while a read is running is ignored by the IsBusy check; the export button
            // keeps its state until the read completes.
            InitBackGroundWorker();
            if (!_bw.IsBusy)
            {
                _xBusyIndicator.Visibility = Visibility.Visible;
                _bw.RunWorkerAsync(DataSource);
            }
        }

        /// <summary>
        /// Converts the log buffer into time and value pairs for the chart. Only Real, Signed and
        /// Unsigned records, and Any records whose data type is Double, give points; Status,
        /// BitString, Enum and Null records are skipped. For example, an Unsigned record with value
        /// 42 becomes the point 42.0 at its timestamp. A record whose timestamp cannot be converted
        /// is dropped, and a null buffer gives an empty list.
        /// </summary>
        private List<KeyValuePair<DateTime, double>> GetChartPoints()
        {
            var chartPoints = new List<KeyValuePair<DateTime, double>>();

            if (DataSource.PropertyLogBuffer.Value != null)
                foreach (var logRecord in DataSource.PropertyLogBuffer.Value)
                {
                    switch (logRecord.RecordType)
                    {
                        case eBACnetLogRecordType.Status:
                            break;
                        case eBACnetLogRecordType.Real:
                            BACnetLogRecordReal realValueLogRecord = logRecord as BACnetLogRecordReal;
                            if (realValueLogRecord != null)
                            {
                                DateTime dateTime = new DateTime();
                                if (BacnetDateTimeToDateTime(realValueLogRecord.TimeStamp, ref dateTime))
                                    chartPoints.Add(new KeyValuePair<DateTime, double>(dateTime, realValueLogRecord.Value));
                            }
                            break;
                        case eBACnetLogRecordType.Signed:
                            var signedValueLogRecord = logRecord as BACnetLogRecordSigned;
                            if (signedValueLogRecord != null)
                            {
                                DateTime dateTime = new DateTime();
                                if (BacnetDateTimeToDateTime(signedValueLogRecord.TimeStamp, ref dateTime))
                                    chartPoints.Add(new KeyValuePair<DateTime, double>(dateTime, signedValueLogRecord.Value));
                            }
                            break;
                        case eBACnetLogRecordType.Unsigned:
                            var unsignedValueLogRecord = logRecord as BACnetLogRecordUnsigned;
                            if (unsignedValueLogRecord != null)
                            {
                                DateTime dateTime = new DateTime();
                                if (BacnetDateTimeToDateTime(unsignedValueLogRecord.TimeStamp, ref dateTime))
                                    chartPoints.Add(new KeyValuePair<DateTime, double>(dateTime, unsignedValueLogRecord.Value));
                            }
                            break;
                        case eBACnetLogRecordType.BitString:
                            break;
                        case eBACnetLogRecordType.Enum:
                            break;
                        case eBACnetLogRecordType.Any:
                            var anyValueLogRecord = logRecord as BACnetLogRecordAny;
                            if (anyValueLogRecord != null)
                            {
                                // Any records are plotted only when they carry a Double; other
                                // data types in an Any record give no point.
                                if (anyValueLogRecord.DataType.EnumValue == eBACnetDataType.Double)
                                {
                                    DateTime dateTime = new DateTime();
                                    if (BacnetDateTimeToDateTime(anyValueLogRecord.TimeStamp, ref dateTime))
                                        chartPoints.Add(new KeyValuePair<DateTime, double>(dateTime,(double)anyValueLogRecord.Value));
                                }
                        }
                        break;
                        case eBACnetLogRecordType.Null:
                        break;
                    }
                }
            return chartPoints;
        }
        /// <summary>
        /// Builds a DateTime from the BACnet date and time fields and reports success. Hundredths
        /// is passed in the millisecond position of the constructor, so 50 hundredths gives 50 ms.
        /// A field the constructor rejects, such as a month of 13, shows a message box and returns
        /// false with dateTime unchanged. Each bad record shows its own box.
        /// </summary>
        private bool BacnetDateTimeToDateTime(BACnetDateTime t, ref DateTime dateTime)
        {
            bool retVal = true;
            try
            {
                dateTime = new DateTime(t.Date.Year, t.Date.Month, t.Date.DayOfMonth, t.Time.Hour, t.Time.Minute,
                    t.Time.Second, t.Time.Hundredths);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                retVal = false;
                MessageBox.Show(ex.Message, StringTables.Resources.ProductName, MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch (ArithmeticException ex)
            {
                retVal = false;
                MessageBox.Show(ex.Message, StringTables.Resources.ProductName, MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            return retVal;
        }

        #region Cavs CSV background worker

        /// <summary>
        /// Created fresh for each export, because BwCSVRunWorkerCompleted unhooks the handlers and
        /// nulls the field.
        /// </summary>
        private void InitCSVBackGroundWorker()
        {
            if (_bwCSV == null)
            {
                _bwCSV = new BackgroundWorker();
                _bwCSV.WorkerSupportsCancellation = true;
                _bwCSV.WorkerReportsProgress = true;
                _bwCSV.DoWork += BwCSVDoWork;
                _bwCSV.ProgressChanged += BwCSVProgressChanged;
                _bwCSV.RunWorkerCompleted += BwCSVRunWorkerCompleted;
            }
        }

        /// <summary>
        /// Nothing calls ReportProgress, so this handler never has work to do.
        /// </summary>
        private void BwCSVProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the worker thread and touches no UI element; any exception from
        /// WriteTrendlogBufferFile is passed on as e.Error.
        /// </summary>
        private void BwCSVDoWork(object sender, DoWorkEventArgs e)
        {
            var tlHandler = e.Argument as TrendLogCSVExportController;
            if (tlHandler != null)
            {
                tlHandler.WriteTrendlogBufferFile(_fileName);
            }
        }

        /// <summary>
        /// Raised on the UI thread because the worker was started from it, so the busy indicator
        /// and button can be changed directly here.
        /// </summary>
        private void BwCSVRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _xBusyIndicator.Visibility = Visibility.Hidden;
            if (e.Cancelled)
            {
                _xCSVExportBtn.IsEnabled = false;
            }
            else if (e.Error != null)
            {
                _xCSVExportBtn.IsEnabled = false;
                MessageBox.Show(this, e.Error.Message, StringTables.Resources.ProductName,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                _xCSVExportBtn.IsEnabled = true;
            }

            // Unhooking and nulling the worker lets the next export build a new one and releases
            // this instance.
            _bwCSV.DoWork -= BwCSVDoWork;
            _bwCSV.ProgressChanged -= BwCSVProgressChanged;
            _bwCSV.RunWorkerCompleted -= BwCSVRunWorkerCompleted;
            _bwCSV = null;
        }
        #endregion

        #region BackGround worker
        private void InitBackGroundWorker()
        {
            if (_bw == null)
            {
                _bw = new BackgroundWorker();
                _bw.WorkerSupportsCancellation = true;
                _bw.WorkerReportsProgress = true;
                _bw.DoWork += BwDoWork;
                _bw.ProgressChanged += BwProgressChanged;
                _bw.RunWorkerCompleted += BwRunWorkerCompleted;
            }
        }
        private void BwProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Starts the read and then polls the controller's completion flag every 100 ms. A false
        /// return from ReadTrendLog sets Cancel, which also ends the loop at once. Otherwise the
        /// loop keeps going for as long as ReadLogBufferCompleted stays false. The controller is
        /// returned as the result for the completion handler.
        /// </summary>
        private void BwDoWork(object sender, DoWorkEventArgs e)
        {
            var trendLogController = e.Argument as DetailViewControllerBACnetTrendLog;
            if (trendLogController != null)
            {
                if (!trendLogController.ReadTrendLog())
                {
                    e.Cancel = true;
                }
                while (!trendLogController.ReadLogBufferCompleted && !e.Cancel)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            e.Result = trendLogController;
        }

        private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _xBusyIndicator.Visibility = Visibility.Hidden;
            BACnetErrorReply abortError = null;
            // RunWorkerCompletedEventArgs.Result throws when the run was cancelled or failed, so
            // in those cases the window's own DataSource is used to look for an abort error.
            var trendLogController = (e.Cancelled || e.Error != null) ? DataSource : e.Result as DetailViewControllerBACnetTrendLog;
            if (trendLogController != null)
            {
                abortError = trendLogController.AbortError;
                if (abortError != null)
                {
                    MessageBox.Show(this, abortError.ToString(), StringTables.Resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // A cancelled run, a worker exception or an abort error each keep export disabled and
            // leave the grid and chart as they were.
            if (e.Cancelled || e.Error != null || abortError != null)
            {
                _xCSVExportBtn.IsEnabled = false;
            }
            else
            {
                _xCSVExportBtn.IsEnabled = true;
                // Resetting to null before assigning forces the grid to rebind even when the same
                // view object is returned again.
                _xLogbufferDatagrid.ItemsSource = null;
                _xLogbufferDatagrid.ItemsSource = DataSource.PropertyLogBufferDisplayView;
                var points = GetChartPoints();
                // An empty point list, for example a buffer with only Status or Enum records,
                // hides the chart tab instead of drawing an empty chart.
                if (points.Count > 0)
                {
                    _trendlogChart.ShowChart(points);
                    _xTabChart.Visibility = Visibility.Visible;
                }
                else _xTabChart.Visibility = Visibility.Hidden;
            }
            // As with the CSV worker, the handlers are unhooked and the field cleared so the next
            // read starts with a new worker.
            _bw.DoWork -= BwDoWork;
            _bw.ProgressChanged -= BwProgressChanged;
            _bw.RunWorkerCompleted -= BwRunWorkerCompleted;
            _bw = null;
        }
        #endregion
        #endregion
    }
}

/*
 * Window that reads a BACnet multiple-value trend log in the background, shows its log buffer as a
 * grid of string columns and exports it to CSV. The constructor stores the controller as
 * DataSource, which also becomes the DataContext, and builds the chart and read-range filter
 * controls that Window_Loaded places in their hosts. Reading and exporting each run on a
 * BackgroundWorker that is created on demand and discarded, with its handlers removed, once it
 * completes. The busy indicator and the export button are set around each run: a successful read
 * enables export, while a cancel, an error or an abort reply disables it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Factory;
using SyveTor.Model;
using SyveTor.Tools;
using SyveTor.StringTables;
using System.Data;
using System.Windows.Threading;

namespace SyveTor.Views
{
	/// <summary>
	/// Interaction logic for BACnetTrendlogMultipleWnd.xaml
	/// </summary>
	public partial class BACnetTrendlogMultipleWnd : Window
	{
		#region private members

		/// <summary>
		/// Built in the constructor, placed in its host on Load and cleaned when the window closes.
		/// </summary>
		private BACnetTrendlogChart _trendlogChart;
		private SyveTor.Controls.ReadRangeFilter _readRangeFilter;
		/// <summary>
		/// Path chosen in the save dialog; it is written on the UI thread before the export worker
		/// starts and read by BwCSVDoWork on the worker thread.
		/// </summary>
		private string _fileName = string.Empty;

		#endregion private members

		#region Constructors and Destructors

		public BACnetTrendlogMultipleWnd(DetailViewControllerBACnetTrendLogMultiple trendLog)
		{
			InitializeComponent();

			// Assigning the dependency property runs OnDataSourceChanged, which makes the
			// controller the DataContext for the XAML bindings.
			this.DataSource = trendLog;
			_trendlogChart = new BACnetTrendlogChart();
			// The filter control is built from the controller's own ReadRangeFilter, so both work
			// on the same filter object.
			_readRangeFilter = new Controls.ReadRangeFilter(trendLog.ReadRangeFilter);
		}

		#endregion Constructors and Destructors

				#region OnPropertyChanged / OnPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Implement virtual for INotifyPropertyChanged members!!!
		/// </summary>
		/// <param name="name"></param>
		public virtual void NotifyPropertyChanged(String name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion OnPropertyChanged / OnPropertyChanged implementation

		#region dependency properties

		#region DataSource

		/// <summary>
		/// Registered with a change callback, so every new value also replaces DataContext; the
		/// default value is null.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register("DataSource",
			typeof(DetailViewControllerBACnetTrendLogMultiple), typeof(BACnetTrendlogMultipleWnd),
			new PropertyMetadata(null)
			{
				PropertyChangedCallback = new PropertyChangedCallback(OnDataSourceChanged)
			});

		/// <summary>
		/// The callback is static and shared by all instances, so the sender is cast back to the
		/// window before it is updated.
		/// </summary>
		private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			BACnetTrendlogMultipleWnd wnd = o as BACnetTrendlogMultipleWnd;
			if (wnd != null)
				wnd.SetDataSource();
		}

		public DetailViewControllerBACnetTrendLogMultiple DataSource
		{
			get { return (DetailViewControllerBACnetTrendLogMultiple)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}
		#endregion DataSource

		internal void SetDataSource()
		{
			this.DataContext = this.DataSource;
		}

		#endregion dependency properties


		#region Event-Handler

		private void OnCSVExport_Click(object sender, RoutedEventArgs e)
		{
			// Without any license the not-licensed message is shown and the handler returns before
			// any dialog opens.
			if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
			{
				System.Windows.MessageBox.Show(SyveTor.StringTables.Resources.FunctionNotLicensedMessage, SyveTor.StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
				return;
			}

			// When the controller is null, the click does nothing.
			var controller = this.DataSource.TrendMultipleLogCSVExportController;
			if (controller != null)
			{
				System.Windows.Forms.SaveFileDialog saveFileDialog = controller.GetSaveFileDialog();

				// Reset on each click, so it holds a path only after the user confirms the dialog.
				_fileName = string.Empty;
				try
				{
					if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// The controller gets the current log buffer and the same extension-column
						// count that sizes the grid.
						controller.ListBACNetLogMultipleRecord = this.DataSource.PropertyLogBuffer.Value;
						controller.ExtensionColumnCntr = GetExtensionColumnCntr();
						_fileName = saveFileDialog.FileName;
						saveFileDialog.Dispose();

						InitCSVBackGroundWorker();
						// While a worker from an earlier click is still running, the field stays
						// non-null and busy, so this click starts nothing.
						if (!_bwCSV.IsBusy)
						{
							// The indicator stays visible and the button disabled until
							// BwCSVRunWorkerCompleted runs.
							this._xBusyIndicator.Visibility = System.Windows.Visibility.Visible;
							this._xCSVExportBtn.IsEnabled = false;

							_bwCSV.RunWorkerAsync(controller);
						}
					}
				}
				catch (Exception ex)
				{
					// Only exceptions from the dialog and the setup land here; exceptions thrown
					// inside the worker arrive as e.Error in BwCSVRunWorkerCompleted.
					System.Windows.MessageBox.Show(ex.Message, SyveTor.StringTables.Resources.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
				}
			}
		}

		private void OnReadLogBuffer_Click(object sender, RoutedEventArgs e)
		{
			ReadTrendLogBuffer();
		}
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Export stays disabled until a read has completed successfully.
			this._xCSVExportBtn.IsEnabled = false;
			this._xChartControl.Content = _trendlogChart;
			this._xReadRangeFilter.Content = _readRangeFilter;
			// hide the busy indicator
			this._xBusyIndicator.Visibility = Visibility.Hidden;

			// hide the chart content
			this._xTabChart.Visibility = Visibility.Hidden;
		}
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_trendlogChart.Clean();
		}
		#endregion Event-Handler

		#region CSVExport

		#region CSVExport BackGroundWorker
		BackgroundWorker _bwCSV;
		/// <summary>
		/// Creates a worker only when none exists. The completion handler sets the field back to
		/// null, so each export gets a fresh worker with its handlers attached once.
		/// </summary>
		private void InitCSVBackGroundWorker()
		{
			if (_bwCSV == null)
			{
				_bwCSV = new System.ComponentModel.BackgroundWorker()
				{
					WorkerSupportsCancellation = true,
					WorkerReportsProgress = true
				};
				_bwCSV.DoWork += new DoWorkEventHandler(BwCSVDoWork);

				// worker reports progress
				_bwCSV.ProgressChanged += new ProgressChangedEventHandler(BwCSVProgressChanged);

				// after all background work is completed
				_bwCSV.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwCSVRunWorkerCompleted);
				_bwCSV.WorkerReportsProgress = true;
				_bwCSV.WorkerSupportsCancellation = true;
			}
		}

		private void BwCSVProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}
		/// <summary>
		/// Runs on a thread-pool thread with the controller passed as the argument; an exception
		/// from the write reaches the completion handler as e.Error.
		/// </summary>
		private void BwCSVDoWork(object sender, DoWorkEventArgs e)
		{
			var controller = e.Argument as TrendMultipleLogCSVExportController;
			if (controller != null)
			{
				controller.WriteTrendlogBufferFile(_fileName);
			}
		}
		/// <summary>
		/// Runs on the UI thread. A clean finish re-enables export, a cancel or error disables it,
		/// and an error message is shown.
		/// </summary>
		private void BwCSVRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this._xBusyIndicator.Visibility = Visibility.Hidden;

			if (e.Cancelled)
			{
				this._xCSVExportBtn.IsEnabled = false;
			}
			else
			{
				if (e.Error != null)
				{
					this._xCSVExportBtn.IsEnabled = false;
					MessageBox.Show(this, e.Error.Message, SyveTor.StringTables.Resources.ProductName,
						MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else
				{
					this._xCSVExportBtn.IsEnabled = true;
				}
			}

			// The handlers are detached and the field cleared, so the next export builds a new
			// worker.
			_bwCSV.DoWork -= new DoWorkEventHandler(BwCSVDoWork);
			_bwCSV.ProgressChanged -= new ProgressChangedEventHandler(BwCSVProgressChanged);
			_bwCSV.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BwCSVRunWorkerCompleted);
			// set backgroundworker instance to null
			_bwCSV = null;
		}
		#endregion CSVExport BackGroundWorker

		#endregion CSVExport


		#region Trendlog read buffer

		/// <summary>
		/// The controller is passed to the worker as its argument; if a read is already running,
		/// this call starts nothing.
		/// </summary>
		private void ReadTrendLogBuffer()
		{
			InitBackGroundWorker();
			if (!_bw.IsBusy)
			{
				// show busy indicator
				this._xBusyIndicator.Visibility = System.Windows.Visibility.Visible;
				_bw.RunWorkerAsync(this.DataSource);
			}
		}


		#region helper

		/// <summary>
		/// Builds a DateTime from the BACnet date and time parts. If the DateTime constructor
		/// rejects a value, it shows the message and returns false, and dateTime keeps its previous
		/// value.
		/// </summary>
		private bool BacnetDateTimeToDateTime(BACnetDateTime t, ref DateTime dateTime)
		{
			bool ret = true;
			try
			{
				dateTime = new DateTime(t.Date.Year, t.Date.Month, t.Date.DayOfMonth,
				t.Time.Hour, t.Time.Minute, t.Time.Second, t.Time.Hundredths);
			}
			catch (ArgumentOutOfRangeException aoex)
			{
				ret = false;
				System.Windows.MessageBox.Show(aoex.Message, SyveTor.StringTables.Resources.ProductName, 
					System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}
			catch (ArithmeticException aex)
			{
				ret = false;
				System.Windows.MessageBox.Show(aex.Message, SyveTor.StringTables.Resources.ProductName, 
					System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}

			return ret;
		}

		#endregion helper

		#region Trendlog read buffer BackGroundWorker

		BackgroundWorker _bw;
		private void InitBackGroundWorker()
		{
			if (_bw == null)
			{
				_bw = new System.ComponentModel.BackgroundWorker()
				{
					WorkerSupportsCancellation = true,
					WorkerReportsProgress = true
				};
				_bw.DoWork += new DoWorkEventHandler(BwDoWork);

				// worker reports progress
				this._bw.ProgressChanged += new ProgressChangedEventHandler(BwProgressChanged);

				// after all background work is completed
				_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwRunWorkerCompleted);
				_bw.WorkerReportsProgress = true;
				_bw.WorkerSupportsCancellation = true;
			}
		}
		private void BwProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}
		/// <summary>
		/// Starts the read, then polls every 100 ms until the controller reports the log buffer as
		/// complete. A false return from ReadTrendLogMultiple sets e.Cancel, which skips the wait
		/// and makes the worker report Cancelled.
		/// </summary>
		private void BwDoWork(object sender, DoWorkEventArgs e)
		{
			var trendLog = e.Argument as DetailViewControllerBACnetTrendLogMultiple;
			if (trendLog != null)
			{
				if (trendLog.ReadTrendLogMultiple() == false)
				{
					e.Cancel = true;
				}
				// wait until LogBuffer completed
				while ((!trendLog.ReadLogBufferCompleted) && (!e.Cancel))
				{
					System.Threading.Thread.Sleep(100);
				}

			}
			// The result is null when the argument wasn't the expected controller type.
			e.Result = trendLog;
		}
		private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this._xBusyIndicator.Visibility = Visibility.Hidden;

			BACnetErrorReply errorReply = null;
			// look out for abort error reply
			var detailViewController = (e.Cancelled || e.Error != null) ? this.DataSource : e.Result as DetailViewControllerBACnetTrendLogMultiple;
			if (detailViewController != null)
			{
				errorReply = detailViewController.AbortError;
				if (errorReply != null)
				{
					MessageBox.Show(this, errorReply.ToString(), SyveTor.StringTables.Resources.ProductName, 
						MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}

			// An abort reply counts as a failure even when the worker itself finished cleanly.
			if ((e.Cancelled) || (e.Error != null) || (errorReply != null))
			{
				this._xCSVExportBtn.IsEnabled = false; 
			}
			else
			{
				this._xCSVExportBtn.IsEnabled = true;

				// Reload
				_xLogbufferDatagrid.ItemsSource = null;
				var dataTable = CreateDataTable();
				_xLogbufferDatagrid.ItemsSource = dataTable.DefaultView;
			}

			_bw.DoWork -= new DoWorkEventHandler(BwDoWork);
			_bw.ProgressChanged -= new ProgressChangedEventHandler(BwProgressChanged);
			_bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BwRunWorkerCompleted);
			// set backgroundworker instance to null
			_bw = null;
		}

		#region CreateDataTable

		/// <summary>
		/// Builds a table of strings with four fixed columns followed by one extension column per
		/// slot of the longest LogDataList, then adds one row per display entry. For example, if
		/// the longest list has 3 values, columns 4 to 6 are named Logdatum-1 to Logdatum-3, and an
		/// entry with 2 values fills columns 4 and 5 and leaves 6 unset.
		/// </summary>
		private DataTable CreateDataTable()
		{
			// Create a DataTable.
			DataTable dataTable = new DataTable();

			// Create new DataColumn, set DataType, ColumnName and add to DataTable.
			DataColumn dataColumn = new DataColumn()
			{
				DataType = System.Type.GetType("System.String"),
				ColumnName = SyveTor.StringTables.Resources.BACnetTrendlogWnd_DataGrid_RecordType,
			};
			dataTable.Columns.Add(dataColumn);

			// Create second column.
			dataColumn = new DataColumn()
			{
				DataType = System.Type.GetType("System.String"),
				ColumnName = SyveTor.StringTables.Resources.BACnetTrendlogWnd_DataGrid_TimeStamp,
			};
			dataTable.Columns.Add(dataColumn);

			// Create third column.
			dataColumn = new DataColumn()
			{
				DataType = System.Type.GetType("System.String"),
				ColumnName = SyveTor.StringTables.Resources.BACnetEditCalendarEntry__Wochentag
			};
			dataTable.Columns.Add(dataColumn);

			// Create fourth column.
			dataColumn = new DataColumn()
			{
				DataType = System.Type.GetType("System.String"),
				ColumnName = SyveTor.StringTables.Resources.BACnetTrendlogWnd_DataGrid_LogDatum
			};
			dataTable.Columns.Add(dataColumn);

			var cntr = GetExtensionColumnCntr();
			for (int i = 1; i <= cntr; i++)
			{
				// Create extension column.
				dataColumn = new DataColumn()
				{
					DataType = System.Type.GetType("System.String"),
					ColumnName = "Logdatum-" + i,
				};
				dataTable.Columns.Add(dataColumn);
			}

			int _index;
			DataRow newRow;
			// Create new DataRow objects and add to DataTable.
			foreach (var logBufferSingleEntry in this.DataSource.PropertyLogBufferDisplayView)
			{
				_index = 0;
				newRow = dataTable.NewRow();

				// Add data to the first column
				newRow[_index++] = logBufferSingleEntry.RecordType;
				// Entries without a timestamp get an empty string; all others are formatted as
				// day.month.two-digit year with milliseconds.
				if (logBufferSingleEntry.DateTimeStamp != null)
					newRow[_index++] = logBufferSingleEntry.DateTimeStamp.Value.ToString("dd.MM.yy HH:mm:ss.fff");
				else
					newRow[_index++] = string.Empty;

				newRow[_index++] = logBufferSingleEntry.WeekDay;
				newRow[_index++] = logBufferSingleEntry.LogDatum;

				foreach (var dataString in logBufferSingleEntry.LogDataList)
				{
					// _index is 4 when this loop starts, and cntr is the longest list length, so
					// every value of an entry gets a column.
					if (_index <= cntr + 4)
						newRow[_index++] = dataString;
				}

				dataTable.Rows.Add(newRow);
			}
			return dataTable;
		}

		/// <summary>
		/// Returns the largest LogDataList count across the display entries, or 0 when there are
		/// none; both the grid and the CSV export use it to size the extension columns.
		/// </summary>
		private int GetExtensionColumnCntr()
		{
			int cntr = 0;
			foreach (var logBufferSingleEntry in this.DataSource.PropertyLogBufferDisplayView)
			{
				if (logBufferSingleEntry.LogDataList.Count > cntr)
					cntr = logBufferSingleEntry.LogDataList.Count;
			}
			return cntr;
		}

		#endregion CreateDataTable
		#endregion Trendlog read buffer BackGroundWorker

		#endregion Trendlog read buffer
	}
}

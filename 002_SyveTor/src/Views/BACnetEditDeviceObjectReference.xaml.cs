/*
 * Code-behind for an edit window bound to a DetailViewControllerBACnetEditDeviceObjectReference:
 * assigning DataSource makes it the DataContext, and the OK and Cancel handlers record Result
 * before closing.
 */
using System.Windows;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
	public partial class BACnetEditDeviceObjectReference : Window
	{
		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetEditDeviceObjectReference),
										typeof(BACnetEditDeviceObjectReference),
										new PropertyMetadata(OnDataSourceChanged));

		public BACnetEditDeviceObjectReference(DetailViewControllerBACnetEditDeviceObjectReference vm)
		{
			InitializeComponent();
			DataSource = vm;

		}

		/// <summary>
		/// Runs on each DataSource change, including the one in the constructor, keeping
		/// DataContext in step with the controller.
		/// </summary>
		private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			BACnetEditDeviceObjectReference instance = o as BACnetEditDeviceObjectReference;
			if (instance != null)
				instance.SetDataSource();
		}

		public DetailViewControllerBACnetEditDeviceObjectReference DataSource
		{
			get
			{
				return (DetailViewControllerBACnetEditDeviceObjectReference)GetValue(DataSourceProperty);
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

		/// <summary>
		/// False until OK is clicked, and also when the window is closed by Cancel or any other
		/// way; read it after the window closes.
		/// </summary>
		public bool Result { get; set; }

		// OK button Click Event
		private void BtnOkClick(object sender, RoutedEventArgs e)
		{
			Result = true;
			// SaveData runs before Close, so the controller is saved while the window is still
			// open.
			DataSource.SaveData();
			Close();
		}

		// Cancel button Click Event
		private void BtnCancelClick(object sender, RoutedEventArgs e)
		{
			Result = false;
			Close();
		}
	}
}

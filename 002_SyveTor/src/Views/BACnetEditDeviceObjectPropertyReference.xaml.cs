/*
 * A WPF dialog for editing a device object property reference through a view model. The
 * constructor puts the view model into the DataSource dependency property, whose change callback
 * copies it into DataContext so the XAML bindings read from it. OK marks Result true, saves
 * through the view model and closes. Cancel marks Result false and closes without saving.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for BACnetEditDeviceObjectPropertyReference.xaml
    /// </summary>
    public partial class BACnetEditDeviceObjectPropertyReference : Window
    {
        public BACnetEditDeviceObjectPropertyReference(DetailViewControllerBACnetEditDeviceObjectPropertyReference vm)
        {
            InitializeComponent();
            // Assigning through the dependency property, rather than DataContext, runs
            // OnDataSourceChanged, so DataContext also follows any later change to DataSource.
            DataSource = vm;
        }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var device = o as BACnetEditDeviceObjectPropertyReference;
            if (device != null)
            {
                device.SetDataSource();
            }
        }

        #region DataSource Definitions
        /// <summary>
        /// Identifies the DataSource dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetEditDeviceObjectPropertyReference),
            typeof(BACnetEditDeviceObjectPropertyReference), new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewControllerBACnetEditDeviceObjectPropertyReference DataSource
        {
            get { return (DetailViewControllerBACnetEditDeviceObjectPropertyReference)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = this.DataSource;
        }
        #endregion

        /// <summary>
        /// Selection result value
        /// </summary>
        public bool Result { get; set; }
        
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            this.Result = true;
            // Result is already true here, so if SaveData throws, the window stays open with
            // Result true.
            DataSource.SaveData();
            this.Close();
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            this.Result = false;
            this.Close();
        }
    }
}

/*
 * Shows a grid of networks as a WPF control bound to a BACnet device tree controller. The
 * constructor takes the main window from the settings controller and assigns the controller to the
 * DataSource dependency property. That property's change callback copies the controller into
 * DataContext, and the same controller is also handed to the main window. Selecting a row parses
 * its network number and passes it to the controller, or -1 when the text is not an integer.
 * Double-clicking a row passes the event to the main window.
 */
namespace SyveTor.Views
{
    using Factory.Controller.BACnet;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for NetworkList.xaml
    /// </summary>
    public partial class NetworkList : UserControl, INotifyPropertyChanged
    {
        private readonly MainWindow _mainWindow;

        /// <summary>
        /// Some properties you can bind to them in XML as an object
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DeviceTreeControllerBACnet), typeof(NetworkList), new PropertyMetadata(null, OnDataSourceChanged));

        public NetworkList(ProtocolSettingsAndOptionsControllerBACnet protocolSettingsController, DeviceTreeControllerBACnet vm)
        {
            InitializeComponent();

            _mainWindow = protocolSettingsController.CurrentProject.MainApp.AppMainWindow;
            // Setting DataSource fires OnDataSourceChanged, which makes the controller the
            // DataContext so bindings resolve; this needs InitializeComponent to have run first.
            DataSource = vm;
            _mainWindow.DataSource = vm;
            // Placed after DataSource is set, since a selection change calls into the controller.
            NetworksGrid.SelectedIndex = 0;
            
        }

        /// <summary>
        /// filter for grid
        /// </summary>
        /// <param name="filter"></param>
        public void SetFilter(string filter)
        {
            // Relies on DataSource having been assigned; while it is null this call throws.
            DataSource.SetFilterNetworkNavigationGrid(filter);
        }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and registered once for the property, so it casts the sender
            // back to the control instance.
            var rv = o as NetworkList;
            if (rv != null)
            {
                rv.SetDataSource();
            }
        }
        public DeviceTreeControllerBACnet DataSource
        {
            get { return (DeviceTreeControllerBACnet)this.GetValue(DataSourceProperty); }
            set { this.SetValue(DataSourceProperty, value); }
        }
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }
       

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Select Network means show grid of devices
        /// </summary>
        private void NetworksGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(sender == null) return;
            var item = NetworksGrid.SelectedItem;

            var gridElement = item as NetworkGridViewElement;
            if(gridElement == null) return;


            int networkNumber;
            // A row with "12" selects network 12; non-numeric text sends -1 instead.
            if (int.TryParse(gridElement.NetworkNumber, out networkNumber))
            {
                DataSource.ColumnViewSelectedNetworkChange(networkNumber);
            }
            else
            {
                DataSource.ColumnViewSelectedNetworkChange(-1);
            }

        }

        /// <summary>
        /// Mouse double click means open a window with the grid elements grid element is a device.
        /// </summary>
        private void NetworksGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender == null) return;
            var item = NetworksGrid.SelectedItem;

            var gridElement = item as NetworkGridViewElement;
            if (gridElement == null) return;
         
            // Reached only when a network row is selected; the main window gets null event args.
            _mainWindow.NwGridDoubleClick(sender, null);
           
        }

    } //End of class

    
}

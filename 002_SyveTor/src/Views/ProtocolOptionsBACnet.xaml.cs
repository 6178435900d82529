/*
 * Hosts the BACnet protocol options. The constructor stores the controller in the DataSource
 * dependency property; its change callback copies the value into DataContext so the XAML bindings
 * target the controller, and the scan button asks the controller to send a Who-Is.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for ProtocolOptionsBACnet.xaml
    /// </summary>
    public partial class ProtocolOptionsBACnet : UserControl
    {
        public ProtocolOptionsBACnet(ProtocolSettingsAndOptionsControllerBACnet vm)
        {
            InitializeComponent();
            DataSource = vm;
        }

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(ProtocolSettingsAndOptionsControllerBACnet), typeof(ProtocolOptionsBACnet),
                new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Also runs when DataSource is set from XAML or a binding, so DataContext follows every
        /// change of the property.
        /// </summary>
        static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var control = o as ProtocolOptionsBACnet;
            if (control != null)
                control.SetDataSource();
        }

        public ProtocolSettingsAndOptionsControllerBACnet DataSource
        {
            get { return (ProtocolSettingsAndOptionsControllerBACnet)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }


        private void ScanButtonMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // DataSource is assumed non-null here; it is set in the constructor.
            DataSource.SendWhoIs();
        }
    }

}

/*
 * Hosts a BACnet device view: the controller given to the constructor becomes the DataSource
 * dependency property, whose change callback copies it into DataContext and updates HasDataContext
 * for bindings.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DeviceInstanceBACnet.xaml
    /// </summary>
    public partial class DeviceInstanceBACnet : UserControl, INotifyPropertyChanged
    {
        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when at least one handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion Implementation of INotifyPropertyChanged

        public bool HasDataContext { get; set; }
        
        /// <summary>
        /// A non-null vm changes the property from its null default, so OnDataSourceChanged runs
        /// and sets DataContext before the constructor returns.
        /// </summary>
        public DeviceInstanceBACnet(DeviceViewControllerBACnet vm)
        {
            InitializeComponent();
            DataSource = vm;
        }
        
        /// <summary>
        /// Static dependency-property callback that forwards to the instance and ignores any other
        /// DependencyObject type.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var h = o as DeviceInstanceBACnet;
            if (h != null) h.SetDataSource();
        }

        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(DeviceViewControllerBACnet),
            typeof(DeviceInstanceBACnet), new PropertyMetadata(null, OnDataSourceChanged));

        public DeviceViewControllerBACnet DataSource
        {
            get { return (DeviceViewControllerBACnet)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            DataContext = DataSource;
            HasDataContext = DataContext is DeviceViewControllerBACnet;
            // HasDataContext becomes false for a null source, but the change is announced only
            // when DataSource is non-null.
            if (DataSource == null)
                return; NotifyPropertyChanged("HasDataContext");
        }

        private void Image1MouseLeftButtonUp(object sender, MouseButtonEventArgs e){ HelpFunctions.TryOpenUrl(StringTables.Resources.ManufacturerURL); }
        /// <summary>
        /// Requires DataSource to be set when the refresh button is clicked.
        /// </summary>
        private void Refresh(object sender, RoutedEventArgs e) { DataSource.RefreshDataAndObjects(); }
    }
}

/*
 * Code-behind for a BACnet notification class detail view. The constructor hands the controller to
 * the DataSource dependency property, whose change callback sets it as DataContext, and links the
 * search box, auto-refresh and the controller's change events. Each edited value is queued on the
 * controller as it is, and then all bindings are notified.
 */
using System.Windows;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetNotificationClass.xaml
    /// </summary>
    public partial class DetailViewBACnetNotificationClass
    {
        protected override System.Windows.Controls.Button SendButton { get { return btnSend; } }
        protected override System.Windows.Controls.Button RefreshButton { get { return BtnRefresh; } }
        protected override System.Windows.Controls.TabItem TabItemProperietaryProperties { get { return tabProprietary; } }

        public DetailViewBACnetNotificationClass(DetailViewControllerBACnetNotificationClass vm)
        {
            InitializeComponent();
            // The vm must be non-null, because DataSource is read for the subscriptions below.
            // Setting it fires OnDataSourceChanged, which makes it the DataContext.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;

            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The static callback casts the sender back to this view and ignores any other type.
            DetailViewBACnetNotificationClass dv = o as DetailViewBACnetNotificationClass;
            if (dv != null)
                dv.SetDataSource();
        }

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetNotificationClass),
            typeof(DetailViewBACnetNotificationClass),
            new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewControllerBACnetNotificationClass DataSource
        {
            get { return (DetailViewControllerBACnetNotificationClass)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // No priority is attached here. Every property, present value included, is queued
            // exactly as edited before the notification.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

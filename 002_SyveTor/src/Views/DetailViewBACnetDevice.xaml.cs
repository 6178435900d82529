/*
 * Shows a BACnet device through a DeviceViewControllerBACnet. The constructor puts the controller
 * into the DataSource dependency property, whose callback sets DataContext. It then connects the
 * search box, passes the controller to the auto-refresh control as its device reference, and
 * routes the controller's events to DetailViewBase handlers. ValueChanged queues each edit on the
 * controller and calls NotifyAll. Refresh calls RefreshData(true), and FlushSendValuesLists gives
 * outside callers a way to call the controller's FlushChangedValuesLists.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Controls;
using SyveTor.Model.BACnet;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
	/// <summary>
	/// Interaction logic for DetailViewBACnetDevice.xaml
	/// </summary>
	public partial class DetailViewBACnetDevice : DetailViewBase
    {
        /// <summary>
        /// The default is null, so the constructor's assignment of a non-null controller runs
        /// OnDataSourceChanged.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
                                                                                                   typeof(DeviceViewControllerBACnet),
                                                                                                   typeof(
                                                                                                       DetailViewBACnetDevice
                                                                                                       ),
                                                                                                   new PropertyMetadata(
                                                                                                       null,
                                                                                                       OnDataSourceChanged
                                                                                                       )
            );

        #region Constructors

        public DetailViewBACnetDevice(DeviceViewControllerBACnet vm)
        {
            // The named controls configured below are created by this call, so it has to run
            // first.
            this.InitializeComponent();
            // The subscriptions below throw if vm is null, because DataSource then stays at its
            // null default.
            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            // The device controller is given to ReferenceDevice, not ReferenceController as in the
            // object views.
            autoRefresh.ReferenceDevice = vm;
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #endregion

        #region Base class override

        /// <summary>
        /// Gives DetailViewBase the send button from this view's XAML.
        /// </summary>
        protected override Button SendButton
        {
            get { return btnSend; }
        }

        protected override Button RefreshButton
        {
            get { return BtnRefresh; }
        }

        protected override TabItem TabItemProperietaryProperties
        {
            get { return tabProprietary; }
        }

        #endregion

        #region Event handler
        /// <summary>
        /// The edit is added to the controller before NotifyAll, so the notification follows the
        /// newly recorded value.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            ((DeviceViewControllerBACnet)DataSource).AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        #endregion

        #region Dependency Properties' change handler invoker methods

        /// <summary>
        /// A static metadata callback that finds the view again by casting; any other owner is
        /// ignored.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var dv = o as DetailViewBACnetDevice;
            if (dv != null) dv.SetDataSource();
        }

        #endregion

        #region Properties

        public DeviceViewControllerBACnet DataSource
        {
            get { return (DeviceViewControllerBACnet)(DoGetValue(DataSourceProperty)); }
            set { DoSetValue(DataSourceProperty, value); }
        }
        #endregion

        #region Class methods

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        // Refreshes specific list control
        private void Refresh(object sender, RoutedEventArgs e)
        {
            // The sender and event data are ignored; every call requests the same refresh with the
            // argument true.
            DataSource.RefreshData(true);
        }

        /// <summary>
        /// Public so code outside the view can flush the controller's pending-value lists without
        /// going through DataSource.
        /// </summary>
        public void FlushSendValuesLists()
        {
            DataSource.FlushChangedValuesLists();
        }

        #endregion
    }
}

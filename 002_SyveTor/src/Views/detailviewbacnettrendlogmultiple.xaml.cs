/*
 * Code-behind for a detail view of a BACnet trend log multiple object, bound to a
 * DetailViewControllerBACnetTrendLogMultiple. The constructor stores the controller, which the
 * dependency property callback makes the DataContext, and then subscribes the base class change
 * handlers to it. Edited property values are handed to the controller and announced with
 * NotifyAll. The read-log-buffer action asks the controller to open its trend log window.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetTrendlogMultiple.xaml
    /// </summary>
    public partial class DetailViewBACnetTrendlogMultiple : DetailViewBase
    {
        #region dependency properties

        /// <summary>
        /// Null default; OnDataSourceChanged makes each newly assigned controller the DataContext.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetTrendLogMultiple), typeof(DetailViewBACnetTrendlogMultiple),
                                        new PropertyMetadata(null, OnDataSourceChanged));

        #endregion dependency properties

        #region ctor

        public DetailViewBACnetTrendlogMultiple(DetailViewControllerBACnetTrendLogMultiple vm)
        {
            InitializeComponent();
            // Assigned before the event subscriptions, which read DataSource back and would throw
            // on a null controller.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            //register for changed events in model
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }


        #endregion ctor

        #region abstract base class overrides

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

        #endregion abstract base class overrides

        #region private functions

        /// <summary>
        /// Static callback for DataSourceProperty; the as-cast skips any object that is not this
        /// view type.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var m = o as DetailViewBACnetTrendlogMultiple;
            if (m != null)
            {
                m.SetDataSource();
            }
        }

        #endregion private functions

        #region public properties

        public DetailViewControllerBACnetTrendLogMultiple DataSource
        {
            set { DoSetValue(DataSourceProperty, value); }
            get { return (DetailViewControllerBACnetTrendLogMultiple)DoGetValue(DataSourceProperty); }
        }

        #endregion public properties

        #region internal functions

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion internal functions

        #region private functions

        /// <summary>
        /// Unlike the time pattern value view, no priority is attached here: the value is recorded
        /// as given, and then NotifyAll is raised.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        /// <summary>
        /// The window itself is opened by the controller; the view only relays the button event.
        /// </summary>
        private void OnReadLogBuffer(object sender, RoutedEventArgs e)
        {
            DataSource.ShowTrendLogMultipleWnd();
        }

        #endregion private functions
    }
}

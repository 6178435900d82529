/*
 * Code-behind for a detail view of a BACnet accumulator object. The constructor gives the
 * controller to DataSource and links the search box and the auto-refresh control. It then
 * subscribes the base class's change handlers to the controller's events. The overrides hand the
 * base class its send button, refresh button and proprietary tab, and ValueChanged records an
 * edited value on the controller.
 */
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using System.Windows;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetAccumulator.xaml
    /// </summary>
    public partial class DetailViewBACnetAccumulator : DetailViewBase
    {
        #region public dependence property registration

        public DetailViewBACnetAccumulator(DetailViewControllerBACnetAccumulator vm)
        {
            // Creates the named XAML elements, such as txtSearch and autoRefresh, so it has to run
            // before they are used.
            InitializeComponent();

            // Assigned before the event subscriptions, because those read DataSource back.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;

            // These handlers stay on vm even if DataSource is later given another controller.
            DataSource.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            DataSource.ChangedValuePropertyObjectAdded += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            DataSource.ChangedValuePropertyObjectRemoved += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

        // the virtual send button
        protected override Button SendButton
        {
            get
            {
                return btnSend;
            }
        }

        protected override Button RefreshButton
        {
            get
            {
                return this.BtnRefresh;
            }
        }

        // the virtual tabitem
        protected override TabItem TabItemProperietaryProperties
        {
            get
            {
                return tabProprietary;
            }
        }

        /// <summary>
        /// Registered with a null default; each change runs OnDataSourceChanged, which sets the
        /// DataContext.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetAccumulator), typeof(DetailViewBACnetAccumulator), new PropertyMetadata(null, new PropertyChangedCallback(OnDataSourceChanged)));

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The owner arrives as a DependencyObject; objects of any other type are ignored.
            var detailViewBACnetAccumulator = o as DetailViewBACnetAccumulator;
            if (detailViewBACnetAccumulator != null)
            {
                detailViewBACnetAccumulator.SetDataSource();
            }
        }

        public DetailViewControllerBACnetAccumulator DataSource
        {
            get // get the value of this bindable object property. 
            {
                return (DetailViewControllerBACnetAccumulator)DoGetValue(DataSourceProperty);
            }
            set // set the value of this bindable object property.
            {
                DoSetValue(DataSourceProperty, value);
            }
        }

        #endregion

        #region public functions

        // The DataSourceProperty will set the data context of the view
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // The change is recorded before NotifyAll, so the notification already includes it.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        #endregion

    }
}

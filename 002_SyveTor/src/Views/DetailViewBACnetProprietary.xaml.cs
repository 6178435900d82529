using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetProprietary.xaml
    /// </summary>
    public partial class DetailViewBACnetProprietary
    {
        #region properties

        #region DataSource

        /// <summary>
        /// property to access the controller. This is an dependency propterty
        /// </summary>
        public DetailViewControllerBACnetProprietary DataSource
        {
            // The getter reads the dependency property directly; DataContext follows it only
            // through OnDataSourceChanged.
            get { return (DetailViewControllerBACnetProprietary)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        /// <summary>
        /// changes data source
        /// </summary>
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        /// <summary>
        /// static method delegate when data source is changed. Call property changed method
        /// </summary>
        /// <param name="o">DetailViewBACnetProprietary</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared, so the view is found by a cast; any other owner
            // type is ignored.
            DetailViewBACnetProprietary win = o as DetailViewBACnetProprietary;
            if (win != null)
                win.SetDataSource();
        }
        /// <summary>
        /// Dependency property of datasor, holding the controller of the export interface
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetProprietary), typeof(DetailViewBACnetProprietary), new PropertyMetadata(null, OnDataSourceChanged));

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
        #endregion




        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="vm"></param>
        public DetailViewBACnetProprietary(DetailViewControllerBACnetProprietary vm)
        {
            InitializeComponent();
            // The controller is set first, because the search box, auto refresh and event hookups
            // all use it.
            DataSource = vm;
            // The search box is tied to this view and given a fixed width of 331.
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            // These subscriptions are never removed here, so the controller keeps this view alive
            // as long as it lives.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }
    }
}

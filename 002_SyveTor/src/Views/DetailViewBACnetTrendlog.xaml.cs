/*
 * Code-behind for a trend log detail view that binds its XAML to a trend log controller and gives
 * its send, refresh and proprietary-tab controls to the base view. Assigning DataSource runs the
 * dependency property callback, which makes the controller the DataContext. The constructor then
 * wires the search box, auto-refresh and controller events.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Model.BACnet;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    public partial class DetailViewBACnetTrendlog : DetailViewBase
    {
        #region ctor
        public DetailViewBACnetTrendlog(DetailViewControllerBACnetTrendLog vm)
        {
            InitializeComponent();
            // Setting this fires OnDataSourceChanged, which makes vm the DataContext for all XAML
            // bindings.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }
        #endregion ctor        
        #region xaml Overrides
        protected override Button SendButton { get { return btnSend; } }
        protected override Button RefreshButton { get { return BtnRefresh; } }
        protected override TabItem TabItemProperietaryProperties { get { return tabProprietary; } }
        #endregion xaml Overrides        
        #region property DataSource
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetTrendLog), typeof(DetailViewBACnetTrendlog),
                new PropertyMetadata((DetailViewControllerBACnetTrendLog)null, OnDataSourceChanged));
        /// <summary>
        /// Ignores senders that are not this view type; for this view, any new value, including
        /// null, becomes the DataContext.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetTrendlog view = o as DetailViewBACnetTrendlog;
            if (view != null)
                view.SetDataSource();
        }
        public DetailViewControllerBACnetTrendLog DataSource
        {
            get { return (DetailViewControllerBACnetTrendLog)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }
        #endregion property DataSource        
        #region Methods

        /// <summary>
        /// Stages the edit on the controller, then calls NotifyAll so every bound property
        /// re-reads, not just the one edited.
        /// </summary>
        void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
        private void OnReadLogBuffer(object sender, RoutedEventArgs e) {
            DataSource.ShowTrendLogWnd();
        }

        #endregion Methods
    }
}

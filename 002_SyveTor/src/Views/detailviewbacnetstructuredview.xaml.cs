/*
 * Code-behind for a WPF detail view of a structured-view controller. The controller passed to the
 * constructor goes into a dependency property. The property's change callback assigns it to
 * DataContext, which is what the XAML bindings resolve against. The constructor also points the
 * search box at this view and auto-refresh at the controller, and subscribes to the controller's
 * property-changed and changed-value add/remove events. The overrides expose this view's send
 * button, refresh button and proprietary tab to the base class.
 */
using System.Windows;
using System.ComponentModel;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Windows.Controls;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik for DetailViewBACnetStructuredView.xaml
    /// </summary>
    public partial class DetailViewBACnetStructuredView : DetailViewBase
    {
        #region Constructor

        public DetailViewBACnetStructuredView(DetailViewControllerBACnetStructuredView vm)
        {
            InitializeComponent();

            // This is set first because the event subscriptions below dereference DataSource;
            // passing a null vm makes them throw.
            this.DataSource = vm;

            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
            this.autoRefresh.ReferenceController = vm;
            
            // register for property changed events
            this.DataSource.PropertyChanged += new PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            this.DataSource.ChangedValuePropertyObjectAdded += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            this.DataSource.ChangedValuePropertyObjectRemoved += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

        #endregion

        /// <summary>
        /// These overrides give the base class the concrete controls named in this view's XAML.
        /// </summary>
        protected override Button SendButton
        {
            get { return this.btnSend; }
        }

        protected override Button RefreshButton
        {
            get { return this.BtnRefresh; }
        }

        protected override TabItem TabItemProperietaryProperties
        {
            get { return this.tabProprietary; }
        }

        #region Data Source

        private static void OnDataSourceChanged(DependencyObject o,
                                        DependencyPropertyChangedEventArgs e)
        {
            // The callback skips any owner that is not this view type, because the cast then
            // returns null.
            DetailViewBACnetStructuredView dv = o as DetailViewBACnetStructuredView;

            if (dv != null) dv.SetDataSource();
        }

        // Using a DependencyProperty as the backing store for DataSource.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetStructuredView), typeof(DetailViewBACnetStructuredView),
                                        new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewControllerBACnetStructuredView DataSource
        {
            get { return (DetailViewControllerBACnetStructuredView)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = this.DataSource;
        }
        #endregion

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // The change for prop is added to the controller first, and NotifyAll runs after it.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

/*
 * Code-behind for a detail view bound to a global-group controller. The constructor builds the
 * XAML tree, stores the controller in a dependency property whose change callback copies it into
 * DataContext, and points the search box and auto-refresh control at this view and controller. It
 * then subscribes base-class handlers to the controller's property-change and changed-value
 * events. The base class gets the send, refresh and proprietary-tab controls through the
 * overrides.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetGlobalGroup.xaml
    /// </summary>
    public partial class DetailViewBACnetGlobalGroup : DetailViewBase
    {
        #region Fields

        /// <summary>
        /// Registered under the base class's DETAILDATASOURCE name, with a null default; each value
        /// change runs OnDataSourceChanged.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(DETAILDATASOURCE, typeof(DetailViewControllerBACnetGlobalGroup), typeof(DetailViewBACnetGlobalGroup), new PropertyMetadata(null, OnDataSourceChanged));

        #endregion Fields

        #region Constructors

        public DetailViewBACnetGlobalGroup(DetailViewControllerBACnetGlobalGroup vm)
        {
            // Must run first, because txtSearch, autoRefresh and the button and tab fields are
            // only assigned by it.
            InitializeComponent();
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
             
            
            // These subscriptions read DataSource, so they come after the assignment above.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #endregion Constructors

        #region Properties
        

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

        #endregion Properties

        #region Methods

        static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var dataSource = o as DetailViewBACnetGlobalGroup;
            if (dataSource != null)
            {
                dataSource.SetDataSource();
            }
        }

        public DetailViewControllerBACnetGlobalGroup DataSource
        {
            get { return (DetailViewControllerBACnetGlobalGroup)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        /// <summary>
        /// Records the new value for prop on the controller, then calls NotifyAll on it.
        /// </summary>
        void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        #endregion Methods
    }
}

/*
 * Shows the detail view for a BACnet access zone, binding the XAML to a controller held in
 * DataSource and mirrored into DataContext. The constructor creates the elements, sets the
 * controller, connects search and auto-refresh, and subscribes the base class's handlers to the
 * controller's PropertyChanged and changed-value added and removed events. ValueChanged feeds
 * edits back by storing the value for its property and calling NotifyAll.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Factory.Controller;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetAccessZone.xaml
    /// </summary>
    public partial class DetailViewBACnetAccessZone : DetailViewBase
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource",
        typeof(DetailViewControllerBACnetAccessZone),
        typeof(DetailViewBACnetAccessZone),
        new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetAccessZone(DetailViewControllerBACnetAccessZone vm)
            : base()
        {
            // Comes first because it creates txtSearch, autoRefresh and the other named elements
            // used below.
            InitializeComponent();
            this.DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            // These subscriptions read DataSource, so they rely on the assignment above having
            // stored a non-null vm.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        protected override Button SendButton { get { return btnSend; } }
        protected override Button RefreshButton { get { return BtnRefresh; } }
        protected override TabItem TabItemProperietaryProperties { get { return tabProprietary; } }

        /// <summary>
        /// The as-cast leaves p null for any other owner type, in which case nothing happens.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetAccessZone p = o as DetailViewBACnetAccessZone;
            if (p != null) p.SetDataSource();
        }

        public DetailViewControllerBACnetAccessZone DataSource
        {
            get
            {
                return (DetailViewControllerBACnetAccessZone)DoGetValue(DataSourceProperty);
            }
            set
            {
                DoSetValue(DataSourceProperty, value);
            }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

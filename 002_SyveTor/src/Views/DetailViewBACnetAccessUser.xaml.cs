/*
 * Shows the detail view for a BACnet access user: the controller is kept in DataSource and
 * mirrored into DataContext for the XAML bindings. After construction the view listens to the
 * controller's property changes and to additions and removals of changed values, through handlers
 * inherited from the base class. Edits come back through ValueChanged, which records the value
 * against its property and then calls NotifyAll on the controller.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Factory.Controller;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetAccessUser.xaml
    /// </summary>
    public partial class DetailViewBACnetAccessUser : DetailViewBase
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource",
            typeof(DetailViewControllerBACnetAccessUser),
            typeof(DetailViewBACnetAccessUser),
            new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetAccessUser(DetailViewControllerBACnetAccessUser vm)
            : base()
        {
            InitializeComponent();

            // Setting DataSource runs OnDataSourceChanged, which sets DataContext; vm must be
            // non-null because its events are subscribed right below through DataSource.
            this.DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        protected override Button SendButton { get { return btnSend; } }
        protected override Button RefreshButton { get { return BtnRefresh; } }
        protected override TabItem TabItemProperietaryProperties { get { return tabProprietary; } }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetAccessUser p = o as DetailViewBACnetAccessUser;
            if (p != null) p.SetDataSource();
        }

        public DetailViewControllerBACnetAccessUser DataSource
        {
            get
            {
                // Reads and writes go through the base class's DoGetValue and DoSetValue rather
                // than calling GetValue and SetValue directly.
                return (DetailViewControllerBACnetAccessUser)DoGetValue(DataSourceProperty);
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
            // AddChangedValue takes the property first and the value second, the reverse of this
            // method's parameter order.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

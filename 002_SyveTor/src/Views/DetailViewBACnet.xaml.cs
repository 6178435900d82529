/*
 * Shows a BACnet controller's details by holding it in the DataSource dependency property and
 * mirroring it into DataContext, so the XAML bindings read from it. The constructor builds the
 * element tree first, then sets the controller and wires it to the search box and the auto-refresh
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Factory.Controller;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnet.xaml
    /// </summary>
    public partial class DetailViewBACnet : DetailViewBase
    {
        /// <summary>
        /// The null default means assigning a non-null controller counts as a change and runs
        /// OnDataSourceChanged; assigning the same instance again does not.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource",
            typeof(DetailViewControllerBACnet),
            typeof(DetailViewBACnet),
            new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnet(DetailViewControllerBACnet vm)
            : base()
        {
            // Must run before txtSearch and autoRefresh are touched, because it creates those
            // named elements.
            InitializeComponent();

            this.DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
        }

        /// <summary>
        /// Returning null here hands the base class no send or refresh button for this view.
        /// </summary>
        protected override Button SendButton { get { return null; } }
        protected override Button RefreshButton { get { return null; } }
        protected override TabItem TabItemProperietaryProperties { get { return tabProprietary; } }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnet p = o as DetailViewBACnet;
            if (p != null) p.SetDataSource();
        }

        public DetailViewControllerBACnet DataSource
        {
            get
            {
                return (DetailViewControllerBACnet)GetValue(DataSourceProperty);
            }
            set
            {
                SetValue(DataSourceProperty, value);
            }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

    }
}

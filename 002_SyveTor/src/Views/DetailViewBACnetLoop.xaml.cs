/*
 * Window that shows a DetailViewControllerBACnetLoop passed to its constructor. Assigning
 * DataSource stores the controller in a dependency property, whose change callback makes it the
 * DataContext so that bindings follow the current controller. The constructor also gives the
 * controller to the auto-refresh control and subscribes to its property-change and changed-value
 * add and remove events. The overridden properties hand the base type this view's send button,
 * refresh button and proprietary-properties tab.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    ///     Interaktionslogik für DetailViewBACnetLoop.xaml
    /// </summary>
    public partial class DetailViewBACnetLoop
    {
        public DetailViewBACnetLoop(DetailViewControllerBACnetLoop vm)
        {
            InitializeComponent();
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            // These subscriptions attach to the controller assigned just above. Setting DataSource
            // again later does not move them to the new controller.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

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

        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
            typeof(DetailViewControllerBACnetLoop), typeof(DetailViewBACnetLoop),
            new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Runs on every change of DataSourceProperty, including the first assignment in the
        /// constructor.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var c = o as DetailViewBACnetLoop;
            if (c != null)
            {
                c.SetDataSource();
            }
        }

        public new DetailViewControllerBACnetLoop DataSource
        {
            get
            {
                return (DetailViewControllerBACnetLoop)DoGetValue(DataSourceProperty);
            }
            set
            {
                DoSetValue(DataSourceProperty, value);
            }
        }

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }
    

        /// <summary>
        /// Records the edited value for prop before calling NotifyAll, so anything refreshed by the
        /// notification already sees the stored change.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

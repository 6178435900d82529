/*
 * Shows the detail view for a BACnet command object with the same wiring as the other BACnet
 * detail views: the controller is stored in DataSource, copied to DataContext on change, and
 * handed to the auto-refresh control, while the search box gets this view. The base class receives
 * the send and refresh buttons and the proprietary tab, and its handlers follow the controller's
 * property and changed-value events. ValueChanged records an edited value and calls NotifyAll.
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
    /// Interaktionslogik für DetailViewBACnetCommand.xaml
    /// </summary>
    public partial class DetailViewBACnetCommand : DetailViewBase
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource",
            typeof(DetailViewControllerBACnetCommand),
            typeof(DetailViewBACnetCommand),
            new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetCommand(DetailViewControllerBACnetCommand vm)
            : base()
        {
            // Has to run first; the named elements it creates are used on the following lines.
            InitializeComponent();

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

        /// <summary>
        /// Runs only when the stored controller actually changes, since WPF skips the callback when
        /// an equal value is set.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetCommand p = o as DetailViewBACnetCommand;
            if (p != null) p.SetDataSource();
        }

        public DetailViewControllerBACnetCommand DataSource
        {
            get
            {
                return (DetailViewControllerBACnetCommand)DoGetValue(DataSourceProperty);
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

        /// <summary>
        /// Each edit is added to the controller's changed values, and NotifyAll is called
        /// afterwards.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

/*
 * Code-behind of a detail view over a DetailViewControllerBACnetBinaryInput. Setting DataSource
 * makes the controller the DataContext through the change callback. The constructor then wires the
 * search box and auto-refresh control to the controller and subscribes to its change events. Value
 * edits are recorded on the controller.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Model.BACnet;
using BACnetControllers = SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetBinaryInput.xaml
    /// </summary>
    public partial class DetailViewBACnetBinaryInput : DetailViewBase
    {
        /// <summary>
        /// The change callback keeps DataContext in step with DataSource.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(BACnetControllers.DetailViewControllerBACnetBinaryInput), typeof(DetailViewBACnetBinaryInput), new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// vm must not be null: the event subscriptions go through DataSource. A null value also
        /// raises no change callback, so DataContext stays unset.
        /// </summary>
        public DetailViewBACnetBinaryInput(BACnetControllers.DetailViewControllerBACnetBinaryInput vm)
        {
            // This must come before txtSearch and autoRefresh are used, because it creates them.
            InitializeComponent();
            DataSource = vm;
            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            DataSource.PropertyChanged += new PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            DataSource.ChangedValuePropertyObjectAdded += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            DataSource.ChangedValuePropertyObjectRemoved += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

        /// <summary>
        /// These give the base view this XAML's send and refresh buttons and its proprietary tab.
        /// </summary>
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

        /// <summary>
        /// The callback is static and shared, so the view is taken from the sender. It runs only
        /// when the value actually changes.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetBinaryInput view = o as DetailViewBACnetBinaryInput;
            if (view != null)
                view.SetDataSource();
        }

        public BACnetControllers.DetailViewControllerBACnetBinaryInput DataSource
        {
            get { return (BACnetControllers.DetailViewControllerBACnetBinaryInput)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // The change is stored for its property before NotifyAll runs.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

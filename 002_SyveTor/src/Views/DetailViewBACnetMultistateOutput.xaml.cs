/*
 * Code-behind for a BACnet multistate output detail view. The constructor hands the controller to
 * the DataSource dependency property, whose change callback makes it the DataContext, and then
 * links the search box, auto-refresh and change events to the same controller. Edited values come
 * in through ValueChanged and are queued on the controller, and a present value is stamped with
 * the selected priority first. The priority combo box and the set-null button pass straight to
 * controller methods.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetMultistateOutput.xaml
    /// </summary>
    public partial class DetailViewBACnetMultistateOutput
    {
        protected override System.Windows.Controls.Button SendButton { get { return btnSend; } }
        protected override System.Windows.Controls.Button RefreshButton { get { return BtnRefresh; } }
        protected override System.Windows.Controls.TabItem TabItemProperietaryProperties { get { return tabProprietary; } }

        public DetailViewBACnetMultistateOutput(DetailViewControllerBACnetMultistateOutput vm)
        {
            InitializeComponent();
            // The vm passed in must not be null: the event subscriptions below read DataSource. A
            // non-null value also differs from the null default, so OnDataSourceChanged runs here
            // and sets DataContext.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;

            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by the registration, so the instance is recovered
            // from the sender before its DataContext is updated.
            DetailViewBACnetMultistateOutput dv = o as DetailViewBACnetMultistateOutput;
            if (dv != null)
                dv.SetDataSource();
        }

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetMultistateOutput),
            typeof(DetailViewBACnetMultistateOutput),
            new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewControllerBACnetMultistateOutput DataSource
        {
            get { return (DetailViewControllerBACnetMultistateOutput)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // Only a PresentValue write carries a priority, which is the one chosen in the combo
            // box at the moment of the edit. Every other property is queued without one.
            if (prop.PropertyId == SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PresentValue)
            {
                prop.Priority = DataSource.SelectedPrio;
            }
            DataSource.AddChangedValue(prop, value);
            // Notification follows the queueing so that bindings see the updated change list.
            DataSource.NotifyAll();
        }

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cb = sender as System.Windows.Controls.ComboBox;
            
            // Only a KeyValuePair<int, string> item is acted on, and its Key is the priority
            // number passed on. The type test also rejects a null selection, so selecting nothing
            // does nothing.
            if (cb != null && cb.SelectedItem != null && cb.SelectedItem is System.Collections.Generic.KeyValuePair<int, string>)
            {
                DataSource.CheckAndSetHigherPrio(((System.Collections.Generic.KeyValuePair<int, string>)cb.SelectedItem).Key);                   
            }
        }
    }
}

/*
 * Code-behind for a detail view whose data source is a DetailViewControllerBACnetBinaryOutput. The
 * constructor stores the controller in the DataSource dependency property, whose change callback
 * makes it the DataContext, and then hooks the controller's events to handlers inherited from
 * DetailViewBase. The overridden properties give the base class the send and refresh buttons and
 * the proprietary tab. UI handlers pass user actions to the controller, and ValueChanged stamps
 * edits of the present value with the selected priority before recording them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SyveTor.Controls;
using SyveTor.Model.BACnet;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Factory;
using SyveTor.Controls.Schedule;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views {
    /// <summary>
    /// Interaction logic for DetailViewBACnetBinaryOutput.xaml
    /// </summary>
    public partial class DetailViewBACnetBinaryOutput : DetailViewBase {

        /// <summary>
        /// InitializeComponent must run first because it creates txtSearch, autoRefresh and the
        /// buttons; DataSource must be set before the subscriptions below, which dereference it.
        /// </summary>
        public DetailViewBACnetBinaryOutput(DetailViewControllerBACnetBinaryOutput vm) {
            InitializeComponent();
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            //better solution would be binding, but i didn´t find out how
            txtSearch.TextBoxWidth = 331;

            // Auto refresh gets the controller directly, not through the DataSource property.
            autoRefresh.ReferenceController = vm;

            //eventListener
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        /// <summary>
        /// The base class reaches the XAML-named controls only through these overrides.
        /// </summary>
        protected override System.Windows.Controls.Button SendButton {
            get {
                return this.btnSend;
            }
        }

        protected override System.Windows.Controls.Button RefreshButton {
            get {
                return this.BtnRefresh;
            }
        }

        protected override TabItem TabItemProperietaryProperties {
            get { return this.tabProprietary; }
        }


        private void SetNull_Click(object sender, RoutedEventArgs e) {
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e) {
            ComboBox box = sender as ComboBox;

            // The type check makes the cast safe; only the integer key, the priority number, is
            // passed on and the display string is ignored.
            if (box != null && box.SelectedItem != null && box.SelectedItem is KeyValuePair<int, string>) {
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)box.SelectedItem).Key);
            }
        }

        //handle datasource change event of current instance
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            // Returns early when the callback fires for a different type.
            DetailViewBACnetBinaryOutput View = o as DetailViewBACnetBinaryOutput;

            if (View != null) {
                View.SetDataSource();
            }
        }


        /// <summary>
        /// this is the property which is to set as datasource
        /// you have to implement this for your datasource
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
      "DataSource", typeof(DetailViewControllerBACnetBinaryOutput),
        typeof(DetailViewBACnetBinaryOutput), new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Get Set the current datasource
        /// </summary>
        public DetailViewControllerBACnetBinaryOutput DataSource {
            get {
                return (DetailViewControllerBACnetBinaryOutput)this.DoGetValue(DataSourceProperty);
            }
            set {
                this.DoSetValue(DataSourceProperty, value);
            }
        }

        //needed to correct set the datacontext
        internal void SetDataSource() {
            this.DataContext = this.DataSource;
        }


        /// <summary>
        /// Only PresentValue writes take the selected priority; other properties keep whatever
        /// priority they already carry.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop) {
            if (prop.PropertyId == eBACnetPropertyId.PresentValue) {
                prop.Priority = DataSource.SelectedPrio;
            }
            // Records the edit as a pending change, then NotifyAll tells bindings to refresh.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

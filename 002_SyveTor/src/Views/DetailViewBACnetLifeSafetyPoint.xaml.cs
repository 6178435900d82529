using System.Windows;
using System.Windows.Controls;

using SyveTor.Controls;
using SyveTor.Model.BACnet;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Factory;
using SyveTor.Controls.Schedule;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views {
    /// <summary>
    /// Interaction logic for DetailViewBACnetLifeSafetyPoint.xaml
    /// </summary>
    public partial class DetailViewBACnetLifeSafetyPoint : DetailViewBase {

        /// <summary>
        /// The order matters: DataSource is set first because the event hooks below dereference it,
        /// and setting it also sets the DataContext through OnDataSourceChanged.
        /// </summary>
        public DetailViewBACnetLifeSafetyPoint(DetailViewControllerBACnetLifeSafetyPoint vm) {
            InitializeComponent();
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            //better solution would be binding, but i didn´t find out how
            txtSearch.TextBoxWidth = 331;

            // The auto refresh control gets the controller passed in directly, not read back from
            // the dependency property.
            autoRefresh.ReferenceController = vm;

            //eventListener
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            // These handlers are added here and never removed in this class, so the controller
            // holds a reference to the view for as long as it lives.
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        /// <summary>
        /// The base class reaches the buttons and the proprietary tab only through these overrides,
        /// so each must return a control named in the XAML.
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

        //handle datasource change event of current instance
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            // The callback is static and shared, so the sender is cast back to this view; for any
            // other type it does nothing.
            DetailViewBACnetLifeSafetyPoint View = o as DetailViewBACnetLifeSafetyPoint;

            if (View != null) {
                View.SetDataSource();
            }
        }


        /// <summary>
        /// this is the property which is to set as datasource
        /// you have to implement this for your datasource
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
      "DataSource", typeof(DetailViewControllerBACnetLifeSafetyPoint),
        typeof(DetailViewBACnetLifeSafetyPoint), new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Get Set the current datasource
        /// </summary>
        public DetailViewControllerBACnetLifeSafetyPoint DataSource {
            get {
                return (DetailViewControllerBACnetLifeSafetyPoint)this.DoGetValue(DataSourceProperty);
            }
            set {
                this.DoSetValue(DataSourceProperty, value);
            }
        }

        //needed to correct set the datacontext
        internal void SetDataSource() {
            // Setting DataContext here is what lets the XAML bindings see the controller whenever
            // DataSource is replaced.
            this.DataContext = this.DataSource;
        }


        /// <summary>
        /// The value is recorded first and NotifyAll runs after, so bindings refresh with the
        /// pending change already stored.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop) {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

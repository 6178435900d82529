/*
 * Detail page for a BACnet multistate input object. The controller passed to the constructor is
 * stored in the DataSource dependency property, and that property's change callback makes it the
 * DataContext so the XAML bindings resolve against it. The constructor also hooks the search box
 * and auto-refresh control to this page and its controller, and subscribes handlers inherited from
 * DetailViewBase to the controller's property-change and changed-value add/remove events. The
 * overridden properties hand the base class this page's send button, refresh button and
 * proprietary-properties tab. Edits come back through ValueChanged, which queues the value on the
 * controller.
 */
using System.Data.OleDb;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory;
using SyveTor.Tools;
using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction Logic for DetailViewBACnetMultistateInput.xaml
    /// </summary>
    public partial class DetailViewBACnetMultistateInput : DetailViewBase
    {
        #region DataSourceProperty Register

        /// <summary>
        /// Identifies the <see cref="DataSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetMultistateInput), typeof(DetailViewBACnetMultistateInput), new PropertyMetadata((PropertyChangedCallback)null, new PropertyChangedCallback(OnDataSourceChanged)));

        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="DetailViewBACnetMultistateInput" /> class.
        /// </summary>
        public DetailViewBACnetMultistateInput(DetailViewControllerBACnetMultistateInput vm)
        {
            
            // Must run first: txtSearch, autoRefresh and the buttons exist only after the XAML has
            // been loaded.
            this.InitializeComponent();
            // A change of DataSourceProperty runs OnDataSourceChanged, which sets DataContext, so
            // this assignment is what connects the bindings to vm.
            this.DataSource = vm;

            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;

            this.autoRefresh.ReferenceController = vm;
            // These are the only links from controller events to the page; the handlers themselves
            // live in DetailViewBase.
            this.DataSource.PropertyChanged += this.OnDataSourcePropertyChanged;
            this.DataSource.ChangedValuePropertyObjectAdded += this.OnDataSourceChangedValuePropertyObjectAdded;
            this.DataSource.ChangedValuePropertyObjectRemoved += this.OnDataSourceChangedValuePropertyObjectRemoved;
            
        }

        #region Properties
        /// <summary>
        /// Lets DetailViewBase work with this page's own send button without knowing its XAML name.
        /// </summary>
        protected override System.Windows.Controls.Button SendButton
        {
            get
            {
                return this.btnSend;
            }
        }

        protected override System.Windows.Controls.Button RefreshButton
        {
            get
            {
                return this.BtnRefresh;
            }
        }

        /// <summary>
        /// Supplies the tab holding proprietary properties to the base class.
        /// </summary>
        protected override System.Windows.Controls.TabItem TabItemProperietaryProperties
        {
            get
            {
                return this.tabProprietary;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when [data source changed].
        /// </summary>
        /// <param name="o">The o.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all instances, so the sender is cast; any other
            // type makes the as-cast yield null and nothing happens.
            var dvco = o as DetailViewBACnetMultistateInput;
            if (dvco != null)
            {
                dvco.SetDataSource();
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        /// <value>The data source.</value>
        public DetailViewControllerBACnetMultistateInput DataSource
        {
            // Dependency property values come back as object and are cast to the controller type.
            get { return (DetailViewControllerBACnetMultistateInput)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the data source.
        /// </summary>
        internal void SetDataSource()
        {
            // Keeps DataContext and DataSource the same object whenever DataSource changes.
            DataContext = DataSource;
        }

        #endregion

        /// <summary>
        /// Queues the edited value against its property object, then NotifyAll refreshes dependent
        /// bindings; unlike the multistate value page, no write priority is set here.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

/*
 * Detail page for a BACnet multistate value object, built like the multistate input page: the
 * controller becomes the DataSource dependency property and, through its change callback, the
 * DataContext, and base-class handlers are subscribed to its property-change and changed-value
 * events. It also handles write priority. ValueChanged stamps a PresentValue edit with the
 * controller's SelectedPrio before queuing it, PrioSelectionChanged passes the chosen priority to
 * the controller, and SetNull_Click asks the controller to set the present value to null. The
 * overridden properties hand DetailViewBase the send button, refresh button and proprietary tab.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyveTor.Factory;
using SyveTor.Tools;
using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction Logic for DetailViewBACnetMultistateValue.xaml
    /// </summary>
    public partial class DetailViewBACnetMultistateValue : DetailViewBase
    {
        /// <summary>
        /// Identifies the <see cref="DataSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetMultistateValue), typeof(DetailViewBACnetMultistateValue), new PropertyMetadata((PropertyChangedCallback)null, new PropertyChangedCallback(OnDataSourceChanged)));

        public DetailViewBACnetMultistateValue(DetailViewControllerBACnetMultistateValue vm)
        {

            // Named elements such as txtSearch and autoRefresh exist only after this call.
            this.InitializeComponent();
            // Changing DataSourceProperty runs OnDataSourceChanged, which makes vm the
            // DataContext.
            this.DataSource = vm;

            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;

            this.autoRefresh.ReferenceController = vm;
            // These subscriptions route controller notifications to handlers defined in
            // DetailViewBase.
            this.DataSource.PropertyChanged += this.OnDataSourcePropertyChanged;
            this.DataSource.ChangedValuePropertyObjectAdded += this.OnDataSourceChangedValuePropertyObjectAdded;
            this.DataSource.ChangedValuePropertyObjectRemoved += this.OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #region Properties
        /// <summary>
        /// Gives DetailViewBase this page's send button.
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
            // The static callback serves all instances, so the sender is cast; a sender of another
            // type gives null and is ignored.
            var dvco = o as DetailViewBACnetMultistateValue;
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
        public DetailViewControllerBACnetMultistateValue DataSource
        {
            get { return (DetailViewControllerBACnetMultistateValue)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the data source.
        /// </summary>
        internal void SetDataSource()
        {
            // Keeps DataContext in step with each new DataSource.
            DataContext = DataSource;
        }

        #endregion


        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // Only PresentValue writes carry a priority; any other property is queued with its
            // Priority untouched.
            if (prop.PropertyId == SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PresentValue)
            {
                // Uses the priority selected on the controller at the moment of the edit.
                prop.Priority = DataSource.SelectedPrio;
            }
            DataSource.AddChangedValue(prop, value);
            // Refreshes dependent bindings after the change has been queued.
            DataSource.NotifyAll();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;

            // Guards against a non-ComboBox sender and against a cleared selection, which raises
            // SelectionChanged with a null item.
            if (combo != null && combo.SelectedItem != null)
            {
                // Items are expected to be KeyValuePair<int, string>, and any other item type is
                // ignored; selecting a pair with Key 8 calls CheckAndSetHigherPrio(8), passing
                // only the integer key.
                if (combo.SelectedItem is KeyValuePair<int, string>)
                    DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)combo.SelectedItem).Key);
            }
        }

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            // Nulling the present value is left entirely to the controller.
            DataSource.SetPVNull();
        }
    }
}

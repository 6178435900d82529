/*
 * Binds the BACnet date-time-value detail view to its controller, and adds priority handling for
 * the present value. The constructor stores the controller in DataSource, whose callback sets
 * DataContext, then wires the search box, the auto-refresh control and the controller's change
 * events. Edits reach the controller through ValueChanged, which stamps the selected priority on
 * present-value edits. The priority combo box and the null button are also routed to the
 * controller. The overrides give the base class the concrete send, refresh and proprietary-tab
 * controls.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Collections.Generic;

using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetDateTimeValue.xaml
    /// </summary>
    public partial class DetailViewBACnetDateTimeValue : DetailViewBase
    {
        /// <summary>
        /// Registering a change callback means each assignment of a different controller reaches
        /// SetDataSource, which keeps DataContext in step with DataSource.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetDateTimeValue), typeof(DetailViewBACnetDateTimeValue), new PropertyMetadata(null, OnDataSourceChanged));

        #region Private Data

        #endregion

        #region Private Methods

        #endregion

        #region constructor

        public DetailViewBACnetDateTimeValue(DetailViewControllerBACnetDateTimeValue vm)
        {
            InitializeComponent();
            // DataSource must be set before the lines below, which dereference it; a null
            // controller therefore fails at the event subscriptions.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            DataSource.PropertyChanged += new PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            DataSource.ChangedValuePropertyObjectAdded += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            DataSource.ChangedValuePropertyObjectRemoved += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

        #endregion

        #region virtual properties from base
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
        #endregion

        #region Public Properties

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetDateTimeValue view = o as DetailViewBACnetDateTimeValue;
            if (view != null)
                view.SetDataSource();
        }

        public DetailViewControllerBACnetDateTimeValue DataSource
        {
            get { return (DetailViewControllerBACnetDateTimeValue)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        #endregion

        #region Public Methods

        #endregion

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #region Event Handler

        /// <summary>
        /// Only a PresentValue edit takes the controller's SelectedPrio; other properties keep the
        /// Priority they already carry. The priority is set on the property object before
        /// AddChangedValue, so the stored change carries it.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            if (prop.PropertyId == eBACnetPropertyId.PresentValue)
                prop.Priority = DataSource.SelectedPrio;
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        /// <summary>
        /// Calls SetPVNull on the controller; what gets written is decided there.
        /// </summary>
        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        /// <summary>
        /// Skips a cleared selection and any item that is not a KeyValuePair&lt;int, string&gt;.
        /// For a pair with key 8, only 8 is passed to CheckAndSetHigherPrio, and the display text
        /// is dropped.
        /// </summary>
        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null && comboBox.SelectedItem != null && comboBox.SelectedItem is KeyValuePair<int, string>)
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)comboBox.SelectedItem).Key);
        }

        #endregion
    }
}

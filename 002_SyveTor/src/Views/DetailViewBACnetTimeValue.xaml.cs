/*
 * Code-behind for a BACnet time-value detail view. The constructor binds a
 * DetailViewControllerBACnetTimeValue as the view's controller and wires the search box,
 * auto-refresh and three controller events to it. User edits are forwarded to that controller:
 * value changes are queued with the selected priority, the null button clears the present value,
 * and the priority combo box passes its chosen key on.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetTimeValue.xaml
    /// </summary>
    public partial class DetailViewBACnetTimeValue
    {
        #region properties

        #region DataSource

        /// <summary>
        /// property to access the controller. This is an dependency propterty
        /// </summary>
        public DetailViewControllerBACnetTimeValue DataSource
        {
            // Reads and writes go through DoGetValue and DoSetValue rather than GetValue and
            // SetValue.
            get { return (DetailViewControllerBACnetTimeValue)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }
        /// <summary>
        /// changes data source
        /// </summary>
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        /// <summary>
        /// static method delegate when data source is changed. Call property changed method
        /// </summary>
        /// <param name="o">DetailViewBACnetTimeValue</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetTimeValue win = o as DetailViewBACnetTimeValue;
            if (win != null)
                win.SetDataSource();
        }
        /// <summary>
        /// Dependency property of datasor, holding the controller of the export interface
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetTimeValue), typeof(DetailViewBACnetTimeValue), new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// These overrides hand the XAML send button, refresh button and proprietary tab to the
        /// members the base class declares.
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
        #endregion
        #endregion

        /// <summary>
        /// Constructor to build this view window
        /// </summary>
        /// <param name="vm"></param>
        public DetailViewBACnetTimeValue(DetailViewControllerBACnetTimeValue vm)
        {
            // Named controls such as txtSearch and autoRefresh exist only after
            // InitializeComponent, so it must run before the lines below touch them.
            InitializeComponent();
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            // DataSource is dereferenced here, so a null vm fails at this point.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        /// <summary>
        /// Only a PresentValue write takes the priority picked in the combo box; other properties
        /// keep whatever Priority they already carry. The change is then queued on the controller
        /// and NotifyAll is called.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            if (prop.PropertyId == SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PresentValue)
            {
                prop.Priority = DataSource.SelectedPrio;
            }
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // The type test also rejects a null selection, so only an entry of the priority list,
            // a KeyValuePair<int, string>, reaches the controller.
            if (comboBox != null && comboBox.SelectedItem != null && comboBox.SelectedItem is KeyValuePair<int, string>)
            {
                // Only the integer key goes to CheckAndSetHigherPrio; the display text is dropped.
                DataSource.CheckAndSetHigherPrio( ((KeyValuePair<int, string>) comboBox.SelectedItem).Key);
            }
        }
    }
}

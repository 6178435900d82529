/*
 * Shows a BACnet bit-string value object through a DetailViewControllerBACnetBitStringValue.
 * Construction stores the controller in the DataSource dependency property, whose callback makes
 * it the DataContext, and then connects the search box, the auto-refresh control and the
 * base-class event handlers. Edits go through ValueChanged, which gives a present-value edit the
 * write priority currently selected on the controller before queuing it. The priority combo box
 * sends the chosen key to the controller through CheckAndSetHigherPrio, and the null button calls
 * SetPVNull. DetailViewBase receives the send button, refresh button and proprietary tab through
 * the overrides.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyveTor.Controls;
using SyveTor.Model.BACnet;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
	/// <summary>
	/// Interaction logic for DetailViewBACnetBitStringValue.xaml
	/// </summary>
	public partial class DetailViewBACnetBitStringValue : DetailViewBase
    {
        #region Data members

        /// <summary>
        /// The default is null, so assigning the controller in the constructor fires
        /// OnDataSourceChanged.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
                                                                                                   typeof(DetailViewControllerBACnetBitStringValue),
                                                                                                   typeof(
                                                                                                       DetailViewBACnetBitStringValue
                                                                                                       ),
                                                                                                   new PropertyMetadata(
                                                                                                       null,
                                                                                                       OnDataSourceChanged
                                                                                                       )
            );

        #endregion

        #region Constructors

        public DetailViewBACnetBitStringValue(DetailViewControllerBACnetBitStringValue vm)
        {
            // txtSearch, autoRefresh and the buttons are created here, so this call must come
            // before any of them is used.
            this.InitializeComponent();
            // A null vm keeps the null default, and the DataSource subscriptions below then fail
            // with a NullReferenceException.
            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            // These subscriptions read the stored DataSource, so the assignment above must come
            // first.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #endregion

        #region Base class override

        /// <summary>
        /// Gives DetailViewBase the XAML send button for its shared handling.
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

        #region Dependency Properties' change handler invoker methods

        /// <summary>
        /// A static metadata callback: the cast gets the view instance back, and any other type is
        /// ignored.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetBitStringValue dv = o as DetailViewBACnetBitStringValue;
            if (dv != null) dv.SetDataSource();
        }

        #endregion

        #region Properties

        public DetailViewControllerBACnetBitStringValue DataSource
        {
            get { return (DetailViewControllerBACnetBitStringValue)(DoGetValue(DataSourceProperty)); }
            set { DoSetValue(DataSourceProperty, value); }
        }
        #endregion

        #region Class methods

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion

        #region Event handler

        /// <summary>
        /// As in the pattern-value view, the present value gets the selected write priority before
        /// it is queued.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // Only a PresentValue edit is stamped with a priority; edits to other properties keep
            // whatever Priority their object already has.
            if (prop.PropertyId == SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PresentValue)
            {
                // The priority is written onto prop before AddChangedValue, so the queued change
                // carries the priority that was selected when the edit was made.
                prop.Priority = DataSource.SelectedPrio;
            }
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        // Sets PV to NULL
        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            // The whole action happens in the controller; nothing in this view checks or changes
            // the selected priority first.
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            // The type test also rules out a cleared selection. An item that is not a
            // KeyValuePair<int, string> is ignored, so only items built that way change the
            // priority.
            if ((combo != null) && (combo.SelectedItem != null) && (combo.SelectedItem is KeyValuePair<int, string>))
            {
                // Only the integer Key is passed on; for example, selecting an item with Key 8
                // calls CheckAndSetHigherPrio(8), and the display string is dropped.
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)combo.SelectedItem).Key);
            }
        }

        #endregion
    }
}

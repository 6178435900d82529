/*
 * Code-behind for a detail view that edits a BACnet binary value object through a
 * DetailViewControllerBACnetBinaryValue. Assigning the controller to the DataSource dependency
 * property also makes it the DataContext. The constructor hooks the controller's change events to
 * handlers inherited from DetailViewBase. User actions, such as setting the present value to null,
 * choosing a priority or editing a property value, go straight to the controller.
 */
namespace SyveTor.Views
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using SolreZo.BACnet.BACnetBaseLibrary;
    using SyveTor.Factory;
    using SyveTor.Factory.Controller.BACnet;
    using SyveTor.Model.BACnet;
    using SyveTor.StringTables;

    public partial class DetailViewBACnetBinaryValue : DetailViewBase
    {
        #region --Attribute--

        /// <summary>
        /// Registered with OnDataSourceChanged, so each new controller assigned to DataSource also
        /// becomes the view's DataContext; assigning the same instance again raises no callback.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetBinaryValue), typeof(DetailViewBACnetBinaryValue), new PropertyMetadata(null, OnDataSourceChanged));

        #endregion

        #region --Ctor--

        public DetailViewBACnetBinaryValue(DetailViewControllerBACnetBinaryValue vm)
        {
            InitializeComponent();
            // Must run before the subscriptions below, which read the controller back through
            // DataSource.
            this.DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;

            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #endregion

        #region --Properties--

        protected override Button SendButton
        {
            get { return btnSend; }
        }

        protected override Button RefreshButton
        {
            get { return BtnRefresh; }
        }

        protected override TabItem TabItemProperietaryProperties { get { return tabProprietary; } }

        #endregion

        #region --Eventhandler--

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cmbPrio = sender as ComboBox;
            // The combo's items are expected to be KeyValuePair<int, string>, and only the integer
            // key goes to the controller; no selection or any other item type is ignored.
            if (cmbPrio != null && cmbPrio.SelectedItem != null && cmbPrio.SelectedItem is KeyValuePair<int, string>)
            {
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)cmbPrio.SelectedItem).Key);
            }
        }

        #endregion

        #region --Methods--

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetBinaryValue view = o as DetailViewBACnetBinaryValue;
            if (view != null)
            {
                view.SetDataSource();
            }
        }

        public DetailViewControllerBACnetBinaryValue DataSource
        {
            get { return (DetailViewControllerBACnetBinaryValue)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // Only a PresentValue change takes the priority chosen in the combo; other properties
            // are recorded with whatever Priority they already carry.
            if (prop.PropertyId == eBACnetPropertyId.PresentValue)
            {
                prop.Priority = DataSource.SelectedPrio;
            }
            DataSource.AddChangedValue(prop, value);
            // Runs after AddChangedValue, so listeners are notified once the new value has been
            // recorded.
            DataSource.NotifyAll();
        }
        #endregion
    }
}

/*
 * Shows a BACnet date-time pattern value object through a
 * DetailViewControllerBACnetDateTimePatternValue. The constructor places the controller in the
 * DataSource dependency property, whose change callback sets it as the DataContext. It then ties
 * the search box and auto-refresh control to the view and controller and routes the controller's
 * events to DetailViewBase handlers. ValueChanged stamps present-value edits with the controller's
 * selected priority before queuing them and calling NotifyAll. The priority combo box forwards its
 * integer key to CheckAndSetHigherPrio, and the null button hands the present value to SetPVNull.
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
	/// Interaction logic for DetailViewBACnetDateTimePatternValue.xaml
	/// </summary>
	public partial class DetailViewBACnetDateTimePatternValue : DetailViewBase
    {
        #region Data members

        /// <summary>
        /// A null default, so the first real controller assignment fires OnDataSourceChanged.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
                                                                                                   typeof(DetailViewControllerBACnetDateTimePatternValue),
                                                                                                   typeof(
                                                                                                       DetailViewBACnetDateTimePatternValue
                                                                                                       ),
                                                                                                   new PropertyMetadata(
                                                                                                       null,
                                                                                                       OnDataSourceChanged
                                                                                                       )
            );

        #endregion

        #region Constructors

        public DetailViewBACnetDateTimePatternValue(DetailViewControllerBACnetDateTimePatternValue vm)
        {
            // Creates the named XAML controls, so it has to run before any of them is set up.
            this.InitializeComponent();
            // The subscriptions below read DataSource, so a null vm would make them throw.
            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            // The view's base class handles property changes and pending-value additions and
            // removals, driven by these subscriptions.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #endregion

        #region Base class override

        /// <summary>
        /// Gives DetailViewBase the send button defined in this view's XAML.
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
        /// WPF calls this static callback with the owning object, which the cast turns back into
        /// the view; anything else is skipped.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetDateTimePatternValue dv = o as DetailViewBACnetDateTimePatternValue;
            if (dv != null) dv.SetDataSource();
        }

        #endregion

        #region Properties

        public DetailViewControllerBACnetDateTimePatternValue DataSource
        {
            get { return (DetailViewControllerBACnetDateTimePatternValue)(DoGetValue(DataSourceProperty)); }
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

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            var pid = prop.PropertyId;
            // Only PresentValue edits take the selected priority; all other properties go to the
            // queue with their existing Priority.
            if (pid != null && pid == SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PresentValue)
                prop.Priority = ((DetailViewControllerBACnetDateTimePatternValue)DataSource).SelectedPrio;
            // Queuing comes first, so NotifyAll runs only once the edit is in the controller's
            // pending changes.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        // Sets PV to NULL
        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            // Any selection that is null or not a KeyValuePair<int, string> falls through, and the
            // priority stays as it was.
            if ((combo != null) && (combo.SelectedItem != null) && (combo.SelectedItem is KeyValuePair<int, string>))
            {
                // Sends only the key; an item with Key 8, for example, results in
                // CheckAndSetHigherPrio(8).
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)combo.SelectedItem).Key);
            }
        }

        #endregion
    }
}

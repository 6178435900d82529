/*
 * Code-behind for a detail view of a BACnet time pattern value object. It binds to a
 * DetailViewControllerBACnetTimePatternValue and forwards user edits to it. The constructor
 * assigns the controller, which the dependency property callback makes the DataContext, and then
 * subscribes the base class handlers to the controller's change events. Edited values are recorded
 * on the controller, and a present value edit also takes the priority chosen in the view. The
 * priority combo box and the set-null button call the controller directly.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetTimePatternValue.xaml
    /// </summary>
    public partial class DetailViewBACnetTimePatternValue : DetailViewBase
    {
        #region dependency properties

        /// <summary>
        /// Registered with a null default and OnDataSourceChanged, so every assignment of
        /// DataSource pushes the new controller into DataContext for the XAML bindings.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetTimePatternValue), typeof(DetailViewBACnetTimePatternValue),
                                        new PropertyMetadata(null, OnDataSourceChanged));

        #endregion dependency properties

        #region ctor

        public DetailViewBACnetTimePatternValue(DetailViewControllerBACnetTimePatternValue vm)
        {
            InitializeComponent();
            // Must run before the subscriptions below, which read DataSource back; a null vm makes
            // those subscriptions throw.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            //register for changed events in model
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }


        #endregion ctor

        #region abstract base class overrides

        /// <summary>
        /// Hands the base class the send button, refresh button and proprietary tab declared in the
        /// XAML.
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

        #endregion abstract base class overrides

        #region private functions

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var m = o as DetailViewBACnetTimePatternValue;
            if (m != null)
            {
                m.SetDataSource();
            }
        }

        #endregion private functions

        #region public properties

        public DetailViewControllerBACnetTimePatternValue DataSource
        {
            set { DoSetValue(DataSourceProperty, value); }
            get { return (DetailViewControllerBACnetTimePatternValue)DoGetValue(DataSourceProperty); }
        }

        #endregion public properties

        #region internal functions

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion internal functions

        #region private functions

        /// <summary>
        /// The priority is written onto prop before prop is passed to AddChangedValue, and
        /// NotifyAll runs last. A property without a PropertyId, or with any other property id,
        /// keeps its existing priority.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            //set also objects priority if presentvalue was changed
            if (prop.PropertyId != null && prop.PropertyId.Value == eBACnetPropertyId.PresentValue)
            {
                prop.Priority = DataSource.SelectedPrio;
            }

            //add changed property value
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        /// <summary>
        /// Only an item of type KeyValuePair&lt;int, string&gt; is acted on, and its integer key is
        /// passed on: selecting an entry with key 8 calls CheckAndSetHigherPrio(8). Any other item,
        /// or no item, is ignored.
        /// </summary>
        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;

            if (combo != null && combo.SelectedItem != null && combo.SelectedItem is KeyValuePair<int, string>)
            {
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)combo.SelectedItem).Key);
            }
        }

        #endregion private functions
    }
}

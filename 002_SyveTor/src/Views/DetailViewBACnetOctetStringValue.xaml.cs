/*
 * Binds a WPF detail view to its octet string value controller and passes user actions on to it.
 * The constructor builds the XAML controls and stores the controller in the DataSource dependency
 * property, whose change callback makes it the DataContext. It then links the search box and
 * auto-refresh control to this view and controller. ValueChanged, SetNull_Click and
 * PrioSelectionChanged each call into the controller. The overridden properties give
 * DetailViewBase this view's send and refresh buttons and its proprietary tab.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using Controls = SyveTor.Controls;
using BACnetControllers = SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetOctetStringValue.xaml
    /// </summary>
    public partial class DetailViewBACnetOctetStringValue : DetailViewBase
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(BACnetControllers.DetailViewControllerBACnetOctetStringValue), typeof(DetailViewBACnetOctetStringValue), new PropertyMetadata(null, OnDataSourceChanged));
		
        public DetailViewBACnetOctetStringValue(BACnetControllers.DetailViewControllerBACnetOctetStringValue vm)
        {
            // Must run first, because it creates txtSearch, autoRefresh and the other named
            // controls used below.
            InitializeComponent();
            // Moving away from the null default fires OnDataSourceChanged, which sets DataContext.
            // vm must not be null, because the subscriptions below dereference DataSource.
            DataSource = vm;
            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            DataSource.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            DataSource.ChangedValuePropertyObjectAdded += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            DataSource.ChangedValuePropertyObjectRemoved += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

       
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
        /// <summary>
        /// WPF invokes this callback only when the stored value changes, so assigning the same
        /// controller again leaves DataContext untouched.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetOctetStringValue view = o as DetailViewBACnetOctetStringValue;
            if (view != null)
                view.SetDataSource();
        }

        public BACnetControllers.DetailViewControllerBACnetOctetStringValue DataSource
        {
			get { return (BACnetControllers.DetailViewControllerBACnetOctetStringValue)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;                       
        }
       
        /// <summary>
        /// Records value as a pending change for prop on the controller, then calls NotifyAll.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
       
        /// <summary>
        /// Passes the click straight to the controller's SetPVNull.
        /// </summary>
        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox c = sender as ComboBox;
            // Acts only when the selection is a KeyValuePair<int, string>. For a selected pair
            // with key 8, the call is CheckAndSetHigherPrio(8), and a null selection or any other
            // item type is ignored.
            if (c != null && c.SelectedItem != null && c.SelectedItem is KeyValuePair<int,string>)
            {
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)c.SelectedItem).Key);
            }
        }
    }
}

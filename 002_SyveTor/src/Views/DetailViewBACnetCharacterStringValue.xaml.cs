/*
 * Shows the detail view for a BACnet character string value and adds priority handling to the
 * shared pattern: the controller sits in DataSource, is mirrored into DataContext, and has
 * base-class handlers subscribed to its change events. Edits are stored through ValueChanged and
 * followed by NotifyAll. The null button calls the controller's SetPVNull, and choosing an item in
 * the priority combo box passes that item's integer key to CheckAndSetHigherPrio.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Factory.Controller;
using SyveTor.Controls;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetCharacterStringValue.xaml
    /// </summary>
    public partial class DetailViewBACnetCharacterStringValue : DetailViewBase
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource",
            typeof(DetailViewControllerBACnetCharacterStringValue),
            typeof(DetailViewBACnetCharacterStringValue),
            new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// vm must be non-null: the event subscriptions below go through DataSource right after it
        /// is set.
        /// </summary>
        public DetailViewBACnetCharacterStringValue(DetailViewControllerBACnetCharacterStringValue vm)
            : base()
        {
            InitializeComponent();

            this.DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            // The auto-refresh control gets the controller itself, while the search box gets this
            // view as its reference.
            autoRefresh.ReferenceController = vm;
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        protected override Button SendButton { get { return btnSend; } }
        protected override Button RefreshButton { get { return BtnRefresh; } }
        protected override TabItem TabItemProperietaryProperties { get { return tabProprietary; } }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetCharacterStringValue p = o as DetailViewBACnetCharacterStringValue;
            if (p != null) p.SetDataSource();
        }

        public DetailViewControllerBACnetCharacterStringValue DataSource
        {
            get
            {
                return (DetailViewControllerBACnetCharacterStringValue)DoGetValue(DataSourceProperty);
            }
            set
            {
                DoSetValue(DataSourceProperty, value);
            }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        /// <summary>
        /// The value is stored under its property object first, and only then is NotifyAll called.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // Only a KeyValuePair<int, string> item is acted on; a cleared selection or any other
            // item type is ignored. For an item with Key 8, whatever its text, 8 is passed on.
            if (cb != null && cb.SelectedItem != null && cb.SelectedItem is KeyValuePair<int, string>)
            {
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)cb.SelectedItem).Key);
            }
        }


    }
}

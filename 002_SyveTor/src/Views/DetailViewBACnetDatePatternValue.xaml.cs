/*
 * Shows the detail view for a BACnet date pattern value, with the same DataSource-to-DataContext
 * binding, search, auto-refresh and change-event wiring as its sibling views. It differs in
 * ValueChanged: an edit to the present value is stamped with the controller's SelectedPrio before
 * being stored, so the stored change carries that priority. PrioSelectionChanged passes the chosen
 * item's integer key to CheckAndSetHigherPrio, and the null button calls SetPVNull.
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
    /// Interaktionslogik für DetailViewBACnetDatePatternValue.xaml
    /// </summary>
    public partial class DetailViewBACnetDatePatternValue : DetailViewBase
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource",
            typeof(DetailViewControllerBACnetDatePatternValue),
            typeof(DetailViewBACnetDatePatternValue),
            new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetDatePatternValue(DetailViewControllerBACnetDatePatternValue vm)
            : base()
        {
            InitializeComponent();

            // Triggers OnDataSourceChanged and so sets DataContext; vm must not be null, since its
            // events are subscribed just after.
            this.DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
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
            DetailViewBACnetDatePatternValue p = o as DetailViewBACnetDatePatternValue;
            if (p != null) p.SetDataSource();
        }

        public DetailViewControllerBACnetDatePatternValue DataSource
        {
            get
            {
                return (DetailViewControllerBACnetDatePatternValue)DoGetValue(DataSourceProperty);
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

        private void ValueChanged(object value, Model.BACnet.BACnetPropertyObject prop)
        {
            // GetValueOrDefault yields the enum's default for a null id, so the HasValue test
            // keeps a null id from matching in case PresentValue is that default.
            if (prop.PropertyId.GetValueOrDefault() == eBACnetPropertyId.PresentValue && prop.PropertyId.HasValue)
            {
                // Set before AddChangedValue so the recorded change carries this priority; edits
                // to any other property keep their own Priority.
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
            ComboBox cb = sender as ComboBox;
            // Acts only on a KeyValuePair<int, string> item; with Key 16 selected, 16 is passed
            // on, and a cleared selection does nothing.
            if (cb != null && cb.SelectedItem != null && cb.SelectedItem is KeyValuePair<int, string>)
            {
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)cb.SelectedItem).Key);
            }
        }
    }
}

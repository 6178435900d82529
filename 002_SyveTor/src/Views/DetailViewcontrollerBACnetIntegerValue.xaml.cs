/*
 * Shows and edits a BACnet integer value object in a WPF view, driven by the controller passed to
 * the constructor. The controller is held in a dependency property whose change callback makes it
 * the DataContext, so XAML bindings follow it. The constructor also hooks up the search box,
 * auto-refresh and the controller's events. UI handlers pass edits, null requests and priority
 * choices on to the controller.
 */
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Views
{
    public partial class DetailViewBACnetIntegerValue : DetailViewBase
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewcontrollerBACnetIntegerValue), typeof(DetailViewBACnetIntegerValue), new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetIntegerValue(DetailViewcontrollerBACnetIntegerValue vm)
        {
            InitializeComponent();

            // Assigning here fires OnDataSourceChanged, which sets DataContext before the event
            // subscriptions below read DataSource back.
            this.DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            this.DataSource.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            this.DataSource.ChangedValuePropertyObjectAdded += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            this.DataSource.ChangedValuePropertyObjectRemoved += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

        /// <summary>
        /// These overrides give the base class access to controls declared in XAML.
        /// </summary>
        protected override System.Windows.Controls.Button SendButton
        {
            get { return btnSend; }
        }

        protected override System.Windows.Controls.Button RefreshButton
        {
            get { return BtnRefresh; }
        }

        protected override TabItem TabItemProperietaryProperties
        {
            get { return tabProprietary; }
        }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the instance comes from the sender; a sender of any other
            // type is ignored.
            var control = o as DetailViewBACnetIntegerValue;
            if (control != null)
                control.SetDataSource();
        }

        public DetailViewcontrollerBACnetIntegerValue DataSource
        {
            get { return (DetailViewcontrollerBACnetIntegerValue)DoGetValue(DataSourceProperty); }
            set { this.DoSetValue(DataSourceProperty, value); }
        }


        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // Recording the edit first means the NotifyAll refresh that follows already includes
            // the new value.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            this.DataSource.SetPVNull();
        }
        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null && cb.SelectedItem != null)
            {
                // Only int-keyed pairs count. The key is the priority, so selecting a pair keyed 8
                // passes 8.
                if (cb.SelectedItem is KeyValuePair<int, string>)
                {
                    DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)cb.SelectedItem).Key);
                }
            }
        }
    }
}

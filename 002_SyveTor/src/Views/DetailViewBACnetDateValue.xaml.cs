/*
 * Code-behind for the detail view of a date value object. Assigning its controller through the
 * DataSource dependency property makes that controller the DataContext. The constructor connects
 * the search box and the auto-refresh control to the view and controller, then subscribes to the
 * controller's change events. The send and refresh buttons and the proprietary-properties tab are
 * exposed to the base view. Edits, priority choices and "set null" are all passed on to the
 * controller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Views
{
    public partial class DetailViewBACnetDateValue : DetailViewBase
    {
        /// <summary>
        /// The default is null, and OnDataSourceChanged runs on every change, so each assigned
        /// controller becomes the DataContext.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetDateValue), typeof(DetailViewBACnetDateValue), new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetDateValue(DetailViewControllerBACnetDateValue vm)
        {
            InitializeComponent();
            // Must come before the subscriptions below, because they read the controller back
            // through DataSource.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;

            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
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
            get
            {
                return tabProprietary;
            }
        }

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var eo = sender as ComboBox;
            // Only KeyValuePair<int, string> items are handled; their Key is the chosen priority.
            // The type test also rules out null.
            if ((eo != null) && (eo.SelectedItem != null) && (eo.SelectedItem is KeyValuePair<int, string>))
            {
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)eo.SelectedItem).Key);
            }
        }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var vm = o as DetailViewBACnetDateValue;
            if (vm != null)
            {
                vm.SetDataSource();
            }
        }

        public DetailViewControllerBACnetDateValue DataSource
        {
            get
            {
                return (DetailViewControllerBACnetDateValue)DoGetValue(DataSourceProperty);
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

        private void ValueChanged(Object value, BACnetPropertyObject prop)
        {
            // Only present-value writes take the priority selected in the view. Every edit is then
            // queued on the controller, and all bindings are refreshed.
            if (prop.PropertyId == eBACnetPropertyId.PresentValue)
            {
                prop.Priority = DataSource.SelectedPrio;
            }
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

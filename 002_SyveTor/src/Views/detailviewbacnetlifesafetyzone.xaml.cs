/*
 * Code-behind for a WPF detail view of a life-safety-zone object, driven by its controller. The
 * constructor stores the controller in DataSource, whose change callback sets the DataContext,
 * then wires the search box, the auto-refresh control and the controller's change events. UI
 * events are forwarded to the controller for cleanup and data refresh. A context-menu handler
 * builds a device object reference, lets the user edit it in a dialog limited to life-safety
 * object types, and adds the accepted result to the controller as a new zone member.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views
{
    public partial class DetailViewBACnetLifeSafetyZone
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof (DetailViewControllerBACnetLifeSafetyZone), typeof (DetailViewBACnetLifeSafetyZone), new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetLifeSafetyZone(DetailViewControllerBACnetLifeSafetyZone vm)
        {
            InitializeComponent();

            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;

            autoRefresh.ReferenceController = vm;

            // Subscriptions go through DataSource, so they depend on the assignment above having
            // run.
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
            get { return tabProprietary; }
        }

        /// <summary>
        /// Runs on every DataSource change. Non-matching owners are ignored by the cast.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetLifeSafetyZone detailViewBACnetLifeSafetyZone = o as DetailViewBACnetLifeSafetyZone;
            if (detailViewBACnetLifeSafetyZone != null)
            {
                detailViewBACnetLifeSafetyZone.SetDataSource();
            }
        }

        public DetailViewControllerBACnetLifeSafetyZone DataSource
        {
            get { return (DetailViewControllerBACnetLifeSafetyZone) DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        /// <summary>
        /// A mouse-up on the text block is forwarded straight to the controller's Cleanup.
        /// </summary>
        private void TextBlockMouseUp(object sender, MouseButtonEventArgs e)
        {
            DataSource.Cleanup();
        }

        /// <summary>
        /// The refresh event only delegates to the controller's RefreshData.
        /// </summary>
        private void Refresh(object sender, RoutedEventArgs e)
        {
            DataSource.RefreshData();
        }

        private void MenuItemDeleteDevObjRefClick(object sender, RoutedEventArgs e)
        {
        }

        private void MenuItemNewZoneMemberClick(object sender, RoutedEventArgs e)
        {
            // The new reference starts on the current device, so the dialog opens preset to this
            // device's object id.
            var bACnetDevObjReference = new BACnetDevObjReference();
            bACnetDevObjReference.DeviceId = DataSource.DeviceInstance.DeviceObjectId;

            //Only allow certain Object Types
            var restrictedTypes = new System.Collections.Generic.List<eBACnetObjectType>();
            // Zone members are limited to life-safety zones and points. The dialog gets this list
            // together with the device and the controller's current object list.
            restrictedTypes.Add(eBACnetObjectType.LifeSafetyZone);
            restrictedTypes.Add(eBACnetObjectType.LifeSafetyPoint);


            var vcEditDevObjRef = new DetailViewControllerBACnetEditDeviceObjectReference(bACnetDevObjReference, DataSource.DeviceInstance, DataSource.CurrentObjectList,restrictedTypes);
            var dEditDevObjRef = new BACnetEditDeviceObjectReference(vcEditDevObjRef);
            // Result is read after ShowDialog returns, and a member is added only when it is true.
            // The added reference is the dialog controller's BACnetDevObjReferenceInstance, not
            // the local object built above.
            dEditDevObjRef.ShowDialog();
            if (dEditDevObjRef.Result)
                DataSource.AddNewZoneMemberReference(vcEditDevObjRef.BACnetDevObjReferenceInstance);
        }

        private void MenuItemDeleteZoneMemberClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hands the value and its property to the controller, then calls NotifyAll so the change
        /// is visible.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}

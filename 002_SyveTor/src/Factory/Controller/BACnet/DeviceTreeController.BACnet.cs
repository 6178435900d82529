/*
 * Maintains the BACnet device tree behind the main window: devices that the object factory reports
 * are collected, grouped into networks, filtered by search text and network, and the selected
 * device's object list is loaded. When a device is received, it is stored by instance number and
 * added to the network list on the UI thread. It is then queued so that only one device at a time
 * reads its list properties, and each finished read starts the next one. Selecting a device builds
 * or reuses its view, then a background task reads the object ids, builds an object list
 * controller and hands the objects to the shared ItemsStore. Progress and error events from that
 * store and the factory drive the status bar fields. The device dictionary, the per-device view
 * and controller caches, and the loading queue are guarded by their SyncRoot locks because both
 * the factory callbacks and the background task touch them.
 */
using System;

namespace SyveTor.Factory.Controller.BACnet
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    using SolreZo.BACnet.BACnetBaseLibrary;
    using SyveTor.Annotations;
    using SyveTor.Model;
    using SyveTor.Model.BACnet;
    using SyveTor.StringTables;
    using SyveTor.Tools;
    using SyveTor.Tools.ObservableCollectionMt;
    using Views;
    using SyveTor;

/// <summary>
/// Exposes devices, networks, filter results and status values as bindable properties; every change
/// notification goes through NotifyPropertyChanged, which hands it to UIHelper for dispatch.
/// </summary>
public class DeviceTreeControllerBACnet : INotifyPropertyChanged
{
    #region [Definition]

    /// <summary>
    /// Live set of received devices keyed by BACnet device instance number;
    /// BACnetObjectFactoryReceivedDevice only inserts a key that is not present yet, so a device
    /// reported twice keeps its first controller.
    /// </summary>
    private readonly ObservableDictionaryMt<uint, DeviceViewControllerBACnet> _devices = new ObservableDictionaryMt<uint, DeviceViewControllerBACnet>();

    /// <summary>
    /// The navigation grid has a network element for each device, after loading all devices the string collection
    /// contains all networks, filtered for duplicates
    /// </summary>
    private ObservableCollectionMt<NetworkGridViewElement> _networks;

    /// <summary>
    /// Contains all local ObjectListViews, the key to this dict is the devices instance number
    /// </summary>
    private DictionaryMt<int, DeviceInstanceBACnet> _deviceInstanceViews;

    /// <summary>
    /// Contains all local ObjectListControllers, the key to this dict is the devices instance number
    /// </summary>
    private DictionaryMt<int, ObjectListControllerBACnet> _objectListController;

    /// <summary>
    /// Backing object of the CurrentProject property
    /// </summary>
    private readonly Project _currentProject;

    /// <summary>
    /// Backing object of the SelectedDevice property
    /// </summary>
    private DeviceViewControllerBACnet _currentDeviceViewController;

    #region Backing Fields Search

    /// <summary>
    /// Free-text filter applied after the network filter in DevicesDetailView; tokens are separated
    /// by single spaces.
    /// </summary>
    private string _searchStringDetailView;

    /// <summary>
    /// Free-text filter applied on top of the DevicesDetailView result for the navigation list.
    /// </summary>
    private string _searchStringNavigationView;

    /// <summary>
    /// Network number as text; empty, whitespace, "-1" and "Alle" all mean no network filter, and
    /// any text that does not parse as ushort yields an empty device list.
    /// </summary>
    private string _searchStringNetworkFilter;

    /// <summary>
    /// Exact network number text used to narrow the Networks collection; blank means show all.
    /// </summary>
    private string _searchStringNetworkNavigationGrid;

    #endregion

    #region Backing Fields

    /// <summary>
    /// Cached list that the Devices getter fills from _devices; entries are only appended there and
    /// are removed only by ClearDevices or CleanUp.
    /// </summary>
    private DeviceList _deviceList;

    /// <summary>
    /// Bindable flag for whether a device search runs; this class only stores and announces it.
    /// </summary>
    private bool _isDeviceSearchActive;

    private string _status;

    private int _statusProgressBarMaximum;

    private double _statusProgessBarValue;

    private bool _statusProgBarVisible;

    /// <summary>
    /// Created on first use by DevicesToLoad; holds received devices whose list properties have not
    /// been read yet, in arrival order.
    /// </summary>
    private ListMt<DeviceViewControllerBACnet> _devicesToLoad;

    #endregion

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected void NotifyPropertyChanged(String name)
    {
        // The final true argument is passed through to UIHelper unchanged; bound views are told
        // through this path so a change raised from a background task still reaches them.
        UIHelper.DispatchPropertyChangedEvent(this, this.PropertyChanged, name, true);
    }

    #endregion 

    /// <summary>
    /// The constructor needs the protocol settings controller to have a current project with a main
    /// window, because MainWindow is taken from it without a null check.
    /// </summary>
    public DeviceTreeControllerBACnet(ProtocolSettingsAndOptionsControllerBACnet protocolSettingsController)
    {
        this.Protocol = protocolSettingsController.Protocol;
        this.Status = Resources.ReadyFullStop;
        this.MainWindow = protocolSettingsController.CurrentProject.MainApp.AppMainWindow;
        if (this.Protocol != null)
        {
            // Protocol message box requests are shown through ShowMessageBox, which posts them to
            // the window's dispatcher.
            this.Protocol.ShowMessageBox += ShowMessageBox;
        }

        this._currentProject = protocolSettingsController.CurrentProject;

        // Leave these two lines, or the treeview item wont be visible
        this._searchStringDetailView = string.Empty;
        // All four search strings start empty so that every filter getter takes its unfiltered
        // path on first use.
        this._searchStringNavigationView = string.Empty;
        this._searchStringNetworkFilter = string.Empty;
        this._searchStringNetworkNavigationGrid = String.Empty;

        // The first element is the "all networks" entry; NumberOfFoundNetworks excludes it by
        // reference, and CleanUp recreates the collection with the same single entry.
        this._networks = new ObservableCollectionMt<NetworkGridViewElement>()
                         {
                                 new NetworkGridViewElement(DialogsText.DeviceTreeControllerBACnet_DeviceTreeControllerBACnet_Alle_Netzwerke)
                         };

        // ItemsStore progress events feed LoadingStatus, which updates the status text and
        // progress bar.
        ItemsStore.SharedInstance.LoadingStatus += this.LoadingStatus;

        // The factory event is static, so this instance receives errors from every BACnet object;
        // OnBacNetErrorReport filters them down to the selected device.
        SolreZo.BACnet.BACnetObjectLibrary.BACnetObjectFactory.ErrorReport += this.OnBacNetErrorReport;
    }

    /// <summary>
    /// Count of available networks
    /// </summary>
    public int NumberOfFoundNetworks => this.Networks.Count(n => !ReferenceEquals(n, this._networks[0]));

    /// <summary>
    /// Counted available devices
    /// </summary>
    public int NumberOfDevices
    {
        get
        {
            int returnValue = 0;

            if (Devices != null)
            {
                // Devices is never null because its getter creates the list on demand, so the
                // count also triggers a merge of newly received devices into the cached list.
                returnValue = Devices.Count;
            }

            return returnValue;
        }
    }

    /// <summary>
    /// Counted available objects
    /// </summary>
    public int NumberOfObjects
    {
        get
        {
            int returnValue = 0;
            if (this.CurrentObjectListController != null)
            {
                // Zero is reported until FillObjectList has created a controller for the selected
                // device.
                returnValue = this.CurrentObjectListController.NumberOfObjects;
            }

            return returnValue;
        }
    }

    /// <summary>
    /// Currently only used for filter
    /// </summary>
    public ObservableCollectionMt<NetworkGridViewElement> Networks
    {
        get
        {
            // A filter of only spaces counts as empty, so the full collection object is returned
            // and bindings keep their live reference.
            if (string.IsNullOrEmpty(this._searchStringNetworkNavigationGrid) || string.IsNullOrEmpty(this._searchStringNetworkNavigationGrid.Trim()))
            {
                return this._networks;
            }

            // Filtering returns a new snapshot collection, so items added later by AddToNetworks
            // do not appear until Networks is notified again; the match is an exact string
            // comparison of the network number.
            return new ObservableCollectionMt<NetworkGridViewElement>(this._networks.Where(item => item.NetworkNumber == this._searchStringNetworkNavigationGrid));
        }
    }

    /// <summary>
    /// Device view cache, created on first access; keyed by instance number so reselecting a device
    /// reuses its view instead of building a new one.
    /// </summary>
    private DictionaryMt<int, DeviceInstanceBACnet> DeviceInstanceViews => this._deviceInstanceViews ?? (this._deviceInstanceViews = new DictionaryMt<int, DeviceInstanceBACnet>());

    /// <summary>
    /// Object list controller cache, created on first access; FillObjectList adds to it, and
    /// RefreshSelectedDevice and CleanUp remove from it.
    /// </summary>
    private DictionaryMt<int, ObjectListControllerBACnet> ObjectListControllers => this._objectListController ?? (this._objectListController = new DictionaryMt<int, ObjectListControllerBACnet>());

    /// <summary>
    /// Thread safe instances of devices
    /// </summary>
    public ObservableDictionaryMt<uint, DeviceViewControllerBACnet> DeviceInstanceList => this._devices;

    /// <summary>
    /// The getter returns whichever controller ChangeSelectedDevice or RefreshSelectedDevice stored
    /// last, not necessarily the object given to the setter.
    /// </summary>
    public DeviceViewControllerBACnet SelectedDevice
    {
        get
        {
            return this._currentDeviceViewController;
        }
        set
        {
            // Null and devices whose vendor id failed the licensing check are ignored without a
            // notification, so the previous selection stays.
            if (value == null || !value.IsVendorValid)
            {
                return;
            }
            // Filter criteria are cleared on every cached object list controller, not only the one
            // of the device being left.
            foreach (ObjectListControllerBACnet controller in this.ObjectListControllers.Values)
            {
                controller.ResetFilterCriteria();
            }

            // Selection goes by instance number: ChangeSelectedDevice looks the device up again in
            // Devices and stores the match it finds.
            this.ChangeSelectedDevice(value.InstNumber);

            this.NotifyPropertyChanged("SelectedDevice");
        }
    }

    public Project CurrentProject => this._currentProject;

    public MainWindow MainWindow { get; set; }

    public Model.BACnet.BACnetProtocol Protocol { get; set; }

    /// <summary>
    /// Null when nothing is selected or when the selected device's object list has not been built
    /// yet.
    /// </summary>
    private ObjectListControllerBACnet CurrentObjectListController
    {
        get
        {
            ObjectListControllerBACnet returnValue = null;
            if (this._currentDeviceViewController != null)
            {
                // TryGetValue leaves returnValue null when no controller exists for the instance
                // number.
                this.ObjectListControllers.TryGetValue(this._currentDeviceViewController.InstNumber, out returnValue);
            }
            return returnValue;
        }
    }

    #region [Devices]

    /// <summary>
    /// Contained devices in the navigation view
    /// </summary>
    public DeviceList DevicesNavigation
    {
        get
        {
            DeviceList result;

            // The navigation list is always derived from DevicesDetailView, so the network filter
            // and detail search narrow it before its own search text applies.
            if (string.IsNullOrEmpty(this._searchStringNavigationView) || string.IsNullOrEmpty(this._searchStringNavigationView.Trim()))
            {
                result = this.DevicesDetailView;
            }
            else
            {
                result = new DeviceList();
                string normString = this._searchStringNavigationView.Trim().ToLowerInvariant();
                // Each space-separated token must match at least one field, and every token must
                // match; e.g. "12 boiler" keeps a device with instance 1205 named "Boiler Room"
                // but drops instance 1205 named "Pump".
                string[] searchStringArray = normString.Split(new[] { ' ' });

                bool[] individualSearchResult;
                foreach (DeviceViewControllerBACnet connector in this.DevicesDetailView)
                {
                    // A new array per device starts all false; a token that matches no field
                    // leaves its slot false and excludes the device.
                    individualSearchResult = new bool[searchStringArray.Length];
                    for (int ssaCounter = 0; ssaCounter < searchStringArray.Length; ssaCounter++)
                    {
                        string searchString = searchStringArray[ssaCounter];
                        // Instance and network numbers are matched as substrings of their
                        // invariant decimal text, so "12" also matches 312 or 1200.
                        if (connector.InstNumber.ToString(CultureInfo.InvariantCulture).Contains(searchString))
                        {
                            individualSearchResult[ssaCounter] = true;
                        }

                        if (connector.NetworkNumber.ToString(CultureInfo.InvariantCulture).Contains(searchString))
                        {
                            individualSearchResult[ssaCounter] = true;
                        }

                        // Name and description are compared case-insensitively; a null name or
                        // description simply cannot match.
                        if (connector.ObjectName != null && connector.ObjectName.ToLowerInvariant().Contains(searchString.Trim().ToLowerInvariant()))
                        {
                            individualSearchResult[ssaCounter] = true;
                        }

                        if (connector.Description != null && connector.Description.ToLowerInvariant().Contains(searchString.Trim().ToLowerInvariant()))
                        {
                            individualSearchResult[ssaCounter] = true;
                        }
                    }

                    // Logical AND over all token results; two spaces in a row create an empty
                    // token, which Contains treats as a match for every device.
                    bool doAllSearchStringParametersMatch = individualSearchResult.Aggregate(true, (current, b) => current && b);
                    if (doAllSearchStringParametersMatch)
                    {
                        result.Add(connector);
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Contained devices in the detail view (the large area)
    /// </summary>
    public DeviceList DevicesDetailView
    {
        get
        {
            DeviceList netWorkfilteredList;

            if (string.IsNullOrEmpty(this._searchStringNetworkFilter) 
                || string.IsNullOrEmpty(this._searchStringNetworkFilter.Trim()) 
                || this._searchStringNetworkFilter == "-1" 
                || this._searchStringNetworkFilter == "Alle")
            {
                // Returns the shared cached list itself rather than a copy when no network filter
                // is active.
                netWorkfilteredList = this.Devices;
            }
            else
            {
                netWorkfilteredList = new DeviceList();
                ushort port;
                // Example: filter "5" keeps devices whose NetworkNumber is 5; "65536" or "abc"
                // fail TryParse, so the list stays empty.
                if (ushort.TryParse(this._searchStringNetworkFilter, out port))
                {
                    foreach (DeviceViewControllerBACnet device in this.Devices)
                    {
                        if (device.NetworkNumber == port)
                        {
                            netWorkfilteredList.Add(device);
                        }
                    }
                }
            }

            DeviceList returnValue;
            // The text search runs over the network-filtered result, using the same token rules as
            // DevicesNavigation.
            if (string.IsNullOrEmpty(this._searchStringDetailView) || string.IsNullOrEmpty(this._searchStringDetailView.Trim()))
            {
                returnValue = netWorkfilteredList;
            }
            else
            {
                returnValue = new DeviceList();
                string normString = this._searchStringDetailView.Trim().ToLowerInvariant();
                // Tokens are lower-cased once here; numeric fields need no lower-casing because
                // they are digits only.
                string[] searchStringArray = normString.Split(new[] { ' ' });
                foreach (DeviceViewControllerBACnet device in netWorkfilteredList)
                {
                    bool[] individualSearchResult = new bool[searchStringArray.Length];
                    for (int ssaCounter = 0; ssaCounter < searchStringArray.Length; ssaCounter++)
                    {
                        string searchString = searchStringArray[ssaCounter];
                        if (device.InstNumber.ToString(CultureInfo.InvariantCulture).Contains(searchString))
                        {
                            individualSearchResult[ssaCounter] = true;
                        }

                        if (device.NetworkNumber.ToString(CultureInfo.InvariantCulture).Contains(searchString))
                        {
                            individualSearchResult[ssaCounter] = true;
                        }

                        if (device.ObjectName != null && device.ObjectName.ToLowerInvariant().Contains(searchString.Trim().ToLowerInvariant()))
                        {
                            individualSearchResult[ssaCounter] = true;
                        }

                        if (device.Description != null && device.Description.ToLowerInvariant().Contains(searchString.Trim().ToLowerInvariant()))
                        {
                            individualSearchResult[ssaCounter] = true;
                        }
                    }

                    // A device is added only when all tokens found a match in at least one of its
                    // four fields.
                    bool doAllSearchStringParamterMatch = individualSearchResult.Aggregate(true, (current, b) => current && b);

                    if (doAllSearchStringParamterMatch)
                    {
                        returnValue.Add(device);
                    }
                }
            }
            return returnValue;
        }
    }

    /// <summary>
    /// All devices (w/o search string filter applied)
    /// </summary>
    public DeviceList Devices
    {
        get
        {
            // Created lazily so that reading Devices after CleanUp or ClearDevices still returns a
            // usable list.
            if (_deviceList == null)
            {
                this._deviceList = new DeviceList();
            }

            // Realtime list, dont use to bind on UI elements
            foreach (var dev in this._devices.Values.OfType<DeviceViewControllerBACnet>())
            {
                // A device counts as present when both instance number and object type value match
                // an entry already in the list.
                var devController = this._deviceList.FirstOrDefault(d => d.InstNumber == dev.InstNumber && d.ObjectType.Value == dev.ObjectType.Value);
                if (devController == null)
                {
                    this._deviceList.Add(dev);
                }
            }
            return this._deviceList;
        }
    }

    #endregion

    /// <summary>
    /// Setter notifies on every assignment, even when the value is unchanged.
    /// </summary>
    public bool IsDeviceSearchActive
    {
        get
        {
            return this._isDeviceSearchActive;
        }
        set
        {
            this._isDeviceSearchActive = value;
            this.NotifyPropertyChanged("IsDeviceSearchActive");
        }
    }

    /// <summary>
    /// Set from the constructor, LoadingStatus, RefreshProgressBar and CleanUp; each write notifies
    /// bindings.
    /// </summary>
    public string Status
    {
        get
        {
            return this._status;
        }
        set
        {
            this._status = value;
            this.NotifyPropertyChanged("Status");
        }
    }

    public int StatusProgressBarMaximum
    {
        get
        {
            return this._statusProgressBarMaximum;
        }
        set
        {
            // Notifies only on a real change, so repeated progress events with the same total do
            // not re-raise the event.
            if (this._statusProgressBarMaximum != value)
            {
                this._statusProgressBarMaximum = value;
                this.NotifyPropertyChanged("StatusProgressBarMaximum");
            }
        }
    }

    public double StatusProgessBarValue
    {
        get
        {
            return this._statusProgessBarValue;
        }
        set
        {
            // Notifies on every write, because LoadingStatus sets it on each progress event.
            this._statusProgessBarValue = value;
            this.NotifyPropertyChanged("StatusProgessBarValue");
        }
    }

    public bool StatusProgBarVisible
    {
        get
        {
            return this._statusProgBarVisible;
        }
        set
        {
            // Guarded like the maximum; OnBacNetErrorReport reads this flag to tell whether a load
            // is currently in progress.
            if (this._statusProgBarVisible != value)
            {
                this._statusProgBarVisible = value;
                this.NotifyPropertyChanged("StatusProgBarVisible");
            }
        }
    }

    /// <summary>
    /// Tells each device controller to refresh its name and description bindings; going through
    /// Devices first merges any newly received devices.
    /// </summary>
    public void NotifyDeviceChanges()
    {
        foreach (DeviceViewControllerBACnet deviceViewController in this.Devices)
        {
            deviceViewController.NotifyNameDescriptionChange();
        }
    }

    #region [Methods]

    /// <summary>
    /// new network is only added if it's not already present
    /// </summary>
    private void AddToNetworks(DeviceViewControllerBACnet devController)
    {
        // fill network list => only unique networks are added
        var addr = devController.Instance.Addr;

        // The network number comes from the BACnet address of the device instance, and the grid
        // element stores it as invariant text so it compares equal to filter strings.
        var net = addr.net;
        
        var ngve = new NetworkGridViewElement(net.ToString(CultureInfo.InvariantCulture));
        bool networkAdded = false;
        // Check and add happen under one lock so two devices on the same new network cannot both
        // add it.
        lock (this._networks.SyncRoot)
        {
            if (this._networks.All(n => ngve.NetworkNumber != n.NetworkNumber))
            {
                this._networks.Add(ngve);
                networkAdded = true;
            }
        }

        // Notifications are raised after the lock is released and only when the list actually
        // grew.
        if (networkAdded)
        {
            this.NotifyPropertyChanged("Networks");
            this.NotifyPropertyChanged("NumberOfFoundNetworks");
        }
    }

    public bool IsObjectSelected()
    {
        ObjectListControllerBACnet objectListController = this.CurrentObjectListController;
        // True only when the selected device already has an object list controller and that
        // controller has a selected object.
        return objectListController != null && objectListController.SelectedObject != null;
    }

    public void ColumnViewSelectedNetworkChange(int selectedNetworkNumber)
    {
        // Switches the main window to the device list, hiding the project details and image areas;
        // callers must be on the UI thread since controls are touched directly.
        MainWindow.devicesListMainGrid.Visibility = Visibility.Visible;
        MainWindow.projectDetailsMainGrid.Visibility = Visibility.Collapsed;
        MainWindow.image2.Visibility = Visibility.Collapsed;
        // A negative number stands for all networks and only resets the captions; a non-negative
        // one also clears the selected device's object list view and object selection.
        if (selectedNetworkNumber > -1)
        {
            MainWindow.TitleCaptionNetwork0.Text = MainWindow.TitleCaptionNetwork1.Text = MainWindow.TitleCaptionNetwork2.Text = DialogsText.DeviceTreeControllerBACnet_ColumnViewSelectedNetworkChange_Netzwerk_ + selectedNetworkNumber;

            if (this._currentDeviceViewController != null)
            {
                int devInstNumber = this._currentDeviceViewController.InstNumber;
                DeviceInstanceBACnet deviceInstanceViewBacNet;
                if (this.DeviceInstanceViews.TryGetValue(devInstNumber, out deviceInstanceViewBacNet))
                {
                    deviceInstanceViewBacNet.ObjectsList.Children.Clear();
                    ObjectListControllerBACnet objectListController;
                    if (this.ObjectListControllers.TryGetValue(devInstNumber, out objectListController))
                    {
                        objectListController.SelectedObject = null;
                    }
                }
            }
        }
        else
        {
            MainWindow.TitleCaptionNetwork0.Text = MainWindow.TitleCaptionNetwork1.Text = MainWindow.TitleCaptionNetwork2.Text = DialogsText.DeviceTreeControllerBACnet_DeviceTreeControllerBACnet_Alle_Netzwerke;
        }

        // Each DevicesTreeBACnet child gets the number as text; for -1 that text is "-1", one of
        // the values DevicesDetailView treats as no network filter.
        foreach (object child in MainWindow.devicesListMainGrid.Children)
        {
            if (!(child is DevicesTreeBACnet))
            {
                continue;
            }

            var devTree = (DevicesTreeBACnet)child;
            devTree.SetNetworkFilter(selectedNetworkNumber.ToString(CultureInfo.InvariantCulture));
        }
    }

    public void SetFilterNetworkNavigationGrid(string searchText)
    {
        // Only the network grid is affected; device lists keep their current filters.
        this._searchStringNetworkNavigationGrid = searchText;
        this.NotifyPropertyChanged("Networks");
        this.NotifyPropertyChanged("NumberOfFoundNetworks");
    }

    public void SetSearchStringDetailView(string searchText)
    {
        // Both device lists are notified because DevicesNavigation is computed from
        // DevicesDetailView.
        this._searchStringDetailView = searchText;

        this.NotifyPropertyChanged("DevicesDetailView");
        this.NotifyPropertyChanged("DevicesNavigation");
    }

    public void SetSearchStringNavigationView(string searchText)
    {
        // Only the navigation list depends on this text, so the detail view is not refreshed.
        this._searchStringNavigationView = searchText;
        this.NotifyPropertyChanged("DevicesNavigation");
    }

    public void SetSearchStringNetworkFilter(string searchText)
    {
        // Both lists are notified since the network filter feeds the detail view, and the
        // navigation view builds on it.
        this._searchStringNetworkFilter = searchText;
        this.NotifyPropertyChanged("DevicesDetailView");
        this.NotifyPropertyChanged("DevicesNavigation");
    }

    private void EnhanceObjectListSingleStep(IList<Model.BACnet.BACnetObject> loadingQueue, DeviceViewControllerBACnet deviceViewController)
    {
        // Stops without work if the user selected another device while the background load ran, or
        // if no controller exists for this device.
        if (deviceViewController != this._currentDeviceViewController || !this.ObjectListControllers.TryGetValue(deviceViewController.InstNumber, out ObjectListControllerBACnet objectListController))
        {
            return;
        }

        // The counter starts at 1 and runs across all three passes, giving status text such as
        // "object 1 of 40" up to "object 40 of 40".
        int objCounter = 1;
        int sumAllObj = objectListController.ObjectList.Count;
        float statusStepSize = 100F / sumAllObj;

        // device objects first
        foreach (ObjectListDisplayValues objectListDisplayValue in objectListController.ObjectList.Where(objectListDisplayValue => objectListDisplayValue.ObjectType == (SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectType)SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType.Device))
        {
            var objects = this.LoadDisplayObjectForList(deviceViewController, objectListDisplayValue);
            foreach (var item in objects)
            {
                loadingQueue.Add(item);
            }
            objCounter = this.RefreshProgressBar(objectListDisplayValue, objCounter, sumAllObj, statusStepSize);
        }

        // Second pass: every type except Device and Schedule, keeping the list order of the
        // controller.
        foreach (ObjectListDisplayValues objectListDisplayValue in objectListController.ObjectList.Where(objectListDisplayValue => objectListDisplayValue.ObjectType != (SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectType)SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType.Schedule && objectListDisplayValue.ObjectType != (SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectType)SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType.Device))
        {
            var objects = this.LoadDisplayObjectForList(deviceViewController, objectListDisplayValue);
            foreach (var item in objects)
            {
                loadingQueue.Add(item);
            }
            objCounter = this.RefreshProgressBar(objectListDisplayValue, objCounter, sumAllObj, statusStepSize);
        }

        // Third pass: Schedule objects last, after all other types.
        foreach (ObjectListDisplayValues objectListDisplayValue in objectListController.ObjectList.Where(objectListDisplayValue => objectListDisplayValue.ObjectType == (SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectType)SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType.Schedule))
        {
            var objects = this.LoadDisplayObjectForList(deviceViewController, objectListDisplayValue);
            foreach (var item in objects)
            {
                loadingQueue.Add(item);
            }
            objCounter = this.RefreshProgressBar(objectListDisplayValue, objCounter, sumAllObj, statusStepSize);
        }

        // The queue filled by the three passes is handed to the shared ItemsStore together with
        // the device; entries appear in the order Device, others, Schedule.
        ItemsStore.SharedInstance.LoadObjects(deviceViewController.Device, loadingQueue, true, true);
    }

    #endregion [Methods]

    #region Error handling

    private void OnBacNetErrorReport(object sender, SolreZo.BACnet.BACnetObjectLibrary.BACnetErrorReportEventArgs e)
    {
        // Errors are ignored entirely while no device is selected.
        if (this.SelectedDevice == null)
        {
            return;
        }

        // When the sender is a BACnet object, the error is kept only if that object is the
        // selected device itself or belongs to it; other senders pass through this check.
        if (sender is SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectBase objectBase)
        {
            if ((long)objectBase.InstanceNumber != this.SelectedDevice.InstNumber && (long)objectBase.Device.InstNumber != this.SelectedDevice.InstNumber)
            {
                return;
            }
        }

        // Errors outside an active load, or after an abort was already requested, are dropped, so
        // one timeout stops loading only once.
        if (!this.StatusProgBarVisible || this.IsAbortPending)
        {
            return;
        }

        if (e.BACnetError is SolreZo.BACnet.BACnetBaseLibrary.BACnetError bacnetError)
        {
            // A timeout aborts the whole load: IsAbortPending blocks further error reports until
            // LoadingStatus sees a finished event and clears it.
            if (bacnetError.ErrorCode == SolreZo.BACnet.BACnetBaseLibrary.eBACnetErrorCode.Timeout)
            {
                // abort loading
                this.IsAbortPending = true;
                ItemsStore.SharedInstance.StopLoading(true);
            }
        }

        // Errors that pass the filters, the triggering timeout included, are forwarded to
        // ErrorReport subscribers.
        this.NotifyBacNetError(e);
    }

    /// <summary>
    /// Set on a timeout abort and cleared when ItemsStore reports that loading finished.
    /// </summary>
    private bool IsAbortPending { get; set; }

    protected void NotifyBacNetError(SolreZo.BACnet.BACnetObjectLibrary.BACnetErrorReportEventArgs e)
    {
        // Subscribers are invoked through UIHelper at data binding priority.
        UIHelper.DispatchMulticastDelegate(this, this.ErrorReport, e, true, System.Windows.Threading.DispatcherPriority.DataBind);
    }

    public event EventHandler<SolreZo.BACnet.BACnetObjectLibrary.BACnetErrorReportEventArgs> ErrorReport;

    #endregion

    private void LoadingStatus(object sender, BACeyeLoadingObjectsEventArgs e)
    {
        // Progress events from another device's instance are ignored while a device is selected;
        // senders of other types are always accepted.
        if (sender is SolreZo.BACnet.BACnetObjectLibrary.BACnetDeviceInstance deviceInstance
            && this._currentDeviceViewController != null && (long)deviceInstance.InstNumber != this._currentDeviceViewController.InstNumber)
        {
            return;
        }

        // During object id loading, once the bar has left zero, only the next step is accepted;
        // e.g. at value 5 a count of 6 is shown while 9 is skipped, and at value 0 any count is
        // taken.
        if (e.LoadinObjectIds && Math.Abs(this.StatusProgessBarValue - 0) > 0.1 && Math.Abs(e.Count - (this.StatusProgessBarValue + 1)) > 0.1)
        {
            return;
        }

        this.Status = e.StatusBarText;
        this.StatusProgressBarMaximum = e.TotalCount;
        // Status text, maximum and value are copied straight from the event, so the bar shows
        // e.Count out of e.TotalCount.
        this.StatusProgessBarValue = e.Count;

        // A finished event hides the bar, resets it to zero, shows the ready text and allows the
        // next timeout to abort again.
        if (e.Finished)
        {
            this.IsAbortPending = false;
            this.StatusProgBarVisible = false;
            this.StatusProgessBarValue = 0;
            this.Status = Resources.StatusBarStateReady;
        }
        else
        {
            this.StatusProgBarVisible = true;
        }
    }

    #region [Progress Bar]

    private int RefreshProgressBar(ObjectListDisplayValues objectListDisplayValue, int objCounter, int sumOfAllObjectsToGetLoaded, float statusStepSize)
    {
        // Only the status text is set, naming the object's type, name and id and its position out
        // of the total.
        this.Status = Resources.StatusBarStateLoading + Resources.WhiteSpace + objectListDisplayValue.ObjectType + Resources.BlankMinusBlank + objectListDisplayValue.ObjectName + " (" + Resources.BACnet_ID + Resources.Colon
        + objectListDisplayValue.ObjectId + ")" + " - " + Resources.Object + Resources.WhiteSpace + objCounter + Resources.WhiteSpace + Resources.of + Resources.WhiteSpace + sumOfAllObjectsToGetLoaded;
        // Returns the incremented counter so the caller can carry numbering across its passes.
        objCounter++;
        return objCounter;
    }

    /// <summary>
    /// Load base object for list item (ui element)
    /// </summary>
    /// <param name="deviceViewController">
    /// The devices view controller.
    /// </param>
    /// <param name="objectListDisplayValue">
    /// The object list display value.
    /// </param>
    /// <returns>
    /// List of loaded BACnet objects
    /// </returns>
    private IList<Model.BACnet.BACnetObject> LoadDisplayObjectForList(DeviceViewControllerBACnet deviceViewController, ObjectListDisplayValues objectListDisplayValue)
    {
        List<Model.BACnet.BACnetObject> bacObjects = new List<Model.BACnet.BACnetObject>();
        // An empty result is returned when the selection moved to another device, so nothing is
        // queued for a device no longer shown.
        if (this._currentDeviceViewController != deviceViewController)
        {
            return bacObjects;
        }

        var bacNetObjectId = new SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId(objectListDisplayValue.ObjectType, objectListDisplayValue.ObjectId);
        if (objectListDisplayValue.BaseObject == null)
        {
            // When the instance has no base object for this id, one is created, then fetched again
            // from the dictionary.
            if (!deviceViewController.Instance.Objects.TryGetValue(bacNetObjectId, out var outBaseObject))
            {
                deviceViewController.Instance.CreateNewBaseObject(bacNetObjectId);
                deviceViewController.Instance.Objects.TryGetValue(bacNetObjectId, out outBaseObject);
            }

            // The base object is cached on the display value, so later calls skip the lookup.
            objectListDisplayValue.BaseObject = outBaseObject;
        }

        // A wrapping model object is created only once per display value; if it is already loaded
        // the returned list is empty.
        if (objectListDisplayValue.BaseObject != null && !objectListDisplayValue.IsObjectLoaded)
        {
            // base object has been loaded
            // create generic object and bind to objectListDisplayValue
            var baco = objectListDisplayValue.BaseObject as SolreZo.BACnet.BACnetObjectLibrary.BACnetObject;
            var bao = ItemsStore.CreateBACnetObject(deviceViewController.Device, baco);
            objectListDisplayValue.BACnetObject = bao;
            bacObjects.Add(bao);
        }

        return bacObjects;
    }

    #endregion

    public void DeviceDoubleClick()
    {
        // Delegates to the main window's device grid double-click handler with null arguments.
        this.MainWindow.DevGridDoubleClick(null, null);
    }

    #region [ChangeSelectedDevice]

    /// <summary>
    /// Selects the device with the given instance number and loads its objects.
    /// </summary>
    /// <param name="selectedInstNumber">
    /// The instNumber of the device.
    /// </param>
    public void ChangeSelectedDevice(int selectedInstNumber)
    {
        // The wait cursor is set and the object and detail panes are cleared before the connection
        // check, so even an unconnected selection empties them.
        this.MainWindow.Cursor = Cursors.Wait;
        this.MainWindow.objectsListMainGrid.Children.Clear();
        this.MainWindow.detailsMainGrid.Children.Clear();
        this.MainWindow.projectDetailsMainGrid.Visibility = Visibility.Collapsed;
        this.MainWindow.TitleCaptionDevice0.Text = this.MainWindow.TitleCaptionDevice1.Text = " >> " + DialogsText.DeviceTreeControllerBACnet_ChangeSelectedDevice_Gerät_ + selectedInstNumber;

        // Without a connection only the caption changes; the stored selection is left as it was.
        if (!this.Protocol.IsConnected)
        {
            this.MainWindow.Cursor = Cursors.Arrow;
            return;
        }

        // find deviceController with the help of the selected instance number
        var deviceViewController = this.Devices.FirstOrDefault(baCnetDeviceInstanceVm => baCnetDeviceInstanceVm.InstNumber == selectedInstNumber);
        // The stored selection is replaced even by null, so an unknown instance number clears the
        // current device.
        this._currentDeviceViewController = deviceViewController;

        if (deviceViewController == null)
        {
            this.MainWindow.Cursor = Cursors.Arrow;
            return;
        }

        this.StatusProgessBarValue = 0;
        this.StatusProgBarVisible = true;

        // The project's selection is updated before data refresh so other views see the new
        // device.
        this.CurrentProject.SelectedDevice = deviceViewController;
        deviceViewController.RefreshData(true);

        DeviceInstanceBACnet deviceInstanceViewBacNet;
        // The view cache is checked and filled under its lock because FillObjectList reads it from
        // a background task.
        lock (this.DeviceInstanceViews.SyncRoot)
        {
            if (!this.DeviceInstanceViews.TryGetValue(deviceViewController.InstNumber, out deviceInstanceViewBacNet))
            {
                deviceInstanceViewBacNet = new DeviceInstanceBACnet(deviceViewController);
                this.DeviceInstanceViews.Add(deviceViewController.InstNumber, deviceInstanceViewBacNet);
            }
        }

        this.MainWindow.AddToTreeGrid(deviceInstanceViewBacNet);

        // A loading queue is taken from ItemsStore here on the calling thread and filled later by
        // the background task.
        var loadingQueue = SyveTor.Model.ItemsStore.SharedInstance.GetNextLoadingQueue();

        if (deviceViewController.Instance != null)
        {
           // Object loading runs on a task; the wait cursor is reset later by SetObjectListControl
           // on the UI thread.
           Task.Factory.StartNew(() => this.FillObjectList(loadingQueue, deviceViewController));
        }
    }


        public void RefreshSelectedDevice()
        {
            // Reloads everything for the project's current selection, discarding the cached object
            // list controller and id lists.
            this.MainWindow.Cursor = Cursors.Wait;

            // you can only refresh the selected device
            var deviceViewController = this.CurrentProject.SelectedDevice;
            // The local selection is synchronised with the project's selection before anything
            // else uses it.
            this._currentDeviceViewController = deviceViewController;

            if (deviceViewController == null)
            {
                this.MainWindow.Cursor = Cursors.Arrow;
                return;
            }

            this.StatusProgessBarValue = 0;
            this.StatusProgBarVisible = true;

            deviceViewController.RefreshData(true);

            // Removing the controller makes FillObjectList build a fresh one from the reloaded
            // ids.
            lock (this.ObjectListControllers.SyncRoot)
            {
                ObjectListControllerBACnet objectListController;
                if (this.ObjectListControllers.TryGetValue(deviceViewController.InstNumber, out objectListController))
                {
                    objectListController.CleanUp();
                    this.ObjectListControllers.Remove(deviceViewController.InstNumber);
                }
            }

            // An empty id list makes FillObjectList read the ids from the device again.
            deviceViewController.ObjectIdList.Clear();
            deviceViewController.ObjectList.Clear();

            DeviceInstanceBACnet deviceInstanceViewBacNet;
            lock (this.DeviceInstanceViews.SyncRoot)
            {
                if (!this.DeviceInstanceViews.TryGetValue(deviceViewController.InstNumber, out deviceInstanceViewBacNet))
                {
                    deviceInstanceViewBacNet = new DeviceInstanceBACnet(deviceViewController);
                    this.DeviceInstanceViews.Add(deviceViewController.InstNumber, deviceInstanceViewBacNet);
                    // Unlike ChangeSelectedDevice, the view is added to the tree grid only when it
                    // is newly created here.
                    this.MainWindow.AddToTreeGrid(deviceInstanceViewBacNet);
                }
            }

            var loadingQueue = SyveTor.Model.ItemsStore.SharedInstance.GetNextLoadingQueue();
            if (deviceViewController.Instance != null)
            {
                Task.Factory.StartNew(() => this.FillObjectList(loadingQueue, deviceViewController));
            }

        }

        #endregion

        /// <summary>
        /// Runs on a background task; the per-device lock object makes a second concurrent load of
        /// the same device return at once instead of waiting.
        /// </summary>
        private void FillObjectList(IList<Model.BACnet.BACnetObject> loadingQueue, DeviceViewControllerBACnet deviceViewController)
        {
            // Prozess wird bereits ausgeführt
            if (!Monitor.TryEnter(deviceViewController.LockLoadingObjectIds))
            {
                return;
            }

            try
            {
                // reload from Device
                if (deviceViewController.ObjectIdList.Count == 0)
                {
                    // Ids are read from the device only when the list is empty, so reselecting a
                    // device reuses ids read earlier.
                    deviceViewController.ObjectIdList.AddRange(ItemsStore.SharedInstance.GetListOfBacNetObjectIdsFromDevice(deviceViewController.Device));
                }

                ObjectListControllerBACnet objectListController;
                lock (this.ObjectListControllers.SyncRoot)
                {
                    // The controller is built from the id list under the cache lock, so only one
                    // controller exists per instance number.
                    if (!this.ObjectListControllers.TryGetValue(deviceViewController.InstNumber, out objectListController))
                    {
                        objectListController = this.CreateNewObjectListController(deviceViewController);
                        this.ObjectListControllers.Add(deviceViewController.InstNumber, objectListController);
                    }
                }

                this.NotifyPropertyChanged("NumberOfObjects");

                DeviceInstanceBACnet deviceInstanceViewBacNet;

                // UI binding and object loading happen only if the device is still the selection
                // and its view exists; otherwise the ids and controller stay cached for later.
                if (deviceViewController == this._currentDeviceViewController && this.DeviceInstanceViews.TryGetValue(deviceViewController.InstNumber, out deviceInstanceViewBacNet))
                {
                    this.SetObjectListControl(deviceInstanceViewBacNet);

                    // Stop objects Thread if its on right now
                    if (this.CurrentProject.LoadObjectsThread != null)
                    {

                        // A project object-loading thread that is still alive or in neither
                        // Stopped nor Aborted state is cancelled before new objects are queued.
                        if (this.CurrentProject.LoadObjectsThread.ThreadState != ThreadState.Stopped && this.CurrentProject.LoadObjectsThread.ThreadState != ThreadState.Aborted || this.CurrentProject.LoadObjectsThread.IsAlive)
                        {
                            this.CurrentProject.CancelLoadObjectsThread();
                        }
                    }

                    // Objects are queued first, then the controller picks its initial item.
                    this.EnhanceObjectListSingleStep(loadingQueue, deviceViewController);
                    objectListController.SelectInitialItem();
                }
            }
            finally
            {
                // The lock taken by TryEnter is released in finally, so an exception during
                // loading does not block later loads of this device.
                Monitor.Exit(deviceViewController.LockLoadingObjectIds);
            }
        }

        private void SetObjectListControl(DeviceInstanceBACnet deviceInstanceViewBacNet)
        {
            // Called from the background task, so it re-enters itself synchronously on the UI
            // dispatcher before touching controls.
            if (!this.MainWindow.Dispatcher.CheckAccess())
            {
                this.MainWindow.Dispatcher.Invoke(new Action(() => this.SetObjectListControl(deviceInstanceViewBacNet)));
                return;
            }

            ObjectListControllerBACnet objectListController;
            // Returns without changes when the view has no data source or the device has no object
            // list controller yet.
            if (deviceInstanceViewBacNet.DataSource == null || !this.ObjectListControllers.TryGetValue(deviceInstanceViewBacNet.DataSource.InstNumber, out objectListController))
            {
                return;
            }

            deviceInstanceViewBacNet.ObjectsList.Children.Clear();

            // Two views share one controller: the one with false goes into the device view, the
            // one with true goes to the tree grid and becomes the search box's reference.
            var objectsListBacNet = new ObjectsListBACnet(objectListController, false);
            deviceInstanceViewBacNet.ObjectsList.Children.Add(objectsListBacNet);

            var objectsListSearch = new ObjectsListBACnet(objectListController, true);
            this.MainWindow.AddToTreeGrid(objectsListSearch);
            this.MainWindow.txtSearchObject.ReferenceControl = objectsListSearch;

            // Resets the wait cursor set by ChangeSelectedDevice or RefreshSelectedDevice on the
            // path that completes.
            this.MainWindow.Cursor = Cursors.Arrow;
        }

        private ObjectListControllerBACnet CreateNewObjectListController(DeviceViewControllerBACnet deviceViewConroller)
        {
            var controller = new ObjectListControllerBACnet(this.MainWindow, this.CurrentProject, deviceViewConroller);
            // One display entry is made per object id, holding only type and instance number; base
            // and model objects are attached later in LoadDisplayObjectForList.
            foreach (SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId baCnetObjectId in deviceViewConroller.ObjectIdList)
            {
                controller.ObjectList.Add(new ObjectListDisplayValues() { ObjectId = baCnetObjectId.instNumber, ObjectType = baCnetObjectId.type });
            }

            return controller;
        }

        #region [CleanUp and Objects Thread Actions]

        public void ShutDownLoadObjectsThread()
        {
            // Delegates cancellation to the project, which owns the thread.
            this.CurrentProject.CancelLoadObjectsThread();
        }

        /// <summary>
        /// Clear and release all devices, does not cleanup the navigation grid.
        /// </summary>
        public void ClearDevices()
        {
            // Each device controller is cleaned before the collections are emptied; networks and
            // the object list caches stay as they are.
            foreach (var v in this._devices)
            {
                v.Value.Cleanup();
            }
            DevicesToLoad.Clear();
            // Resetting the flag lets the next received device start loading immediately.
            _isLoading = false;
            this._devices.Clear();

            if (this._deviceList != null)
            {
                this._deviceList.Clear();
            }

            this.NotifyPropertyChanged("Devices");
            this.NotifyPropertyChanged("DevicesNavigation");
            this.NotifyPropertyChanged("DevicesDetailView");
        }

        /// <summary>
        /// Releases all resources (it will be not possible to use this protocol instance after this method is invoked)
        /// </summary>
        public void CleanUp()
        {
            // Clears devices, queue, caches and selection, resets window state on the UI thread,
            // and rebuilds the network list with only its "all networks" entry.
            if (this._devices != null)
            {
                foreach (KeyValuePair<uint, DeviceViewControllerBACnet> d in this._devices)
                {
                    d.Value.Cleanup();
                }

                this._devices.Clear();
            }
            if (this._devicesToLoad != null)
            {
                this._devicesToLoad.Clear();
            }
            this._isLoading = false;

            if (this._deviceList != null)
            {
                this._deviceList.Clear();
            }

            // Window changes go through UIHelper.Invoke because CleanUp may run outside the UI
            // thread.
            UIHelper.Invoke(this.MainWindow, () =>
            {
                this.MainWindow.txtSearchObject.ReferenceControl = null;
                this.MainWindow.TitleCaptionDevice0.Text = this.MainWindow.TitleCaptionDevice1.Text = " >> " + DialogsText.DeviceTreeControllerBACnet_ChangeSelectedDevice_Gerät_;
                this.MainWindow.objectsListMainGrid.Visibility = Visibility.Visible;
                this.MainWindow.detailsMainGrid.Visibility = Visibility.Collapsed;
                this.MainWindow.projectDetailsMainGrid.Visibility = Visibility.Collapsed;

                // Returns the navigation from the object grid to the device grid and then to the
                // network grid, depending on which is showing.
                if (this.MainWindow.navigationGridObjects.Visibility == Visibility.Visible)
                {
                    this.MainWindow.SlideFromObjectGridToDeviceGrid();
                }

                if (this.MainWindow.devicesListMainGrid.Visibility == Visibility.Visible)
                {
                    this.MainWindow.NwGridDoubleClick(null, null);
                }
            });

            if (this.ObjectListControllers != null)
            {
                foreach (KeyValuePair<int, ObjectListControllerBACnet> oLC in this.ObjectListControllers)
                {
                    oLC.Value.CleanUp();
                }

                this.ObjectListControllers.Clear();
            }

            // The selection and view cache are cleared only when a device is selected; the getter
            // returns the stored field.
            if (this.SelectedDevice != null)
            {
                this._currentDeviceViewController = null;
                this._currentProject.SelectedDevice = null;
                this.DeviceInstanceViews.Clear();
            }

            UIHelper.Invoke(this.MainWindow, () =>
            {
                this.MainWindow.objectsListMainGrid.Children.Clear();
                this.MainWindow.detailsMainGrid.Children.Clear();
            });


            // add networks
            this._networks = new ObservableCollectionMt<NetworkGridViewElement>()
                             {
                                     new NetworkGridViewElement(DialogsText.DeviceTreeControllerBACnet_DeviceTreeControllerBACnet_Alle_Netzwerke)
                             };

            this.Status = Resources.ReadyFullStop;
            this.NotifyPropertyChanged("Devices");
            this.NotifyPropertyChanged("DevicesNavigation");
            this.NotifyPropertyChanged("DevicesDetailView");
            this.NotifyPropertyChanged("NumberOfFoundNetworks");
            this.NotifyPropertyChanged("Networks");

        }

        #endregion [CleanUp and Objects Thread Actions]

        #region [UI Actions]

        /// <summary>
        /// Reading Devices merges received devices, so the button enables as soon as one device
        /// exists.
        /// </summary>
        public bool IsBackupButtonEnabled => this.Devices != null && this.Devices.Any();

        #endregion

        #region [Device List Scan/Callback based]

        /// <summary>
        /// Loaded devices which are yet to be loaded
        /// </summary>
        private ListMt<DeviceViewControllerBACnet> DevicesToLoad => this._devicesToLoad ?? (this._devicesToLoad = new ListMt<DeviceViewControllerBACnet>());

        /// <summary>
        /// Is another device loading at the moment?
        /// </summary>
        private bool _isLoading;

        private void LoadNextDevice()
        {
            DeviceViewControllerBACnet controller;
            // Taking the head and setting the flag happen under the queue lock, matching the flag
            // read in BACnetObjectFactoryReceivedDevice.
            lock (this.DevicesToLoad.SyncRoot)
            {
                controller = this.DevicesToLoad.FirstOrDefault();
                if (controller != null)
                {
                    this.DevicesToLoad.Remove(controller);
                    this._isLoading = true;
                }
                else
                {
                    // An empty queue clears the flag, so the next received device starts loading
                    // directly.
                    this._isLoading = false;
                }
            }

            if (controller != null)
            {
                // The completion callback refreshes all device and network bindings, then clears
                // itself so it runs once per read.
                controller.Device.DidFinishedReadingPropertiesAction = () =>
                {
                    controller.NotifyNameDescriptionChange();

                    this.NotifyPropertyChanged("Devices");
                    this.NotifyPropertyChanged("NumberOfDevices");
                    this.NotifyPropertyChanged("DevicesNavigation");
                    this.NotifyPropertyChanged("DevicesDetailView");
                    this.NotifyPropertyChanged("NumberOfFoundNetworks");
                    this.NotifyPropertyChanged("IsBackupButtonEnabled");
                    this.NotifyPropertyChanged("Networks");

                    controller.Device.DidFinishedReadingPropertiesAction = null;
                };

                // The next device starts only when this device raises
                // DidFinishedLoadingProperties, which calls LoadNextDevice again.
                controller.Device.ReadPropertiesForDeviceList();
            }
        }

        private void device_DidFinishedLoadingProperties(object sender, EventArgs e)
        {
            // Chains the queue: each finished device pulls the next one.
            this.LoadNextDevice();
        }

        public void BACnetObjectFactoryReceivedDevice(object sender, SolreZo.BACnet.BACnetObjectLibrary.BACnetReceivedDeviceEventArgs e)
        {
            // Devices outside the configured scan range are ignored; e.g. with range 100 to 200,
            // instance 250 is dropped.
            if (e.Device == null || e.Device.InstNumber < this.Protocol.NetworkScanFrom || e.Device.InstNumber > this.Protocol.NetworkScanTo)
            {
                return;
            }

            DeviceViewControllerBACnet deviceViewController = null;
            // The check and insert share one lock so a device reported twice at once gets one
            // controller only.
            lock (this._devices.SyncRoot)
            {
                if (!this._devices.ContainsKey(e.Device.InstNumber))
                {
                    BACnetDevice device = ItemsStore.CreateBACnetDevice(e.Device, this.CurrentProject);
                    deviceViewController = new DeviceViewControllerBACnet(this, device);
                    // The vendor check result is stored on the device; SelectedDevice later
                    // refuses devices whose vendor is invalid.
                    device.IsVendorValid = Licensing.IsVendorIdValid((int)e.Device.VendorId);
                    this._devices[e.Device.InstNumber] = deviceViewController;
                    // The load chain depends on this handler; without it the queue would stop
                    // after the first device.
                    device.DidFinishedLoadingProperties += this.device_DidFinishedLoadingProperties;
                }
            }

            if (deviceViewController != null)
            {
                // Network entries are added on the UI thread because the collection is bound to
                // the navigation grid.
                UIHelper.Invoke(this.MainWindow, () => this.AddToNetworks(deviceViewController));
            }

            bool isLoading;
            lock (this.DevicesToLoad.SyncRoot)
            {
                if (deviceViewController != null)
                {
                    // Only new devices are queued, but the loading flag is read for every call,
                    // duplicates included.
                    this.DevicesToLoad.Add(deviceViewController);
                }

                isLoading = this._isLoading;
            }

            // if another device is loading, we let this device wait
            if (!isLoading)
            {
                // Starts the chain when idle; otherwise the device waits for the current read to
                // finish.
                this.LoadNextDevice();
            }

            // When the scan range is a single instance number, the scan is stopped after an
            // in-range device is received.
            if (this.Protocol.NetworkScanFrom == this.Protocol.NetworkScanTo)
            {
                this.Protocol.StopNetworkScan();
            }
        }

        /// <summary>
        /// Shows the message box requested by the protocol
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ShowMessageBox(object sender, ShowMessageBoxEventArgs e)
        {
            // The message box is posted asynchronously to the window dispatcher, so the protocol
            // thread does not wait for the user.
            this.MainWindow.Dispatcher.BeginInvoke(new Func<MessageBoxResult>(() => MessageBox.Show(this.MainWindow, e.Message, e.Caption)), new object[] { });
        }

        #endregion [Device List Scan/Callback based]
    }
}

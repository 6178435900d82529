/*
 * Sets up and backs the BACnet settings and options panels. The constructor lists the local IPv4
 * adapters and picks one from the project, or asks the user through a dialog. It then builds the
 * device tree controller and adds the options, devices tree, network list and settings views to
 * the main window. Most properties forward to the BACnetProtocol or the Project and raise
 * NotifyPropertyChanged; stack settings also set IsDirty. Scan commands pass the devices tree's
 * DataSource to the protocol, so they need the constructor to have built that tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SyveTor.Tools.ObservableCollectionMt;
using SyveTor.Views;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// View model shared by the BACnet settings, options, device-properties and network-list views;
    /// each of them is given this instance.
    /// </summary>
    public class ProtocolSettingsAndOptionsControllerBACnet : ProtocolSettingsAndOptionsController
    {
        /// <summary>
        /// Column view of the network contents, built on the same DataSource as the devices tree.
        /// </summary>
        private readonly NetworkList _colViewNetworkList;
        /// <summary>
        /// Public field that holds the same instance the constructor also stores in
        /// CurrentProject.CurrentDeviceTreeController.
        /// </summary>
        public DeviceTreeControllerBACnet CurrentDeviceTreeController;
        /// <summary>
        /// True only inside the constructor, from the user's first adapter choice until the last
        /// step; while true the scan-state properties report an active scan.
        /// </summary>
        private readonly bool _initialLoad;
        /// <summary>
        /// Backing field; SelectedNetworkAdapter replaces it only with a non-null adapter whose IP
        /// differs.
        /// </summary>
        private NetworkAdapter _selectedNetworkAdapter;
        /// <summary>
        /// Stays null if the constructor returns before the views are built, which is why
        /// StartStopScan checks it.
        /// </summary>
        private readonly DevicesTreeBACnet _treeViewBACnetDevices; 

        /// <summary>
        /// mustShutDown comes back true only when the adapter dialog is closed without a positive
        /// result.
        /// </summary>
        public ProtocolSettingsAndOptionsControllerBACnet(BACnetProtocol protocol, Project project, out bool mustShutDown)
        {
            // An out parameter must be set before any return, so it defaults to false here.
            mustShutDown = false;
            Protocol = protocol;
            CurrentProject = project;
            DeviceProperties = new BACeyeDeviceProperties(this);
            ProtocolSettingsBACnet treeViewBACnetSettings = new ProtocolSettingsBACnet(this);
            ProtocolOptionsBACnet treeViewBACnetOptions = new ProtocolOptionsBACnet(this);
            // Must follow the Protocol and CurrentProject assignments, because the matching reads
            // CurrentProject.IsDefaultProject and IpOrMac from Protocol.
            InitNetworkAdapters();

            // No adapter matched the project or the default, so the user must pick one.
            if(SelectedNetworkAdapter == null)
            {
                InitialSelectNetworkAdapterView selectView = new InitialSelectNetworkAdapterView(this);
                selectView.ShowDialog();
                // Three outcomes: confirmed with a choice goes on; confirmed without a choice
                // returns with the views unbuilt and mustShutDown false; any other result returns
                // with mustShutDown true.
                if(selectView.DialogResult == true)
                {
                    if(selectView.IsAnyNetworkAdapterSelected)
                    {
                        Splash splash = new Splash();
                        splash.ShowDialog();
                        // Makes IsDeviceSearchActive true, VisScan hidden and VisStop visible
                        // until the flag is reset at the end of the constructor.
                        _initialLoad = true;
                        NotifyPropertyChanged("IsDeviceSearchActive");
                        NotifyPropertyChanged("VisScan");
                        NotifyPropertyChanged("VisStop");
                        project.MainApp.AppMainWindow.Show();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    mustShutDown = true;
                    return;
                }
            }

            CurrentProject.CurrentDeviceTreeController = CurrentDeviceTreeController = new DeviceTreeControllerBACnet(this);
            _treeViewBACnetDevices = new DevicesTreeBACnet(CurrentProject.MainApp.AppMainWindow, Protocol, CurrentDeviceTreeController, true);
            // Optional scan at start, run before the views are added to the main window.
            if (CurrentProject.StartNetworkScanByProgramstart)
            {
                Protocol.StartStopNetworkScan(CurrentDeviceTreeController);
            }
            project.MainApp.AppMainWindow.AddToTreeGrid(treeViewBACnetOptions);
            // The second WhoIs grid gets its own ProtocolOptionsBACnet instance bound to this same
            // controller.
            project.MainApp.AppMainWindow.AddToTreeGridSecondWhoIs(new ProtocolOptionsBACnet(this));
            project.MainApp.AppMainWindow.AddToTreeGrid(_treeViewBACnetDevices);
            // Needs _treeViewBACnetDevices to exist, because the network list shares its
            // DataSource.
            _colViewNetworkList = new NetworkList(this, _treeViewBACnetDevices.DataSource);
            project.MainApp.AppMainWindow.AddToColumnViewNetworkContentGrid(_colViewNetworkList);
            project.MainApp.AppMainWindow.AddToSettingsGrid(treeViewBACnetSettings);
            // Ends the initial-load phase; no change notification is raised for the reset here.
            _initialLoad = false;
        }

        /// <summary>
        /// Builds a new dictionary on each read: fifteen entries keyed by the eBACnetPriorityLevel
        /// int values, with the localized labels as values.
        /// </summary>
        public Dictionary<int, string> PrioComboItems
        {
            get
            {
                var comboBoxItems = new Dictionary<int, string>()
                        {
                            {(int) eBACnetPriorityLevel.ManualLifeSafety, Resources.Prio1},
                            {(int) eBACnetPriorityLevel.AutoLifeSafety, Resources.Prio2},
                            {(int) eBACnetPriorityLevel.Available_03, Resources.Prio3},
                            {(int) eBACnetPriorityLevel.Available_04, Resources.Prio4},
                            {(int) eBACnetPriorityLevel.CriticalEquipCtrl, Resources.Prio5},
                            {(int) eBACnetPriorityLevel.Available_07, Resources.Prio7},
                            {(int) eBACnetPriorityLevel.ManualOperator, Resources.Prio8},
                            {(int) eBACnetPriorityLevel.Available_09, Resources.Prio9},
                            {(int) eBACnetPriorityLevel.Available_10, Resources.Prio10},
                            {(int) eBACnetPriorityLevel.Available_11, Resources.Prio11},
                            {(int) eBACnetPriorityLevel.Available_12, Resources.Prio12},
                            {(int) eBACnetPriorityLevel.Available_13, Resources.Prio13},
                            {(int) eBACnetPriorityLevel.Available_14, Resources.Prio14},
                            {(int) eBACnetPriorityLevel.Available_15, Resources.Prio15},
                            {(int) eBACnetPriorityLevel.Default, Resources.Prio16},
                        };
                return comboBoxItems;
            }
        }

        /// <summary>
        /// Stored in the project as eBACnetPriorityLevel; the int is cast to and from the enum.
        /// </summary>
        public int SelectedWritePropertyPriority
        {
            get { return (int)CurrentProject.WritePropertyPriority; }
            set
            {
                CurrentProject.WritePropertyPriority = (eBACnetPriorityLevel)value;
                NotifyPropertyChanged("WritePropertyPriority");
            }
        }

        /// <summary>
        /// Ignores null and any adapter with the same IP as the current one; for example, picking a
        /// second entry that shares the current IP changes nothing and raises no notification.
        /// </summary>
        public NetworkAdapter SelectedNetworkAdapter
        {
            get
            {
                return _selectedNetworkAdapter;
            }
            set
            {
                if ((value != null) && (_selectedNetworkAdapter == null || _selectedNetworkAdapter.IpAddress != value.IpAddress ))
                {
                    _selectedNetworkAdapter = value;
                    // The IpOrMac setter also sets IsDirty, so choosing an adapter marks the
                    // project dirty, even when InitNetworkAdapters does it during construction.
                    IpOrMac = _selectedNetworkAdapter.IpAddress;
                    Protocol.IpAddress = _selectedNetworkAdapter.IpAddress;
                    NotifyPropertyChanged("SelectedNetworkAdapter");
                }
            }
        }

        public ObservableCollectionMt<NetworkAdapter> Adapters { get; set; }
        public BACnetProtocol Protocol { get; set; }

        /// <summary>
        /// Text form of Protocol.NetworkScanFrom, where 0 is shown as Resources.Asterisk.
        /// </summary>
        public string ScanFrom
        {
            get
            {
                var strScanFrom = Protocol.NetworkScanFrom.ToString(CultureInfo.InvariantCulture);
                if (strScanFrom == "0")
                {
                    strScanFrom = Resources.Asterisk;
                }
                return strScanFrom;
            }
            set
            {
                uint scanFrom;
                // Accepts a number or the asterisk; other text such as "abc" leaves the value
                // unchanged, but the project is still marked dirty and the notification makes the
                // binding read the old value again.
                if (UInt32.TryParse(value, out scanFrom))
                {
                    Protocol.NetworkScanFrom = scanFrom;
                }
                else if (value == Resources.Asterisk)
                {
                    Protocol.NetworkScanFrom = 0;
                }
                CurrentProject.IsDirty = true;
                NotifyPropertyChanged("ScanFrom");
            }
        }

        /// <summary>
        /// Works like ScanFrom, but with 4194303 as the value shown as, and written for, the
        /// asterisk; for example "100" stores 100.
        /// </summary>
        public string ScanTo
        {
            get
            {
                var strScanTo = Protocol.NetworkScanTo.ToString(CultureInfo.InvariantCulture);
                if (strScanTo == "4194303")
                {
                    strScanTo = Resources.Asterisk;
                }
                return strScanTo;
            }
            set
            {
                uint scanTo;
                if (UInt32.TryParse(value, out scanTo))
                {
                    Protocol.NetworkScanTo = scanTo;
                }
                else if (value == Resources.Asterisk)
                {
                    Protocol.NetworkScanTo = 4194303;
                }
                CurrentProject.IsDirty = true;
                NotifyPropertyChanged("ScanTo");
            }
        }

        /// <summary>
        /// Like UdpPort and NetworkNumber, sets IsDirty and notifies only when the value really
        /// changes.
        /// </summary>
        public uint NetworkScanTimeout
        {
            get { return Protocol.NetworkScanTimeout; }
            set
            {
                if (Protocol.NetworkScanTimeout != value)
                {
                    Protocol.NetworkScanTimeout = value;
                    CurrentProject.IsDirty = true;
                    NotifyPropertyChanged("NetworkScanTimeout");
                }
            }
        }

        public uint UdpPort
        {
            get
            {
                return Protocol.UdpPort;
            }
            set
            {
                if (Protocol.UdpPort != value)
                {
                    Protocol.UdpPort = value;
                    CurrentProject.IsDirty = true;
                    NotifyPropertyChanged("UdpPort");
                }
            }
        }

        public uint NetworkNumber
        {
            get
            {
                return Protocol.NetworkNumber;
            }
            set
            {
                if (Protocol.NetworkNumber != value)
                {
                    Protocol.NetworkNumber = value;
                    CurrentProject.IsDirty = true;
                    NotifyPropertyChanged("NetworkNumber");
                }
            }
        }

        /// <summary>
        /// Holds either an IP or a MAC string; InitNetworkAdapters matches adapters against either.
        /// The setter always sets IsDirty, even when the value is the same.
        /// </summary>
        public string IpOrMac
        {
            get { return Protocol.IpOrMac; }
            set
            {
                Protocol.IpOrMac = value;
                CurrentProject.IsDirty = true;
                NotifyPropertyChanged("IpOrMac");
            }
        }

        /// <summary>
        /// Changing the path does not set IsDirty; BrowseIniFile is the one place shown that
        /// reloads the protocol values from the file.
        /// </summary>
        public string IniFilePath
        {
            get { return Protocol.IniFilePath; }
            set
            {
                Protocol.IniFilePath = value;
                NotifyPropertyChanged("IniFilePath");
            }
        }

        public Project CurrentProject { get; set; }

        public string ButtonNetworkScanCaption
        {
            get
            {
                if (!Protocol.IsDeviceSearchActive)
                {
                    return Resources.BACnetStartNetworkScan;
                }
                return Resources.BACnetStopNetworkScan;
            }
        }

        /// <summary>
        /// Always the opposite of VisStop: during the initial load, or while a search runs, Stop is
        /// shown and Scan is hidden.
        /// </summary>
        public Visibility VisScan
        {
            get
            {
                if (_initialLoad)
                {
                    return Visibility.Hidden;
                }
                if (Protocol.IsDeviceSearchActive)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        public Visibility VisStop
        {
            get
            {
                if (_initialLoad)
                {
                    return Visibility.Visible; 
                }
                if (Protocol.IsDeviceSearchActive)
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// The getter reports true during the initial load whatever the protocol says; the setter
        /// always writes straight to the protocol.
        /// </summary>
        public bool IsDeviceSearchActive
        {
            get
            {
                if (_initialLoad)
                {
                    return true; 
                }
                return Protocol.IsDeviceSearchActive;
            }
            set
            {
                Protocol.IsDeviceSearchActive = value;
                NotifyPropertyChanged("IsDeviceSearchActive"); 
            }
        }

        /// <summary>
        /// The foreign-device settings notify only on change and, unlike the stack settings, do not
        /// set IsDirty.
        /// </summary>
        public bool ForeignDevice
        {
            get { return Protocol.ForeignDevice; }
            set
            {
                if (Protocol.ForeignDevice != value)
                {
                    Protocol.ForeignDevice = value;
                    NotifyPropertyChanged("ForeignDevice");
                }
            }
        }

        public string ForeignDeviceAddress
        {
            get { return Protocol.ForeignDeviceAddress; }
            set
            {
                if (Protocol.ForeignDeviceAddress != value)
                {
                    Protocol.ForeignDeviceAddress = value;
                    NotifyPropertyChanged("ForeignDeviceAddress");
                }
            }
        }

        /// <summary>
        /// The nullable != is lifted, so going from null to a value, or from a value to null,
        /// counts as a change.
        /// </summary>
        public uint? ForeignDevicePort
        {
            get { return Protocol.ForeignDevicePort; }
            set
            {
                if (Protocol.ForeignDevicePort != value)
                {
                    Protocol.ForeignDevicePort = value;
                    NotifyPropertyChanged("ForeignDevicePort");
                }
            }
        }

        public uint? ForeignDeviceRegTimeOut
        {
            get { return Protocol.ForeignDeviceRegTimeOut; }
            set
            {
                if (Protocol.ForeignDeviceRegTimeOut != value)
                {
                    Protocol.ForeignDeviceRegTimeOut = value;
                    NotifyPropertyChanged("ForeignDeviceRegTimeOut");
                }
            }
        }

        /// <summary>
        /// Kept in Settings rather than the project and saved at once through SaveResolution, not
        /// through IsDirty.
        /// </summary>
        public int Resolution
        {
            get { return Settings.Resolution; }
            set
            {
                Settings.Resolution = value;
                CurrentProject.SaveResolution();
                NotifyPropertyChanged("Resolution");
            }
        }

        /// <summary>
        /// These project options write and notify on every set, even when the value does not
        /// change.
        /// </summary>
        public bool ReadPropertyMultipleActivated
        {
            get { return CurrentProject.ReadPropertyMultipleActivated; }
            set { CurrentProject.ReadPropertyMultipleActivated = value; NotifyPropertyChanged("ReadPropertyMultipleActivated"); }
        }

        public bool StartNetworkScanByProgramstart
        {
            get { return CurrentProject.StartNetworkScanByProgramstart; }
            set { CurrentProject.StartNetworkScanByProgramstart = value; NotifyPropertyChanged("StartNetworkScanByProgramstart"); }
        }

        public bool UseStaticDeviceAddressBinding
        {
            get { return CurrentProject.UseStaticDeviceAddressBinding; }
            set { CurrentProject.UseStaticDeviceAddressBinding = value; NotifyPropertyChanged("UseStaticDeviceAddressBinding"); }
        }

        public bool UseCov
        {
            get { return CurrentProject.UseCov; }
            set { CurrentProject.UseCov = value; NotifyPropertyChanged("UseCov"); }
        }

        public int PollingInterval
        {
            get { return CurrentProject.PollingInterval; }
            set { CurrentProject.PollingInterval = value; NotifyPropertyChanged("PollingInterval"); }
        }

        public int PollingIntervalZoom
        {
            get { return CurrentProject.PollingIntervalZoom; }
            set { CurrentProject.PollingIntervalZoom = value; NotifyPropertyChanged("PollingIntervalZoom"); }
        }

        public int EventNotificationsMaxEntries
        {
            get { return CurrentProject.EventNotificationsMaxEntries; }
            set { CurrentProject.EventNotificationsMaxEntries = value; NotifyPropertyChanged("EventNotificationsMaxEntries"); }
        }

        public bool UseDeviceIdForRecipientList
        {
            get { return CurrentProject.UseDeviceIdForRecipientList; }
            set { CurrentProject.UseDeviceIdForRecipientList = value; NotifyPropertyChanged("UseDeviceIdForRecipientList");}
        } 

        public BACeyeDeviceProperties DeviceProperties { get; set; }

        /// <summary>
        /// A default project matches the app's DefaultNetworkAdapter IP. Any other project matches
        /// IpOrMac by IP, or by MAC when that entry's IP is not the localhost address. The first
        /// match wins; with none, the selection stays null and the constructor opens the dialog.
        /// </summary>
        private void InitNetworkAdapters()
        {
            Adapters = GetAllActiveNetworkAdapter();
            foreach (NetworkAdapter adapter in Adapters)
            {
                if (CurrentProject.IsDefaultProject)
                {
                    if ((adapter.IpAddress == CurrentProject.MainApp.DefaultNetworkAdapter) && !string.IsNullOrEmpty(adapter.IpAddress))
                    {
                        SelectedNetworkAdapter = adapter;
                        break;
                    }
                }
                else
                {
                    if (adapter.IpAddress == IpOrMac || (adapter.MacAddress == IpOrMac && adapter.IpAddress != Resources.LocalHostIpAddress))
                    {
                        SelectedNetworkAdapter = adapter;
                        break;
                    }
                }
            }
            NotifyPropertyChanged("Adapters");            
        }

        /// <summary>
        /// Makes one entry per IPv4 unicast address of each interface, so a NIC with two IPv4
        /// addresses gives two entries with the same MAC. Only entries that are up, have an IP
        /// other than Resources.DefaultIPAddress and have a non-empty MAC are kept.
        /// </summary>
        private ObservableCollectionMt<NetworkAdapter> GetAllActiveNetworkAdapter()
        {
            var adapters = new ObservableCollectionMt<NetworkAdapter>();
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var nic in nics)
            {
                var ipProps = nic.GetIPProperties();
                foreach (var ip in ipProps.UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        var adapter = new NetworkAdapter
                                          {
                                              Name = nic.Name,
                                              MacAddress = nic.GetPhysicalAddress().ToString(),
                                              Description = nic.Description,
                                              IsUp = nic.OperationalStatus == OperationalStatus.Up,
                                              IpAddress = ip.Address.ToString()
                                          };
                        if (adapter.IsUp && !string.IsNullOrEmpty(adapter.IpAddress) &&
                            adapter.IpAddress != Resources.DefaultIPAddress && !string.IsNullOrEmpty(adapter.MacAddress))
                        {
                            adapters.Add(adapter);
                        }
                    }
                }
            }
            return adapters;
        }

        /// <summary>
        /// Replaces Adapters with a fresh list and returns the entry whose IP equals the current
        /// selection's. The filter tests already hold for every listed entry, so only the IP
        /// compare decides. With no break, the last match wins; null comes back if the IP is gone.
        /// SelectedNetworkAdapter itself is not changed, and it must be non-null here.
        /// </summary>
        private NetworkAdapter RefreshNetworkAdapterList()
        {
            Adapters = GetAllActiveNetworkAdapter();
            NetworkAdapter listAdapter = null;
            foreach (var adapter in Adapters)
            {
                if (adapter.IsUp && !string.IsNullOrEmpty(adapter.IpAddress) &&
                    adapter.IpAddress != Resources.DefaultIPAddress && !string.IsNullOrEmpty(adapter.MacAddress)
                    &&
                    adapter.IpAddress == SelectedNetworkAdapter.IpAddress)
                {
                    listAdapter = adapter;
                }
            }
            NotifyPropertyChanged("Adapters");
            return listAdapter;
        }

        public void BrowseIniFile(Window currentWindow)
        {
            // Opens in the folder of the current ini file and preselects its name.
            var dlg = new Microsoft.Win32.OpenFileDialog
                          {
                              RestoreDirectory = true,
                              CheckFileExists = true,
                              Title = Resources.UserDialogueSelectIniFileForStack,
                              Filter = Resources.FileDialogueFilterIniFilesOrAllFiles,
                              InitialDirectory = Path.GetDirectoryName(IniFilePath),
                              FileName = Path.GetFileName(IniFilePath)
                          };
            if (dlg.ShowDialog(currentWindow) == true)
            {
                // If the dialog is cancelled, the path stays as it was.
                IniFilePath = dlg.FileName.Trim();
            }
            NotifyPropertyChanged("IniFilePath");
            // Runs whether or not a new file was chosen, then notifies the values the reload can
            // change.
            Protocol.InitValuesFromIniFile();
            NotifyPropertyChanged("IpOrMac");
            NotifyPropertyChanged("NetworkNumber");
            NotifyPropertyChanged("UdpPort");
        }

        public void SendWhoIs()
        {
            // Needs the constructor to have built the devices tree; unlike StartStopScan there is
            // no null check.
            Protocol.StartWhoIsSending(_treeViewBACnetDevices.DataSource);
        }

        /// <summary>
        /// Toggles the scan on the devices tree's DataSource and refreshes the caption and every
        /// scan-state binding.
        /// </summary>
        public void StartStopScan()
        {
            if (_treeViewBACnetDevices != null)
            {
                Protocol.StartStopNetworkScan(_treeViewBACnetDevices.DataSource);
                NotifyPropertyChanged("ButtonNetworkScanCaption");
                NotifyPropertyChanged("VisScan");
                NotifyPropertyChanged("VisStop");
                NotifyPropertyChanged("IsDeviceSearchActive");
            }
        }

        public void RestartNetworkScanAfterChangedSettings()
        {
            // Stops first, so the next StartStopNetworkScan call begins from a stopped scan.
            Protocol.StopNetworkScan();
            Protocol.StartStopNetworkScan(_treeViewBACnetDevices.DataSource);
        }

        /// <summary>
        /// Public entry point for the private refresh; the caller decides whether to select the
        /// returned adapter.
        /// </summary>
        public NetworkAdapter RefreshListOfNetworkAdapters()
        {
            return RefreshNetworkAdapterList();
        }

    }

    /// <summary>
    /// Plain holder for one IPv4 address of a NIC, filled by GetAllActiveNetworkAdapter.
    /// </summary>
    public class NetworkAdapter
    {
        public string Name;
        public string MacAddress;
        public string IpAddress;
        public string Description;
        public bool IsUp;
        /// <summary>
        /// Bindable form of ToString.
        /// </summary>
        public string Summary { get { return ToString(); } }
        public override string ToString()
        {
            return string.Format("{{{0}}} {1} ({2})", IpAddress, Name, Description);
        }        
    }
}

/*
 * Keeps the BACnet connection and scan settings for a project and runs device discovery through
 * the static BACnetObjectFactory. Settings are read from and written back to the project's BACnet
 * protocol settings, and a temporary ini file is written from them just before each client
 * connect. StartStopNetworkScan toggles a scan: starting one reconnects if needed, hooks
 * ReceivedDevice so replies reach the device tree, and sends a Who-Is for the whole configured
 * instance range. A static timer fires NetworkScanTimeout seconds later, and from then on one
 * Who-Is per tick goes out for each gap between device instances already received, taken from
 * SendQueue. Errors are raised through the ShowMessageBox event so a view can display them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Timers;
using BacEye.DynamicResources;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using static SyveTor.Tools.Enums;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

/// <summary>
/// Carries the text and caption of a message the protocol asks the UI to show; ToString returns
/// only the message text.
/// </summary>
public class ShowMessageBoxEventArgs : EventArgs
{
    public string Message { get; set; }
    public string Caption { get; set; }
    public ShowMessageBoxEventArgs(string message, string caption)
    {
        Message = message;
        Caption = caption;
    }
    public override string ToString()
    {
        return Message;
    }
}

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Raises property-change notifications for scan and connection state so the options view and
    /// scan buttons can bind to them.
    /// </summary>
    public class BACnetProtocol : Protocol
    {


        #region Private fields

        private BackgroundWorker _bw;
        /// <summary>
        /// Device tree that received devices are forwarded to; stays null until
        /// StartStopNetworkScan sets it, and until then BACnetObjectFactoryReceivedDevice drops
        /// replies.
        /// </summary>
        private DeviceTreeControllerBACnet _tree;

        #endregion

        #region Constructor

        /// <summary>
        /// The scan range defaults to 0 to 0x3FFFFF (0 to 4194303, the 22-bit device instance
        /// range) before InitValuesFromIniFile may replace it with stored values, so currentProject
        /// must not be null.
        /// </summary>
        public BACnetProtocol(Project currentProject)
        {
            NetworkScanFrom = 0;
            NetworkScanTo = 0x3FFFFF;
            _bw = new BackgroundWorker() { WorkerSupportsCancellation = true, WorkerReportsProgress = false };
            CurrentProject = currentProject;
            InitValuesFromIniFile();
        }

        #endregion

        #region for file import

        /// <summary>
        /// Values parsed from projectSettings replace the defaults only when the key exists and
        /// parses as uint. InitValuesFromIniFile runs last, so keys also present in the project's
        /// BACnet settings win over the imported ones.
        /// </summary>
        public BACnetProtocol(Project currentProject, Dictionary<string, string> projectSettings)
        {
            NetworkScanFrom = 0;
            _bw = new BackgroundWorker() { WorkerSupportsCancellation = true, WorkerReportsProgress = false };
            string value;
            uint parsedValue;
            if (projectSettings.TryGetValue("NetworkScanFrom", out value))
            {
                if (uint.TryParse(value, out parsedValue))
                {
                    NetworkScanFrom = parsedValue;
                }
            }
            NetworkScanTo = 0x3FFFFF;
            if (projectSettings.TryGetValue("NetworkScanTo", out value))
            {
                if (uint.TryParse(value, out parsedValue))
                {
                    NetworkScanTo = parsedValue;
                }
            }
            CurrentProject = currentProject;
            InitValuesFromIniFile();
        }

        #endregion

        #region Help field for send who is

        /// <summary>
        /// Static, so one timer is shared by every instance; null means no timed Who-Is sequence is
        /// pending.
        /// </summary>
        private static Timer TimerForSending { get; set; }
        /// <summary>
        /// Instance sub-ranges still to be scanned, taken from the front one per timer tick.
        /// </summary>
        private List<Tuple<uint, uint>> SendQueue { get; set; }

        #endregion

        #region Properties

        public Project CurrentProject { get; set; }

        private uint _networkScanFrom;

        /// <summary>
        /// The scan-range and timeout setters notify only when the value really changes, unlike the
        /// connection setters below, which notify on every assignment.
        /// </summary>
        public uint NetworkScanFrom
        {
            get { return _networkScanFrom; }
            set
            {
                if (value != _networkScanFrom)
                {
                    _networkScanFrom = value;
                    NotifyPropertyChanged("NetworkScanFrom");
                }
            }
        }

        private uint _networkScanTo;

        public uint NetworkScanTo
        {
            get { return _networkScanTo; }
            set
            {
                if (value != _networkScanTo)
                {
                    _networkScanTo = value;
                    NotifyPropertyChanged("NetworkScanTo");
                }
            }
        }

        private uint _networkScanTimeout;
        public uint NetworkScanTimeout
        {
            get { return _networkScanTimeout; }
            set
            {
                if (value != _networkScanTimeout)
                {
                    _networkScanTimeout = value;
                    NotifyPropertyChanged("NetworkScanTimeout");
                }
            }
        }

        private string _iniFilePath;

        public string IniFilePath
        {
            get { return _iniFilePath; }
            set
            {
                _iniFilePath = value;
            }
        }

        private uint _udpPort;
        public uint UdpPort
        {
            get { return _udpPort; }
            set
            {
                _udpPort = value;
                NotifyPropertyChanged("UdpPort");
            }
        }

        private uint _networkNumber;
        public uint NetworkNumber
        {
            get { return _networkNumber; }
            set
            {
                _networkNumber = value;
                NotifyPropertyChanged("NetworkNumber");
            }
        }

        private string _ipOrMac;
        public string IpOrMac
        {
            get { return _ipOrMac; }
            set
            {
                _ipOrMac = value;
                NotifyPropertyChanged("IpOrMac");
            }
        }

        public string IpAddress { get; set; }

        /// <summary>
        /// Built on each read from IpAddress and UdpPort. If IpAddress does not parse, ipAddress
        /// stays null and the IPEndPoint constructor throws ArgumentNullException; the network
        /// number is narrowed to ushort, keeping only its low 16 bits.
        /// </summary>
        public BACnetAddress BACnetAddress
        {
            get
            {
                IPAddress ipAddress;
                IPAddress.TryParse(IpAddress, out ipAddress);
                var endpoint = new IPEndPoint(ipAddress, (int)UdpPort);
                return BACnetObjectFactory.CreateBACnetAddress(endpoint, (ushort)NetworkNumber);
            }
        }

        private bool _foreignDevice;
        public bool ForeignDevice
        {
            get { return _foreignDevice; }
            set
            {
                _foreignDevice = value;
                NotifyPropertyChanged("ForeignDevice");
            }
        }

        private string _foreignDeviceAddress;

        public string ForeignDeviceAddress
        {
            get { return _foreignDeviceAddress; }
            set
            {
                _foreignDeviceAddress = value;
                NotifyPropertyChanged("ForeignDeviceAddress");
            }
        }

        private uint? _foreignDevicePort;
        public uint? ForeignDevicePort
        {
            get { return _foreignDevicePort; }
            set
            {
                _foreignDevicePort = value;
                NotifyPropertyChanged("ForeignDevicePort");
            }
        }

        private uint? _foreignDeviceRegTimeOut;
        public uint? ForeignDeviceRegTimeOut
        {
            get { return _foreignDeviceRegTimeOut; }
            set
            {
                _foreignDeviceRegTimeOut = value;
                NotifyPropertyChanged("ForeignDeviceRegTimeOut");
            }
        }

        private bool _isDeviceSearchActive;
        public bool IsDeviceSearchActive
        {
            get { return _isDeviceSearchActive; }
            set
            {
                _isDeviceSearchActive = value;
                NotifyPropertyChanged("IsDeviceSearchActive");
                // VisStop and VisScan are refreshed together with this flag so bindings that
                // depend on it update at the same time.
                NotifyPropertyChanged("VisStop");
                NotifyPropertyChanged("VisScan");
            }
        }

        public bool IsConnected { get; set; }

        private void BwDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            if (worker == null)
                return;

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }
        #endregion

        /// <summary>
        /// Reads from CurrentProject.ProtocolSettings, not from a file. Each value is applied only
        /// when its key exists and parses, so missing or malformed entries leave the current value
        /// in place; with no BACnet entry nothing changes. The key names match those written by
        /// SaveBacNetSettings.
        /// </summary>
        public void InitValuesFromIniFile()
        {
            Dictionary<string, string> allSettings;
            // read all the settings
            if (CurrentProject.ProtocolSettings.TryGetValue(Protocols.BACnet, out allSettings))
            {
                string setting;

                if (allSettings.TryGetValue("lan_name", out setting))
                {
                    IpOrMac = setting;
                }
                uint parsedResult;
                if (allSettings.TryGetValue("net_number", out setting) && uint.TryParse(setting, out parsedResult))
                {
                    NetworkNumber = parsedResult;
                }
                if (allSettings.TryGetValue("udp_port", out setting) && uint.TryParse(setting, out parsedResult))
                {
                    UdpPort = parsedResult;
                }
                bool parsedBValue;
                if (allSettings.TryGetValue("foreign_device", out setting) && bool.TryParse(setting, out parsedBValue))
                {
                    ForeignDevice = parsedBValue;
                }
                if (allSettings.TryGetValue("foreign_dev_addr", out setting))
                {
                    ForeignDeviceAddress = setting;
                }
                if (allSettings.TryGetValue("foreign_dev_port", out setting) && uint.TryParse(setting, out parsedResult))
                {
                    ForeignDevicePort = parsedResult;
                }
                if (allSettings.TryGetValue("foreign_dev_reg_timeout", out setting) && uint.TryParse(setting, out parsedResult))
                {
                    ForeignDeviceRegTimeOut = parsedResult;
                }
                if (allSettings.TryGetValue("NetworkScanFrom", out setting) && uint.TryParse(setting, out parsedResult))
                {
                    NetworkScanFrom = parsedResult;
                }
                if (allSettings.TryGetValue("NetworkScanTo", out setting) && uint.TryParse(setting, out parsedResult))
                {
                    NetworkScanTo = parsedResult;
                }
                if (allSettings.TryGetValue("NetworkScanTimeout", out setting) && uint.TryParse(setting, out parsedResult))
                {
                    NetworkScanTimeout = parsedResult;
                }
            }
        }

        /// <summary>
        /// Numbers are written with the invariant culture so InitValuesFromIniFile can parse them
        /// back. A null foreign port or timeout is stored as an empty string, which uint.TryParse
        /// rejects on reload, so the property keeps its earlier value.
        /// </summary>
        public void SaveBacNetSettings()
        {
            var allSettings = new Dictionary<string, string>
            {
                {"net_number", NetworkNumber.ToString(CultureInfo.InvariantCulture)},
                {"udp_port", UdpPort.ToString(CultureInfo.InvariantCulture)},
                {"lan_name", IpOrMac},
                {"NetworkScanFrom", NetworkScanFrom.ToString(CultureInfo.InvariantCulture)},
                {"NetworkScanTo", NetworkScanTo.ToString(CultureInfo.InvariantCulture)},
                {"NetworkScanTimeout", NetworkScanTimeout.ToString(CultureInfo.InvariantCulture)},
                {"foreign_device", ForeignDevice.ToString(CultureInfo.InvariantCulture)},
                {"foreign_dev_addr", ForeignDeviceAddress},
                {"foreign_dev_port", ForeignDevicePort == null ? String.Empty : ForeignDevicePort.ToString()},
                {"foreign_dev_reg_timeout", ForeignDeviceRegTimeOut == null ? String.Empty :ForeignDeviceRegTimeOut.ToString()}
            };

            CurrentProject.SaveBacnetIniSettings(allSettings);

            // Also overwrites the in-memory BACnet settings key by key (Remove then Add, so
            // existing keys are replaced), but only if a BACnet entry already exists; none is
            // created here.
            Dictionary<string, string> protocolSettings;
            foreach (var setting in allSettings)
            {
                if (CurrentProject.ProtocolSettings.TryGetValue(Protocols.BACnet, out protocolSettings))
                {
                    protocolSettings.Remove(setting.Key);
                    protocolSettings.Add(setting.Key, setting.Value);
                }
            }
        }

        /// <summary>
        /// Persists the settings first, then writes a client ini with a general section and one IP
        /// data link. The UDP port is written both as port_id and udp_port. Foreign-device lines
        /// are added only when ForeignDevice is set.
        /// </summary>
        private void UpdateIniFile()
        {
            // save settings before creating a new ini file
            SaveBacNetSettings();

            // create new ini file
            List<string> iniFileContent = new List<string>
            {
                "[general]",
                "cnt_data_link=1",
                "max_msg_req=100",
                // data_link 1
                String.Empty,
                "[data_link 1]",
                "port_id=" + UdpPort.ToString(CultureInfo.InvariantCulture),
                "type=ip",
                "lan_name=" + IpOrMac,
                "net_number=" + NetworkNumber.ToString(CultureInfo.InvariantCulture),
                "udp_port=" + UdpPort.ToString(CultureInfo.InvariantCulture),
                "max_msg_req=50"
            };

            if (ForeignDevice)
            {
                // fill foreign settings
                if (ForeignDeviceAddress != String.Empty && ForeignDevicePort != null)
                {
                    // For example, address "gw" and port 47808 give "foreign_dev_addr=gw:47808".
                    iniFileContent.Add("foreign_dev_addr=" + ForeignDeviceAddress + (":") + ForeignDevicePort);
                }
                else
                {
                    iniFileContent.Add("foreign_dev_addr=");
                }
                // check if reg timeout is filled
                if (ForeignDeviceRegTimeOut != null)
                {
                    iniFileContent.Add("foreign_dev_reg_timeout=" + ForeignDeviceRegTimeOut);
                }
                else
                {
                    iniFileContent.Add("foreign_dev_reg_timeout=");
                }
            }

            // create IniFile
            string path = Path.GetTempPath();
            // GetTempPath returns a path ending in a directory separator, so the file name can be
            // appended directly; the same file is overwritten on every connect.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path += "BACnetClient.ini";
            File.WriteAllLines(path, iniFileContent);
            IniFilePath = path;
            // The IniFilePath setter raises no notification itself, so it is raised here.
            NotifyPropertyChanged("IniFilePath");
        }

        /// <summary>
        /// Returns false and shows a message when another part of the program already uses this
        /// adapter and port. Otherwise it closes any open client, rewrites the ini file (which must
        /// happen before ConnectClient, since IniFilePath is passed to it), builds the local device
        /// identity and APDU settings from the project and connects. Event notifications are
        /// subscribed only when ConnectClient succeeds.
        /// </summary>
        private bool Connect()
        {
            var isConnected = false;

            // check if connection is used by another application (DeviceObject, DestinationFilter)
            if (HelpFunctions.CheckIfConnectionIsAlreadyUsed(IpOrMac, UdpPort))
            {
                // show error if connection is already used
                ShowMessage(String.Format(DialogsText.STR_ERR_CONNECTION_ALREADY_EXISTS_SELECTADAPTER, UdpPort, IpOrMac));
            }
            else
            {
                // disconnect if last connection exists
                Disconnect();
                // update inifile
                UpdateIniFile();

                HelpFunctions.CurrentIpAddress = IpOrMac;
                HelpFunctions.CurrentPort = UdpPort;
                var instNumber = (uint)CurrentProject.DeviceObjectInstance;
                var desc = CurrentProject.DeviceObjectDescription;
                var loc = CurrentProject.DeviceObjectLocation;
                var name = CurrentProject.DeviceObjectName;
                var modelName = CurrentProject.DeviceObjectProfileName;
                var currentAssembly = Assembly.GetExecutingAssembly().GetName();
                var appName = currentAssembly.Name;
                var appVersionString = currentAssembly.Version.ToString();
                var apduProperties = BACnetApduProperties.Default;
                apduProperties.eSegmentation = (uint)CurrentProject.SegmentationSupported;
                apduProperties.nMaxLength = CurrentProject.MaxApduLengthAccepted;
                apduProperties.nMaxSegments = CurrentProject.MaxSegmentsAccepted;
                apduProperties.nRetryCount = CurrentProject.NumberOfApduRetries;
                apduProperties.nSegmentTimeout = CurrentProject.ApduSegmentTimeout;
                apduProperties.nTimeout = CurrentProject.ApduTimeout;
                apduProperties.nWindowSize = CurrentProject.WindowSize;
                // Null when static binding is disabled; ShowErrorStaticallyBoundDevices is handed
                // to the factory as the callback that reports an instance number.
                var staticallyBoundDevices = CurrentProject.UseStaticDeviceAddressBinding == false ? null : CurrentProject.StaticDeviceAddressBindingController.StaticallyBoundDevices();
                BACnetObjectFactory.SetStaticallyBoundDevices(staticallyBoundDevices, ShowErrorStaticallyBoundDevices);
                // connect client with settings
                if (BACnetObjectFactory.ConnectClient(instNumber, ResourceProvider.Resources.VendorIdentifier, ResourceProvider.Resources.VendorName, IniFilePath, loc, desc, name, modelName, appName, appVersionString, apduProperties))
                {
                    CurrentProject.EventNotificationsController.SubscribeToEventNotifications();
                    isConnected = true;
                }
            }
            return isConnected;
        }

        private void ShowErrorStaticallyBoundDevices(uint instNumber)
        {
            ShowMessage(String.Format(DialogsText.StaticDeviceAddressBindingMessage, instNumber));
        }

        /// <summary>
        /// Subscribed to BACnetObjectFactory.ReceivedDevice only while a scan runs.
        /// </summary>
        public void BACnetObjectFactoryReceivedDevice(object sender, BACnetReceivedDeviceEventArgs e)
        {
            if ((_tree == null))
            {
                return;
            }
            _tree.BACnetObjectFactoryReceivedDevice(sender, e);
        }

        /// <summary>
        /// Acts only when the factory reports an open client: detaches the device handler, drops
        /// event subscriptions and closes the client. Returns true only when a client was closed.
        /// </summary>
        private bool Disconnect()
        {
            //check if last connection exists
            var isDisconnected = false;
            if (BACnetObjectFactory.IsConnected)
            {
                BACnetObjectFactory.ReceivedDevice -= (BACnetObjectFactoryReceivedDevice);
                CurrentProject.EventNotificationsController.UnsubscribeToEventNotifications();
                BACnetObjectFactory.CloseClient();
                isDisconnected = true;
            }
            return isDisconnected;
        }

        /// <summary>
        /// Stops and clears the timed Who-Is sequence and stops listening for devices, but leaves
        /// the client connected.
        /// </summary>
        public void StopNetworkScan()
        {
            StopTimerForSending();

            BACnetObjectFactory.ReceivedDevice -= (BACnetObjectFactoryReceivedDevice);
            IsDeviceSearchActive = false;
            NotifyPropertyChanged("IsDeviceSearchActive");
        }

        /// <summary>
        /// Run before rescanning an open connection. WaitTurn is called at least once and repeated
        /// until no factory invokes remain, so subscriptions and stores are cleared only after
        /// pending requests finish. _tree is dereferenced here, so StartStopNetworkScan must have
        /// set it.
        /// </summary>
        private void DoCleanUpBeforeStartBacnetStac()
        {
            //To remove the old devices objects from the density collection before a new 
            //network scan start (e.g. During a network scan one device is added and after that rescanned)
            if (Devices != null)
                Devices.Clear();

            // stop all loading items
            ItemsStore.SharedInstance.StopAllLoadings();
            do
            {
                BACnetObjectFactory.WaitTurn();
            }
            while (BACnetObjectFactory.CountOfCurrentInvokes > 0);

            CurrentProject.QuickViewController.StopAllSubscriptions();
            _tree.CleanUp();
            ItemsStore.CleanUp();
        }

        /// <summary>
        /// An open connection is cleaned up and closed first; IsConnected becomes false only when
        /// Disconnect actually closed a client, and Connect then runs. On failure only the bindings
        /// are refreshed.
        /// </summary>
        private void StartNetworkScan()
        {
            if (IsConnected)
            {
                DoCleanUpBeforeStartBacnetStac();
                IsConnected = !Disconnect();
            }
            if (!IsConnected)
            {
                IsConnected = Connect();
            }
            if (IsConnected == false)
            {
                NotifyPropertyChanged("IsConnected");
                NotifyPropertyChanged("IsDeviceSearchActive");
                NotifyPropertyChanged("ButtonNetworkScanCaption");
                NotifyPropertyChanged("VisStop");
                NotifyPropertyChanged("VisScan");
            }
            else
            {
                IsDeviceSearchActive = true;
                NotifyPropertyChanged("IsDeviceSearchActive");
                NotifyPropertyChanged("ButtonNetworkScanCaption");
                NotifyPropertyChanged("VisStop");
                NotifyPropertyChanged("VisScan");
                // The handler is attached before the first Who-Is goes out so that early replies
                // reach the tree.
                BACnetObjectFactory.ReceivedDevice += (BACnetObjectFactoryReceivedDevice);
                InitializeTimerForSending();
                SendWhoIsToFindDevices(new Tuple<uint, uint>(NetworkScanFrom, NetworkScanTo));
            }
        }

        /// <summary>
        /// Does nothing while Devices is null. The tree is stored even then, so later device
        /// replies can reach it.
        /// </summary>
        public void StartStopNetworkScan(DeviceTreeControllerBACnet tree)
        {
            _tree = tree;
            if (Devices == null)
            {
                return;
            }
            if (IsDeviceSearchActive)
                StopNetworkScan();
            else
                StartNetworkScan();
            NotifyPropertyChanged("IsConnected");
            NotifyPropertyChanged("IsDeviceSearchActive");
            NotifyPropertyChanged("ButtonNetworkScanCaption");
        }

        /// <summary>
        /// An equal start and end sends a single-instance request through FindDevice; otherwise
        /// FindDevices covers the inclusive range. A failed send stops the whole scan, which also
        /// nulls the timer, so the Start call at the end is skipped.
        /// </summary>
        public void SendWhoIsToFindDevices(Tuple<uint, uint> scanRange)
        {
            if (scanRange == null)
                return;
            var result = scanRange.Item1 == scanRange.Item2 ?
                                            BACnetObjectFactory.FindDevice(scanRange.Item1) :
                                                BACnetObjectFactory.FindDevices(scanRange.Item1, scanRange.Item2);
            if (result == false)
                StopNetworkScan();
            else
                NotifyPropertyChanged("IsDeviceSearchActive");
            NotifyPropertyChanged("IsConnected");
            NotifyPropertyChanged("ButtonNetworkScanCaption");
            if (TimerForSending != null)
                TimerForSending.Start();
        }

        /// <summary>
        /// Built only when none exists. The timeout is in seconds, e.g. 5 gives an interval of 5000
        /// ms; a timeout of 0 makes Timer reject the interval with an ArgumentException. The first
        /// tick goes to InitializeSendQueueAfterFirstWhoIs.
        /// </summary>
        private void InitializeTimerForSending()
        {
            if (TimerForSending == null)
            {
                TimerForSending = new Timer();
                TimerForSending.Interval = NetworkScanTimeout * 1000;
                TimerForSending.Elapsed += InitializeSendQueueAfterFirstWhoIs;
            }
        }

        /// <summary>
        /// Nulling the timer after closing it lets InitializeTimerForSending build a fresh one for
        /// the next scan.
        /// </summary>
        private void StopTimerForSending()
        {
            if (SendQueue != null)
                SendQueue.Clear();
            if (TimerForSending != null)
            {
                TimerForSending.Stop();
                TimerForSending.Close();
                TimerForSending = null;
            }
        }

        /// <summary>
        /// Runs on the timer's thread-pool thread after the full-range Who-Is. It moves the Elapsed
        /// handler over to SendWhoIsForNextScanRangeTuple, builds the gap queue and sends its first
        /// entry at once. With no gaps, the timer reference is dropped and no further Who-Is is
        /// sent.
        /// </summary>
        private void InitializeSendQueueAfterFirstWhoIs(object sender, ElapsedEventArgs e)
        {
            if (TimerForSending != null)
                TimerForSending.Elapsed -= InitializeSendQueueAfterFirstWhoIs;
            SendQueue = GetSendQueueForRange(new Tuple<uint, uint>(NetworkScanFrom, NetworkScanTo));
            if (SendQueue.Count > 0)
            {
                var lastElement = SendQueue.First();
                SendQueue.Remove(lastElement);
                if (TimerForSending != null)
                    TimerForSending.Elapsed += SendWhoIsForNextScanRangeTuple;
                SendWhoIsToFindDevices(lastElement);
            }
            else
            {
                TimerForSending = null;
            }
            BACnetObjectFactory.ShowStaticallyBoundDevices();
        }

        /// <summary>
        /// Returns an empty list when no received device falls inside the range, so in that case no
        /// follow-up requests are queued.
        /// </summary>
        private List<Tuple<uint, uint>> GetSendQueueForRange(Tuple<uint, uint> range)
        {
            var result = new List<Tuple<uint, uint>>();
            var idsOfReceivedDevicesInRange = GetSortedListOfAllDeviceIdsInRange(range.Item1, range.Item2, new List<uint>(ItemsStore.Devices.Keys));
            if (idsOfReceivedDevicesInRange.Count > 0)
            {
                result = GetRangeOfDeviceIdsForWhoIsSending(new Tuple<uint, uint>(NetworkScanFrom, NetworkScanTo), idsOfReceivedDevicesInRange);
            }
            return result;
        }

        /// <summary>
        /// Each tick sends one queued range; once the queue is empty the handler is detached and
        /// the timer reference is dropped.
        /// </summary>
        private void SendWhoIsForNextScanRangeTuple(object sender, ElapsedEventArgs e)
        {
            if (SendQueue.Count > 0 && TimerForSending != null)
            {
                var currentIdRange = SendQueue.First();
                SendQueue.Remove(currentIdRange);
                SendWhoIsToFindDevices(currentIdRange);
            }
            else
            {
                if (TimerForSending != null)
                {
                    TimerForSending.Elapsed -= SendWhoIsForNextScanRangeTuple;
                    TimerForSending = null;
                }
            }
        }

        /// <summary>
        /// Keeps ids within the inclusive start..stop range and sorts them ascending, which
        /// GetRangeOfDeviceIdsForWhoIsSending relies on.
        /// </summary>
        private List<uint> GetSortedListOfAllDeviceIdsInRange(uint start, uint stop, List<uint> receivedDevices)
        {
            var idsInRange = new List<uint>();
            foreach (var instance in receivedDevices)
            {
                if ((instance >= start) && (instance <= stop))
                    idsInRange.Add(instance);
            }
            //sort ids
            idsInRange.Sort();
            return idsInRange;
        }

        /// <summary>
        /// Needs a non-empty ascending list whose ids all lie within scanRange. Example: range
        /// 0..100 with ids [0, 5, 6, 50] gives no leading gap (0 equals the start), (1,4), no gap
        /// between 5 and 6, (7,49), and trailing (51,100). Because ids[0] exceeds the start
        /// whenever the two differ, ids[0] - 1 cannot underflow.
        /// </summary>
        private List<Tuple<uint, uint>> GetRangeOfDeviceIdsForWhoIsSending(Tuple<uint, uint> scanRange, List<uint> idsOfReceivedDevicesInRange)
        {
            var resultRangeList = new List<Tuple<uint, uint>>();
            //compare ids
            if (scanRange.Item1 != idsOfReceivedDevicesInRange[0])
            {
                var firstRange = new Tuple<uint, uint>(scanRange.Item1, idsOfReceivedDevicesInRange[0] - 1);
                resultRangeList.Add(firstRange);
            }
            for (int i = 0; i < (idsOfReceivedDevicesInRange.Count - 1); i++)
            {
                if ((idsOfReceivedDevicesInRange[i] + 1) < idsOfReceivedDevicesInRange[i + 1])
                {
                    var additionalRange = new Tuple<uint, uint>(idsOfReceivedDevicesInRange[i] + 1, idsOfReceivedDevicesInRange[i + 1] - 1);
                    resultRangeList.Add(additionalRange);
                }
            }
            if (scanRange.Item2 != idsOfReceivedDevicesInRange[idsOfReceivedDevicesInRange.Count - 1])
            {
                var lastRange = new Tuple<uint, uint>(idsOfReceivedDevicesInRange[idsOfReceivedDevicesInRange.Count - 1] + 1,
                    scanRange.Item2);
                resultRangeList.Add(lastRange);
            }

            return resultRangeList;
        }

        /// <summary>
        /// With no active search this starts a full scan, including connecting. Otherwise it resets
        /// the timer and resends the full-range Who-Is, so the gap queue is rebuilt on the next
        /// tick from the devices known at that point.
        /// </summary>
        public void StartWhoIsSending(DeviceTreeControllerBACnet tree)
        {
            if (IsDeviceSearchActive == false)
            {
                StartStopNetworkScan(tree);
            }
            else
            {
                StopTimerForSending();
                InitializeTimerForSending();
                SendWhoIsToFindDevices(new Tuple<uint, uint>(NetworkScanFrom, NetworkScanTo));
            }
        }

        public event EventHandler<ShowMessageBoxEventArgs> ShowMessageBox;

        protected virtual void OnShowMessageBox(object sender, ShowMessageBoxEventArgs e)
        {
            var handler = ShowMessageBox;
            if (handler != null) handler(sender, e);
        }

        private void ShowMessage(string message)
        {
            // The caption is always the product name; only the text varies.
            OnShowMessageBox(this, new ShowMessageBoxEventArgs(message, SyveTor.StringTables.Resources.ProductName));
        }
    }
}

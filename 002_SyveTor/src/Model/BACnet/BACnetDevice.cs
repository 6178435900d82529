/*
 * Wraps one BACnet device found on the network as a bindable model. It keeps one typed holder for
 * each standard Device-object property, fills the holders from read answers and raises
 * NotifyPropertyChanged so bound views refresh. ReadProperties and ReadPropertiesForDeviceList
 * first make sure the library device object exists, then start a BackgroundWorker. The worker
 * reads a few key properties one at a time, then tries ReadPropertyMultiple and falls back to
 * single reads. Every successful answer, whatever path it comes by, goes through HandlePropCall,
 * which converts the raw data into the matching holder or into the proprietary dictionary.
 * ExistingProperties is shared state: any property the device rejects as unknown is marked false
 * there and is not requested again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;

using SyveTor.StringTables;
using SyveTor.Tools;
using static SyveTor.Tools.Enums;
using SyveTor.Tools.ObservableCollectionMt;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using LibBACnetDevice = SolreZo.BACnet.BACnetObjectLibrary.BACnetDevice;
using LibBACnetObject = SolreZo.BACnet.BACnetObjectLibrary.BACnetObject;

namespace SyveTor.Model.BACnet
{
/// <summary>
/// Serves as both the IBacNetWritable target and the binding source for one device. Writes are
/// passed on to the library device object, reads are collected into the holder fields, and most
/// public members either expose a holder or derive display text from Instance.
/// </summary>
public class BACnetDevice : Device, IBacNetWritable
{
    /// <summary>
    /// Thread-aware dictionary keyed by object id and exposed as BACnetObjects. Because the field
    /// is readonly, the dictionary is created once and consumers always see the same instance.
    /// </summary>
    private readonly DictionaryMt<BACnetObjectId, BACnetObject> _bacnetObjects = new DictionaryMt<BACnetObjectId, BACnetObject>();
    /// <summary>
    /// Each holder is readonly and created once with its display label. HandlePropCall only updates
    /// the holders in place through SetProperties and Value, so a binding to a holder object stays
    /// valid across every refresh.
    /// </summary>
    private readonly BACnetPropertyObjectListBACnetObjectId _object_List =
        new BACnetPropertyObjectListBACnetObjectId(PropertyLabel.Object_List);
    private readonly BACnetPropertyObjectListBACnetObjectId _structuredObjectList =
        new BACnetPropertyObjectListBACnetObjectId(PropertyLabel.Structured_Object_List);
    private readonly BACnetPropertyObjectListAlarm _currentAlarms = new BACnetPropertyObjectListAlarm("");
    private readonly BACnetPropertyObjectUInt _systemStatus = new BACnetPropertyObjectUInt(PropertyLabel.System_Status);
    private readonly BACnetPropertyObjectUshort _vendorIdentifier = new BACnetPropertyObjectUshort(PropertyLabel.Vendor_Identifier);
    private readonly BACnetPropertyObjectString _vendorName = new BACnetPropertyObjectString(PropertyLabel.Vendor_Name);
    private readonly BACnetPropertyObjectString _modelName = new BACnetPropertyObjectString(PropertyLabel.Model_Name);
    private readonly BACnetPropertyObjectString _firmwareRevision = new BACnetPropertyObjectString(PropertyLabel.Firmware_Revision);
    private readonly BACnetPropertyObjectString _appSoftwareVersion = new BACnetPropertyObjectString(PropertyLabel.Application_Software_Version);
    private readonly BACnetPropertyObjectString _location = new BACnetPropertyObjectString(PropertyLabel.Location);
    private readonly BACnetPropertyObjectBACnetObjectId _objectIdentifier = new BACnetPropertyObjectBACnetObjectId(PropertyLabel.Object_Identifier);
    private readonly BACnetPropertyObjectString _description = new BACnetPropertyObjectString(PropertyLabel.Description);
    private readonly BACnetPropertyObjectUInt _segmentationSupported = new BACnetPropertyObjectUInt(PropertyLabel.Segmentation_Supported);
    private readonly BACnetPropertyObjectUInt _maxSegmentsAccepted = new BACnetPropertyObjectUInt(PropertyLabel.Max_Segments_Accepted);
    private readonly BACnetPropertyObjectListBACnetVTClass _vtClassesSupported = new BACnetPropertyObjectListBACnetVTClass(PropertyLabel.VT_Classes_Supported);
    private readonly BACnetPropertyObjectListBACnetVtSession _activeVtSessions = new BACnetPropertyObjectListBACnetVtSession(PropertyLabel.Active_VT_Sessions);
    private readonly BACnetPropertyObjectString _activeCovSubscriptions = new BACnetPropertyObjectString(PropertyLabel.Active_COV_Subscriptions);
    private readonly BACnetPropertyObjectUInt _maxApduLengthAccepted = new BACnetPropertyObjectUInt(PropertyLabel.Max_APDU_Length_Accepted);
    private readonly BACnetPropertyObjectUInt _protocolVersion = new BACnetPropertyObjectUInt(PropertyLabel.Protocol_Version);
    private readonly BACnetPropertyObjectUInt _protocolRevision = new BACnetPropertyObjectUInt(PropertyLabel.Protocol_Revision);
    private readonly BACnetPropertyObjectBitArray _protocolServicesSupported = new BACnetPropertyObjectBitArray(PropertyLabel.Protocol_Services_Supported);
    private readonly BACnetPropertyObjectBitArray _protocolObjectTypesSupported = new BACnetPropertyObjectBitArray(PropertyLabel.Protocol_Object_Types_Supported);
    private readonly BACnetPropertyObjectBACnetTime _localTime = new BACnetPropertyObjectBACnetTime(PropertyLabel.Local_Time);
    private readonly BACnetPropertyObjectBACnetDate _localDate = new BACnetPropertyObjectBACnetDate(PropertyLabel.Local_Date);
    private readonly BACnetPropertyObjectInt _utcOffset = new BACnetPropertyObjectInt(PropertyLabel.UTC_Offset);
    private readonly BACnetPropertyObjectBool _daylightSavingsStatus = new BACnetPropertyObjectBool(PropertyLabel.Daylight_Savings_Status);
    private readonly BACnetPropertyObjectBool _alignIntervals = new BACnetPropertyObjectBool(PropertyLabel.Align_Intervals);
    private readonly BACnetPropertyObjectUInt _intervalOffset = new BACnetPropertyObjectUInt(PropertyLabel.Interval_Offset);
    private readonly BACnetPropertyObjectString _lastRestoreTime = new BACnetPropertyObjectString(PropertyLabel.Last_Restore_Time);
    private readonly BACnetPropertyObjectString _timeOfDeviceRestart = new BACnetPropertyObjectString(PropertyLabel.Time_Of_Device_Restart);
    private readonly BACnetPropertyObjectUInt _apduSegmentTimeout = new BACnetPropertyObjectUInt(PropertyLabel.APDU_Segment_Timeout);
    private readonly BACnetPropertyObjectUInt _apduTimeout = new BACnetPropertyObjectUInt(PropertyLabel.APDU_Timeout);
    private readonly BACnetPropertyObjectUInt _numberOfApduRetries = new BACnetPropertyObjectUInt(PropertyLabel.Number_Of_APDU_Retries);
    private readonly BACnetPropertyObjectUInt _maxMaster = new BACnetPropertyObjectUInt(PropertyLabel.Max_Master);
    private readonly BACnetPropertyObjectUInt _maxInfoFrames = new BACnetPropertyObjectUInt(PropertyLabel.Max_Info_Frames);
    private readonly BACnetPropertyObjectUInt _databaseRevision = new BACnetPropertyObjectUInt(PropertyLabel.Database_Revision);
    private readonly BACnetPropertyObjectListBACnetObjectId _configurationFiles = new BACnetPropertyObjectListBACnetObjectId(PropertyLabel.Configuration_Files);
    private readonly BACnetPropertyObjectString _slaveProxyEnable = new BACnetPropertyObjectString(PropertyLabel.Slave_Proxy_Enable);
    private readonly BACnetPropertyObjectString _autoSlaveDiscovery = new BACnetPropertyObjectString(PropertyLabel.Auto_Slave_Discovery);
    private readonly BACnetPropertyObjectString _profileName = new BACnetPropertyObjectString(PropertyLabel.Profile_Name);
    private readonly BACnetPropertyObjectUInt _lastRestartReason = new BACnetPropertyObjectUInt(PropertyLabel.Last_Restart_Reason);
    private readonly BACnetPropertyObjectUInt _timeSynchronizationInterval = new BACnetPropertyObjectUInt(PropertyLabel.Time_Synchronization_Interval);
    private readonly BACnetPropertyObjectString _deviceName = new BACnetPropertyObjectString(PropertyLabel.Object_Name);
    /// <summary>
    /// Plain string filled from the project setting "backupPw". The constructor and the
    /// CurrentProject setter reset it to empty before the project file is consulted.
    /// </summary>
    private string _backupPassword;
    private readonly BACnetPropertyObjectListBACnetAdressBinding _deviceAddressBinding = new BACnetPropertyObjectListBACnetAdressBinding(PropertyLabel.Device_Address_Binding);
    private readonly BACnetPropertyObjectListBACnetAdressBinding _manualSlaveAddressBinding =
        new BACnetPropertyObjectListBACnetAdressBinding(PropertyLabel.Manual_Slave_Address_Binding);
    private readonly BACnetPropertyObjectString _utcTimeSynchronisationRecipients = new BACnetPropertyObjectString(PropertyLabel.UTC_Time_Synchronization_Recipients);
    private readonly BACnetPropertyObjectListBACnetAdressBinding _slaveAddressBinding = new BACnetPropertyObjectListBACnetAdressBinding(PropertyLabel.Slave_Address_Binding);
    private readonly BACnetPropertyObjectUshort _restorePreparationTime = new BACnetPropertyObjectUshort(PropertyLabel.Restore_Preparation_Time);
    private readonly BACnetPropertyObjectString _timeSynchronizationRecipients = new BACnetPropertyObjectString(PropertyLabel.Time_Synchronization_Recipients);
    private readonly BACnetPropertyObjectString _restartNotificationRecipients = new BACnetPropertyObjectString(PropertyLabel.Restart_Notification_Recipients);
    private readonly BACnetPropertyObjectUshort _backupFailureTimeout = new BACnetPropertyObjectUshort(PropertyLabel.Backup_Failure_Timeout);
    private readonly BACnetPropertyObjectUshort _backupPreparationTime = new BACnetPropertyObjectUshort(PropertyLabel.Backup_Preparation_Time);
    private readonly BACnetPropertyObjectUshort _restoreCompletionTime = new BACnetPropertyObjectUshort(PropertyLabel.Restore_Completion_Time);
    private readonly BACnetPropertyObjectInt _backupAndRestoreState = new BACnetPropertyObjectInt(PropertyLabel.Backup_And_Restore_State);
    /// <summary>
    /// Public delegate field that runs when a read finishes. It is called at the end of a full
    /// worker read, at the end of ReadProprietaryProperties and again in BwRunWorkerCompleted. One
    /// full read can therefore call it twice: first on the worker thread, then in the completion
    /// handler.
    /// </summary>
    public Action DidFinishedReadingPropertiesAction;
    /// <summary>
    /// The one worker shared by full reads and device-list reads. It is null while idle, created on
    /// demand by the two Init methods, and set back to null in BwRunWorkerCompleted so the next
    /// request builds a fresh worker with the right DoWork handler.
    /// </summary>
    private BackgroundWorker _bw;
    private Project _currentProject;

    private bool _showInDeviceList;
    private bool _isVendorValid;
    private DateTime _dataLoadedTimeStamp;

    /// <summary>
    /// Created lazily by the ProprietaryProperties getter on first access. The default branch of
    /// HandlePropCall then fills it, keyed by the numeric property id.
    /// </summary>
    private ObservableDictionaryMt<uint, BACnetPropertyObject> _proprietaryProperties;

    /// <summary>
    /// Resolves through DeviceObjectInstance. When Instance is null, or the device object is not in
    /// Instance's collection, the cast yields null and reading ObjectId throws.
    /// </summary>
    public BACnetObjectId ObjectId => ((BACnetObjectBase)DeviceObjectInstance).ObjectId;

    /// <summary>
    /// Routes the write through the library device object and passes the project's ApduWaitTurns
    /// along with the priority, property id and EPICS text. CurrentProject and DeviceObjectInstance
    /// must both be set, or the call throws. The bool result is the library's success flag; on
    /// failure, check LastError for the reason.
    /// </summary>
    public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal, string epicsString)
    {
        return ((LibBACnetObject)DeviceObjectInstance).WriteProperty(priority, id, null, epicsString, CurrentProject.ApduWaitTurns);
    }

    /// <summary>
    /// Writes a typed value directly, with no EPICS text. It uses the same wait-turn setting as the
    /// other overloads, so every write path waits the same number of APDU turns.
    /// </summary>
    public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal)
    {
        return ((LibBACnetObject)DeviceObjectInstance).WriteProperty(priority, id, newVal, CurrentProject.ApduWaitTurns);
    }

    /// <summary>
    /// Overload for array elements and string properties. It passes arrayIndex and numberOfElements
    /// through, plus the string encoding and codepage, which default to the enum default and 0 when
    /// the caller leaves them out.
    /// </summary>
    public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal, int arrayIndex, string epicsString,
        int numberOfElements, eBACnetStringType encoding = default(eBACnetStringType), int codepage = 0)
    {
        return ((LibBACnetObject)DeviceObjectInstance).WriteProperty(priority, id, newVal,
            arrayIndex, epicsString, numberOfElements, CurrentProject.ApduWaitTurns, encoding, codepage);
    }

    /// <summary>
    /// The error from the last request made through the device object. Both writes and reads set
    /// it, so read it right after the call you want to check.
    /// </summary>
    public BACnetErrorReply LastError => ((BACnetBase)DeviceObjectInstance).LastError;

    /// <summary>
    /// Passes subscriptions straight to Obj's event. Obj must already be set, which GetObject does
    /// in the public constructor, or adding a handler throws. A handler is removed correctly only
    /// while Obj is still the same object.
    /// </summary>
    public event EventHandler<BACnetWritePropertyAnswerEventArgs> ReceivedWritePropertyAnswer
    {
        add => Obj.ReceivedWritePropertyAnswer += value;
        remove => Obj.ReceivedWritePropertyAnswer -= value;
    }

    /// <summary>
    /// Shared setup for every instance: it stamps the load time, gives DeviceAddressBinding an
    /// empty list so bindings never see null, and marks every known property as existing before any
    /// read runs.
    /// </summary>
    private BACnetDevice()
    {
        DataLoadedTimeStamp = DateTime.Now;

        DeviceAddressBinding.Value = new List<BACnetAddressBinding>();
        InitExistingPropertiesDictionary();
    }

    /// <summary>
    /// Instance is assigned before CurrentProject on purpose. The CurrentProject setter looks up
    /// project settings by InstNumber, and that getter returns -1 while Instance is null, which
    /// would match no device entry.
    /// </summary>
    public BACnetDevice(BACnetDeviceInstance device, Project currentProject)
        : this()
    {
        Instance = device;
        _backupPassword = string.Empty;
        CurrentProject = currentProject;
        ShowInDeviceList = true;

        // Seeds segmentation and the maximum APDU length from the I-Am data.
        // GetListOfBacNetObjectIdsFromDevice uses MaxApduLengthAccepted before any property has
        // been read.
        InitApduFromIAmReply(device.SegmentationSupported, device.MaxAPDULengthAccepted);

        // Calling GetObject here stores Obj and subscribes ObjReceivedReadPropertyAnswer once, if
        // the device object is already in Instance. The event forwarding and HandlePropCall both
        // depend on Obj being set.
        if (Obj == null)
        {
            GetObject();
        }
    }

    /// <summary>
    /// Handler for read answers raised by the library device object. It first records an
    /// UnknownProperty rejection in ExistingProperties, then passes any property present in the
    /// answer on to HandlePropCall.
    /// </summary>
    public virtual void ObjReceivedReadPropertyAnswer(object sender, BACnetReceiveReadPropertyAnswerEventArgs e)
    {
        if (Obj == null)
        {
            return;
        }

        // Only an error whose failure type is Error with code UnknownProperty marks a property as
        // missing. Timeouts, rejects and aborts leave ExistingProperties unchanged, so those
        // properties are tried again on the next read.
        if (Obj.LastError != null &&
            Obj.LastError.Failure == eBACnetFailureType.Error)
        {
            var error = Obj.LastError as BACnetError;
            if (error != null &&
                error.ErrorCode ==
                eBACnetErrorCode.UnknownProperty)
            {
                // TryGetValue limits the update to ids already tracked. Proprietary ids and ids
                // outside the two lists are never added to the dictionary here.
                if (e.PropertyReceived != null &&
                    ExistingProperties.TryGetValue((eBACnetPropertyId)e.PropertyReceived.PropertyId,
                        out var isExisting))
                {
                    ExistingProperties[(eBACnetPropertyId)e.PropertyReceived.PropertyId] = false;
                    NotifyPropertyChanged("ExistingProperties");
                }
            }
        }

        // With no worker running, every answer is handled. While a worker is cancelling, answers
        // are dropped so that a stopped read does not keep refreshing holders.
        if (_bw == null || !_bw.CancellationPending)
        {
            if (e.PropertyReceived != null)
            {
                // Looks the property up on Obj by the received id. The type pattern skips a null
                // entry or any entry that is not a BACnetProperty, so HandlePropCall always
                // receives a real property.
                if (((BACnetObjectBase)Obj)[e.PropertyReceived.PropertyId] is BACnetProperty property)
                {
                    HandlePropCall(property);
                }
            }
        }
    }

    public DictionaryMt<BACnetObjectId, BACnetObject> BACnetObjects => _bacnetObjects;

    public LibBACnetObject Obj { get; set; }

    /// <summary>
    /// Switching projects resets the device to defaults (empty password, visible) and then applies
    /// that project's saved settings for this InstNumber. The order matters: the project values
    /// must come last so they override the defaults.
    /// </summary>
    public Project CurrentProject
    {
        get => _currentProject;
        set
        {
            _currentProject = value;
            _backupPassword = string.Empty;
            ShowInDeviceList = true;
            InitDeviceSettingsFromProjectFile(_currentProject);
            NotifyPropertyChanged("CurrentProject");
        }
    }


    /// <summary>
    /// The setter raises both BackupPassword and ShowInDeviceList, so views that bind either one
    /// refresh together.
    /// </summary>
    public string BackupPassword
    {
        get => _backupPassword;
        set
        {
            _backupPassword = value;
            NotifyPropertyChanged("BackupPassword");
            NotifyPropertyChanged("ShowInDeviceList");
        }
    }


    /// <summary>
    /// Mirrors BackupPassword by raising both change notifications, whichever of the two values was
    /// changed.
    /// </summary>
    public bool ShowInDeviceList
    {
        get => _showInDeviceList;
        set
        {
            _showInDeviceList = value;
            NotifyPropertyChanged("BackupPassword");
            NotifyPropertyChanged("ShowInDeviceList");
        }
    }

    public BACnetDeviceInstance Instance { get; set; }

    /// <summary>
    /// HandlePropCall sets this from Licensing.IsVendorIdValid whenever Vendor_Identifier is read.
    /// It stays false until that property has been read at least once.
    /// </summary>
    public bool IsVendorValid
    {
        get => _isVendorValid;
        set
        {
            _isVendorValid = value;
            NotifyPropertyChanged("IsVendorValid");
        }
    }

    /// <summary>
    /// Set in the private constructor and again after a complete, uncancelled worker read. It marks
    /// when the holders last received a full set of data.
    /// </summary>
    public DateTime DataLoadedTimeStamp
    {
        get => _dataLoadedTimeStamp;
        set
        {
            _dataLoadedTimeStamp = value;
            NotifyPropertyChanged("DataLoadedTimeStamp");
        }
    }

    /// <summary>
    /// The getter returns -1 when there is no Instance, which is also the key
    /// InitDeviceSettingsFromProjectFile searches with at that point. The setter writes the new
    /// number into the device's Object_Identifier at the project's write priority.
    /// </summary>
    public int InstNumber
    {
        get
        {
            if (Instance != null)
            {
                return (int)Instance.InstNumber;
            }
            return -1;
        }
        set
        {
            if (DeviceObjectInstance == null)
            {
                return;
            }
            // Takes the current object id, replaces only its instance number and writes the result
            // back as the ObjectIdentifier property. The object type stays Device.
            var oid = DeviceObjectInstance.ObjectId;
            oid.instNumber = (uint)value;

            if (!DeviceObjectInstance.WriteProperty(CurrentProject.WritePropertyPriority, (BACnetPropertyId)eBACnetPropertyId.ObjectIdentifier, oid,
                CurrentProject.ApduWaitTurns))
            {
                // A failed write shows a modal Windows Forms message with the library's last
                // error. The setter assumes a UI thread that can display it.
                System.Windows.Forms.MessageBox.Show(
                    Resources.BACnetDevice_DeviceName_Wert_konnte_nicht_geschrieben_werden__ +
                    DeviceObjectInstance.LastError, Resources.BACnetObject_PresentValue_Fehler,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            // Instance.InstNumber is assigned after the message box, whatever the outcome of the
            // write.
            Instance.InstNumber = (uint)value;
        }
    }

    /// <summary>
    /// Reads the device's full object-id list through Instance, using the current
    /// MaxApduLengthAccepted as the APDU size limit. The optional progress handler is attached only
    /// for the length of this call.
    /// </summary>
    public List<BACnetObjectId> GetListOfBacNetObjectIdsFromDevice(
        EventHandler<BACnetReadObjIdArrayProgressEventArgs> readObjectIdProgress = null)
    {
        // Passes the eBACnetSegmentation member whose numeric value is 0 to ReadAllObjectIds,
        // rather than the device's SegmentationSupported value.
        var tmp = 0u;
        var segmentation = (eBACnetSegmentation)Enum.ToObject(typeof(eBACnetSegmentation), tmp);
        if (readObjectIdProgress != null)
        {
            Instance.ReadObjIdArrayProgress += readObjectIdProgress;
        }

        try
        {
            // MaxApduLengthAccepted.Value comes from the I-Am reply or a later read and is cast to
            // int for the library call.
            var ret = Instance.ReadAllObjectIds(CurrentProject.ApduWaitTurns,
                segmentation, (int)MaxApduLengthAccepted.Value);
            return ret;
        }
        finally
        {
            // The finally block detaches the caller's handler even when ReadAllObjectIds throws,
            // so the handler never outlives the call.
            if (readObjectIdProgress != null)
            {
                Instance.ReadObjIdArrayProgress -= readObjectIdProgress;
            }
        }
    }

    public BACnetPropertyObjectListBACnetObjectId Object_List => _object_List;

    /// <summary>
    /// Enumerates the values of Instance.Objects and requires Instance to be set.
    /// </summary>
    public IEnumerable<BACnetObjectBase> Objects => Instance.Objects.Values;

    public BACnetPropertyObjectListBACnetObjectId StructuredObjectList => _structuredObjectList;

    public BACnetPropertyObjectListAlarm CurrentAlarms => _currentAlarms;

    /// <summary>
    /// Resolves the device object by indexing Instance with its DeviceObjectId each time it is
    /// read. After the wildcard re-keying in ReadPropertiesSeperatedThread, it therefore resolves
    /// to the object under the new id.
    /// </summary>
    public LibBACnetDevice DeviceObjectInstance
    {
        get
        {
            if (Instance != null)
            {
                return ((BACnetDeviceInstanceBase)Instance)[Instance.DeviceObjectId] as LibBACnetDevice;
            }

            return null;
        }
    }

    /// <summary>
    /// Built fresh on every read rather than stored. It always reports Device, is marked Exists,
    /// and has no PropertyId, so it is not tied to any read or write.
    /// </summary>
    public BACnetPropertyObjectBACnetObjectType ObjectType =>
        new BACnetPropertyObjectBACnetObjectType(Resources.ObjectType)
        {
            Exists = true,
            PropertyId = null,
            Value = eBACnetObjectType.Device
        };

    public BACnetPropertyObjectUInt SystemStatus => _systemStatus;

    public BACnetPropertyObjectUshort VendorIdentifier => _vendorIdentifier;

    public BACnetPropertyObjectString VendorName => _vendorName;

    public BACnetPropertyObjectString ModelName => _modelName;

    public BACnetPropertyObjectString FirmwareRevision => _firmwareRevision;

    public BACnetPropertyObjectString AppSoftwareVersion => _appSoftwareVersion;

    public BACnetPropertyObjectString Location => _location;

    public BACnetPropertyObjectBACnetObjectId ObjectIdentifier => _objectIdentifier;

    public BACnetPropertyObjectString Description => _description;

    public BACnetPropertyObjectUInt SegmentationSupported => _segmentationSupported;

    public BACnetPropertyObjectUInt MaxSegmentsAccepted => _maxSegmentsAccepted;

    public BACnetPropertyObjectListBACnetVTClass VtClassesSupported => _vtClassesSupported;

    public BACnetPropertyObjectListBACnetVtSession ActiveVtSessions => _activeVtSessions;

    public BACnetPropertyObjectString ActiveCovSubscriptions => _activeCovSubscriptions;

    public BACnetPropertyObjectUInt MaxApduLengthAccepted => _maxApduLengthAccepted;

    public BACnetPropertyObjectUInt ProtocolVersion => _protocolVersion;

    public BACnetPropertyObjectUInt ProtocolRevision => _protocolRevision;

    public BACnetPropertyObjectBitArray ProtocolServicesSupported => _protocolServicesSupported;

    public BACnetPropertyObjectBitArray ProtocolObjectTypesSupported => _protocolObjectTypesSupported;

    public BACnetPropertyObjectBACnetTime LocalTime => _localTime;

    public BACnetPropertyObjectBACnetDate LocalDate => _localDate;

    public BACnetPropertyObjectInt UtcOffset => _utcOffset;

    public BACnetPropertyObjectBool DaylightSavingsStatus => _daylightSavingsStatus;

    public BACnetPropertyObjectBool AlignIntervals => _alignIntervals;

    public BACnetPropertyObjectUInt IntervalOffset => _intervalOffset;

    public BACnetPropertyObjectString LastRestoreTime => _lastRestoreTime;

    public BACnetPropertyObjectString TimeOfDeviceRestart => _timeOfDeviceRestart;

    public BACnetPropertyObjectUInt ApduSegmentTimeout => _apduSegmentTimeout;

    public BACnetPropertyObjectUInt ApduTimeout => _apduTimeout;

    public BACnetPropertyObjectUInt NumberOfApduRetries => _numberOfApduRetries;

    public BACnetPropertyObjectUInt MaxMaster => _maxMaster;

    public BACnetPropertyObjectUInt MaxInfoFrames => _maxInfoFrames;

    public BACnetPropertyObjectUInt DatabaseRevision => _databaseRevision;

    public BACnetPropertyObjectListBACnetObjectId ConfigurationFiles => _configurationFiles;

    public BACnetPropertyObjectString SlaveProxyEnable => _slaveProxyEnable;

    public BACnetPropertyObjectString AutoSlaveDiscovery => _autoSlaveDiscovery;

    public BACnetPropertyObjectString ProfileName => _profileName;

    public BACnetPropertyObjectUInt LastRestartReason => _lastRestartReason;

    public BACnetPropertyObjectUInt TimeSynchronizationInterval => _timeSynchronizationInterval;

    public BACnetPropertyObjectString DeviceName => _deviceName;


    /// <summary>
    /// The getter gives an empty string when there is no IP endpoint, for example on non-IP links.
    /// The setter needs Instance, does nothing without an endpoint, and lets IPAddress.Parse throw
    /// FormatException on text that is not an address.
    /// </summary>
    public string DeviceAddress
    {
        get
        {
            var value = string.Empty;
            if (Instance != null && Instance.IpEndPoint != null)
            {
                value = Instance.IpEndPoint.Address.ToString();
            }
            return value;
        }
        set
        {
            if (Instance.IpEndPoint != null)
            {
                Instance.IpEndPoint.Address = System.Net.IPAddress.Parse(value);
                NotifyPropertyChanged("DeviceAddress");
            }
        }
    }

    /// <summary>
    /// Joins the MAC bytes up to Addr.len as two-digit upper-case hex. For example, bytes 192, 168,
    /// 1, 10, 0xBA, 0xC0 give "C0A8010ABAC0". The result is empty when len is 0 or there is no
    /// Instance.
    /// </summary>
    public string BacNetMac
    {
        get
        {
            var value = string.Empty;
            if (Instance != null)
                for (var i = 0; i < Instance.Addr.len; i++)
                {
                    value += Instance.Addr.adr[i].ToString("X2");
                }
            return value;
        }
    }

    /// <summary>
    /// Gives a decimal value only for one-byte addresses: byte 25 gives "25". Any other length
    /// yields an empty string.
    /// </summary>
    public string BacNetMacDecimal
    {
        get
        {
            var value = string.Empty;
            if (Instance != null)
            {
                var addr = Instance.Addr;
                if (addr.len == 1)
                {
                    value = Instance.Addr.adr[0].ToString();
                }
            }
            return value;
        }
    }

    /// <summary>
    /// The UDP port of the device's IP endpoint as text, or an empty string without one.
    /// </summary>
    public string Port
    {
        get
        {
            var value = string.Empty;
            if (Instance != null && Instance.IpEndPoint != null)
            {
                value = Instance.IpEndPoint.Port.ToString();
            }

            return value;
        }
    }

    public BACnetPropertyObjectListBACnetAdressBinding DeviceAddressBinding => _deviceAddressBinding;

    public BACnetPropertyObjectListBACnetAdressBinding ManualSlaveAddressBinding => _manualSlaveAddressBinding;

    public BACnetPropertyObjectString UtcTimeSynchronisationRecipients => _utcTimeSynchronisationRecipients;

    public BACnetPropertyObjectListBACnetAdressBinding SlaveAddressBinding => _slaveAddressBinding;

    /// <summary>
    /// Each flag tests one fixed bit position of Protocol_Services_Supported, as numbered in the
    /// BACnet service bit string. The null check covers the time before that property is read. The
    /// BitArray indexer throws if the device returned fewer bits than the position tested.
    /// </summary>
    public bool AcknowledgeAlarmServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[0];

    public bool ConfCovNotificationServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[1];

    public bool ConfEventNotificationServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[2];

    public bool GetAlarmSummaryServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[3];

    public bool GetEnrollmentSummaryServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[4];

    public bool SubscribeCovServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[5];

    /// <summary>
    /// The flags are declared in a different order from the bit order. This one tests bit 28 and
    /// the next tests bit 29, so check the index, not the position in the file, when adding or
    /// changing a flag.
    /// </summary>
    public bool UnconfCovNotificationServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[28];

    public bool UnconfEventNotificationServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[29];

    public bool LifeSafetyOperationServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[37];

    public bool SubscribeCovPropertyServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[38];

    public bool GetEventInformationServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[39];

    public bool AtomicReadFileServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[6];

    public bool AtomicWriteFileServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[7];

    public bool AddListElementServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[8];

    public bool RemoveListElementServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[9];

    public bool CreateObjectServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[10];

    public bool DeleteObjectServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[11];

    public bool ReadPropServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[12];

    public bool ReadPropConditionalServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[13];

    /// <summary>
    /// Needs both the device's service bit 14 and the project's ReadPropertyMultipleActivated
    /// switch. ReadPropertiesSeperatedThread uses it to choose between multiple and single reads,
    /// so Protocol_Services_Supported must be read before that decision.
    /// </summary>
    public bool ReadPropMultipleServiceSupported
    {
        get
        {
            return ProtocolServicesSupported.Value != null &&
                   ProtocolServicesSupported.Value[14]
                   && CurrentProject.ReadPropertyMultipleActivated;
        }
    }

    public bool WritePropServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[15];

    public bool WritePropMultipleServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[16];

    public bool DeviceCommControlServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[17];

    public bool ConfPrivateTransferServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[18];

    public bool ConfTextMessageServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[19];

    public bool ReinitializeDeviceServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[20];

    public bool VtOpenServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[21];

    public bool VtCloseServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[22];

    public bool VtDataServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[23];

    public bool AuthenticateServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[24];

    public bool RequestKeyServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[25];

    public bool IamServiceSupported => ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[26];

    public bool IhaveServiceSupported => ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[27];

    public bool UnconfPrivateTransferServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[30];

    public bool UnconfTextMessageServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[31];

    public bool TimeSynchronizationServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[32];

    public bool WhoHasServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[33];

    public bool WhoIsServiceSupported => ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[34];

    public bool ReadRangeServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[35];

    public bool UtcTimeSynchronizationServiceSupported =>
        ProtocolServicesSupported.Value != null && ProtocolServicesSupported.Value[36];

    /// <summary>
    /// Display text for lists. When Instance holds a Device-type object, or LoadDeviceObject
    /// succeeds, it shows "instance (object name)"; for example, instance 1234 named AHU gives
    /// "1234 (AHU)". If the device object cannot be resolved as a library device, the plain
    /// instance number remains.
    /// </summary>
    public string Text
    {
        get
        {
            var result = "";
            if (Instance != null)
            {
                result = Instance.InstNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // The || short-circuits, so Instance.LoadDeviceObject is called only when no
                // Device-type object is present yet. Reading Text can therefore change Instance's
                // object collection.
                if ((Instance.Objects.Count > 0 &&
                     Instance.Objects.Any(o => o.Key.type == eBACnetObjectType.Device)) ||
                    Instance.LoadDeviceObject())
                {
                    var dev = ((BACnetDeviceInstanceBase)Instance)[Instance.DeviceObjectId] as LibBACnetDevice;

                    if (dev != null)
                    {
                        result = dev.ObjectId.instNumber +
                                 " (" + dev.ObjectName + ")";
                    }
                }
                else
                {
                    // Fallback when no device object can be loaded. It formats the InstNumber
                    // property and the raw DeviceObjectId, for example "1234 (…)" with whatever
                    // text the id's ToString gives.
                    result = string.Format("{0} ({1})", InstNumber, Instance.DeviceObjectId);
                }
            }
            return result;
        }
    }

    public BACnetPropertyObjectUshort RestorePreparationTime => _restorePreparationTime;

    public BACnetPropertyObjectString TimeSynchronizationRecipients => _timeSynchronizationRecipients;

    public BACnetPropertyObjectString RestartNotificationRecipients => _restartNotificationRecipients;

    public BACnetPropertyObjectUshort BackupFailureTimeout => _backupFailureTimeout;

    public BACnetPropertyObjectUshort BackupPreparationTime => _backupPreparationTime;

    public BACnetPropertyObjectUshort RestoreCompletionTime => _restoreCompletionTime;

    public BACnetPropertyObjectInt BackupAndRestoreState => _backupAndRestoreState;

    /// <summary>
    /// Maps each tracked property id to whether the device is still believed to support it. Every
    /// entry starts true and flips to false only on an UnknownProperty error. Within a
    /// BACnetDevice's lifetime no entry returns to true, because the dictionary is rebuilt only in
    /// the constructor.
    /// </summary>
    public Dictionary<eBACnetPropertyId, bool> ExistingProperties { get; set; }

    /// <summary>
    /// Builds a new list on each access. The order here is the order of the first multiple-read
    /// request and of the single-read fallback. Every id must be unique across both lists, or
    /// InitExistingPropertiesDictionary throws on Add.
    /// </summary>
    private IEnumerable<eBACnetPropertyId> PropertyIds1 => new List<eBACnetPropertyId>()
    {
        eBACnetPropertyId.ObjectName,
        eBACnetPropertyId.ObjectIdentifier,
        eBACnetPropertyId.Description,
        eBACnetPropertyId.VendorName,
        eBACnetPropertyId.VendorIdentifier,
        eBACnetPropertyId.ObjectList,
        eBACnetPropertyId.ModelName,
        eBACnetPropertyId.FirmwareRevision,
        eBACnetPropertyId.AppSoftwareVersion,
        eBACnetPropertyId.SegmentationSupported,
        eBACnetPropertyId.MaxSegmentsAccepted,
        eBACnetPropertyId.MaxApduLengthAccepted,
        eBACnetPropertyId.ApduSegmentTimeout,
        eBACnetPropertyId.ApduTimeout,
        eBACnetPropertyId.NumberOfApduRetries,
        eBACnetPropertyId.ProtocolVersion,
        eBACnetPropertyId.ProtocolRevision,
        eBACnetPropertyId.ActiveVTSession,
        eBACnetPropertyId.ActiveCovSubscriptions,
        eBACnetPropertyId.UtcTimeSyncRecipients,
        eBACnetPropertyId.DeviceAddressBinding,
        eBACnetPropertyId.ManualSlaveAddressBinding,
        eBACnetPropertyId.SlaveAddressBinding,
        eBACnetPropertyId.StructuredObjectList,
        eBACnetPropertyId.SystemStatus,
        eBACnetPropertyId.Location,
        eBACnetPropertyId.VTClassesSupported
    };

    /// <summary>
    /// Second request group, sent as a separate ReadPropertyMultiple call so that a device
    /// rejecting one group still answers the other.
    /// </summary>
    private IEnumerable<eBACnetPropertyId> PropertyIds2 => new List<eBACnetPropertyId>()
    {
        eBACnetPropertyId.ProtObjTypesSupported,
        eBACnetPropertyId.LocalTime,
        eBACnetPropertyId.LocalDate,
        eBACnetPropertyId.UtcOffset,
        eBACnetPropertyId.DaylightSavingsStatus,
        eBACnetPropertyId.AlignIntervals,
        eBACnetPropertyId.IntervalOffset,
        eBACnetPropertyId.LastRestoreTime,
        eBACnetPropertyId.TimeOfDeviceRestart,
        eBACnetPropertyId.MaxMaster,
        eBACnetPropertyId.MaxInfoFrames,
        eBACnetPropertyId.DatabaseRevision,
        eBACnetPropertyId.ConfigurationFiles,
        eBACnetPropertyId.BackupFailureTimeout,
        eBACnetPropertyId.SlaveProxyEnable,
        eBACnetPropertyId.AutoSlaveDiscovery,
        eBACnetPropertyId.ProfileName,
        eBACnetPropertyId.LastRestartReason,
        eBACnetPropertyId.TimeSyncInterval,
        eBACnetPropertyId.RestorePreparationTime,
        eBACnetPropertyId.BackupPreparationTime,
        eBACnetPropertyId.RestoreCompletionTime,
        eBACnetPropertyId.BackupAndRestoreState,
        eBACnetPropertyId.TimeSyncRecipientS,
        eBACnetPropertyId.RestartNotificationRecipients
    };

    /// <summary>
    /// Lazily creates the observable dictionary on first access, so the setup in the default branch
    /// of HandlePropCall needs no null check.
    /// </summary>
    public ObservableDictionaryMt<uint, BACnetPropertyObject> ProprietaryProperties =>
        _proprietaryProperties ?? (_proprietaryProperties = new ObservableDictionaryMt<uint, BACnetPropertyObject>());

    /// <summary>
    /// A maximum APDU length of 0 from the I-Am reply is ignored and the holder keeps its current
    /// value. Segmentation is always taken.
    /// </summary>
    private void InitApduFromIAmReply(eBACnetSegmentation segmentationSupported, uint maxApduLength)
    {
        SegmentationSupported.Value = (uint)segmentationSupported;
        if (maxApduLength > 0)
        {
            MaxApduLengthAccepted.Value = maxApduLength;
        }
    }

    /// <summary>
    /// Builds the tracking dictionary from both id lists plus ProtServicesSupported. Because
    /// PropertyIds1 and PropertyIds2 are new lists on every access, the dictionary's keys are fixed
    /// at construction.
    /// </summary>
    private void InitExistingPropertiesDictionary()
    {
        ExistingProperties = new Dictionary<eBACnetPropertyId, bool>();

        foreach (var eBACnetPropertyId in PropertyIds1)
        {
            ExistingProperties.Add(eBACnetPropertyId, true);
        }

        foreach (var eBACnetPropertyId in PropertyIds2)
        {
            ExistingProperties.Add(eBACnetPropertyId, true);
        }
        // ProtServicesSupported is in neither list. GetCalls, GetCalls2 and ReadPropertiesSingle
        // therefore never request it; it is read individually in ReadPropertiesSeperatedThread, or
        // returned by the read-all request.
        ExistingProperties.Add(eBACnetPropertyId.ProtServicesSupported, true);
        NotifyPropertyChanged("ExistingProperties");
    }

    /// <summary>
    /// Looks settings up by protocol, then by InstNumber, then by key. A missing level or key
    /// leaves the current value unchanged. The project's DevicesList must not be null, or the
    /// lookup throws.
    /// </summary>
    private void InitDeviceSettingsFromProjectFile(Project project)
    {
        if (project.DevicesList.TryGetValue(Protocols.BACnet,
            out var devices)
            && devices.TryGetValue(InstNumber, out var settings))
        {
            if (settings.TryGetValue("showInDeviceList", out var settingValue))
            {
                // The comparison is case-insensitive and ignores surrounding spaces: " True "
                // becomes "TRUE" and means visible. Any other text, including an empty string,
                // hides the device.
                ShowInDeviceList = settingValue.ToUpperInvariant().Trim() == "TRUE";
            }
            if (settings.TryGetValue("backupPw", out settingValue))
            {
                BackupPassword = settingValue;
            }
        }
    }

    /// <summary>
    /// Raises a change notification for the bit array and for every derived service flag. The flags
    /// are computed properties with no setters, so views learn of new bits only through this call.
    /// </summary>
    private void NotifyProtServicesSupported()
    {
        NotifyPropertyChanged("ProtocolServicesSupported");
        NotifyPropertyChanged("AcknowledgeAlarmServiceSupported");
        NotifyPropertyChanged("ConfCovNotificationServiceSupported");
        NotifyPropertyChanged("ConfEventNotificationServiceSupported");
        NotifyPropertyChanged("GetAlarmSummaryServiceSupported");
        NotifyPropertyChanged("GetEnrollmentSummaryServiceSupported");
        NotifyPropertyChanged("SubscribeCovServiceSupported");
        NotifyPropertyChanged("UnconfCovNotificationServiceSupported");
        NotifyPropertyChanged("UnconfEventNotificationServiceSupported");
        NotifyPropertyChanged("LifeSafetyOperationServiceSupported");
        NotifyPropertyChanged("SubscribeCovPropertyServiceSupported");
        NotifyPropertyChanged("GetEventInformationServiceSupported");
        NotifyPropertyChanged("AtomicReadFileServiceSupported");
        NotifyPropertyChanged("AtomicWriteFileServiceSupported");
        NotifyPropertyChanged("AddListElementServiceSupported");
        NotifyPropertyChanged("RemoveListElementServiceSupported");
        NotifyPropertyChanged("CreateObjectServiceSupported");
        NotifyPropertyChanged("DeleteObjectServiceSupported");
        NotifyPropertyChanged("ReadPropServiceSupported");
        NotifyPropertyChanged("ReadPropConditionalServiceSupported");
        NotifyPropertyChanged("ReadPropMultipleServiceSupported");
        NotifyPropertyChanged("WritePropServiceSupported");
        NotifyPropertyChanged("WritePropMultipleServiceSupported");
        NotifyPropertyChanged("DeviceCommControlServiceSupported");
        NotifyPropertyChanged("ConfPrivateTransferServiceSupported");
        NotifyPropertyChanged("ConfTextMessageServiceSupported");
        NotifyPropertyChanged("ReinitializeDeviceServiceSupported");
        NotifyPropertyChanged("VtOpenServiceSupported");
        NotifyPropertyChanged("VtCloseServiceSupported");
        NotifyPropertyChanged("VtDataServiceSupported");
        NotifyPropertyChanged("AuthenticateServiceSupported");
        NotifyPropertyChanged("RequestKeyServiceSupported");
        NotifyPropertyChanged("IAmServiceSupported");
        NotifyPropertyChanged("IHaveServiceSupported");
        NotifyPropertyChanged("UnconfPrivateTransferServiceSupported");
        NotifyPropertyChanged("UnconfTextMessageServiceSupported");
        NotifyPropertyChanged("TimeSynchronizationServiceSupported");
        NotifyPropertyChanged("WhoHasServiceSupported");
        NotifyPropertyChanged("WhoIsServiceSupported");
        NotifyPropertyChanged("ReadRangeServiceSupported");
        NotifyPropertyChanged("UtcTimeSynchronizationServiceSupported");
    }

    /// <summary>
    /// Turns each id in PropertyIds1 still marked existing in ExistingProperties into a
    /// ReadPropertyCall on the given device object. Ids missing from the dictionary, or marked
    /// false, are left out, so the request shrinks as the device rejects properties.
    /// </summary>
    private List<ReadPropertyCall> GetCalls(BACnetDeviceInstance dev, BACnetObjectId deviceObjectId)
    {
        var calls = new List<ReadPropertyCall>();
        foreach (var eBACnetPropertyId in PropertyIds1)
        {
            var id1 = eBACnetPropertyId;

            // The local predicate captures id1, a per-iteration copy, so each Where filter matches
            // only the current id and at most one dictionary entry.
            bool pred(KeyValuePair<eBACnetPropertyId, bool> kvp)
            {
                return kvp.Key == id1 && kvp.Value;
            }

            foreach (var kvp in ExistingProperties.Where(pred))
            {
                if (kvp.Value == false)
                {
                    break;
                }
                calls.Add(
                    new ReadPropertyCall(dev, deviceObjectId,
                        (BACnetPropertyId)eBACnetPropertyId));
                break;
            }
        }
        return calls;
    }

    /// <summary>
    /// Same filtering as GetCalls, but over PropertyIds2, producing the second ReadPropertyMultiple
    /// request.
    /// </summary>
    private List<ReadPropertyCall> GetCalls2(BACnetDeviceInstance dev, BACnetObjectId deviceObjectId)
    {
        var calls = new List<ReadPropertyCall>();
        foreach (var eBACnetPropertyId in PropertyIds2)
        {
            var id1 = eBACnetPropertyId;

            bool pred(KeyValuePair<eBACnetPropertyId, bool> kvp)
            {
                return kvp.Key == id1 && kvp.Value;
            }
            foreach (var kvp in ExistingProperties.Where(pred))
            {
                if (kvp.Value == false)
                {
                    break;
                }
                calls.Add(
                    new ReadPropertyCall(dev, deviceObjectId,
                        (BACnetPropertyId)eBACnetPropertyId));
                break;
            }
        }
        return calls;
    }

    /// <summary>
    /// DoWork handler for full reads. It runs on a thread-pool thread and marks the work cancelled
    /// if CancelAsync came before it started.
    /// </summary>
    private void BwDoWork(object sender, DoWorkEventArgs e)
    {
        var worker = sender as BackgroundWorker;
        if (worker == null)
        {
            return;
        }
        if (worker.CancellationPending)
        {
            e.Cancel = true;
            return;
        }
        ReadPropertiesSeperatedThread(worker, false);
    }

    /// <summary>
    /// DoWork handler for device-list reads. It reads only the key properties, so a list of many
    /// devices loads quickly.
    /// </summary>
    private void BwDoWorkForDeviceList(object sender, DoWorkEventArgs e)
    {
        var worker = sender as BackgroundWorker;
        if (worker == null)
        {
            return;
        }
        if (worker.CancellationPending)
        {
            e.Cancel = true;
            return;
        }
        ReadPropertiesSeperatedThread(worker, true);
    }

    /// <summary>
    /// Resolves or creates the device object, then reads Description, ObjectName,
    /// ProtServicesSupported, Location and ModelName one at a time. It corrects a wildcard instance
    /// number and stops there for device-list reads. For full reads it continues with
    /// ReadPropertyMultiple where supported and falls back to single reads.
    /// </summary>
    private void ReadPropertiesSeperatedThread(BackgroundWorker worker, bool onlyDeviceListProperties)
    {
        // GetObject also stores Obj and subscribes to read answers, which HandlePropCall needs. If
        // the object is not there yet, LoadDeviceObject creates it and GetObject is tried again.
        var obj = GetObject();
        if (obj == null)
        {
            if (LoadDeviceObject(Instance.DeviceObjectId))
            {
                obj = GetObject();
                if (obj == null)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

        // If the device has rejected every tracked property, no request is sent at all.
        if (!ExistingProperties.Any(p => p.Value))
        {
            return;
        }
        // These individual reads come first because ProtServicesSupported decides the later
        // ReadPropertyMultiple path, and because a device list needs only these fields. Each read
        // is skipped once the property is marked missing.
        if (ExistingProperties.TryGetValue(eBACnetPropertyId.Description, out var isExisting))
        {
            if (isExisting)
            {
                DoReadProp(obj, (int)eBACnetPropertyId.Description, worker);
            }
        }
        if (ExistingProperties.TryGetValue(eBACnetPropertyId.ObjectName, out isExisting))
        {
            if (isExisting)
            {
                DoReadProp(obj, (int)eBACnetPropertyId.ObjectName, worker);
            }
        }
        if (ExistingProperties.TryGetValue(eBACnetPropertyId.ProtServicesSupported, out isExisting))
        {
            if (isExisting)
            {
                DoReadProp(obj, (int)eBACnetPropertyId.ProtServicesSupported, worker);
            }
        }
        if (ExistingProperties.TryGetValue(eBACnetPropertyId.Location, out isExisting))
        {
            if (isExisting)
            {
                DoReadProp(obj, (int)eBACnetPropertyId.Location, worker);
            }
        }
        if (ExistingProperties.TryGetValue(eBACnetPropertyId.ModelName, out isExisting))
        {
            if (isExisting)
            {
                DoReadProp(obj, (int)eBACnetPropertyId.ModelName, worker);
            }
        }
        // Load objectIdentifier (Question for devices with 0x3FFFFF)
        if (InstNumber == 4194303)
        {
            // Instance 4194303 is the highest 22-bit instance number. The device's real
            // Object_Identifier is read, and the instance and its device object are moved to the
            // real number.
            if (ExistingProperties.TryGetValue(eBACnetPropertyId.ObjectIdentifier, out isExisting))
            {
                if (isExisting)
                {
                    DoReadProp(obj, (int)eBACnetPropertyId.ObjectIdentifier, worker);

                    // Takes the number from the ObjectIdentifier holder that HandlePropCall
                    // filled. If that read failed, the holder keeps its earlier value.
                    var tmpInstNumber = ObjectIdentifier.Value.instNumber;
                    // Change objectid of object device
                    DeviceObjectInstance.InstanceNumber = tmpInstNumber;
                    // and device

                    var devObj = ((BACnetDeviceInstanceBase)Instance)[Instance.DeviceObjectId];
                    // The device object is fetched under the current DeviceObjectId before
                    // InstNumber changes, then stored again under the DeviceObjectId as read after
                    // the change, so the object is found under its new key.
                    Instance.InstNumber = tmpInstNumber;
                    ((BACnetDeviceInstanceBase)Instance)[Instance.DeviceObjectId] = devObj;
                }
            }
        }

        // Device-list reads end here without updating DataLoadedTimeStamp or calling
        // DidFinishedReadingPropertiesAction; BwRunWorkerCompleted still calls it.
        if (onlyDeviceListProperties)
        {
            return;
        }

        if (DeviceObjectInstance == null)
        {
            return;
        }

        // Lade Rest
        var devInstance = new BACnetDeviceInstance(DeviceObjectInstance.Device);
        // Tries the read-all request first and uses the two grouped requests only if it fails.
        // Without ReadPropertyMultiple support, successdef stays false and single reads run.
        bool successdef;
        if (ReadPropMultipleServiceSupported)
        {
            successdef = ReadPropertiesMultipleAll(devInstance, worker) || ReadPropertiesMultiple(devInstance, worker);
        }
        else
        {
            successdef = false;
        }
        // Single reads return false only when there is no device object. In every other case this
        // path reports success even if individual reads failed.
        if (!successdef)
        {
            successdef = ReadPropertiesSingle(worker);
        }

        // When every strategy failed, the timestamp and the completion action are skipped.
        if (!successdef)
        {
            return;
        }
        // Once cancellation is pending, from StopBackgroundWorker or a TSM timeout, the holders
        // may be only partly filled, so the load time is not advanced.
        if (!worker.CancellationPending)
        {
            DataLoadedTimeStamp = DateTime.Now;
            NotifyPropertyChanged("DataLoadedTimeStamp");
        }
        if (DidFinishedReadingPropertiesAction != null) DidFinishedReadingPropertiesAction();
    }

    /// <summary>
    /// Creates the worker only when none exists. If a device-list worker is already set up, this
    /// call keeps it with its device-list DoWork handler rather than replacing it.
    /// </summary>
    private void InitBackGroundWorker()
    {
        if (_bw == null)
        {
            _bw = new BackgroundWorker
            {
                WorkerSupportsCancellation = true,
                WorkerReportsProgress = true
            };
            _bw.DoWork += BwDoWork;
            _bw.ProgressChanged += BwProgressChanged;
            _bw.RunWorkerCompleted += BwRunWorkerCompleted;
        }
    }

    /// <summary>
    /// Same lazy creation for device-list reads. Whichever Init runs first decides the DoWork
    /// handler until BwRunWorkerCompleted clears _bw.
    /// </summary>
    private void InitBackGroundWorkerForDeviceList()
    {
        if (_bw == null)
        {
            _bw = new BackgroundWorker
            {
                WorkerSupportsCancellation = true,
                WorkerReportsProgress = true
            };
            _bw.DoWork += BwDoWorkForDeviceList;
            _bw.ProgressChanged += BwProgressChanged;
            _bw.RunWorkerCompleted += BwRunWorkerCompleted;
        }
    }


    /// <summary>
    /// Starts a device-list read if the device object can be found or created. A request made while
    /// the worker is busy is ignored rather than queued.
    /// </summary>
    public void ReadPropertiesForDeviceList()
    {
        if (LoadDeviceObject(Instance.DeviceObjectId))
        {
            InitBackGroundWorkerForDeviceList();
            // The lock on the worker instance serializes the IsBusy check and RunWorkerAsync for
            // callers that see the same _bw, so RunWorkerAsync is not called twice on one busy
            // worker.
            lock (_bw)
            {
                if (!_bw.IsBusy)
                {
                    _bw.RunWorkerAsync();
                }
            }
        }
    }

    /// <summary>
    /// Reads the given proprietary ids one after another on the calling thread. It reports progress
    /// and a per-id success flag to the optional worker, then calls
    /// DidFinishedReadingPropertiesAction. Cancellation is checked before the first read and after
    /// each one.
    /// </summary>
    public void ReadProprietaryProperties(List<int> propertyIds, BackgroundWorker bw)
    {
        if (bw != null && bw.CancellationPending)
        {
            return;
        }
        var obj = GetObject();

        if (obj != null && propertyIds.Count > 0)
        {
            var count = 0;
            // Integer percentage step per id. With 3 ids, facq is 33 and progress goes 33, 66, 99.
            // With more than 100 ids, facq is 0 and progress stays at 0.
            var facq = 100 / propertyIds.Count;
            foreach (var propertyId in propertyIds)
            {
                // ReadProp's result here is used only for the progress flag. Any conversion into
                // ProprietaryProperties goes through HandlePropCall by way of the read-answer
                // subscription made in GetObject.
                var property = ReadProp(obj, propertyId);

                if (bw != null)
                {
                    if (bw.CancellationPending)
                    {
                        return;
                    }
                    count += facq;
                    bw.ReportProgress(count, property != null);
                }
            }
        }
        if (DidFinishedReadingPropertiesAction != null) DidFinishedReadingPropertiesAction();
    }

    /// <summary>
    /// Starts a full background read once the device object exists. As with the device-list read, a
    /// request while the worker is busy is ignored.
    /// </summary>
    public void ReadProperties()
    {
        if (LoadDeviceObject(Instance.DeviceObjectId))
        {
            InitBackGroundWorker();
            lock (_bw)
            {
                if (!_bw.IsBusy)
                {
                    _bw.RunWorkerAsync();
                }
            }
        }
    }

    /// <summary>
    /// Progress events from the internal worker are received and discarded.
    /// </summary>
    private static void BwProgressChanged(object sender, ProgressChangedEventArgs e)
    {
    }

    /// <summary>
    /// Only requests cancellation. The read loops check CancellationPending between requests, so a
    /// read already in progress finishes first.
    /// </summary>
    public void StopBackgroundWorker()
    {
        if (_bw != null)
        {
            _bw.CancelAsync();
        }
    }

    /// <summary>
    /// Raised only from BwRunWorkerCompleted, with null event arguments, after a worker read ends
    /// in any way.
    /// </summary>
    public event EventHandler DidFinishedLoadingProperties;

    /// <summary>
    /// Detaches the full-read handlers and drops the worker so the next request creates a new one.
    /// It then notifies both the delegate field and the event subscribers.
    /// </summary>
    private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        _bw.DoWork -= BwDoWork;
        _bw.ProgressChanged -= BwProgressChanged;
        _bw.RunWorkerCompleted -= BwRunWorkerCompleted;
        // Clearing _bw also makes ObjReceivedReadPropertyAnswer handle later answers again, since
        // its cancellation check only applies while a worker exists.
        _bw = null;
        if (DidFinishedReadingPropertiesAction != null) DidFinishedReadingPropertiesAction();
        if (DidFinishedLoadingProperties != null) DidFinishedLoadingProperties(this, null);
    }

    /// <summary>
    /// Handles the results of ReadPropertyMultiple. It marks UnknownProperty rejections as missing
    /// and wraps each returned value in a BACnetProperty for HandlePropCall.
    /// </summary>
    private void OnDeviceInstanceReadPropertyMultipleComplete(object sender, BACnetReadPropertyMultipleCompleteEventArgs e)
    {
        // An error for the whole request drops all results. The caller then sees the call's own
        // failure and may fall back to other reads.
        if (e.Error != null)
        {
            return;
        }
        foreach (var result in e.Results)
        {
            if (result.Result == null)
            {
                if (result.Error != null &&
                    result.Error.Failure == eBACnetFailureType.Error)
                {
                    var error = result.Error as BACnetError;
                    if (error != null &&
                        error.ErrorCode ==
                        eBACnetErrorCode.UnknownProperty)
                    {
                        if (ExistingProperties.TryGetValue((eBACnetPropertyId)result.PropertyId,
                            out var isExisting))
                        {
                            ExistingProperties[(eBACnetPropertyId)result.PropertyId] = false;
                            NotifyPropertyChanged("ExistingProperties");
                        }
                    }
                }
                // A result with neither a value nor an UnknownProperty error is simply skipped, so
                // other errors never change ExistingProperties.
                continue;
            }
            var prop2 = new BACnetProperty(result.Result);
            HandlePropCall(prop2);
        }
    }

    /// <summary>
    /// Asks for all properties in one request. It returns true when cancellation is already
    /// pending, so a stopped read never falls through to the other strategies.
    /// </summary>
    private bool ReadPropertiesMultipleAll(BACnetDeviceInstance dev, BackgroundWorker worker)
    {
        if (worker.CancellationPending)
        {
            return true;
        }
        // The handler is attached only for the duration of the synchronous call, so results reach
        // HandlePropCall only if they are raised before ReadPropertyMultipleAll returns.
        dev.ReceivedReadPropertyMultipleComplete += OnDeviceInstanceReadPropertyMultipleComplete;
        var result = dev.ReadPropertyMultipleAll(CurrentProject.ApduWaitTurns);
        dev.ReceivedReadPropertyMultipleComplete -= OnDeviceInstanceReadPropertyMultipleComplete;

        if (!result)
        {
            var error = ((BACnetBase)dev).LastError as BACnetError;
            if (error != null &&
                error.ErrorCode ==
                eBACnetErrorCode.AbortTsmTimeout)
            {
                // A TSM timeout cancels the whole worker. The grouped request that follows then
                // returns true at once, and the single-read fallback is skipped.
                worker.CancelAsync();
            }
        }
        return result;
    }

    /// <summary>
    /// Sends the two grouped requests built from PropertyIds1 and PropertyIds2 and succeeds only if
    /// both do. Both are always sent, because the second call runs before the results are combined.
    /// </summary>
    private bool ReadPropertiesMultiple(BACnetDeviceInstance dev, BackgroundWorker worker)
    {
        if (worker.CancellationPending)
        {
            return true;
        }

        var deviceObjectId = dev.DeviceObjectId;
        var calls = GetCalls(dev, deviceObjectId);
        var success = ReadPropertiesMultiple(dev, calls, worker);

        var calls2 = GetCalls2(dev, deviceObjectId);
        var success2 = ReadPropertiesMultiple(dev, calls2, worker);

        success = success && success2;
        return success;
    }

    /// <summary>
    /// Sends one ReadPropertyMultiple with the given calls. On a TSM timeout it cancels the worker,
    /// as ReadPropertiesMultipleAll does.
    /// </summary>
    private bool ReadPropertiesMultiple(BACnetDeviceInstance dev, List<ReadPropertyCall> calls, BackgroundWorker worker)
    {
        if (worker.CancellationPending == true)
        {
            return true;
        }

        dev.ReceivedReadPropertyMultipleComplete += OnDeviceInstanceReadPropertyMultipleComplete;
        var success = dev.ReadPropertyMultiple(calls, CurrentProject.ApduWaitTurns);
        dev.ReceivedReadPropertyMultipleComplete -= OnDeviceInstanceReadPropertyMultipleComplete;

        if (success == false)
        {
            var error = ((BACnetBase)dev).LastError as BACnetError;
            if (error != null &&
                error.ErrorCode ==
                eBACnetErrorCode.AbortTsmTimeout)
            {
                worker.CancelAsync();
            }
        }
        return success;
    }


    /// <summary>
    /// Returns the property stored on the object after a successful read, or null when the object
    /// is null, the read fails, or the stored entry is not a BACnetProperty.
    /// </summary>
    private BACnetProperty ReadProp(LibBACnetObject obj, int propId)
    {
        BACnetProperty result = null;
        if (obj != null)
        {
            if (obj.ReadProperty(propId, CurrentProject.ApduWaitTurns))
            {
                result =
                    ((BACnetObjectBase)obj)[(BACnetPropertyId)(eBACnetPropertyId)propId] as BACnetProperty;
            }
        }
        return result;
    }

    /// <summary>
    /// Reads one property and passes it to HandlePropCall. On failure it inspects the object's
    /// LastError: a fatal error or a TSM timeout cancels the worker, and UnknownProperty marks the
    /// id as missing so it is not asked for again.
    /// </summary>
    private void DoReadProp(LibBACnetObject obj, int propId, BackgroundWorker worker)
    {
        if (worker.CancellationPending)
        {
            return;
        }
        var prop = ReadProp(obj, propId);
        if (prop != null)
        {
            HandlePropCall(prop);

            return;
        }
        var error = ((BACnetBase)obj).LastError;
        // A fatal error cancels the worker, and the code still goes on to check for
        // UnknownProperty, so both effects can apply to the same failure.
        if (error != null && error.IsFatalError)
        {
            worker.CancelAsync();
        }
        if (error != null && error.Failure == eBACnetFailureType.Error)
        {
            var error2 = error as BACnetError;
            if (error2 != null)
            {
                if (error2.ErrorCode ==
                    eBACnetErrorCode.UnknownProperty)
                {
                    if (ExistingProperties.TryGetValue((eBACnetPropertyId)propId, out var isExisting))
                    {
                        ExistingProperties[(eBACnetPropertyId)propId] = false;
                        NotifyPropertyChanged("ExistingProperties");
                    }
                }
                else if (error2.ErrorCode ==
                         eBACnetErrorCode.AbortTsmTimeout)
                {
                    worker.CancelAsync();
                }
            }
        }
    }

    /// <summary>
    /// Reads every id from both lists that is still marked existing, one request per property.
    /// Cancellation is checked before each read so that a stop takes effect between requests.
    /// </summary>
    private bool ReadPropertiesSingle(BackgroundWorker worker)
    {
        if (worker.CancellationPending)
        {
            return true;
        }
        var obj = GetObject();
        if (obj == null)
        {
            return false;
        }
        var propIds = PropertyIds1.Concat(PropertyIds2);
        foreach (var propId in propIds)
        {
            if (ExistingProperties.TryGetValue(propId, out var isExisting))
            {
                if (isExisting)
                {
                    if (worker.CancellationPending)
                    {
                        return true;
                    }
                    DoReadProp(obj, (int)propId, worker);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Converts one received property into its holder. Each case sets the display label and list
    /// type through SetProperties, stores the converted value and raises a notification. Ids 512 to
    /// 4194303 go to ProprietaryProperties; other ids are ignored. Obj must already be set by
    /// GetObject.
    /// </summary>
    private void HandlePropCall(BACnetProperty prop)
    {
        // Builds the property's EPICS text before the switch. The cases that show EpicsString
        // instead of a converted value depend on this call.
        Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
        switch (prop.PropertyId.EnumValue)
        {
            case eBACnetPropertyId.ObjectName:
            {
                DeviceName.SetProperties(prop, PropertyLabel.Object_Name, Obj, eListType.None);
                DeviceName.Value = prop.DataToString;
                NotifyPropertyChanged("DeviceName");
                break;
            }
            // Object lists show short type, type name and instance number as read-only columns.
            // The displayed rows come from GetAllObjectListItemsSource, while Value keeps the raw
            // id list for writes.
            case eBACnetPropertyId.ObjectList:
            {
                var value = prop.DataToObjectList;
                Object_List.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Value2", Header = Resources.ObjectTypeShort, IsReadOnly = true},
                    new DataGridColumInfo {PropertyName = "Value", Header = Resources.ObjectType, IsReadOnly = true},
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.BACnet_ID, IsReadOnly = true}
                };
                var itemSource = GetAllObjectListItemsSource(value);

                Object_List.SetProperties(prop, PropertyLabel.Object_List, Obj, eListType.EditableList, itemSource);
                Object_List.Value = value;
                NotifyPropertyChanged("Object_List");
                break;
            }
            // Address bindings show device id, network number and formatted address.
            // GetAddressBinding turns each raw MAC into dotted IP:port text or hex.
            case eBACnetPropertyId.DeviceAddressBinding:
            {
                var value = prop.DataToAddressBindingList;

                DeviceAddressBinding.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo
                    {
                        PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true
                    },
                    new DataGridColumInfo
                    {
                        PropertyName = "NetworkNumber",
                        Header = Resources.NetworkNumber,
                        IsReadOnly = true
                    },
                    new DataGridColumInfo {PropertyName = "Address", Header = Resources.Address, IsReadOnly = true}
                };
                var itemSource = GetAddressBinding(value);
                DeviceAddressBinding.SetProperties(prop, PropertyLabel.Device_Address_Binding, Obj,
                    eListType.EditableList,
                    itemSource);
                DeviceAddressBinding.Value = value;
                NotifyPropertyChanged("DeviceAddressBinding");
                break;
            }
            case eBACnetPropertyId.ActiveVTSession:
            {
                var value = prop.DataToVtSessionsList;

                ActiveVtSessions.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo
                    {
                        PropertyName = "LocalVtSessionID", Header = Resources.LocalID,IsReadOnly = true
                    },
                    new DataGridColumInfo
                    {
                        PropertyName = "RemoteVtSessionID", Header = Resources.RemoteID, IsReadOnly = true
                    },
                    new DataGridColumInfo
                    {
                        PropertyName = "RemoteVtAddress", Header = Resources.Address, IsReadOnly = true
                    }
                };

                // A null session list gives a null item source rather than an empty one.
                IEnumerable itemSource = null;
                if (value != null)
                {
                    itemSource = value.Select(sub => new BACnetVtSessionDisplay(sub)).ToList();
                }

                ActiveVtSessions.SetProperties(prop, PropertyLabel.Active_VT_Sessions, Obj, eListType.EditableList,
                    itemSource);
                ActiveVtSessions.Value = value;
                NotifyPropertyChanged("ActiveVtSessions");
                break;
            }
            case eBACnetPropertyId.ModelName:
            {
                ModelName.SetProperties(prop, PropertyLabel.Model_Name, Obj, eListType.None);
                ModelName.Value = prop.DataToString;
                // Model name is marked read-only after SetProperties, so the editor will not offer
                // to write it.
                ModelName.IsReadOnly = true;
                NotifyPropertyChanged("ModelName");
                break;
            }
            case eBACnetPropertyId.FirmwareRevision:
            {
                FirmwareRevision.SetProperties(prop, PropertyLabel.Firmware_Revision, Obj, eListType.None);
                FirmwareRevision.Value = prop.DataToString;
                NotifyPropertyChanged("FirmwareRevision");
                break;
            }
            case eBACnetPropertyId.AppSoftwareVersion:
            {
                AppSoftwareVersion.SetProperties(prop, PropertyLabel.Application_Software_Version, Obj,
                    eListType.None);
                AppSoftwareVersion.Value = prop.DataToString;
                NotifyPropertyChanged("AppSoftwareVersion");
                break;
            }
            case eBACnetPropertyId.Location:
            {
                Location.SetProperties(prop, PropertyLabel.Location, Obj, eListType.None);
                Location.Value = prop.DataToString;
                NotifyPropertyChanged("Location");
                break;
            }
            case eBACnetPropertyId.Description:
            {
                Description.SetProperties(prop, PropertyLabel.Description, Obj, eListType.None);
                Description.Value = prop.DataToString;
                NotifyPropertyChanged("Description");
                break;
            }
            case eBACnetPropertyId.MaxApduLengthAccepted:
            {
                MaxApduLengthAccepted.SetProperties(prop, PropertyLabel.Max_APDU_Length_Accepted, Obj,
                    eListType.None);
                MaxApduLengthAccepted.Value = prop.DataToUint;
                NotifyPropertyChanged("MaxApduLengthAccepted");
                break;
            }
            case eBACnetPropertyId.LocalTime:
            {
                LocalTime.SetProperties(prop, PropertyLabel.Local_Time, Obj, eListType.None);
                LocalTime.Value = prop.DataToBACnetTime;
                NotifyPropertyChanged("LocalTime");
                break;
            }
            case eBACnetPropertyId.LocalDate:
            {
                LocalDate.SetProperties(prop, PropertyLabel.Local_Date, Obj, eListType.None);
                LocalDate.Value = prop.DataToBACnetDate;
                NotifyPropertyChanged("LocalDate");
                break;
            }
            case eBACnetPropertyId.DaylightSavingsStatus:
            {
                DaylightSavingsStatus.SetProperties(prop, PropertyLabel.Daylight_Savings_Status, Obj,
                    eListType.None);
                DaylightSavingsStatus.Value = prop.DataToBoolean;
                NotifyPropertyChanged("DaylightSavingsStatus");
                break;
            }
            case eBACnetPropertyId.ApduSegmentTimeout:
            {
                ApduSegmentTimeout.SetProperties(prop, PropertyLabel.APDU_Segment_Timeout, Obj,
                    eListType.None);
                ApduSegmentTimeout.Value = prop.DataToUint;
                NotifyPropertyChanged("ApduSegmentTimeout");
                break;
            }
            case eBACnetPropertyId.ApduTimeout:
            {
                ApduTimeout.SetProperties(prop, PropertyLabel.APDU_Timeout, Obj, eListType.None);
                ApduTimeout.Value = prop.DataToUint;
                NotifyPropertyChanged("ApduTimeout");
                break;
            }
            case eBACnetPropertyId.NumberOfApduRetries:
            {
                NumberOfApduRetries.SetProperties(prop, PropertyLabel.Number_Of_APDU_Retries, Obj,
                    eListType.None);
                NumberOfApduRetries.Value = prop.DataToUint;
                NotifyPropertyChanged("NumberOfApduRetries");
                break;
            }
            case eBACnetPropertyId.MaxMaster:
            {
                MaxMaster.SetProperties(prop, PropertyLabel.Max_Master, Obj, eListType.None);
                MaxMaster.Value = prop.DataToUint;
                NotifyPropertyChanged("MaxMaster");
                break;
            }
            case eBACnetPropertyId.MaxInfoFrames:
            {
                MaxInfoFrames.SetProperties(prop, PropertyLabel.Max_Info_Frames, Obj, eListType.None);
                MaxInfoFrames.Value = prop.DataToUint;
                NotifyPropertyChanged("MaxInfoFrames");
                break;
            }
            case eBACnetPropertyId.ObjectIdentifier:
            {
                ObjectIdentifier.SetProperties(prop, PropertyLabel.Object_Identifier, Obj, eListType.None);
                // The identifier arrives as an object-id list. Only a list with exactly one
                // element updates the holder, and any other shape leaves the previous value.
                var value = prop.DataToObjectList;
                if (value != null && value.Count == 1)
                {
                    ObjectIdentifier.Value = value[0];
                }
                NotifyPropertyChanged("ObjectIdentifier");
                break;
            }
            case eBACnetPropertyId.DatabaseRevision:
            {
                DatabaseRevision.SetProperties(prop, PropertyLabel.Database_Revision, Obj, eListType.None);
                DatabaseRevision.Value = prop.DataToUint;
                NotifyPropertyChanged("DatabaseRevision");
                break;
            }
            case eBACnetPropertyId.ConfigurationFiles:
            {
                var value = prop.DataToObjectList;
                ConfigurationFiles.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Value2", Header = Resources.ObjectTypeShort, IsReadOnly = true},
                    new DataGridColumInfo {PropertyName = "Value", Header = Resources.ObjectType, IsReadOnly = true},
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.BACnet_ID, IsReadOnly = true}
                };
                var itemSource = GetAllObjectListItemsSource(value);
                ConfigurationFiles.SetProperties(prop, PropertyLabel.Configuration_Files, Obj, eListType.EditableList,
                    itemSource);
                ConfigurationFiles.Value = value;
                NotifyPropertyChanged("ConfigurationFiles");
                break;
            }
            case eBACnetPropertyId.BackupFailureTimeout:
            {
                BackupFailureTimeout.SetProperties(prop, PropertyLabel.Backup_Failure_Timeout, Obj,
                    eListType.None);
                // Reads the first two raw bytes as a UInt16 in host byte order. Data shorter than
                // two bytes makes BitConverter throw.
                BackupFailureTimeout.Value = BitConverter.ToUInt16(prop.DataToByteArray, 0);
                NotifyPropertyChanged("BackupFailureTimeout");
                break;
            }
            case eBACnetPropertyId.SlaveProxyEnable:
            {
                // Shown as the EPICS text built at the start of the method, with WriteEpicsString
                // set so that edits are written back as EPICS text and not as a typed value.
                var value = prop.EpicsString;
                SlaveProxyEnable.WriteEpicsString = true;
                SlaveProxyEnable.SetProperties(prop, PropertyLabel.Slave_Proxy_Enable, Obj, eListType.None);
                SlaveProxyEnable.Value = value;
                NotifyPropertyChanged("SlaveProxyEnable");
                break;
            }
            case eBACnetPropertyId.AutoSlaveDiscovery:
            {
                var value = prop.EpicsString;
                AutoSlaveDiscovery.WriteEpicsString = true;
                AutoSlaveDiscovery.SetProperties(prop, PropertyLabel.Auto_Slave_Discovery, Obj, eListType.None);
                AutoSlaveDiscovery.Value = value;
                NotifyPropertyChanged("AutoSlaveDiscovery");
                break;
            }
            case eBACnetPropertyId.SlaveAddressBinding:
            {
                var value = prop.DataToAddressBindingList;

                SlaveAddressBinding.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo
                    {
                        PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true
                    },

                    new DataGridColumInfo
                    {
                        PropertyName = "NetworkNumber",
                        Header = Resources.NetworkNumber,
                        IsReadOnly = true
                    },
                    new DataGridColumInfo {PropertyName = "Address", Header = Resources.Address, IsReadOnly = true}
                };
                var itemSource = GetAddressBinding(value);
                SlaveAddressBinding.SetProperties(prop, PropertyLabel.Slave_Address_Binding, Obj,
                    eListType.EditableList,
                    itemSource);
                SlaveAddressBinding.Value = value;
                NotifyPropertyChanged("SlaveAddressBinding");
                break;
            }
            case eBACnetPropertyId.ManualSlaveAddressBinding:
            {
                var value = prop.DataToAddressBindingList;

                ManualSlaveAddressBinding.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo
                    {
                        PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true
                    },

                    new DataGridColumInfo
                    {
                        PropertyName = "NetworkNumber",
                        Header = Resources.NetworkNumber,
                        IsReadOnly = true
                    },
                    new DataGridColumInfo {PropertyName = "Address", Header = Resources.Address, IsReadOnly = true}
                };
                var itemSource = GetAddressBinding(value);
                ManualSlaveAddressBinding.SetProperties(prop, PropertyLabel.Manual_Slave_Address_Binding, Obj,
                    eListType.EditableList,
                    itemSource);
                ManualSlaveAddressBinding.Value = value;
                NotifyPropertyChanged("ManualSlaveAddressBinding");
                break;
            }
            case eBACnetPropertyId.VendorName:
            {
                VendorName.SetProperties(prop, PropertyLabel.Vendor_Name, Obj, eListType.None);
                VendorName.Value = prop.DataToString;
                NotifyPropertyChanged("VendorName");
                break;
            }
            case eBACnetPropertyId.VendorIdentifier:
            {
                VendorIdentifier.SetProperties(prop, PropertyLabel.Vendor_Identifier, Obj, eListType.None);
                VendorIdentifier.Value = prop.DataToUShort;
                VendorIdentifier.IsReadOnly = true;
                // Revalidates the vendor against Licensing each time the identifier is read, and
                // raises IsVendorValid through its setter.
                IsVendorValid = Licensing.IsVendorIdValid(VendorIdentifier.Value);
                NotifyPropertyChanged("VendorIdentifier");
                break;
            }
            case eBACnetPropertyId.SegmentationSupported:
            {
                SegmentationSupported.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                    new DataGridColumInfo
                    {
                        PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true
                    }
                };
                // Segmentation is offered as a drop-down of enum members, from
                // GetAllSegmentations, and stored as its numeric value.
                SegmentationSupported.SetProperties(prop, PropertyLabel.Segmentation_Supported, Obj,
                    eListType.DropDownBox,
                    GetAllSegmentations());
                SegmentationSupported.Value = prop.DataToUint;
                NotifyPropertyChanged("SegmentationSupported");
                break;
            }
            case eBACnetPropertyId.MaxSegmentsAccepted:
            {
                MaxSegmentsAccepted.SetProperties(prop, PropertyLabel.Max_Segments_Accepted, Obj,
                    eListType.None);
                MaxSegmentsAccepted.Value = prop.DataToUint;
                NotifyPropertyChanged("MaxSegmentsAccepted");
                break;
            }
            case eBACnetPropertyId.VTClassesSupported:
            {
                VtClassesSupported.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                    new DataGridColumInfo
                    {
                        PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true
                    }
                };

                // VT classes arrive as strings. Only entries that parse as unsigned numbers are
                // kept, so "1" becomes class 1 and non-numeric text is dropped. Enum.ToObject also
                // accepts numbers with no named member, and their ToString is the number itself.
                var classesString = prop.DataToStringList;
                var classes = new List<eBacnetVtClass>();
                var itemSource = new List<KeyValueObject>();
                if (classesString != null)
                {
                    foreach (var s in classesString)
                    {
                        if (uint.TryParse(s, out var res))
                        {
                            var cl = (eBacnetVtClass)Enum.ToObject(typeof(eBacnetVtClass), res);
                            classes.Add(cl);
                            itemSource.Add(new KeyValueObject {Key = (int)cl, Value = cl.ToString()});
                        }
                    }
                }
                VtClassesSupported.SetProperties(prop, PropertyLabel.VT_Classes_Supported, Obj, eListType.EditableList,
                    itemSource);
                VtClassesSupported.Value = classes;
                NotifyPropertyChanged("VtClassesSupported");
                break;
            }

            case eBACnetPropertyId.ProtocolVersion:
            {
                ProtocolVersion.SetProperties(prop, PropertyLabel.Protocol_Version, Obj, eListType.None);
                ProtocolVersion.Value = prop.DataToUint;
                NotifyPropertyChanged("ProtocolVersion");
                break;
            }
            case eBACnetPropertyId.ProtocolRevision:
            {
                ProtocolRevision.SetProperties(prop, PropertyLabel.Protocol_Revision, Obj, eListType.None);
                ProtocolRevision.Value = prop.DataToUint;
                NotifyPropertyChanged("ProtocolRevision");
                break;
            }
            case eBACnetPropertyId.ProtServicesSupported:
            {
                var value = prop.DataToBitArray;
                ProtocolServicesSupported.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.Bit, IsReadOnly = true},
                    new DataGridColumInfo
                    {
                        PropertyName = "Value", Header = Resources.WhiteSpace, IsReadOnly = false,
                        ColumnType = eColumnType.CheckBoxColumn
                    },
                    new DataGridColumInfo
                    {
                        PropertyName = "Description", Header = Resources.Description1, IsReadOnly = true
                    }
                };
                // One row per bit, with the bit index as Key and the bit as Value. The description
                // is the eBACnetServicesSupported member name for that index.
                var itemSource = new List<KeyValueObjectBool>();
                GetAllBitArrayValues(itemSource, value);

                foreach (var kvoBool in itemSource)
                {
                    kvoBool.Description = ((eBACnetServicesSupported)Enum.ToObject(typeof(eBACnetServicesSupported),
                        kvoBool.Key)).ToString();
                }

                ProtocolServicesSupported.SetProperties(prop, PropertyLabel.Protocol_Services_Supported, Obj,
                    eListType.EditableList,
                    itemSource);
                ProtocolServicesSupported.Value = value;
                // After the bit array is stored, every derived service flag is notified so that
                // views recheck support, including ReadPropMultipleServiceSupported.
                NotifyProtServicesSupported();
                break;
            }
            case eBACnetPropertyId.ProtObjTypesSupported:
            {
                var value = prop.DataToBitArray;
                ProtocolObjectTypesSupported.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.Bit, IsReadOnly = true},
                    new DataGridColumInfo
                    {
                        PropertyName = "Value", Header = Resources.WhiteSpace, IsReadOnly = false,
                        ColumnType = eColumnType.CheckBoxColumn
                    },
                    new DataGridColumInfo
                    {
                        PropertyName = "Description", Header = Resources.Description1, IsReadOnly = true
                    }
                };
                var itemSource = new List<KeyValueObjectBool>();
                GetAllBitArrayValues(itemSource, value);
                foreach (var kvoBool in itemSource)
                {
                    kvoBool.Description = ((eBACnetObjectTypesSupported)Enum.ToObject(typeof(eBACnetObjectTypesSupported),
                        kvoBool.Key)).ToString();
                }
                ProtocolObjectTypesSupported.SetProperties(prop, PropertyLabel.Protocol_Object_Types_Supported, Obj,
                    eListType.EditableList,itemSource);
                ProtocolObjectTypesSupported.Value = value;
                NotifyPropertyChanged("ProtocolObjectTypesSupported");
                break;
            }
            case eBACnetPropertyId.UtcOffset:
            {
                UtcOffset.SetProperties(prop, PropertyLabel.UTC_Offset, Obj, eListType.None);
                UtcOffset.Value = prop.DataToInt;
                NotifyPropertyChanged("UtcOffset");
                break;
            }
            case eBACnetPropertyId.AlignIntervals:
            {
                AlignIntervals.SetProperties(prop, PropertyLabel.Align_Intervals, Obj, eListType.None);
                AlignIntervals.Value = prop.DataToBoolean;
                NotifyPropertyChanged("AlignIntervals");
                break;
            }
            case eBACnetPropertyId.IntervalOffset:
            {
                IntervalOffset.SetProperties(prop, PropertyLabel.Interval_Offset, Obj, eListType.None);
                IntervalOffset.Value = prop.DataToUint;
                NotifyPropertyChanged("IntervalOffset");
                break;
            }
            case eBACnetPropertyId.LastRestoreTime:
            {
                LastRestoreTime.SetProperties(prop, PropertyLabel.Last_Restore_Time, Obj, eListType.None);
                Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                LastRestoreTime.Value = prop.EpicsString;
                LastRestoreTime.WriteEpicsString = true;
                NotifyPropertyChanged("LastRestoreTime");
                break;
            }
            case eBACnetPropertyId.TimeOfDeviceRestart:
            {
                TimeOfDeviceRestart.SetProperties(prop, PropertyLabel.Time_Of_Device_Restart, Obj, eListType.None);
                Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                TimeOfDeviceRestart.Value = prop.EpicsString;
                TimeOfDeviceRestart.WriteEpicsString = true;
                NotifyPropertyChanged("TimeOfDeviceRestart");
                break;
            }
            case eBACnetPropertyId.ActiveCovSubscriptions:
            {
                ActiveCovSubscriptions.SetProperties(prop, PropertyLabel.Active_COV_Subscriptions, Obj,
                    eListType.None);
                Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                ActiveCovSubscriptions.Value = prop.EpicsString;
                ActiveCovSubscriptions.WriteEpicsString = true;
                NotifyPropertyChanged("ActiveCovSubscriptions");
                break;
            }
            case eBACnetPropertyId.ProfileName:
            {
                ProfileName.SetProperties(prop, PropertyLabel.Profile_Name, Obj, eListType.None);
                ProfileName.Value = prop.DataToString;
                NotifyPropertyChanged("ProfileName");
                break;
            }
            case eBACnetPropertyId.LastRestartReason:
            {
                LastRestartReason.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                    new DataGridColumInfo
                    {
                        PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true
                    }
                };

                LastRestartReason.SetProperties(prop, PropertyLabel.Last_Restart_Reason, Obj, eListType.DropDownBox,
                    GetAllRestartReasons());
                LastRestartReason.Value = prop.DataToUint;
                NotifyPropertyChanged("LastRestartReason");
                break;
            }
            case eBACnetPropertyId.TimeSyncInterval:
            {
                TimeSynchronizationInterval.SetProperties(prop, PropertyLabel.Time_Synchronization_Interval, Obj,
                    eListType.None);
                TimeSynchronizationInterval.Value = prop.DataToUint;
                NotifyPropertyChanged("TimeSynchronizationInterval");
                break;
            }
            case eBACnetPropertyId.TimeSyncRecipientS:
            {
                TimeSynchronizationRecipients.SetProperties(prop, PropertyLabel.Time_Synchronization_Recipients, Obj,
                    eListType.None);

                Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                TimeSynchronizationRecipients.Value = prop.EpicsString;
                TimeSynchronizationRecipients.WriteEpicsString = true;
                NotifyPropertyChanged("TimeSynchronizationRecipients");
                break;
            }
            case eBACnetPropertyId.RestartNotificationRecipients:
            {
                // Relies on the EPICS text built at the top of HandlePropCall, since this case
                // does not build it again.
                var value = prop.EpicsString;
                RestartNotificationRecipients.SetProperties(prop, PropertyLabel.Restart_Notification_Recipients, Obj,
                    eListType.None);
                RestartNotificationRecipients.WriteEpicsString = true;
                RestartNotificationRecipients.Value = value;
                NotifyPropertyChanged("RestartNotificationRecipients");
                break;
            }
            case eBACnetPropertyId.UtcTimeSyncRecipients:
            {
                UtcTimeSynchronisationRecipients.SetProperties(prop, PropertyLabel.UTC_Time_Synchronization_Recipients,
                    Obj, eListType.None);

                Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                UtcTimeSynchronisationRecipients.Value = prop.EpicsString;
                UtcTimeSynchronisationRecipients.WriteEpicsString = true;
                NotifyPropertyChanged("UtcTimeSynchronisationRecipients");
                break;
            }
            case eBACnetPropertyId.RestorePreparationTime:
            {
                RestorePreparationTime.SetProperties(prop, PropertyLabel.Restore_Preparation_Time, Obj,
                    eListType.None);
                RestorePreparationTime.Value = prop.DataToUShort;
                NotifyPropertyChanged("RestorePreparationTime");
                break;
            }
            case eBACnetPropertyId.BackupPreparationTime:
            {
                BackupPreparationTime.SetProperties(prop, PropertyLabel.Backup_Preparation_Time, Obj,
                    eListType.None);
                BackupPreparationTime.Value = prop.DataToUShort;
                NotifyPropertyChanged("BackupPreparationTime");
                break;
            }
            case eBACnetPropertyId.RestoreCompletionTime:
            {
                RestoreCompletionTime.SetProperties(prop, PropertyLabel.Restore_Completion_Time, Obj,
                    eListType.None);
                RestoreCompletionTime.Value = prop.DataToUShort;
                NotifyPropertyChanged("RestoreCompletionTime");
                break;
            }
            case eBACnetPropertyId.BackupAndRestoreState:
            {
                BackupAndRestoreState.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                    new DataGridColumInfo
                    {
                        PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true
                    }
                };

                BackupAndRestoreState.SetProperties(prop, PropertyLabel.Backup_And_Restore_State, Obj,
                    eListType.DropDownBox, GetAllBackupAndRestoreStates());
                BackupAndRestoreState.Value = prop.DataToInt;
                NotifyPropertyChanged("BackupAndRestoreState");
                break;
            }
            case eBACnetPropertyId.StructuredObjectList:
            {
                var value = prop.DataToObjectList;
                StructuredObjectList.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Value2", Header = Resources.ObjectTypeShort, IsReadOnly = true},
                    new DataGridColumInfo {PropertyName = "Value", Header = Resources.ObjectType, IsReadOnly = true},
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.BACnet_ID, IsReadOnly = true}
                };

                var itemSource = GetAllObjectListItemsSource(value);
                StructuredObjectList.SetProperties(prop, PropertyLabel.Structured_Object_List, Obj, eListType.EditableList,
                    itemSource);
                StructuredObjectList.Value = value;
                NotifyPropertyChanged("StructuredObjectList");
                break;
            }
            case eBACnetPropertyId.SystemStatus:
            {
                SystemStatus.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                    new DataGridColumInfo
                    {
                        PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true
                    }
                };

                SystemStatus.SetProperties(prop, PropertyLabel.System_Status, Obj, eListType.DropDownBox,
                    GetAllDeviceStati());
                SystemStatus.Value = prop.DataToUint;
                NotifyPropertyChanged("SystemStatus");
                break;
            }

            default:
            {
                // Ids 512 to 4194303 are treated as proprietary; they get a holder labelled, for
                // example, "proprietary-600" and replace any earlier entry for the same id.
                // Standard ids with no case here are dropped.
                if (prop.PropertyId.Value >= 512u && prop.PropertyId.Value <= 4194303u)
                {
                    var bACnetPropertyObjectProprietary = new BACnetPropertyObjectProprietary("");
                    bACnetPropertyObjectProprietary.SetProperties(prop, string.Format("proprietary-{0}", prop.PropertyId.Value), Obj,
                        eListType.None);
                    ProprietaryProperties[prop.PropertyId.Value] = bACnetPropertyObjectProprietary;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Lists every backup-state member as an id and name pair for the drop-down. Any member equal
    /// to int.MaxValue is left out.
    /// </summary>
    private static List<KeyValueObject> GetAllBackupAndRestoreStates()
    {
        var itemSource = new List<KeyValueObject>();

        foreach (eBACnetBackupState value in Enum.GetValues(typeof(eBACnetBackupState)))
        {
            if (value == (eBACnetBackupState)int.MaxValue)
            {
                continue;
            }
            itemSource.Add(new KeyValueObject
            {
                Key = (int)value,
                Value = value.ToString()
            });
        }
        return itemSource;
    }

    /// <summary>
    /// Appends one row per bit to the caller's list and does nothing for a null array. Rows are
    /// added, so the caller passes a new list each time.
    /// </summary>
    private static void GetAllBitArrayValues(List<KeyValueObjectBool> itemsSource, BitArray value)
    {
        if (value != null)
        {
            for (var i = 0; i < value.Count; i++)
            {
                itemsSource.Add(new KeyValueObjectBool
                {
                    Key = i,
                    Value = value[i]
                });
            }
        }
    }

    /// <summary>
    /// Builds display rows for an object-id list: instance number as Key, type name as Value, and a
    /// short type name from the PropertyLabel resources as Value2. Returns an empty list for null
    /// input.
    /// </summary>
    private static List<KeyValueObjectUInt> GetAllObjectListItemsSource(List<BACnetObjectId> value)
    {
        var itemSource = new List<KeyValueObjectUInt>();
        if (value != null)
        {
            foreach (var objid in value)
            {
                var objType = objid.type.EnumValue.ToString();
                // A type value with no enum member shows as proprietary above 512 and as
                // unknown-in-standard at 512 or below.
                if ((int)objid.type.EnumValue == int.MaxValue)
                {
                    objType = (objid.type.Value > 512 ? Resources.STR_PROPRIETARY_PROPERTY : Resources.STR_UNKNOWN_IN_STANDARD);
                }
                // The short name is looked up by key "eBACnetObjectTypeShort_" plus the enum name.
                // A missing resource makes GetString return null, which leaves Value2 empty.
                var resources = new ResourceManager(typeof(PropertyLabel));
                var s = "eBACnetObjectTypeShort_" + objid.type.EnumValue.ToString();
                itemSource.Add(new KeyValueObjectUInt
                {
                    Key = objid.instNumber,
                    Value = objType,
                    Value2 = resources.GetString(
                    s)
                });
            }
        }
        return itemSource;
    }

    /// <summary>
    /// Converts each address binding into a row with device id, network number and address text. A
    /// six-byte MAC is formatted as IPv4 plus port; every other length goes through
    /// ConvertStringToHex. Returns an empty list for null input.
    /// </summary>
    private static List<KeyValueObjectBACnetAdressBinding> GetAddressBinding(List<BACnetAddressBinding> value)
    {
        var itemSource = new List<KeyValueObjectBACnetAdressBinding>();
        if (value != null)
        {
            foreach (var adr in value)
            {
                KeyValueObjectBACnetAdressBinding kvo;
                itemSource.Add(kvo = new KeyValueObjectBACnetAdressBinding
                {
                    DeviceId = adr.DeviceObjectIdentifier,
                    NetworkNumber = adr.DeviceAddress.net
                });
                if (adr.DeviceAddress.len == 6)
                {
                    var port = new byte[2];
                    port[0] = adr.DeviceAddress.adr[5];
                    port[1] = adr.DeviceAddress.adr[4];
                    var nn = BitConverter.ToUInt16(port, 0);
                    kvo.Address =
                        adr.DeviceAddress.adr[0].ToString(System.Globalization.CultureInfo.InvariantCulture) + "." +
                        adr.DeviceAddress.adr[1].ToString(System.Globalization.CultureInfo.InvariantCulture) + "." +
                        adr.DeviceAddress.adr[2].ToString(System.Globalization.CultureInfo.InvariantCulture) + "." +
                        adr.DeviceAddress.adr[3].ToString(System.Globalization.CultureInfo.InvariantCulture) + ":" + nn;
                }
                else
                {
                    // Other lengths join the decimal text of every address byte up to len and then
                    // reformat it as hex. For example, a single byte 5 gives "5", which
                    // ConvertStringToHex turns into "0x05".
                    foreach (var b in adr.DeviceAddress.adr.Take(adr.DeviceAddress.len))
                    {
                        kvo.Address += b;
                    }
                    kvo.Address = ConvertStringToHex(kvo.Address, adr.DeviceAddress.len);
                }
            }
        }
        return itemSource;
    }

    /// <summary>
    /// Parses the joined decimal text as an unsigned number and pads the hex to two digits per
    /// byte. For example, bytes 1 and 2 join to "12", which becomes "0x000c". Text that does not
    /// fit in a uint is returned unchanged, with "0x" in front.
    /// </summary>
    private static string ConvertStringToHex(string value, int len)
    {
        string res;
        if (uint.TryParse(value, out var tmp))
        {
            var format = "{0:x" + (len * 2) + "}";
            res = string.Format(format, tmp);
        }
        else
        {
            res = value;
        }
        return "0x" + res;
    }

    /// <summary>
    /// Resolves the device object from Instance on every call. The first non-null result is stored
    /// as Obj and subscribed to read answers. _callbackEventSet keeps later calls from subscribing
    /// twice, even if they resolve a different object.
    /// </summary>
    internal LibBACnetObject GetObject()
    {
        var obj = ((BACnetDeviceInstanceBase)Instance)[Instance.DeviceObjectId] as LibBACnetObject;
        if (obj != null && !_callbackEventSet)
        {
            Obj = obj;
            obj.ReceivedReadPropertyAnswer += ObjReceivedReadPropertyAnswer;
            _callbackEventSet = true;
        }
        return obj;
    }

    public override string ToString()
    {
        return Text;
    }

    /// <summary>
    /// Looks the object up by ObjectId among Instance's objects. If it is missing, the object is
    /// created and looked up again. The default pair's null Value signals that nothing was found,
    /// so the method returns false.
    /// </summary>
    private bool LoadDeviceObject(BACnetObjectId objectIdentifier)
    {
        var deviceObject =
            ((BACnetDeviceInstanceBase)Instance).Objects.FirstOrDefault(
                o => o.Value.ObjectId == objectIdentifier);

        if (deviceObject.Value == null)
        {
            Instance.CreateNewBaseObject(objectIdentifier);
            deviceObject =
                ((BACnetDeviceInstanceBase)Instance).Objects.FirstOrDefault(
                    o => o.Value.ObjectId == objectIdentifier);
        }

        return deviceObject.Value != null;
    }

    /// <summary>
    /// Set once the read-answer handler is attached and never cleared, so the subscription happens
    /// only once per BACnetDevice.
    /// </summary>
    private bool _callbackEventSet;

    /// <summary>
    /// Both overloads end in ReadProperties, so a refresh is a full background read and is ignored
    /// while one is running.
    /// </summary>
    public void RefreshData()
    {
        RefreshData(true);
    }

    public void RefreshData(bool doNotChangeDevice)
    {
        ReadProperties();
    }

    /// <summary>
    /// Lists every restart-reason member as a uint id and name pair for the Last_Restart_Reason
    /// drop-down.
    /// </summary>
    internal static List<KeyValueObjectUInt> GetAllRestartReasons()
    {
        var reasons = Enum.GetValues(typeof(eBacnetRestartReason));
        var res = reasons.Cast<eBacnetRestartReason>().Select(val => new KeyValueObjectUInt
        {
            Key = (uint)val,
            Value = val.ToString()
        }).ToList();

        return res;
    }

    /// <summary>
    /// Lists the segmentation members for the drop-down, leaving out any member equal to
    /// int.MaxValue.
    /// </summary>
    internal static List<KeyValueObjectUInt> GetAllSegmentations()
    {
        var reasons = Enum.GetValues(typeof(eBACnetSegmentation));
        var res = reasons.Cast<eBACnetSegmentation>().
            Where(val => (int)val != int.MaxValue).
            Select(val => new KeyValueObjectUInt
        {
            Key = (uint)val,
            Value = val.ToString()
        }).ToList();

        return res;
    }

    /// <summary>
    /// Lists the device status members for the System_Status drop-down, leaving out any member
    /// equal to int.MaxValue.
    /// </summary>
    internal static List<KeyValueObjectUInt> GetAllDeviceStati()
    {
        var itemSource = new List<KeyValueObjectUInt>();
        foreach (eBACnetDeviceStatus value in Enum.GetValues(typeof(eBACnetDeviceStatus)))
        {
            if (value == (eBACnetDeviceStatus)int.MaxValue)
            {
                continue;
            }
            itemSource.Add(new KeyValueObjectUInt
            {
                Key = (uint)value,
                Value = value.ToString()
            });
        }
        return itemSource;
    }
}
}

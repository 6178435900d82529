/*
 * Exposes one BACnet device model to data binding. Most scalar properties read a staged edit
 * first, then the loaded value, then a fixed default. Most editable setters do not write to the
 * device: they stage the value through AddChangedValue and raise PropertyChanged, and only when
 * the property exists, has a PropertyId and is not read-only. The constructor hooks the device's
 * load-finished event, the static BACnetObjectFactory error event and the proprietary-property
 * collection, and Cleanup unhooks them and stops the timer. A 100 ms DispatcherTimer counts
 * SecondsUntilRefresh down and calls RefreshData when it reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using SyveTor.Model;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools.ObservableCollectionMt;

namespace SyveTor.Factory.Controller.BACnet 
{
    /// <summary>
    /// Members called here without a declaration in this class are inherited through
    /// DeviceViewController. These include NotifyPropertyChanged, AddChangedValue, the
    /// TryGetChangedValue family, NotifyDataRefreshed, NotifyBacNetError and the
    /// proprietary-property helpers. The Property* accessors dereference Device without a null
    /// check, so Device must be set before any of them is read, and the constructor does that
    /// first.
    /// </summary>
    public class DeviceViewControllerBACnet : DeviceViewController
    {
        /// <summary>
        /// gets the proprietary properties which are collected over all objects
        /// </summary>
        private ObservableCollectionMt<ProprietaryPropertyItem> _proprietaryProperties;
        public ObservableCollectionMt<ProprietaryPropertyItem> ProprietaryProperties
        {
            // The ?? assignment creates the collection on the first read and returns that same
            // instance on every later read, so a binding never receives null and never gets a
            // second, disconnected collection.
            get { return _proprietaryProperties ?? (_proprietaryProperties = new ObservableCollectionMt<ProprietaryPropertyItem>());}
        }

        /// <summary>
        /// Set once by the constructor. Only RefreshDataAndObjects uses it, to hand a full reload
        /// over to the tree controller.
        /// </summary>
        private readonly DeviceTreeControllerBACnet _deviceTreeController;
        #region Variables

        private bool _hasBackupFilesInCurrentlySelectedArchiveFile;
        public bool HasBackupFilesInCurrentlySelectedArchiveFile
        {
            get { return _hasBackupFilesInCurrentlySelectedArchiveFile; }
            // Assigns and notifies on every call, even when the value is unchanged, so each
            // assignment makes bound views re-read the flag. The flag is never computed inside
            // this class; whoever inspects the archive file has to set it.
            set
            {
                _hasBackupFilesInCurrentlySelectedArchiveFile = value;
                NotifyPropertyChanged("HasBackupFilesInCurrentlySelectedArchiveFile");
            }
        }
        #endregion

        #region Constructor
        
        /// <summary>
        /// Expects a non-null device and tree controller. The device is dereferenced at once to
        /// hook events and copy proprietary properties, so a null device fails here rather than
        /// later in a getter.
        /// </summary>
        public DeviceViewControllerBACnet(DeviceTreeControllerBACnet deviceTreeController, Model.BACnet.BACnetDevice device)
        {
            // Device has to be assigned before anything else, because the event subscriptions and
            // the proprietary-property loop below all read through it.
            Device = device;
            _deviceTreeController = deviceTreeController;
            // The favourites flag starts false and the backup status starts as an empty string, so
            // a bound text shows nothing rather than null until a real status is assigned.
            _isSelectedForFavouritesView = false;
            _backupStatus = String.Empty;

            // The device raises this event when its properties have been loaded. The handler
            // re-announces every bound name, so values that were still empty when the view first
            // bound are read again.
            Device.DidFinishedLoadingProperties += OnDeviceDidFinishedLoadingProperties;
            // ErrorReport is static and fires for objects of every device, which is why the
            // handler filters by device identifier. Because the event is static, it also keeps a
            // reference to this controller until Cleanup removes the handler.
            BACnetObjectFactory.ErrorReport += OnBacNetErrorReport;
            // Entries already on the device are copied before the collection-changed handler is
            // attached. Each existing entry is therefore taken in exactly once by this loop, and
            // only later additions or removals arrive through the handler.
            foreach (var p in Device.ProprietaryProperties)
            {
                AddOrReplaceProprietaryProperty(p.Key, p.Value);
            }
            Device.ProprietaryProperties.CollectionChanged += OnInstanceProprietaryPropertiesCollectionChanged;

            // 300 passes the setter's "greater than 20" test, so it is stored and also resets
            // SecondsUntilRefresh to 300. At one decrement per 100 ms tick, that is about 30
            // seconds, which TimerIntervalSecondsForUserDisplay shows as 30.
            TimerIntervalSeconds = 300;
        }

        /// <summary>
        /// Runs when the device finishes loading. It first raises the full set of property names
        /// through NotifyAll and only then calls NotifyDataRefreshed.
        /// </summary>
        private void OnDeviceDidFinishedLoadingProperties(object sender, EventArgs e)
        {
            NotifyAll();
            NotifyDataRefreshed();
        }
        #endregion

        #region Properties

        /// <summary>
        /// override of the base class property - overgives the value for the wrapped object
        /// </summary>
        public override DateTime DataLoadedTimeStamp
        {
            // The timestamp lives on the device model, not in this controller. RefreshData(bool)
            // and any other code reading Device.DataLoadedTimeStamp therefore share one value.
            get
            {
                return Device.DataLoadedTimeStamp;
            }
            // Writes through to the device and then raises the change. RefreshData(bool) sets it
            // to DateTime.Now, which is local time rather than UTC.
            set
            {
                Device.DataLoadedTimeStamp = value;
                // The name passed here matches the property, so the tick handler's
                // DataLoadedTimeStamp notification and this one reach the same bindings.
                NotifyPropertyChanged("DataLoadedTimeStamp");
            }
        }

        /// <summary>
        /// gets the network number of a point in the device tree, returns 0 if no network number is provided
        /// </summary>
        public ushort NetworkNumber
        {
            get
            {
                // The cast reaches Addr on BACnetDeviceInstanceBase. It throws
                // InvalidCastException if Instance is some other type, and a null Instance passes
                // the cast but then fails on Addr.
                return ((BACnetDeviceInstanceBase)Device.Instance).Addr.net;
            }
        }

        /// <summary>
        /// gets the device instance
        /// </summary>
        public BACnetDeviceInstance Instance
        {
            get
            {
                // Returns the device's instance object unchanged. The editable setters test it for
                // null before staging anything, so while a device has no instance, no edit is
                // recorded at all.
                return Device.Instance;
            }
        }

        /// <summary>
        /// Backing field for the favourites selection. It is view state only and is never staged or
        /// sent to the device.
        /// </summary>
        private bool _isSelectedForFavouritesView;

        /// <summary>
        /// gets or sets if the item is selected for the favourites view
        /// </summary>
        public bool IsSelectedForFavouritesView
        {
            get { return _isSelectedForFavouritesView; }
            // Notifies on every assignment. NotifyAll also raises this name, so a favourites
            // checkbox re-reads it after each load.
            set
            {
                _isSelectedForFavouritesView = value;
                NotifyPropertyChanged("IsSelectedForFavouritesView");
            }
        }

        /// <summary>
        /// gets the instance number from within the bacnet stack
        /// </summary>
        public int InstNumber
        {
            get
            {
                // -1 is returned only when Device is null; otherwise the device's own instance
                // number is passed through.
                if (Device != null)
                {
                    return Device.InstNumber;
                }
                return -1;
            }
            set
            {
                // Unlike the staged setters, this writes straight into the device model. It
                // creates no pending-change entry and makes no read-only check, so it takes effect
                // immediately. A null Device throws here.
                Device.InstNumber = value;
                NotifyPropertyChanged("InstNumber");
            }
        }

        /// <summary>
        /// gets the object identifier of the device
        /// </summary>
        public int ObjectIdentifier
        {
            get
            {
                BACnetObjectId changedValue;
                // A staged identifier wins over the loaded one, so the view shows an edited
                // instance number before anything is written to the device.
                if (TryGetChangedValueBACnetObjectId(PropertyDeviceIdentifier, out changedValue))
                    return (int) changedValue.instNumber;
                if (Device != null)
                {
                    // The instance number is a uint cast to int. BACnet instance numbers use 22
                    // bits, at most 4194303, so any valid number keeps its value after the cast.
                    return (int) PropertyDeviceIdentifier.Value.instNumber;
                }
                return -1;
            }
            set
            {
                // Edits need both the device instance and the identifier property object. If
                // either is missing, or the property has no PropertyId or is read-only, the
                // assignment is ignored and no notification is raised.
                if (Instance != null && PropertyDeviceIdentifier != null)
                {
                    if (PropertyDeviceIdentifier.PropertyId != null && !PropertyDeviceIdentifier.IsReadOnly)
                    {
                        // Starts from the loaded identifier, not from a staged one, and replaces
                        // only the instance number, so the object type is carried over. Example: a
                        // loaded identifier device,100 assigned 250 stages device,250.
                        var oldValue = PropertyDeviceIdentifier.Value;
                        oldValue.instNumber = (uint) value;
                        // The whole identifier is staged, not just the number, keyed by the same
                        // property object that the getter's TryGetChangedValueBACnetObjectId looks
                        // up.
                        AddChangedValue(PropertyDeviceIdentifier, oldValue);
                        NotifyPropertyChanged("ObjectIdentifier");
                    }
                }
            }
        }

        /// <summary>
        /// The raw property object behind ObjectIdentifier. The getter uses it as the lookup key
        /// for staged values, and the setter uses it as the key for AddChangedValue.
        /// </summary>
        public BACnetPropertyObjectBACnetObjectId PropertyDeviceIdentifier 
	    {
	        get
	        {
                return Device.ObjectIdentifier;
	        }
	    }

        /// <summary>
        /// gets the device name of the device that is pointed at
        /// </summary>
        public string DeviceName
        {
            // Reads only the loaded name and ignores a staged edit. ObjectName further down reads
            // the same property object with the staged edit taken into account, so a pending
            // rename appears there but not here.
            get
            {
                if (Device != null)
                {
                    return Device.DeviceName.Value;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// gets the Address taken from the datalink of BACnet stack
        /// </summary>
        public string DeviceAddress
        {
            get
            {
                // Without a device the address is an empty string; otherwise the text is built
                // from three device fields plus the port.
                if (Device == null)
                {
                    return string.Empty;
                }
                // Builds "Mac => MacDecimal => Address:Port" and drops each empty part together
                // with its arrow. Example: BacNetMac "M", BacNetMacDecimal "D", DeviceAddress "A"
                // and port p give "M => D => A:p"; an empty address gives just "M => D". The Mac
                // part is always included.
                var ip = Device.DeviceAddress;
                if (ip != string.Empty)
                {
                    ip = " => " + ip + ":" + Device.Port;
                }
                var bac = Device.BacNetMacDecimal;
                if (bac != string.Empty)
                {
                    bac = " => " + bac;
                }

                return Device.BacNetMac + bac + ip;
            }
            set
            {
                // Stores the value straight into Device.DeviceAddress without raising a change.
                // The composed getter text is not parsed back, so the assigned string replaces
                // only the address part.
                Device.DeviceAddress = value;
            }
        }

        public List<BACnetAddressBinding> DeviceAddressBinding
        {
            get
            {
                // Returns the property's Value when both the property object and its value exist.
                // Otherwise each call returns a new empty list, so callers never see null, and
                // anything added to that fallback list is lost.
                if (PropertyDeviceAddressBinding != null && PropertyDeviceAddressBinding.Value != null)
                    return PropertyDeviceAddressBinding.Value;
                return new List<BACnetAddressBinding>();
            }
        }

        public BACnetPropertyObjectListBACnetAdressBinding PropertyDeviceAddressBinding
        {
            get
            {
                // The device's address-binding property object, read on every access rather than
                // cached. The list wrapper above depends on it.
                return Device.DeviceAddressBinding;
            }
        }

        public string Description
        {
            get
            {
                // This is the read order shared by the editable properties of this class: a value
                // staged under the property object wins, then the loaded value, then a default,
                // here the empty string. Example: loaded "Boiler" and the user enters "Pump"; the
                // getter returns "Pump" while that change stays staged, and "Boiler" again once it
                // is no longer staged.
                string changedValue;
                if (TryGetChangedValueString(PropertyDescription, out changedValue))
                    return changedValue;
                if (PropertyDescription != null && PropertyDescription.Value != null)
                    return PropertyDescription.Value;
                return string.Empty;
            }
            set
            {
                // Staging needs both the device instance and the property object. If either is
                // missing, the assignment is a silent no-op with no notification.
                if (Instance != null && PropertyDescription != null)
                {
                    // A property without a PropertyId, or one marked read-only, is also skipped,
                    // which leaves the set of staged changes untouched.
                    if (PropertyDescription.PropertyId != null && !PropertyDescription.IsReadOnly)
                    {
                        // Nothing is sent to the device here. AddChangedValue records the value
                        // under the property object, which is the same key the getter's
                        // TryGetChangedValueString looks up.
                        AddChangedValue(PropertyDescription, value);
                        NotifyPropertyChanged("Description");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyDescription
        {
            get
            {
                return Device.Description;
            }
        }

        private object _lockLoadingObjectIds;
        public object LockLoadingObjectIds
        {
            // Created on the first read and returned unchanged afterwards, so every caller gets
            // one shared object to lock on.
            get { return _lockLoadingObjectIds ?? (_lockLoadingObjectIds = new object()); }
        }

        private ListMt<BACnetObjectId> _objectIdList;
        public ListMt<BACnetObjectId> ObjectIdList
        {
            // Created lazily in the same way as the lock object above. NotifyAll announces it
            // under the name ObjectIdList.
            get { return _objectIdList ?? (_objectIdList = new ListMt<BACnetObjectId>()); }
        }

        /// <summary>
        /// gets the property text which could be used to display in tree view.
        /// </summary>
        public string Text
        {
            get
            {
                // The display text comes from the device model; without a device the tree entry
                // gets an empty string.
                if (Device != null)
                {
                    return Device.Text;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// gets the property object_list, which represents a unique id of the instance and its device.
        /// </summary>
        public List<BACnetObjectId> ObjectList
        {
            get
            {
                // Uses the same fallback as the other list wrappers: the loaded list when present,
                // else a fresh empty list. LoadObjectsList raises this name after it reads the
                // object identifiers.
                if (PropertyObjectList != null && PropertyObjectList.Value != null)
                    return PropertyObjectList.Value;
                return new List<BACnetObjectId>();
            }
        }
        /// <summary>
        /// gets the property object_list, which represents a unique id of the instance and its device.
        /// </summary>
        public BACnetPropertyObjectListBACnetObjectId PropertyObjectList
        {
            get
            {
                return Device.Object_List;
            }
        }

        /// <summary>
        /// gets the property structured_object_list, which represents a unique id of the instance and its device.
        /// </summary>
        public List<BACnetObjectId> StructuredObjectList
        {
            get
            {
                // The structured object list, with the same null-to-empty-list fallback. It has no
                // setter here and is refreshed only through NotifyAll.
                if (PropertyStructuredObjectList != null && PropertyStructuredObjectList.Value != null)
                    return PropertyStructuredObjectList.Value;
                return new List<BACnetObjectId>();
            }
        }
        /// <summary>
        /// gets the property structured_object_list, which represents a unique id of the instance and its device.
        /// </summary>
        public BACnetPropertyObjectListBACnetObjectId PropertyStructuredObjectList
        {
            get
            {
                return Device.StructuredObjectList;
            }
        }
        /// <summary>
        /// gets the property last restart reason
        /// ##-ret: uint
        /// </summary>
        public uint LastRestartReason
        {
            get
            {
                uint changedValue;
                // Read-only here, but a value staged under this property still wins if one exists.
                // Without the property object it reads 0, which cannot be told apart from a loaded
                // 0.
                if (TryGetChangedValueUInt(PropertyLastRestartReason, out changedValue))
                    return changedValue;
                if (PropertyLastRestartReason != null)
                    return PropertyLastRestartReason.Value;
                return 0;
            }
        }
        public BACnetPropertyObjectUInt PropertyLastRestartReason
        {
            get
            {
                return Device.LastRestartReason;
            }
        }
        /// <summary>
        /// gets/sets the property restart_notification_recipients
        /// ##-ret: string
        /// </summary>
        public string RestartNotificationRecipients
        {
            get
            {
                string changedValue;
                // A string property with the usual order: staged text, then the loaded text, then
                // the empty string when the property object or its value is missing.
                if (TryGetChangedValueString(PropertyRestartNotificationRecipients, out changedValue))
                    return changedValue;
                if (PropertyRestartNotificationRecipients != null && PropertyRestartNotificationRecipients.Value != null)
                    return PropertyRestartNotificationRecipients.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyRestartNotificationRecipients != null)
                {
                    // Same staging rule as Description: the value is staged only for a writable
                    // property with a PropertyId; otherwise it is dropped without notification.
                    if (PropertyRestartNotificationRecipients.PropertyId != null && !PropertyRestartNotificationRecipients.IsReadOnly)
                    {
                        AddChangedValue(PropertyRestartNotificationRecipients, value);
                        NotifyPropertyChanged("RestartNotificationRecipients");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyRestartNotificationRecipients
        {
            get
            {
                return Device.RestartNotificationRecipients;
            }
        }

        /// <summary>
        /// gets/sets the property utc_time_synchronisation_recipients
        /// ##-ret: string
        /// </summary>
        public string UtcTimeSynchronisationRecipients
        {
            get
            {
                string changedValue;
                // Staged text first, then the loaded text; a missing property object and a null
                // loaded value both give the empty string.
                if (TryGetChangedValueString(PropertyUtcTimeSynchronisationRecipients, out changedValue))
                    return changedValue;
                if (PropertyUtcTimeSynchronisationRecipients != null && PropertyUtcTimeSynchronisationRecipients.Value != null)
                    return PropertyUtcTimeSynchronisationRecipients.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyUtcTimeSynchronisationRecipients != null)
                {
                    if (PropertyUtcTimeSynchronisationRecipients.PropertyId != null && !PropertyUtcTimeSynchronisationRecipients.IsReadOnly)
                    {
                        AddChangedValue(PropertyUtcTimeSynchronisationRecipients, value);
                        // The name string has to match the property name exactly, including the
                        // "Synchronisation" spelling, or bound controls will not refresh after an
                        // edit.
                        NotifyPropertyChanged("UtcTimeSynchronisationRecipients");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyUtcTimeSynchronisationRecipients
        {
            get
            {
                return Device.UtcTimeSynchronisationRecipients;
            }
        }

        /// <summary>
        /// gets/sets the property time_of_device_restart
        /// ##-ret: string
        /// </summary>
        public string TimeOfDeviceRestart
        {
            get
            {
                string changedValue;
                // Staged text first. A missing property and a null loaded value both fall back to
                // the empty string, so the view never receives null.
                if (TryGetChangedValueString(PropertyTimeOfDeviceRestart, out changedValue))
                    return changedValue;
                if (PropertyTimeOfDeviceRestart != null && PropertyTimeOfDeviceRestart.Value != null)
                    return PropertyTimeOfDeviceRestart.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyTimeOfDeviceRestart != null)
                {
                    if (PropertyTimeOfDeviceRestart.PropertyId != null && !PropertyTimeOfDeviceRestart.IsReadOnly)
                    {
                        AddChangedValue(PropertyTimeOfDeviceRestart, value);
                        NotifyPropertyChanged("TimeOfDeviceRestart");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyTimeOfDeviceRestart
        {
            get
            {
                return Device.TimeOfDeviceRestart;
            }
        }
        /// <summary>
        /// gets/sets the property time_synchronization_recipients
        /// ##-ret: string
        /// </summary>
        public string TimeSynchronizationRecipients
        {
            get
            {
                string changedValue;
                // This property is spelled "Synchronization", unlike
                // UtcTimeSynchronisationRecipients. The two are separate properties with separate
                // notification names, and both appear in NotifyAll.
                if (TryGetChangedValueString(PropertyTimeSynchronizationRecipients, out changedValue))
                    return changedValue;
                if (PropertyTimeSynchronizationRecipients != null && PropertyTimeSynchronizationRecipients.Value != null)
                    return PropertyTimeSynchronizationRecipients.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyTimeSynchronizationRecipients != null)
                {
                    if (PropertyTimeSynchronizationRecipients.PropertyId != null && !PropertyTimeSynchronizationRecipients.IsReadOnly)
                    {
                        AddChangedValue(PropertyTimeSynchronizationRecipients, value);
                        NotifyPropertyChanged("TimeSynchronizationRecipients");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyTimeSynchronizationRecipients
        {
            get
            {
                return Device.TimeSynchronizationRecipients;
            }
        }
        /// <summary>
        /// gets the property time_synchronization_interval
        /// ##-ret: uint
        /// </summary>
        public uint TimeSynchronizationInterval
        {
            get
            {
                uint changedValue;
                // The loaded value needs no null check, because the property object yields a uint.
                // The getter reads the staged value, then the loaded value, and returns 0 only
                // when the property object itself is missing.
                if (TryGetChangedValueUInt(PropertyTimeSynchronizationInterval, out changedValue))
                    return changedValue;
                if (PropertyTimeSynchronizationInterval != null)
                    return PropertyTimeSynchronizationInterval.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyTimeSynchronizationInterval != null)
                {
                    // The staged value is a uint, which matches the TryGetChangedValueUInt lookup
                    // in the getter. A value staged with another numeric type would not be found
                    // there.
                    if (PropertyTimeSynchronizationInterval.PropertyId != null && !PropertyTimeSynchronizationInterval.IsReadOnly)
                    {
                        AddChangedValue(PropertyTimeSynchronizationInterval, value);
                        NotifyPropertyChanged("TimeSynchronizationInterval");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyTimeSynchronizationInterval
        {
            get
            {
                return Device.TimeSynchronizationInterval;
            }
        }
        /// <summary>
        /// gets the property align_intervals
        /// ##-ret: bool
        /// </summary>
        public bool AlignIntervals
        {
            get
            {
                bool changedValue;
                // A staged bool wins even when it is false, because TryGetChangedValueBool reports
                // whether a value exists separately from the value itself.
                if (TryGetChangedValueBool(PropertyAlignIntervals, out changedValue))
                    return changedValue;
                // Short-circuits on a missing property object, so this reads false without
                // touching Value. That result is the same as a loaded false.
                var val = PropertyAlignIntervals != null && PropertyAlignIntervals.Value;
                return val;
            }
            set
            {
                if (Instance != null && PropertyAlignIntervals != null)
                {
                    if (PropertyAlignIntervals.PropertyId != null && !PropertyAlignIntervals.IsReadOnly)
                    {
                        AddChangedValue(PropertyAlignIntervals, value);
                        NotifyPropertyChanged("AlignIntervals");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyAlignIntervals
        {
            get
            {
                return Device.AlignIntervals;
            }
        }
        /// <summary>
        /// gets the property interval_offset
        /// ##-ret: uint
        /// </summary>
        public uint IntervalOffset
        {
            get
            {
                uint changedValue;
                // Staged value first, then the loaded value, then 0 when the property object is
                // missing. The setter stages a uint under the same property object.
                if (TryGetChangedValueUInt(PropertyIntervalOffset, out changedValue))
                    return changedValue;
                if (PropertyIntervalOffset != null)
                    return PropertyIntervalOffset.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyIntervalOffset != null)
                {
                    if (PropertyIntervalOffset.PropertyId != null && !PropertyIntervalOffset.IsReadOnly)
                    {
                        AddChangedValue(PropertyIntervalOffset, value);
                        NotifyPropertyChanged("IntervalOffset");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyIntervalOffset
        {
            get
            {
                return Device.IntervalOffset;
            }
        }

        /// <summary>
        /// gets the property bacnet_device_alarm_list
        /// ##-ret: List of Alarm
        /// </summary>
        public List<Alarm> CurrentAlarms
        {
            get
            {
                // Only Device is checked here. The loaded alarm list is returned with no
                // staged-value lookup, and a missing device yields a new empty list on each call.
                if (Device != null)
                {
                    return Device.CurrentAlarms.Value;
                }
                return new List<Alarm>();
            }
        }

        /// <summary>
        /// gets/sets the Object name of the device
        /// </summary>
        public string ObjectName
        {
            get
            {
                string changedValue;
                // Uses the same property object as DeviceName, but a staged edit takes priority
                // here. While a rename is pending, this shows the new name and DeviceName still
                // shows the loaded one.
                if (TryGetChangedValueString(PropertyDeviceName, out changedValue))
                    return changedValue;
                if (PropertyDeviceName != null && PropertyDeviceName.Value != null)
                    return PropertyDeviceName.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyDeviceName != null)
                {
                    if (PropertyDeviceName.PropertyId != null && !PropertyDeviceName.IsReadOnly)
                    {
                        AddChangedValue(PropertyDeviceName, value);
                        // Raises the change under the name "DeviceName".
                        // NotifyNameDescriptionChange and NotifyAll raise that same name.
                        NotifyPropertyChanged("DeviceName");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyDeviceName
        {
            get
            {
                return Device.DeviceName;
            }
        }

        /// <summary>
        /// gets the property object_type
        /// ##-ret: BACnetPropertyObjectBACnetObjectType
        /// </summary>
        public BACnetPropertyObjectBACnetObjectType ObjectType
        {
            get
            {
                // Returns the property object itself rather than its value, and it does not check
                // Device for null first.
                return Device.ObjectType;
            }
        }
        /// <summary>
        /// gets the property system_status
        /// ##-ret: uint
        /// </summary>
        public uint SystemStatus
        {
            get
            {
                uint changedValue;
                if (TryGetChangedValueUInt(PropertySystemStatus, out changedValue))
                    return changedValue;
                if (PropertySystemStatus != null)
                    return PropertySystemStatus.Value;
                // new uint() is 0, the same default the other unsigned wrappers return. The
                // property is read-only, but a staged value is still honoured.
                return new uint();
            }
        }
        public BACnetPropertyObjectUInt PropertySystemStatus
	    {
            get
            {
                return Device.SystemStatus;
            }
	    }

        /// <summary>
        /// gets the property vendor_identifier
        /// ##-ret: ushort
        /// </summary>
        public ushort VendorIdentifier
        {
            get
            {
                ushort changedValue;
                // The ushort variant of the pattern. The getter uses TryGetChangedValueUShort and
                // the setter stages a ushort, so both sides agree on the value type.
                if (TryGetChangedValueUShort(PropertyVendorIdentifier, out changedValue))
                    return changedValue;
                if (PropertyVendorIdentifier != null)
                    return PropertyVendorIdentifier.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyVendorIdentifier != null)
                {
                    if (PropertyVendorIdentifier.PropertyId != null && !PropertyVendorIdentifier.IsReadOnly)
                    {
                        AddChangedValue(PropertyVendorIdentifier, value);
                        NotifyPropertyChanged("VendorIdentifier");
                    }
                }
            }
        }

        public BACnetPropertyObjectUshort PropertyVendorIdentifier 
	    {
             get
            {
                return Device.VendorIdentifier;
            }
	    }

        /// <summary>
        /// gets the property vendor_name
        /// ##-ret: string
        /// </summary>
        public string VendorName
        {
            get
            {
                string changedValue;
                // Staged text first, then the loaded vendor name, else the empty string.
                if (TryGetChangedValueString(PropertyVendorName, out changedValue))
                    return changedValue;
                if (PropertyVendorName != null && PropertyVendorName.Value != null)
                    return PropertyVendorName.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyVendorName != null)
                {
                    if (PropertyVendorName.PropertyId != null && !PropertyVendorName.IsReadOnly)
                    {
                        AddChangedValue(PropertyVendorName, value);
                        NotifyPropertyChanged("VendorName");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyVendorName
        {
            get
            {
                return Device.VendorName;
            }
        }
        /// <summary>
        /// gets the property model_name
        /// ##-ret: string
        /// </summary>
        public string ModelName
        {
            get
            {
                string changedValue;
                // Staged, then loaded, then the empty string. The setter stages only while the
                // property object is writable and has a PropertyId.
                if (TryGetChangedValueString(PropertyModelName, out changedValue))
                    return changedValue;
                if (PropertyModelName != null && PropertyModelName.Value != null)
                    return PropertyModelName.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyModelName != null)
                {
                    if (PropertyModelName.PropertyId != null && !PropertyModelName.IsReadOnly)
                    {
                        AddChangedValue(PropertyModelName, value);
                        NotifyPropertyChanged("ModelName");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyModelName
        {
            get
            {
                return Device.ModelName;
            }
        }

        /// <summary>
        /// gets the property firmware_revision
        /// ##-ret: string
        /// </summary>
        public string FirmwareRevision
        {
            get
            {
                string changedValue;
                // Same string read order as VendorName. An edited revision stays staged under its
                // property object until the staged set changes.
                if (TryGetChangedValueString(PropertyFirmwareRevision, out changedValue))
                    return changedValue;
                if (PropertyFirmwareRevision != null && PropertyFirmwareRevision.Value != null)
                    return PropertyFirmwareRevision.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyFirmwareRevision != null)
                {
                    if (PropertyFirmwareRevision.PropertyId != null && !PropertyFirmwareRevision.IsReadOnly)
                    {
                        AddChangedValue(PropertyFirmwareRevision, value);
                        NotifyPropertyChanged("FirmwareRevision");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyFirmwareRevision
        {
            get
            {
                return Device.FirmwareRevision;
            }
        }

        /// <summary>
        /// gets the property app_software_version
        /// ##-ret: string
        /// </summary>
        public string AppSoftwareVersion
        {
            get
            {
                string changedValue;
                // The setter below calls AddChangedValue through "this.", which resolves to the
                // same member as the unqualified calls in the other setters.
                if (TryGetChangedValueString(PropertyAppSoftwareVersion, out changedValue))
                    return changedValue;
                if (PropertyAppSoftwareVersion != null && PropertyAppSoftwareVersion.Value != null)
                    return PropertyAppSoftwareVersion.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAppSoftwareVersion != null)
                {
                    if (PropertyAppSoftwareVersion.PropertyId != null && !PropertyAppSoftwareVersion.IsReadOnly)
                    {
                        this.AddChangedValue(PropertyAppSoftwareVersion, value);
                        NotifyPropertyChanged("AppSoftwareVersion");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyAppSoftwareVersion
        {
            get
            {
                return Device.AppSoftwareVersion;
            }
        }
        /// <summary>
        /// gets the property location of the device
        /// ##-ret: string
        /// </summary>
        public string Location
        {
            get
            {
                string changedValue;
                // Staged location first, then the loaded one; a missing property object or a null
                // value gives the empty string.
                if (TryGetChangedValueString(PropertyLocation, out changedValue))
                    return changedValue;
                if (PropertyLocation != null && PropertyLocation.Value != null)
                    return PropertyLocation.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyLocation != null)
                {
                    if (PropertyLocation.PropertyId != null && !PropertyLocation.IsReadOnly)
                    {
                        AddChangedValue(PropertyLocation, value);
                        NotifyPropertyChanged("Location");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyLocation
        {
            get
            {
                return Device.Location;
            }
        }
        /// <summary>
        /// gets the segmentation behaviour of a device
        /// ##-ret: uint
        /// </summary>
        public uint SegmentationSupported
        {
            get
            {
                uint changedValue;
                // A read-only uint: a staged value if present, otherwise the loaded value,
                // otherwise 0.
                if (TryGetChangedValueUInt(PropertySegmentationSupported, out changedValue))
                    return changedValue;
                if (PropertySegmentationSupported != null)
                    return PropertySegmentationSupported.Value;
                return 0;
            }
        }
        public BACnetPropertyObjectUInt PropertySegmentationSupported 
	    {
            get
            {
                return Device.SegmentationSupported;
            }
	    }

        /// <summary>
        /// gets/sets the property max_segments_accepted
        /// ##-ret: uint
        /// </summary>
        public uint MaxSegmentsAccepted
        {
            get
            {
                uint changedValue;
                // Staged, then loaded, then 0. The setter stages a uint under
                // PropertyMaxSegmentsAccepted when that property is writable.
                if (TryGetChangedValueUInt(PropertyMaxSegmentsAccepted, out changedValue))
                    return changedValue;
                if (PropertyMaxSegmentsAccepted != null)
                    return PropertyMaxSegmentsAccepted.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyMaxSegmentsAccepted != null)
                {
                    if (PropertyMaxSegmentsAccepted.PropertyId != null && !PropertyMaxSegmentsAccepted.IsReadOnly)
                    {
                        AddChangedValue(PropertyMaxSegmentsAccepted, value);
                        NotifyPropertyChanged("MaxSegmentsAccepted");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyMaxSegmentsAccepted
	    {
            get
            {
                return Device.MaxSegmentsAccepted;
            }
	    }

        /// <summary>
        /// gets the property vt_classes_supported
        /// ##-ret: BACnetVtClass
        /// </summary>
        public List<eBacnetVtClass> VtClassesSupported
        {
            get
            {
                // A list of eBacnetVtClass values with the usual fallback: the loaded list, or a
                // new empty list when the property or its value is missing.
                if (PropertyVtClassesSupported != null && PropertyVtClassesSupported.Value != null)
                    return PropertyVtClassesSupported.Value;
                return new List<eBacnetVtClass>();
            }
        }
        public BACnetPropertyObjectListBACnetVTClass PropertyVtClassesSupported
	    {
            get
            {
                return Device.VtClassesSupported;
            }
	    }

        /// <summary>
        /// gets the property utc_offset
        /// ##-ret: int
        /// </summary>
        public int UtcOffset
        {
            get
            {
                int changedValue;
                // A signed int, unlike most numeric wrappers here, so a negative offset can be
                // staged and read back through TryGetChangedValueInt. The default is 0.
                if (TryGetChangedValueInt(PropertyUtcOffset, out changedValue))
                    return changedValue;
                if (PropertyUtcOffset != null)
                    return PropertyUtcOffset.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyUtcOffset != null)
                {
                    if (PropertyUtcOffset.PropertyId != null && !PropertyUtcOffset.IsReadOnly)
                    {
                        AddChangedValue(PropertyUtcOffset, value);
                        NotifyPropertyChanged("UtcOffset");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyUtcOffset 
	    {
            get
            {
                return Device.UtcOffset;
            }
	    }
        /// <summary>
        /// gets the property daylight_savings_status
        /// ##-ret: bool
        /// </summary>
        public bool DaylightSavingsStatus
        {
            get
            {
                bool changedValue;
                // A staged bool wins even when false. Otherwise the loaded value is used, and a
                // missing property object reads false.
                if (TryGetChangedValueBool(PropertyDaylightSavingsStatus, out changedValue))
                    return changedValue;
                var result = PropertyDaylightSavingsStatus != null && PropertyDaylightSavingsStatus.Value;
                return result;
            }
            set
            {
                if (Instance != null && PropertyDaylightSavingsStatus != null)
                {
                    if (PropertyDaylightSavingsStatus.PropertyId != null && !PropertyDaylightSavingsStatus.IsReadOnly)
                    {
                        AddChangedValue(PropertyDaylightSavingsStatus, value);
                        NotifyPropertyChanged("DaylightSavingsStatus");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyDaylightSavingsStatus
        {
            get
            {
                return Device.DaylightSavingsStatus;
            }
        }
        /// <summary>
        /// gets the property apdu_segment_timeout
        /// ##-ret: uint
        /// </summary>
        public uint ApduSegmentTimeout
        {
            get
            {
                uint changedValue;
                // An unsigned timeout: staged, then loaded, then 0 when the property object is
                // missing.
                if (TryGetChangedValueUInt(PropertyApduSegmentTimeout, out changedValue))
                    return changedValue;
                if (PropertyApduSegmentTimeout != null)
                    return PropertyApduSegmentTimeout.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyApduSegmentTimeout != null)
                {
                    if (PropertyApduSegmentTimeout.PropertyId != null && !PropertyApduSegmentTimeout.IsReadOnly)
                    {
                        AddChangedValue(PropertyApduSegmentTimeout, value);
                        NotifyPropertyChanged("ApduSegmentTimeout");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyApduSegmentTimeout
        {
            get
            {
                return Device.ApduSegmentTimeout;
            }
        }
        /// <summary>
        /// gets the property apdu_timeout
        /// ##-ret: uint
        /// </summary>
        public uint ApduTimeout
        {
            get
            {
                uint changedValue;
                // Same unsigned read order as ApduSegmentTimeout. The setter stages under
                // PropertyApduTimeout, which is the key this lookup uses.
                if (TryGetChangedValueUInt(PropertyApduTimeout, out changedValue))
                    return changedValue;
                if (PropertyApduTimeout != null)
                    return PropertyApduTimeout.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyApduTimeout != null)
                {
                    if (PropertyApduTimeout.PropertyId != null && !PropertyApduTimeout.IsReadOnly)
                    {
                        AddChangedValue(PropertyApduTimeout, value);
                        NotifyPropertyChanged("ApduTimeout");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyApduTimeout 
	    {
            get
            {
                return Device.ApduTimeout;
            }
	    }
        /// <summary>
        /// gets the property number_of_apdu_retries
        /// ##-ret: uint
        /// </summary>
        public uint NumberOfApduRetries
        {
            get
            {
                uint changedValue;
                // Staged retry count first, then the loaded count, then 0.
                if (TryGetChangedValueUInt(PropertyNumberOfApduRetries, out changedValue))
                    return changedValue;
                if (PropertyNumberOfApduRetries != null)
                    return PropertyNumberOfApduRetries.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyNumberOfApduRetries != null)
                {
                    if (PropertyNumberOfApduRetries.PropertyId != null && !PropertyNumberOfApduRetries.IsReadOnly)
                    {
                        AddChangedValue(PropertyNumberOfApduRetries, value);
                        NotifyPropertyChanged("NumberOfApduRetries");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyNumberOfApduRetries
	    {
            get
            {
                return Device.NumberOfApduRetries;
            }
	    }
        /// <summary>
        /// gets the property max_master
        /// ##-ret: uint
        /// </summary>
        public uint MaxMaster
        {
            get
            {
                uint changedValue;
                // Staged, loaded, then 0. A missing property object and a loaded 0 read the same.
                if (TryGetChangedValueUInt(PropertyMaxMaster, out changedValue))
                    return changedValue;
                if (PropertyMaxMaster != null)
                    return PropertyMaxMaster.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyMaxMaster != null)
                {
                    if (PropertyMaxMaster.PropertyId != null && !PropertyMaxMaster.IsReadOnly)
                    {
                        AddChangedValue(PropertyMaxMaster, value);
                        NotifyPropertyChanged("MaxMaster");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyMaxMaster
        {
            get
            {
                return Device.MaxMaster;
            }
        }
        /// <summary>
        /// gets the property max_info_frames
        /// ##-ret: uint
        /// </summary>
        public uint MaxInfoFrames
        {
            get
            {
                uint changedValue;
                // Staged, loaded, then 0, with the same staging rule in the setter.
                if (TryGetChangedValueUInt(PropertyMaxInfoFrames, out changedValue))
                    return changedValue;
                if (PropertyMaxInfoFrames != null)
                    return PropertyMaxInfoFrames.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyMaxInfoFrames != null)
                {
                    if (PropertyMaxInfoFrames.PropertyId != null && !PropertyMaxInfoFrames.IsReadOnly)
                    {
                        AddChangedValue(PropertyMaxInfoFrames, value);
                        NotifyPropertyChanged("MaxInfoFrames");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyMaxInfoFrames 
	    {
            get
            {
                return Device.MaxInfoFrames;
            }
	    }

        /// <summary>
        /// gets the property database_revision
        /// ##-ret: uint
        /// </summary>
        public uint DatabaseRevision
        {
            get
            {
                uint changedValue;
                // Staged revision first, then the loaded revision, then 0.
                if (TryGetChangedValueUInt(PropertyDatabaseRevision, out changedValue))
                    return changedValue;
                if (PropertyDatabaseRevision != null)
                    return PropertyDatabaseRevision.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyDatabaseRevision != null)
                {
                    if (PropertyDatabaseRevision.PropertyId != null && !PropertyDatabaseRevision.IsReadOnly)
                    {
                        AddChangedValue(PropertyDatabaseRevision, value);
                        NotifyPropertyChanged("DatabaseRevision");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyDatabaseRevision
        {
            get
            {
                return Device.DatabaseRevision;
            }
        }
        /// <summary>
        /// gets the property configuration_files
        /// ##-ret: BACnetObjectIdentifier
        /// </summary>
        public List<BACnetObjectId> ConfigurationFiles
        {
            get
            {
                // The loaded configuration-file identifiers, or a new empty list. There is no
                // setter and no staged-value lookup.
                if (PropertyConfigurationFiles != null && PropertyConfigurationFiles.Value != null)
                    return PropertyConfigurationFiles.Value;
                return new List<BACnetObjectId>();
            }
        }
        public BACnetPropertyObjectListBACnetObjectId PropertyConfigurationFiles
        {
            get
            {
                return Device.ConfigurationFiles;
            }
        }

        /// <summary>
        /// gets the services the protocol supports reading the capability bits
        /// ##-ret: string_list
        /// </summary>
        public List<string> SupportedProtocolServices
        {
            get
            {
                // Builds a new list of localized service names on every read by testing each
                // ServiceSupported flag in a fixed order. All flags read false when Device is
                // null, so the list is then empty. Example: a device supporting only Read Property
                // and Who-Is yields two entries, the Read_Prop resource text followed by the
                // Who_Is text.
                var suppSvcs = new List<string>();
                if (this.AcknowledgeAlarmServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Acknowledge_Alarm);
                }
                if (this.AddListElementServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Add_List_Element);
                }
                if (this.AtomicReadFileServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Atomic_Read_File);
                }
                if (this.AtomicWriteFileServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Atomic_Write_File);
                }
                if (this.AuthenticateServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Authenticate);
                }
                if (this.ConfCovNotificationServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Conf_Cov_Notification);
                }
                if (this.ConfEventNotificationServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Conf_Event_Notification);
                }
                if (this.ConfPrivateTransferServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Conf_Private_Transfer);
                }
                if (this.ConfTextMessageServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Conf_Text_Message);
                }
                if (this.CreateObjectServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Create_Object);
                }
                if (this.DeleteObjectServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Delete_Object);
                }
                if (this.DeviceCommControlServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Device_Comm_Control);
                }
                if (this.GetAlarmSummaryServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Get_Alarm_Summary);
                }
                if (this.GetEnrollmentSummaryServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Get_Enrollment_Summary);
                }
                if (this.GetEventInformationServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Get_Event_Information);
                }
                if (this.IamServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_I_Am);
                }
                if (this.IhaveServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_I_Have);
                }
                if (this.LifeSafetyOperationServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Life_Safety_Operation);
                }
                if (this.ReadPropConditionalServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Read_Property_Conditional);
                }
                if (this.ReadPropMultipleServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Read_Prop_Multiple);
                }
                if (this.ReadPropServiceSupported)
                {
                    // The Read Property entry comes after Read Property Multiple in the output,
                    // because the order follows these checks, not the flags' declaration order
                    // further down.
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Read_Prop);
                }
                if (this.ReadRangeServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Read_Range);
                }
                if (this.ReinitializeDeviceServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Reinitialize_Device);
                }
                if (this.RemoveListElementServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Remove_List_Element);
                }
                if (this.RequestKeyServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Request_Key);
                }
                if (this.SubscribeCovPropertyServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Subscribe_Cov_Property);
                }
                if (this.SubscribeCovServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Subscribe_Cov);
                }
                if (this.TimeSynchronizationServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Time_Synchronization);
                }
                if (this.UnconfCovNotificationServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Unconf_Cov_Notification);
                }
                if (this.UnconfEventNotificationServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Unconf_Event_Notification);
                }
                if (this.UnconfPrivateTransferServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Unconf_Private_Transfer);
                }
                if (this.UnconfTextMessageServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Unconf_Text_Message);
                }
                if (this.UtcTimeSynchronizationServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_UTC_Time_Synchronization);
                }
                if (this.VtCloseServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_VT_Close);
                }
                if (this.VtDataServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_VT_Data);
                }
                if (this.VtOpenServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_VT_Open);
                }
                if (this.WhoHasServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Who_Has);
                }
                if (this.WhoIsServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Who_Is);
                }
                if (this.WritePropMultipleServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Write_Property_Multiple);
                }
                if (this.WritePropServiceSupported)
                {
                    suppSvcs.Add(Resources.DeviceViewControllerBACnet_SupportedProtocolServices_Write_Property);
                }
                // The list is rebuilt each time, so a view only sees changed flags after a
                // SupportedProtocolServices notification, which NotifyAll raises.
                return suppSvcs;
            }
        }
        /// <summary>
        /// gets/sets the property last_restore_time
        /// ##-ret: string
        /// </summary>
        public string LastRestoreTime
        {
            get
            {
                string changedValue;
                // Staged text, then loaded text, then the empty string, with the standard staging
                // rule in the setter.
                if (TryGetChangedValueString(PropertyLastRestoreTime, out changedValue))
                    return changedValue;
                if (PropertyLastRestoreTime != null && PropertyLastRestoreTime.Value != null)
                    return PropertyLastRestoreTime.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyLastRestoreTime != null)
                {
                    if (PropertyLastRestoreTime.PropertyId != null && !PropertyLastRestoreTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyLastRestoreTime, value);
                        NotifyPropertyChanged("LastRestoreTime");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyLastRestoreTime
        {
            get
            {
                return Device.LastRestoreTime;
            }
        }
        /// <summary>
        /// gets the property backup_preparation_time
        /// ##-ret: ushort
        /// </summary>
        public ushort BackupPreparationTime
        {
            get
            {
                ushort changedValue;
                // A ushort with TryGetChangedValueUShort. Staged, then loaded, then 0 when the
                // property object is missing.
                if (TryGetChangedValueUShort(PropertyBackupPreparationTime, out changedValue))
                    return changedValue;
                if (PropertyBackupPreparationTime != null)
                    return PropertyBackupPreparationTime.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyBackupPreparationTime != null)
                {
                    if (PropertyBackupPreparationTime.PropertyId != null && !PropertyBackupPreparationTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyBackupPreparationTime, value);
                        NotifyPropertyChanged("BackupPreparationTime");
                    }
                }
            }
        }
        public BACnetPropertyObjectUshort PropertyBackupPreparationTime
	    {
            get
            {
                return Device.BackupPreparationTime;
            }
	    }
        /// <summary>
        /// gets the property backup_and_restore_state
        /// ##-ret: int
        /// </summary>
        public int BackupAndRestoreState
        {
            get
            {
                int changedValue;
                // A signed int read through TryGetChangedValueInt. Staged, then loaded, then 0.
                if (TryGetChangedValueInt(PropertyBackupAndRestoreState, out changedValue))
                    return changedValue;
                if (PropertyBackupAndRestoreState != null)
                    return PropertyBackupAndRestoreState.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyBackupAndRestoreState != null)
                {
                    if (PropertyBackupAndRestoreState.PropertyId != null && !PropertyBackupAndRestoreState.IsReadOnly)
                    {
                        AddChangedValue(PropertyBackupAndRestoreState, value);
                        NotifyPropertyChanged("BackupAndRestoreState");
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyBackupAndRestoreState
	    {
            get
            {
                return Device.BackupAndRestoreState;
            }
	    }
        /// <summary>
        /// gets the property restore_completion_time
        /// ##-ret: ushort
        /// </summary>
        public ushort RestoreCompletionTime
        {
            get
            {
                ushort changedValue;
                // Staged ushort first, then the loaded value, then 0.
                if (TryGetChangedValueUShort(PropertyRestoreCompletionTime, out changedValue))
                    return changedValue;
                if (PropertyRestoreCompletionTime != null)
                    return PropertyRestoreCompletionTime.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyRestoreCompletionTime != null)
                {
                    if (PropertyRestoreCompletionTime.PropertyId != null && !PropertyRestoreCompletionTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyRestoreCompletionTime, value);
                        NotifyPropertyChanged("RestoreCompletionTime");
                    }
                }
            }
        }
        public BACnetPropertyObjectUshort PropertyRestoreCompletionTime
	    {
            get
            {
                return Device.RestoreCompletionTime;
            }
	    }
        /// <summary>
        /// gets the property restore_preparation_time
        /// ##-ret: ushort
        /// </summary>
        public ushort RestorePreparationTime
        {
            get
            {
                ushort changedValue;
                // Same ushort pattern as RestoreCompletionTime, keyed by its own property object.
                if (TryGetChangedValueUShort(PropertyRestorePreparationTime, out changedValue))
                    return changedValue;
                if (PropertyRestorePreparationTime != null)
                    return PropertyRestorePreparationTime.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyRestorePreparationTime != null)
                {
                    if (PropertyRestorePreparationTime.PropertyId != null && !PropertyRestorePreparationTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyRestorePreparationTime, value);
                        NotifyPropertyChanged("RestorePreparationTime");
                    }
                }
            }
        }
        public BACnetPropertyObjectUshort PropertyRestorePreparationTime
        {
            get
            {
                return Device.RestorePreparationTime;
            }
        }
        /// <summary>
        /// gets the property backup_failure_timeout
        /// ##-ret: ushort
        /// </summary>
        public ushort BackupFailureTimeout
        {
            get
            {
                ushort changedValue;
                // Staged ushort first, then the loaded value, then 0. The setter stages a ushort
                // so that this lookup finds it.
                if (TryGetChangedValueUShort(PropertyBackupFailureTimeout, out changedValue))
                    return changedValue;
                if (PropertyBackupFailureTimeout != null)
                    return PropertyBackupFailureTimeout.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyBackupFailureTimeout != null)
                {
                    if (PropertyBackupFailureTimeout.PropertyId != null && !PropertyBackupFailureTimeout.IsReadOnly)
                    {
                        AddChangedValue(PropertyBackupFailureTimeout, value);
                        NotifyPropertyChanged("BackupFailureTimeout");
                    }
                }
            }
        }
        public BACnetPropertyObjectUshort PropertyBackupFailureTimeout
	    {
            get
            {
                return Device.BackupFailureTimeout;
            }
	    }
        /// <summary>
        /// gets the property manul address binding overwrite
        /// ##-ret: BACnetAddressBinding
        /// </summary>
        public List<BACnetAddressBinding> ManualSlaveAddressBinding
        {
            get
            {
                // The manual binding list as loaded, or a fresh empty list. It is read-only here.
                if (PropertyManualSlaveAddressBinding != null && PropertyManualSlaveAddressBinding.Value != null)
                    return PropertyManualSlaveAddressBinding.Value;
                return new List<BACnetAddressBinding>();
            }
        }
        public BACnetPropertyObjectListBACnetAdressBinding PropertyManualSlaveAddressBinding 
	    {
            get
            {
                return Device.ManualSlaveAddressBinding;
            }
	    }
        /// <summary>
        /// gets/sets the property slave proxy enable
        /// ##-ret: string
        /// </summary>
        public string SlaveProxyEnable
        {
            get
            {
                string changedValue;
                // Typed as a string here. The getter reads staged text, then the loaded text, then
                // the empty string.
                if (TryGetChangedValueString(PropertySlaveProxyEnable, out changedValue))
                    return changedValue;
                if (PropertySlaveProxyEnable != null && PropertySlaveProxyEnable.Value != null)
                    return PropertySlaveProxyEnable.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertySlaveProxyEnable != null)
                {
                    if (PropertySlaveProxyEnable.PropertyId != null && !PropertySlaveProxyEnable.IsReadOnly)
                    {
                        AddChangedValue(PropertySlaveProxyEnable, value);
                        NotifyPropertyChanged("SlaveProxyEnable");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertySlaveProxyEnable
        {
            get
            {
                return Device.SlaveProxyEnable;
            }
        }
        /// <summary>
        /// gets the property slave address binding calculated
        /// ##-ret: BACnetAddressBinding
        /// </summary>
         public List<BACnetAddressBinding> SlaveAddressBinding
        {
             get
             {
                 // The loaded slave bindings, or a fresh empty list on each call when the property
                 // or its value is missing.
                 if (PropertySlaveAddressBinding != null && PropertySlaveAddressBinding.Value != null)
                     return PropertySlaveAddressBinding.Value;
                 return new List<BACnetAddressBinding>();
             }
        }
        public BACnetPropertyObjectListBACnetAdressBinding PropertySlaveAddressBinding
         {
             get
             {
                 return Device.SlaveAddressBinding;
             }
         }
        /// <summary>
        /// gets/sets the property auto slave discovery
        /// ##-ret: string
        /// </summary>
        public string AutoSlaveDiscovery
        {
            get
            {
                string changedValue;
                // Staged text first, then the loaded text, then the empty string.
                if (TryGetChangedValueString(PropertyAutoSlaveDiscovery, out changedValue))
                    return changedValue;
                if (PropertyAutoSlaveDiscovery != null && PropertyAutoSlaveDiscovery.Value != null)
                    return PropertyAutoSlaveDiscovery.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAutoSlaveDiscovery != null)
                {
                    if (PropertyAutoSlaveDiscovery.PropertyId != null && !PropertyAutoSlaveDiscovery.IsReadOnly)
                    {
                        AddChangedValue(PropertyAutoSlaveDiscovery, value);
                        NotifyPropertyChanged("AutoSlaveDiscovery");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAutoSlaveDiscovery
        {
            get
            {
                return Device.AutoSlaveDiscovery;
            }
        }
        /// <summary>
        /// gets the property profile name
        /// ##-ret: string
        /// </summary>
        public string ProfileName
        {
            get
            {
                string changedValue;
                // Staged profile name first, then the loaded one, then the empty string.
                if (TryGetChangedValueString(PropertyProfileName, out changedValue))
                    return changedValue;
                if (PropertyProfileName != null && PropertyProfileName.Value != null)
                    return PropertyProfileName.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyProfileName != null)
                {
                    if (PropertyProfileName.PropertyId != null && !PropertyProfileName.IsReadOnly)
                    {
                        AddChangedValue(PropertyProfileName, value);
                        NotifyPropertyChanged("ProfileName");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyProfileName
        {
            get
            {
                return Device.ProfileName;
            }
        }
        /// <summary>
        /// gets the property local time
        /// ##-ret: BACnetTime
        /// </summary>
        public SolreZo.BACnet.BACnetBaseLibrary.BACnetTime LocalTime
        {
            get
            {
                SolreZo.BACnet.BACnetBaseLibrary.BACnetTime changedValue = null;
                // The branches are inverted compared with the other getters. Without a staged
                // value, the loaded time is returned when present. Otherwise changedValue is
                // returned; it holds the staged time when one exists, and whatever
                // TryGetChangedValueBACnetTime left in it when neither a staged nor a loaded value
                // exists.
                if (!TryGetChangedValueBACnetTime(PropertyLocalTime, out changedValue))
                {

                    if (PropertyLocalTime != null && PropertyLocalTime.Value != null)
                        return PropertyLocalTime.Value;
                }
                return changedValue;
            }
        }
        public BACnetPropertyObjectBACnetTime PropertyLocalTime
        {
            get
            {
                return Device.LocalTime;
            }
        }
        /// <summary>
        /// gets the property local date
        /// ##-ret: BACnetDate
        /// </summary>
        public SolreZo.BACnet.BACnetBaseLibrary.BACnetDate LocalDate
        {
            get
            {
                SolreZo.BACnet.BACnetBaseLibrary.BACnetDate changedValue = null;
                // Same inverted structure as LocalTime, with BACnetDate values and
                // TryGetChangedValueBACnetDate.
                if (!TryGetChangedValueBACnetDate(PropertyLocalDate, out changedValue))
                {
                    if (PropertyLocalDate != null && PropertyLocalDate.Value != null)
                        return PropertyLocalDate.Value;
                }
                return changedValue;
            }
        }
        public BACnetPropertyObjectBACnetDate PropertyLocalDate
        {
            get
            {
                return Device.LocalDate;
            }
        }
        /// <summary>
        /// gets/sets the property active_cov_subscriptions
        /// ##-ret: string
        /// </summary>
        public string ActiveCovSubscriptions
        {
            get
            {
                string changedValue;
                // A string-typed wrapper: staged text, then the loaded text, then the empty
                // string.
                if (TryGetChangedValueString(PropertyActiveCovSubscriptions, out changedValue))
                    return changedValue;
                if (PropertyActiveCovSubscriptions != null && PropertyActiveCovSubscriptions.Value != null)
                    return PropertyActiveCovSubscriptions.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyActiveCovSubscriptions != null)
                {
                    if (PropertyActiveCovSubscriptions.PropertyId != null && !PropertyActiveCovSubscriptions.IsReadOnly)
                    {
                        AddChangedValue(PropertyActiveCovSubscriptions, value);
                        NotifyPropertyChanged("ActiveCovSubscriptions");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyActiveCovSubscriptions 
	    {
            get
            {
                return Device.ActiveCovSubscriptions;
            }
	    }
        /// <summary>
        /// gets the property active_virtual_sessions
        /// ##-ret: List of BACnetVTSession
        /// </summary>
        public List<BACnetVtSession> ActiveVtSessions
        {
            get
            {
                // The loaded session list, or a new empty list when the property or its value is
                // missing.
                if (PropertyActiveVtSessions != null && PropertyActiveVtSessions.Value != null)
                    return PropertyActiveVtSessions.Value;
                return new List<BACnetVtSession>();
            }
        }
        public BACnetPropertyObjectListBACnetVtSession PropertyActiveVtSessions
	    {
            get
            {
                return Device.ActiveVtSessions;
            }
	    }
        /// <summary>
        /// gets/sets the property max_apdu_length_accepted
        /// ##-ret: uint
        /// </summary>
        public uint MaxApduLengthAccepted
        {
            get
            {
                uint changedValue;
                // Staged, loaded, then 0. The setter stages a uint keyed by
                // PropertyMaxApduLengthAccepted.
                if (TryGetChangedValueUInt(PropertyMaxApduLengthAccepted, out changedValue))
                    return changedValue;
                if (PropertyMaxApduLengthAccepted != null)
                    return PropertyMaxApduLengthAccepted.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyMaxApduLengthAccepted != null)
                {
                    if (PropertyMaxApduLengthAccepted.PropertyId != null && !PropertyMaxApduLengthAccepted.IsReadOnly)
                    {
                        AddChangedValue(PropertyMaxApduLengthAccepted, value);
                        NotifyPropertyChanged("MaxApduLengthAccepted");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyMaxApduLengthAccepted
        {
            get
            {
                return Device.MaxApduLengthAccepted;
            }
        }
        /// <summary>
        /// gets/sets the property protocol version
        /// ##-ret: uint
        /// </summary>
        public uint ProtocolVersion
        {
            get
            {
                uint changedValue;
                // Staged version first, then the loaded version, then 0.
                if (TryGetChangedValueUInt(PropertyProtocolVersion, out changedValue))
                    return changedValue;
                if (PropertyProtocolVersion != null)
                    return PropertyProtocolVersion.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyProtocolVersion != null)
                {
                    if (PropertyProtocolVersion.PropertyId != null && !PropertyProtocolVersion.IsReadOnly)
                    {
                        AddChangedValue(PropertyProtocolVersion, value);
                        NotifyPropertyChanged("ProtocolVersion");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyProtocolVersion
        {
            get
            {
                return Device.ProtocolVersion;
            }
        }
        /// <summary>
        /// gets/sets the property revision version
        /// ##-ret: uint
        /// </summary>
        public uint ProtocolRevision
        {
            get
            {
                uint changedValue;
                // Staged revision first, then the loaded revision, then 0. It is announced
                // separately from ProtocolVersion.
                if (TryGetChangedValueUInt(PropertyProtocolRevision, out changedValue))
                    return changedValue;
                if (PropertyProtocolRevision != null)
                    return PropertyProtocolRevision.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyProtocolRevision != null)
                {
                    if (PropertyProtocolRevision.PropertyId != null && !PropertyProtocolRevision.IsReadOnly)
                    {
                        AddChangedValue(PropertyProtocolRevision, value);
                        NotifyPropertyChanged("ProtocolRevision");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyProtocolRevision
        {
            get
            {
                return Device.ProtocolRevision;
            }
        }
        /// <summary>
        /// gets/sets the property protocol service bit
        /// ##-ret: BitArray
        /// </summary>
        public BitArray ProtocolServicesSupported
        {
            get
            {
                BitArray changedValue;
                // A staged BitArray wins over the loaded one.
                if (TryGetChangedValueBitArray(PropertyProtocolServicesSupported, out changedValue))
                    return changedValue;
                if (PropertyProtocolServicesSupported != null && PropertyProtocolServicesSupported.Value != null)
                    return PropertyProtocolServicesSupported.Value;
                // A missing property or value yields a one-bit array holding false, so callers get
                // a BitArray instead of null.
                return new BitArray(1);
            }
            set
            {
                if (Instance != null && PropertyProtocolServicesSupported != null)
                {
                    if (PropertyProtocolServicesSupported.PropertyId != null && !PropertyProtocolServicesSupported.IsReadOnly)
                    {
                        AddChangedValue(PropertyProtocolServicesSupported, value);
                        NotifyPropertyChanged("ProtocolServicesSupported");
                    }
                }
            }
        }

        public BACnetPropertyObjectBitArray PropertyProtocolServicesSupported
	    {
            get
            {
                return Device.ProtocolServicesSupported;
            }
	    }

        /// <summary>
        /// gets/sets the property protocol object types bit
        /// ##-ret: BitArray
        /// </summary>
        public BitArray ProtocolObjectTypesSupported
        {
            get
            {
                BitArray changedValue;
                // Same pattern as ProtocolServicesSupported: the staged BitArray, then the loaded
                // one, then a one-bit false array.
                if (TryGetChangedValueBitArray(PropertyProtocolObjectTypesSupported, out changedValue))
                    return changedValue;
                if (PropertyProtocolObjectTypesSupported != null && PropertyProtocolObjectTypesSupported.Value != null)
                    return PropertyProtocolObjectTypesSupported.Value;
                return new BitArray(1);
            }
            set
            {
                if (Instance != null && PropertyProtocolObjectTypesSupported != null)
                {
                    if (PropertyProtocolObjectTypesSupported.PropertyId != null && !PropertyProtocolObjectTypesSupported.IsReadOnly)
                    {
                        AddChangedValue(PropertyProtocolObjectTypesSupported, value);
                        NotifyPropertyChanged("ProtocolObjectTypesSupported");
                    }
                }
            }
        }

        public BACnetPropertyObjectBitArray PropertyProtocolObjectTypesSupported
        {
            get
            {
                return Device.ProtocolObjectTypesSupported;
            }
        }

        /// <summary>
        /// gets the value of service access points see BACnetStackDll.h BACNET_SERVICES_SUPPORTED for more information
        /// </summary>
        public bool AcknowledgeAlarmServiceSupported
        {
            // Each service flag is false when Device is null and otherwise mirrors the device's
            // own flag. SupportedProtocolServices turns these flags into its list of names.
            get { return Device != null && Device.AcknowledgeAlarmServiceSupported;}
        }

        public bool ConfCovNotificationServiceSupported
        {
            get { return Device != null && Device.ConfCovNotificationServiceSupported; }
        }

        public bool ConfEventNotificationServiceSupported
        {
            get { return Device != null && Device.ConfEventNotificationServiceSupported; }
        }

        public bool GetAlarmSummaryServiceSupported
        {
            get { return Device != null && Device.GetAlarmSummaryServiceSupported; }
        }

        public bool GetEnrollmentSummaryServiceSupported
        {
            get { return Device != null && Device.GetEnrollmentSummaryServiceSupported; }
        }

        public bool SubscribeCovServiceSupported
        {
            get { return Device != null && Device.SubscribeCovServiceSupported; }
        }

        public bool UnconfCovNotificationServiceSupported
        {
            get { return Device != null && Device.UnconfCovNotificationServiceSupported; }
        }

        public bool UnconfEventNotificationServiceSupported
        {
            get { return Device != null && Device.UnconfEventNotificationServiceSupported; }
        }

        public bool LifeSafetyOperationServiceSupported
        {
            get { return Device != null && Device.LifeSafetyOperationServiceSupported; }
        }

        public bool SubscribeCovPropertyServiceSupported
        {
            get { return Device != null && Device.SubscribeCovPropertyServiceSupported; }
        }

        public bool GetEventInformationServiceSupported
        {
            get { return Device != null && Device.GetEventInformationServiceSupported; }
        }

        public bool AtomicReadFileServiceSupported
        {
            get { return Device != null && Device.AtomicReadFileServiceSupported; }
        }

        public bool AtomicWriteFileServiceSupported
        {
            get { return Device != null && Device.AtomicWriteFileServiceSupported; }
        }

        public bool AddListElementServiceSupported
        {
            get { return Device != null && Device.AddListElementServiceSupported; }
        }

        public bool RemoveListElementServiceSupported
        {
            get { return Device != null && Device.RemoveListElementServiceSupported; }
        }

        public bool CreateObjectServiceSupported
        {
            get { return Device != null && Device.CreateObjectServiceSupported; }
        }

        public bool DeleteObjectServiceSupported
        {
            get { return Device != null && Device.DeleteObjectServiceSupported; }
        }

        /// <summary>
        /// Read by SupportedProtocolServices to decide whether the Read_Prop text is included.
        /// There is no setter.
        /// </summary>
        public bool ReadPropServiceSupported
        {
            get { return Device != null && Device.ReadPropServiceSupported; }
        }

        public bool ReadPropConditionalServiceSupported
        {
            get { return Device != null && Device.ReadPropConditionalServiceSupported; }
        }

        public bool ReadPropMultipleServiceSupported
        {
            get { return Device != null && Device.ReadPropMultipleServiceSupported; }
        }

        public bool WritePropServiceSupported
        {
            get { return Device != null && Device.WritePropServiceSupported; }
        }

        public bool WritePropMultipleServiceSupported
        {
            get { return Device != null && Device.WritePropMultipleServiceSupported; }
        }

        public bool DeviceCommControlServiceSupported
        {
            get { return Device != null && Device.DeviceCommControlServiceSupported; }
        }

        public bool  ConfPrivateTransferServiceSupported
        {
            get { return Device != null && Device.ConfPrivateTransferServiceSupported; }
        }

        public bool ConfTextMessageServiceSupported
        {
            get { return Device != null && Device.ConfTextMessageServiceSupported; }
        }

        public bool ReinitializeDeviceServiceSupported
        {
            get { return Device != null && Device.ReinitializeDeviceServiceSupported; }
        }

        public bool VtOpenServiceSupported
        {
            get { return Device != null && Device.VtOpenServiceSupported; }
        }

        public bool VtCloseServiceSupported
        {
            get { return Device != null && Device.VtCloseServiceSupported; }
        }

        public bool VtDataServiceSupported
        {
            get { return Device != null && Device.VtDataServiceSupported; }
        }

        public bool AuthenticateServiceSupported
        {
            get { return Device != null && Device.AuthenticateServiceSupported; }
        }

        public bool RequestKeyServiceSupported
        {
            get { return Device != null && Device.RequestKeyServiceSupported; }
        }

        public bool IamServiceSupported
        {
            // False without a device; otherwise the device's I-Am flag, which decides the I_Am
            // entry in SupportedProtocolServices.
            get { return Device != null && Device.IamServiceSupported; }
        }
        public bool IhaveServiceSupported
        {
            get { return Device != null && Device.IhaveServiceSupported; }
        }

        public bool UnconfPrivateTransferServiceSupported
        {
            get { return Device != null && Device.UnconfPrivateTransferServiceSupported; }
        }

        public bool UnconfTextMessageServiceSupported
        {
            get { return Device != null && Device.UnconfTextMessageServiceSupported; }
        }

        public bool TimeSynchronizationServiceSupported
        {
            get { return Device != null && Device.TimeSynchronizationServiceSupported; }
        }

        public bool WhoHasServiceSupported
        {
            get { return Device != null && Device.WhoHasServiceSupported; }
        }

        public bool WhoIsServiceSupported
        {
            get { return Device != null && Device.WhoIsServiceSupported; }
        }

        public bool ReadRangeServiceSupported
        {
            get { return Device != null && Device.ReadRangeServiceSupported; }
        }

        public bool UtcTimeSynchronizationServiceSupported
        {
            get { return Device != null && Device.UtcTimeSynchronizationServiceSupported; }
        }

        /// <summary>
        /// returns the wrapped instance, which implements IBacNetWritable
        /// </summary>
        public override IBacNetWritable WritableObject
        {
            // Overrides the base member so that it yields the same Device object every Property*
            // accessor reads, typed as IBacNetWritable.
            get { return Device; }
        }

        public Model.BACnet.BACnetDevice Device
        {
            // Event handlers are attached to the device passed to the constructor, and Cleanup
            // detaches them from whatever Device holds at that time, so the two have to be the
            // same object.
            get; set;
        }

        public bool ShowInDeviceList
        {
            // Stored on the device model. The setter writes through to the device and then
            // notifies.
            get { return Device.ShowInDeviceList; }
            set
            {
                Device.ShowInDeviceList = value;
                this.NotifyPropertyChanged("ShowInDeviceList");
            }
        }

        private bool _isSelectedForBackup;

        public bool IsSelectedForBackup
        {
            get { return this._isSelectedForBackup; }
            set
            {
                // View-only selection state kept in this controller.
                this._isSelectedForBackup = value;
                this.NotifyPropertyChanged("IsSelectedForBackup");
                // Also raises BackupRestoreButtonEnabled, so bindings on that name re-read it
                // whenever this selection changes.
                this.NotifyPropertyChanged("BackupRestoreButtonEnabled");
            }
        }

        private bool _isSelectedForExport;

        public bool IsSelectedForExport
        {
            get { return this._isSelectedForExport; }
            set
            {
                // A view-only export selection; it is not stored on the device.
                this._isSelectedForExport = value;
                this.NotifyPropertyChanged("IsSelectedForExport");
            }
        }

        public string BackupPassword
        {
            // The password is kept on the device model, not in this controller. The setter writes
            // through and raises the change.
            get { return Device.BackupPassword; }
            set
            {
                Device.BackupPassword = value;
                NotifyPropertyChanged("BackupPassword");
            }
        }

        private List<string> _backupFiles;

        public List<string> BackupFiles
        {
            // Null until assigned, unlike BackupStatus, which starts as an empty string.
            get { return this._backupFiles; }
            set
            {
                this._backupFiles = value;
                this.NotifyPropertyChanged("BackupFiles");
            }
        }

        private string _backupStatus;

        public string BackupStatus
        {
            get { return this._backupStatus; }
            set
            {
                // Notifies on every assignment; NotifyAll also re-raises this name after a load.
                this._backupStatus = value;
                this.NotifyPropertyChanged("BackupStatus");
            }
        }

        public bool IsVendorValid
        {
            // Read straight from the device, with no null check and no setter.
            get { return Device.IsVendorValid; }
        }

        private void OnBacNetErrorReport(object sender, BACnetErrorReportEventArgs e)
        {
            // filter the BACnetErrorReport for the only objects which are associated with the device
            var bacnetObj = sender as BACnetObjectBase;
            // Reports from a BACnetObjectBase whose ObjectId differs from this device's identifier
            // are dropped. A sender that is not a BACnetObjectBase, including null, is forwarded
            // without filtering.
            if (bacnetObj != null && bacnetObj.ObjectId != Instance.DeviceObjectId)
            {
                return;
            }
            // Reached for reports from this device's own object and for senders that could not be
            // checked.
            NotifyBacNetError(e);
        }

        public void NotifyNameDescriptionChange()
        {
            // Raised as a pair, so views re-read both the name and the description after either
            // one changes.
            NotifyPropertyChanged("DeviceName");
            NotifyPropertyChanged("Description");
        }

        public void LoadObjectsList()
        {
            if (Instance != null)
            {
                // ReadAllObjectIds reads through the device instance. The result is only tested
                // for null, not stored here, and a null result raises no notifications.
                var objectIDs = Instance.ReadAllObjectIds();
                if (objectIDs != null)
                {
                    // ObjectListNavigation is not declared in this class; it is raised by name for
                    // any binding to that name.
                    NotifyPropertyChanged("ObjectList");
                    NotifyPropertyChanged("ObjectListNavigation");
                    NotifyPropertyChanged("InstNumber");
                }
            }
        }

        public virtual void NotifyAll()
        {
            // The name strings have to match property names exactly. A property added to the class
            // has to be listed here as well, or it will not refresh after a load. The method is
            // virtual, so a subclass can extend the list.
            this.NotifyPropertyChanged("ObjectIdentifier");
            this.NotifyPropertyChanged("AcknowledgeAlarmServiceSupported");
            this.NotifyPropertyChanged("ActiveCovSubscriptions");
            this.NotifyPropertyChanged("ActiveVtSessions");
            this.NotifyPropertyChanged("AddListElementServiceSupported");
            this.NotifyPropertyChanged("AlignIntervals");
            this.NotifyPropertyChanged("ApduSegmentTimeout");
            this.NotifyPropertyChanged("ApduTimeout");
            this.NotifyPropertyChanged("AppSoftwareVersion");
            this.NotifyPropertyChanged("AtomicReadFileServiceSupported");
            this.NotifyPropertyChanged("AtomicWriteFileServiceSupported");
            this.NotifyPropertyChanged("AuthenticateServiceSupported");
            this.NotifyPropertyChanged("AutoSlaveDiscovery");
            this.NotifyPropertyChanged("BackupAndRestoreState");
            this.NotifyPropertyChanged("BackupFailureTimeout");
            this.NotifyPropertyChanged("BackupFiles");
            this.NotifyPropertyChanged("BackupPreparationTime");
            this.NotifyPropertyChanged("BackupStatus");
            this.NotifyPropertyChanged("ConfCovNotificationServiceSupported");
            this.NotifyPropertyChanged("ConfEventNotificationServiceSupported");
            this.NotifyPropertyChanged("ConfPrivateTransferServiceSupported");
            this.NotifyPropertyChanged("ConfTextMessageServiceSupported");
            this.NotifyPropertyChanged("ConfigurationFiles");
            this.NotifyPropertyChanged("CreateObjectServiceSupported");
            this.NotifyPropertyChanged("CurrentAlarms");
            this.NotifyPropertyChanged("DataLoadedTimeStamp");
            this.NotifyPropertyChanged("DatabaseRevision");
            this.NotifyPropertyChanged("DaylightSavingsStatus");
            this.NotifyPropertyChanged("DeleteObjectServiceSupported");
            this.NotifyPropertyChanged("Description");
            this.NotifyPropertyChanged("DeviceAddress");
            this.NotifyPropertyChanged("DeviceAddressBinding");
            this.NotifyPropertyChanged("DeviceCommControlServiceSupported");
            this.NotifyPropertyChanged("DeviceName");
            this.NotifyPropertyChanged("FirmwareRevision");
            this.NotifyPropertyChanged("GetAlarmSummaryServiceSupported");
            this.NotifyPropertyChanged("GetEnrollmentSummaryServiceSupported");
            this.NotifyPropertyChanged("GetEventInformationServiceSupported");
            this.NotifyPropertyChanged("IamServiceSupported");
            this.NotifyPropertyChanged("IhaveServiceSupported");
            this.NotifyPropertyChanged("InstNumber");
            this.NotifyPropertyChanged("IntervalOffset");
            this.NotifyPropertyChanged("IsSelectedForFavouritesView");
            this.NotifyPropertyChanged("LastRestartReason");
            this.NotifyPropertyChanged("LastRestoreTime");
            this.NotifyPropertyChanged("LifeSafetyOperationServiceSupported");
            this.NotifyPropertyChanged("LocalDate");
            this.NotifyPropertyChanged("LocalTime");
            this.NotifyPropertyChanged("Location");
            this.NotifyPropertyChanged("ManualSlaveAddressBinding");
            this.NotifyPropertyChanged("MaxApduLengthAccepted");
            this.NotifyPropertyChanged("MaxInfoFrames");
            this.NotifyPropertyChanged("MaxMaster");
            this.NotifyPropertyChanged("MaxSegmentsAccepted");
            this.NotifyPropertyChanged("ModelName");
            this.NotifyPropertyChanged("NumberOfApduRetries");
            this.NotifyPropertyChanged("ObjectIdList");
            this.NotifyPropertyChanged("ObjectIdentifier");
            this.NotifyPropertyChanged("ObjectList");
            this.NotifyPropertyChanged("ObjectListNavigation");
            this.NotifyPropertyChanged("ObjectName");
            this.NotifyPropertyChanged("ObjectType");
            this.NotifyPropertyChanged("ProfileName");
            this.NotifyPropertyChanged("ProtocolObjectTypesSupported");
            this.NotifyPropertyChanged("ProtocolRevision");
            this.NotifyPropertyChanged("ProtocolServicesSupported");
            this.NotifyPropertyChanged("ProtocolVersion");
            this.NotifyPropertyChanged("ReadPropConditionalServiceSupported");
            this.NotifyPropertyChanged("ReadPropMultipleServiceSupported");
            this.NotifyPropertyChanged("ReadPropServiceSupported");
            this.NotifyPropertyChanged("ReadRangeServiceSupported");
            this.NotifyPropertyChanged("ReinitializeDeviceServiceSupported");
            this.NotifyPropertyChanged("RemoveListElementServiceSupported");
            this.NotifyPropertyChanged("RequestKeyServiceSupported");
            this.NotifyPropertyChanged("RestartNotificationRecipients");
            this.NotifyPropertyChanged("RestoreCompletionTime");
            this.NotifyPropertyChanged("RestorePreparationTime");
            this.NotifyPropertyChanged("SegmentationSupported");
            this.NotifyPropertyChanged("ShowInDeviceList");
            this.NotifyPropertyChanged("SlaveAddressBinding");
            this.NotifyPropertyChanged("SlaveProxyEnable");
            this.NotifyPropertyChanged("StructuredObjectList");
            this.NotifyPropertyChanged("SubscribeCovPropertyServiceSupported");
            this.NotifyPropertyChanged("SubscribeCovServiceSupported");
            this.NotifyPropertyChanged("SupportedProtocolServices");
            this.NotifyPropertyChanged("SystemStatus");
            this.NotifyPropertyChanged("Text");
            this.NotifyPropertyChanged("TimeOfDeviceRestart");
            this.NotifyPropertyChanged("TimeSynchronizationInterval");
            this.NotifyPropertyChanged("TimeSynchronizationRecipients");
            this.NotifyPropertyChanged("TimeSynchronizationServiceSupported");
            this.NotifyPropertyChanged("UnconfCovNotificationServiceSupported");
            this.NotifyPropertyChanged("UnconfEventNotificationServiceSupported");
            this.NotifyPropertyChanged("UnconfPrivateTransferServiceSupported");
            this.NotifyPropertyChanged("UnconfTextMessageServiceSupported");
            this.NotifyPropertyChanged("UtcOffset");
            this.NotifyPropertyChanged("UtcTimeSynchronisationRecipients");
            this.NotifyPropertyChanged("UtcTimeSynchronizationServiceSupported");
            this.NotifyPropertyChanged("VendorIdentifier");
            this.NotifyPropertyChanged("VendorName");
            this.NotifyPropertyChanged("VtClassesSupported");
            this.NotifyPropertyChanged("VtCloseServiceSupported");
            this.NotifyPropertyChanged("VtDataServiceSupported");
            this.NotifyPropertyChanged("VtOpenServiceSupported");
            this.NotifyPropertyChanged("WhoHasServiceSupported");
            this.NotifyPropertyChanged("WhoIsServiceSupported");
            this.NotifyPropertyChanged("WritePropMultipleServiceSupported");
            this.NotifyPropertyChanged("WritePropServiceSupported");
        }

        /// <summary>
        /// Updates the object data only
        /// </summary>
        public override void RefreshData()
        {
            // The base refresh runs first, then the device refresh with doNotChangeDevice set to
            // false.
            base.RefreshData();
            RefreshData(false);
        }

        /// <summary>
        /// /// Updates the object data only
        /// </summary>
        public void RefreshData(bool doNotChangeDevice)
        {
            // Passes the flag to the device model unchanged; its meaning is decided there.
            Device.RefreshData(doNotChangeDevice);
            // Goes through the property setter, so the time is stored on the device and
            // PropertyChanged is raised. DateTime.Now is local time.
            this.DataLoadedTimeStamp = DateTime.Now;
        }

        /// <summary>
        /// Refreshes Object data and the complete object-list
        /// </summary>
        public void RefreshDataAndObjects()
        {
            // Acts on whichever device the tree controller currently has selected, not on this
            // instance by reference.
            _deviceTreeController.RefreshSelectedDevice();
        }

        public override void ReadProprietaryProperties(List<int> propertyIds, BackgroundWorker bw)
        {
            // A pass-through: the device reads the given property ids and receives the
            // BackgroundWorker unchanged.
            Device.ReadProprietaryProperties(propertyIds, bw);
        }

        public override void Cleanup()
        {
            // The timer is stopped first, so no tick can call RefreshData while the controller is
            // being torn down.
            StopRefreshTimer();
            // Removing the static ErrorReport handler releases the reference the static event
            // holds to this controller.
            BACnetObjectFactory.ErrorReport -= OnBacNetErrorReport;
            Device.DidFinishedLoadingProperties -= OnDeviceDidFinishedLoadingProperties;
            // Detaches from Device as it is now, which has to be the device the constructor
            // attached to.
            Device.ProprietaryProperties.CollectionChanged -= OnInstanceProprietaryPropertiesCollectionChanged;
            // Calls Clear on the Value of each entry in Device.BACnetObjects; the entries
            // themselves remain.
            foreach (var bacNetObject in Device.BACnetObjects)
                bacNetObject.Value.Clear();
            // The base cleanup runs last, after this class has released its own handlers and the
            // timer.
            base.Cleanup();
        }

        #region RefreshTimerCode

        public int TimerIntervalSecondsForUserDisplay
        {
            get
            {
                // Integer division by 10: 300 shows as 30, and 305 would also show as 30. At one
                // decrement per 100 ms tick, dividing the stored count by 10 gives the interval in
                // seconds.
                return _timerIntervalSeconds / 10;
            }
            set
            {
                // Multiplies back by 10 before validation. Entering 5 stores 50; entering 2 gives
                // 20, which the setter rejects.
                TimerIntervalSeconds = value*10;
            }
        }

        private int _timerIntervalSeconds;
        public int TimerIntervalSeconds
        {
            get
            {
                return _timerIntervalSeconds;
            }
            set
            {
                // Only values above 20 are accepted. Through the display property that means 3 or
                // more, since 3 × 10 = 30, and 3 is the number formatted into the error text.
                if (value > 20)
                {
                    _timerIntervalSeconds = value;
                    // An accepted interval also restarts the countdown from the full value.
                    SecondsUntilRefresh = value;
                } else
                {
                    // A rejected value leaves the stored interval unchanged and shows the error
                    // dialog with the Hand icon.
                    Model.BACnet.BACnetObject.ReportUserError(String.Format(Resources.DeviceViewControllerBACnet_TimerIntervalSeconds, 3), StringTables.Resources.DetailViewControllerBACnet_TimerIntervalSeconds_Ungültige_Eingabe_, MessageBoxImage.Hand);
                }
                // Notifies in both cases, so a bound input whose value was rejected re-reads and
                // shows the previous interval again.
                NotifyPropertyChanged("TimerIntervalSeconds");
                NotifyPropertyChanged("TimerIntervalSecondsForUserDisplay");
            }
        }

        public int RefreshProgressBarProcessPercent
        {
            get
            {
                // The fraction of the interval already elapsed. Example: an interval of 300 with
                // 225 left gives 75/300 = 0.25, returned as 25. While the timer is disabled
                // SecondsUntilRefresh reads 0, so this returns 100.
                var progress = (double)(TimerIntervalSeconds - SecondsUntilRefresh) / TimerIntervalSeconds;
                // Convert.ToInt32 rounds to the nearest integer, with ties going to the even
                // number, rather than truncating.
                var actualprogress = Convert.ToInt32(progress * 100);
                return actualprogress;
            }
        }

        private int _secondsUntilRefresh;
        public int SecondsUntilRefresh
        {
            get
            {
                // Reads 0 while the refresh timer is disabled, whatever value is stored.
                if (RefreshTimerEnabled)
                    return _secondsUntilRefresh;
                return 0;
            }
            set {
                _secondsUntilRefresh = value;
                // Also raises the progress percentage, because that value is derived from this
                // one.
                NotifyPropertyChanged("SecondsUntilRefresh");
                NotifyPropertyChanged("RefreshProgressBarProcessPercent");
            }
        }

        private bool _refreshTimerEnabled;
        public bool RefreshTimerEnabled
        {
            get { return _refreshTimerEnabled; }
            set {
                // The flag is stored before the tick call below, so inside that tick
                // SecondsUntilRefresh reads the stored count instead of 0.
                _refreshTimerEnabled = value;
                if (value)
                {
                    // Runs one tick immediately, which decrements the count and refreshes if it
                    // reaches zero. Only after that is the countdown reset to the full interval
                    // and the timer started.
                    RefreshTimerTick(null, null);
                    SecondsUntilRefresh = TimerIntervalSeconds;
                    StartRefreshTimer();
                }
                else
                {
                    StopRefreshTimer();
                    // Stores the display value, for example 30 for an interval of 300, although
                    // the getter reports 0 while the timer is disabled. The value is replaced when
                    // the timer is next enabled.
                    SecondsUntilRefresh = TimerIntervalSecondsForUserDisplay;
                } NotifyPropertyChanged("RefreshTimerEnabled");}
        }

        public void RefreshTimerTick(object sender, EventArgs e)
        {
            // One decrement per tick. With the 100 ms tick interval, the default count of 300 runs
            // out after about 30 seconds.
            SecondsUntilRefresh -= 1;
            if (SecondsUntilRefresh <= 0)
            {
                // The timer is stopped before RefreshData and restarted afterwards, so the next
                // interval is measured from the end of the refresh and the count starts again from
                // the full value.
                RefreshTimer.Stop();
                RefreshData();
                SecondsUntilRefresh = TimerIntervalSeconds;
                RefreshTimer.Start();
            }
            // Notified on every tick, so the progress bar and the displayed load time follow the
            // countdown.
            NotifyPropertyChanged("RefreshProgressBarProcessPercent");
            NotifyPropertyChanged("DataLoadedTimeStamp");
        }

        /// <summary>
        /// Null whenever the timer is stopped, because StopRefreshTimer discards the instance and
        /// StartRefreshTimer creates a new one.
        /// </summary>
        private DispatcherTimer RefreshTimer { get; set; }

        public void StartRefreshTimer()
        {
            if (RefreshTimer == null)
            {
                // A DispatcherTimer created this way raises Tick on the dispatcher of the creating
                // thread, so the ticks and the RefreshData calls they trigger run on that thread.
                RefreshTimer = new DispatcherTimer();
                // TimeSpan(days, hours, minutes, seconds, milliseconds) gives 100 ms, which is why
                // the counts run at ten per displayed second.
                RefreshTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                // The handler is attached only when a timer is created, so repeated starts on the
                // same timer do not subscribe it twice.
                RefreshTimer.Tick += RefreshTimerTick;
            }
            RefreshTimer.Start();
        }

        public void StopRefreshTimer()
        {
            if (RefreshTimer != null)
            {
                RefreshTimer.Stop();
                // Dropping the reference after Stop means the next StartRefreshTimer builds a
                // fresh timer with a single Tick subscription.
                RefreshTimer = null;
            }
        }
        #endregion

        #endregion
    }
}

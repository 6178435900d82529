/*
 * Presents one BACnet life safety zone as a bindable model on top of the library object passed to
 * the base class, with one property wrapper per supported property.
 * InitExistingPropertiesDictionary marks those properties as present. HandlePropCall fills the
 * matching wrapper from each decoded property and raises a change notification under the wrapper's
 * C# property name. Several read-only strings pick single entries out of the event message text
 * and time stamp lists. Adding or removing a zone member edits the local list first, then writes
 * the whole ZoneMembers list back to the device as one EPICS-style text string.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.Model;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Each readonly field below is created by a field initializer, so every wrapper exists before
    /// any property data arrives. Later reads update the same instance in place and never replace
    /// it.
    /// </summary>
    public class BACnetObjectLifeSafetyZone : BACnetObject
    {
        //Promitives
        private readonly BACnetPropertyObjectListUInt _lifeSafetyAlarmValues = new BACnetPropertyObjectListUInt(PropertyLabel.Life_Safety_Alarm_Values);
        /// <summary>
        /// Keeps the raw uint list as its Value. HandlePropCall also gives it a converted items
        /// source that pairs each number with a life safety state name.
        /// </summary>
        private readonly BACnetPropertyObjectListUInt _alarmValues = new BACnetPropertyObjectListUInt(PropertyLabel.Alarm_Values);
        /// <summary>
        /// Holds fault values. HandlePropCall labels these numbers with life safety state names,
        /// the same way as the alarm value lists.
        /// </summary>
        private readonly BACnetPropertyObjectListUInt _faultValues = new BACnetPropertyObjectListUInt(PropertyLabel.Fault_Values);
        /// <summary>
        /// Declared as a string list, but the device data is read as uints. HandlePropCall turns
        /// each number into a life safety mode name before storing it here.
        /// </summary>
        private readonly BACnetPropertyObjectListString _acceptedModes = new BACnetPropertyObjectListString(PropertyLabel.Accepted_Modes);
        /// <summary>
        /// Holds device/object references of the same shape as _zoneMembers. Unlike zone members,
        /// this class has no add or delete path that writes them back.
        /// </summary>
        private readonly BACnetPropertyObjectListBACnetDevObjReference _memberOf = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Member_Of);
        private readonly BACnetPropertyObjectInt _silenced = new BACnetPropertyObjectInt(PropertyLabel.Silenced);
        private readonly BACnetPropertyObjectInt _operationExpected = new BACnetPropertyObjectInt(PropertyLabel.Operation_Expected);
        private readonly BACnetPropertyObjectInt _maintenanceRequired = new BACnetPropertyObjectInt(PropertyLabel.Maintenance_Required);
        private readonly BACnetPropertyObjectString _deviceType = new BACnetPropertyObjectString(PropertyLabel.Device_Type);
        private readonly BACnetPropertyObjectInt _mode = new BACnetPropertyObjectInt(PropertyLabel.Mode);
        private readonly BACnetPropertyObjectInt _trackingValue = new BACnetPropertyObjectInt(PropertyLabel.Tracking_Value);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectListBACnetDevObjReference _zoneMembers = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Zone_Members);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectInt _presentValue = new BACnetPropertyObjectInt(PropertyLabel.Present_Value);
        /// <summary>
        /// The three time stamp strings below read from this wrapper, and only when it holds
        /// exactly three entries.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        /// <summary>
        /// The message texts are indexed by position. Index 0 feeds EventMessageTextToOffNormal, 1
        /// feeds EventMessageTextToFault and 2 feeds EventMessageTextToNormal.
        /// </summary>
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);

        /// <summary>
        /// The body adds nothing. In C# the field initializers run before the base constructor, so
        /// all wrappers already exist while base construction runs.
        /// </summary>
        public BACnetObjectLifeSafetyZone(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) :
            base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Return all supported property Ids
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            // A new list is built on each read. The 22 ids here are exactly the ones that
            // InitExistingPropertiesDictionary adds on top of the base set.
            get
            {
                var properties = new List<eBACnetPropertyId>()
                {
                    eBACnetPropertyId.ZoneMembers,
                    eBACnetPropertyId.EventMessageText,
                    eBACnetPropertyId.PresentValue,
                    eBACnetPropertyId.EventTimeStamps,
                    eBACnetPropertyId.AckedTransitions,
                    eBACnetPropertyId.NotificationClass,
                    eBACnetPropertyId.TimeDelay,
                    eBACnetPropertyId.OutOfService,
                    eBACnetPropertyId.EventEnable,
                    eBACnetPropertyId.NotifyType,
                    eBACnetPropertyId.EventState,
                    eBACnetPropertyId.TrackingValue,
                    eBACnetPropertyId.DeviceType,
                    eBACnetPropertyId.Mode,
                    eBACnetPropertyId.Silenced,
                    eBACnetPropertyId.OperationExpected,
                    eBACnetPropertyId.MaintenanceRequired,
                    eBACnetPropertyId.AcceptedModes,
                    eBACnetPropertyId.MemberOf,
                    eBACnetPropertyId.LifeSafetyAlarmValues,
                    eBACnetPropertyId.AlarmValues,
                    eBACnetPropertyId.FaultValues
                };
                return properties;
            }
        }

        /// <summary>
        /// These getters return the same readonly wrapper on every call. Callers and bindings
        /// change the contents through its Value and never swap the wrapper.
        /// </summary>
        public BACnetPropertyObjectListUInt LifeSafetyAlarmValues
        {
            get { return _lifeSafetyAlarmValues; }
        }

        public BACnetPropertyObjectListUInt AlarmValues
        {
            get { return _alarmValues; }
        }

        public BACnetPropertyObjectListUInt FaultValues
        {
            get { return _faultValues; }
        }

        public BACnetPropertyObjectListString AcceptedModes
        {
            get { return _acceptedModes; }
        }

        public BACnetPropertyObjectListBACnetDevObjReference MemberOf 
        {
            get { return _memberOf; }
        }

        public BACnetPropertyObjectInt Silenced
        {
            get { return _silenced; }
        }

        public BACnetPropertyObjectInt OperationExpected
        {
            get { return _operationExpected; }
        }

        public BACnetPropertyObjectInt MaintenanceRequired
        {
            get { return _maintenanceRequired; }
        }

        public BACnetPropertyObjectString DeviceType
        {
            get { return _deviceType; }
        }

        public BACnetPropertyObjectInt Mode
        {
            get { return _mode; }
        }

        public BACnetPropertyObjectInt TrackingValue
        {
            get { return _trackingValue; }
        }

        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        public BACnetPropertyObjectInt NotifyType
        {
            get { return _notifyType; }
        }

        public BACnetPropertyObjectBitArray EventEnable
        {
            get { return _eventEnable; }
        }

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        public BACnetPropertyObjectListBACnetDevObjReference ZoneMembers
        {
            get { return _zoneMembers; }
        }

        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get { return _ackedTransitions; }
        }

        public BACnetPropertyObjectInt PresentValue
        {
            get { return _presentValue; }
        }

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get { return _eventTimeStamps; }
        }

        /// <summary>
        /// Returns an empty string unless the time stamp list is non-null and has exactly three
        /// entries. With two entries, for example, the result is empty even if one of them is the
        /// off-normal stamp. Choosing the entry is left to the wrapper's OffNormal member.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var time = string.Empty;
                // Count() here is the LINQ extension, so it works on any enumerable Value. It
                // walks the sequence when Value is not a collection.
                if ((_eventTimeStamps.Value != null) && (_eventTimeStamps.Value.Count() == 3))
                {
                    time = EventTimeStamps.OffNormal;
                }
                return time;
            }
        }

        /// <summary>
        /// Same three-entry rule as the off-normal stamp, but the text comes from the wrapper's
        /// Fault member.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var time = string.Empty;
                if ((_eventTimeStamps.Value != null) && (_eventTimeStamps.Value.Count() == 3))
                {
                    time = EventTimeStamps.Fault;
                }
                return time;
            }
        }

        /// <summary>
        /// Same three-entry rule, but the text comes from the wrapper's Normal member.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var time = string.Empty;
                if ((_eventTimeStamps.Value != null) && (_eventTimeStamps.Value.Count() == 3))
                {
                    time = EventTimeStamps.Normal;
                }
                return time;
            }
        }

        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        /// <summary>
        /// Returns the first message text, or an empty string when the list is null or has no
        /// entries. A one-entry list therefore still yields its single text here.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                if ((_eventMessageText.Value == null) || !_eventMessageText.Value.Any())
                {
                    return string.Empty;
                }
                else
                {
                    // ToArray copies the whole sequence on every read just to index it. For a list
                    // of three texts this returns element 0.
                    return _eventMessageText.Value.ToArray()[0];
                }
            }
        }

        /// <summary>
        /// Needs at least two entries. For a list of ["a","b"] this returns "b", and for a
        /// one-entry list it returns an empty string.
        /// </summary>
        public string EventMessageTextToFault
        {
            get
            {
                if ((_eventMessageText.Value == null) || (_eventMessageText.Value.Count < 2))
                {
                    return string.Empty;
                }
                else
                {
                    return _eventMessageText.Value.ToArray()[1];
                }
            }
        }

        /// <summary>
        /// Needs at least three entries. Any entries after index 2 are ignored.
        /// </summary>
        public string EventMessageTextToNormal
        {
            get
            {
                if ((_eventMessageText.Value == null) || (_eventMessageText.Value.Count < 3))
                {
                    return string.Empty;
                }
                else
                {
                    return _eventMessageText.Value.ToArray()[2];
                }
            }

        }

        /// <summary>
        /// Lets the base register its own properties first, then adds every id from PropertyIds
        /// with the value true. A single "ExistingProperties" notification is raised after all
        /// adds, not one per id.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            // PropertyIds builds a new list on each access, so this loop reads a fresh copy every
            // time the method runs.
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// The base handler runs first on every property. This switch then covers only the
        /// zone-specific ids, and any other id leaves these wrappers untouched. Most cases follow
        /// the same order: configure the wrapper with SetProperties, assign the decoded value, then
        /// raise a notification whose string must match the C# property name.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.OutOfService:
                    // Scalar properties pass eListType.None and a null items source because they
                    // have no selectable list.
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None, null);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None, null);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None, null);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break;
                case eBACnetPropertyId.EventMessageText:
                    // These four ids are handled by shared helpers that take the wrapper and Obj.
                    // This case sets no value and raises no notification of its own.
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.NotifyType:
                    // Each drop-down wrapper gets two read-only columns: Key shows the numeric id
                    // and Value shows its description. This case sets the columns before
                    // SetProperties, while the other drop-down cases set them afterwards.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    // The drop-down choices come from GetAllNotifyTypes. The selected value is the
                    // decoded integer.
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None, null);
                    // The whole bit array is replaced on each read.
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    // Also raises changes for EventEnableToOffNormal, EventEnableToNormal and
                    // EventEnableToFault, so bindings to those names refresh from the same bit
                    // array.
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    break;
                case eBACnetPropertyId.OperationExpected:
                    // The drop-down choices come from GetAllLifeSafetyOperations. The selected
                    // value is the decoded integer.
                    OperationExpected.SetProperties(prop, PropertyLabel.Operation_Expected, Obj, eListType.DropDownBox, GetAllLifeSafetyOperations());
                    OperationExpected.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    OperationExpected.Value = prop.DataToInt;
                    NotifyPropertyChanged("OperationExpected");
                    break;
                case eBACnetPropertyId.Silenced:
                    // The drop-down choices come from GetAllSilencedStates.
                    Silenced.SetProperties(prop, PropertyLabel.Silenced, Obj, eListType.DropDownBox, GetAllSilencedStates());
                    Silenced.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    Silenced.Value = prop.DataToInt;
                    NotifyPropertyChanged("Silenced");
                    break;
                case eBACnetPropertyId.Mode:
                    // The drop-down choices come from GetAllLifeSafetyModes. These are the same
                    // mode names that AcceptedModes builds from its uint list.
                    Mode.SetProperties(prop, PropertyLabel.Mode, Obj, eListType.DropDownBox, GetAllLifeSafetyModes());
                    Mode.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    Mode.Value = prop.DataToInt;
                    NotifyPropertyChanged("Mode");
                    break;
                case eBACnetPropertyId.DeviceType:
                    DeviceType.SetProperties(prop, PropertyLabel.Device_Type, Obj, eListType.None, null);
                    // Device type is free text, so it gets no drop-down source.
                    DeviceType.Value = prop.DataToString;
                    NotifyPropertyChanged("DeviceType");
                    break;
                case eBACnetPropertyId.TrackingValue:
                    // Tracking value and present value offer the same choices, both taken from
                    // GetAllLifeSafetyStates.
                    TrackingValue.SetProperties(prop, PropertyLabel.Tracking_Value, Obj, eListType.DropDownBox, GetAllLifeSafetyStates());
                    TrackingValue.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    TrackingValue.Value = prop.DataToInt;
                    NotifyPropertyChanged("TrackingValue");
                    break;
                case eBACnetPropertyId.MaintenanceRequired:
                    MaintenanceRequired.SetProperties(prop, PropertyLabel.Maintenance_Required, Obj, eListType.DropDownBox, GetAllMaintenances());
                    MaintenanceRequired.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    MaintenanceRequired.Value = prop.DataToInt;
                    NotifyPropertyChanged("MaintenanceRequired");
                    break;
                case eBACnetPropertyId.PresentValue:
                {
                    // The block braces give this case its own scope. The same holds for the later
                    // cases that declare locals with the same names.
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.DropDownBox, GetAllLifeSafetyStates());
                    PresentValue.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    PresentValue.Value = prop.DataToInt;
                    NotifyPropertyChanged("PresentValue");
                    break;
                }
                case eBACnetPropertyId.ZoneMembers:
                {
                    // DataToDeviceObjectReferenceList is read once, and convRef is the same
                    // reference as valueRef. The items source and Value are therefore handed one
                    // list instance rather than two separate reads.
                    var valueRef = prop.DataToDeviceObjectReferenceList;
                    var convRef = valueRef;
                    ZoneMembers.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true}
                    };
                    // Zone members use an editable list. AddNewZoneMemberReference and
                    // DeleteZoneMemberRef change the Value list set on the next line.
                    ZoneMembers.SetProperties(prop, PropertyLabel.Zone_Members, Obj, eListType.EditableList, convRef);
                    ZoneMembers.Value = valueRef;
                    NotifyPropertyChanged("ZoneMembers");
                    break;
                }
                case eBACnetPropertyId.MemberOf:
                {
                    // Same single-read pattern as ZoneMembers. Both variables refer to one list
                    // object.
                    var valueRef = prop.DataToDeviceObjectReferenceList;
                    var convRef = valueRef;
                    MemberOf.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true}
                    };
                    MemberOf.SetProperties(prop, PropertyLabel.Member_Of, Obj, eListType.EditableList, convRef);
                    MemberOf.Value = valueRef;
                    NotifyPropertyChanged("MemberOf");
                    break;
                }
                case eBACnetPropertyId.LifeSafetyAlarmValues:
                {
                    // When the device sends no list, value is null. Value then stays null while
                    // the items source is an empty list. For a non-null list, each uint is cast to
                    // eBACnetLifeSafetyState for its label.
                    var value = prop.DataToUintList;
                    List<KeyValueObjectUInt> convValues =
                        new List<KeyValueObjectUInt> {};
                    if (value != null)
                    {
                        // Enum.ToObject accepts numbers that have no named member, and ToString
                        // then gives the digits. A uint with no matching state name, such as 999,
                        // is shown as "999" rather than causing an error.
                        convValues.AddRange(value.Select(u => new KeyValueObjectUInt
                        {
                            Key = u,
                            Value = ((eBACnetLifeSafetyState)Enum.ToObject(typeof(eBACnetLifeSafetyState), u)).ToString()
                        }));
                    }

                    LifeSafetyAlarmValues.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    LifeSafetyAlarmValues.SetProperties(prop, PropertyLabel.Life_Safety_Alarm_Values, Obj, eListType.EditableList, convValues);
                    // Value keeps the raw uint list, possibly null. The Key/Value pairs exist only
                    // in the items source passed to SetProperties.
                    LifeSafetyAlarmValues.Value = value;
                    NotifyPropertyChanged("LifeSafetyAlarmValues");
                    break;
                }
                case eBACnetPropertyId.AlarmValues:
                {
                    // Same conversion as LifeSafetyAlarmValues. Alarm values are also labelled
                    // with life safety state names.
                    var value = prop.DataToUintList;
                    List<KeyValueObjectUInt> convValues =
                        new List<KeyValueObjectUInt>{};
                    if (value != null)
                    {
                        convValues.AddRange(value.Select(u => new KeyValueObjectUInt
                        {
                            Key = u,
                            Value = ((eBACnetLifeSafetyState)Enum.ToObject(typeof(eBACnetLifeSafetyState), u)).ToString()
                        }));
                    }
                    
                    AlarmValues.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    AlarmValues.SetProperties(prop, PropertyLabel.Alarm_Values, Obj, eListType.EditableList, convValues);
                    AlarmValues.Value = value;
                    NotifyPropertyChanged("AlarmValues");
                    break;
                }
                case eBACnetPropertyId.FaultValues:
                {
                    // Same conversion again, so fault values use life safety state names too.
                    var value = prop.DataToUintList;
                    List<KeyValueObjectUInt> convValues =
                        new List<KeyValueObjectUInt>{};
                    if (value != null)
                    {
                        convValues.AddRange(value.Select(u => new KeyValueObjectUInt
                        {
                            Key = u,
                            Value = ((eBACnetLifeSafetyState)Enum.ToObject(typeof(eBACnetLifeSafetyState), u)).ToString()
                        }));
                    }
                    FaultValues.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    FaultValues.SetProperties(prop, PropertyLabel.Fault_Values, Obj, eListType.EditableList, convValues);
                    FaultValues.Value = value;
                    NotifyPropertyChanged("FaultValues");
                    break;
                }
                case eBACnetPropertyId.AcceptedModes:
                {
                    // Value is replaced by a new empty list before filling. Earlier entries are
                    // dropped on every read, and a null device list leaves Value empty rather than
                    // null.
                    var value = prop.DataToUintList;
                    AcceptedModes.Value = new List<string>();
                    AcceptedModes.ItemsSourceColumns = new List<DataGridColumInfo>()
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    var convValues =
                        new List<KeyValueObject>();
                    if (value != null)
                    {
                        foreach (var entry in value)
                        {
                            // Each uint is cast straight to eBACnetLifeSafetyMode. Value then gets
                            // the name string, and the items source gets the pair of integer key
                            // and name. A number with no named mode appears as its digits in both.
                            var newEntry = (eBACnetLifeSafetyMode)entry;
                            AcceptedModes.Value.Add(newEntry.ToString());
                            //Converted values
                            convValues.Add(new KeyValueObject
                            {
                                Key = (int) newEntry,
                                Value = newEntry.ToString()
                            });
                        }
                    }
                    // Here SetProperties runs after Value has been filled. Most other cases call
                    // it before they assign Value.
                    AcceptedModes.SetProperties(prop, PropertyLabel.Accepted_Modes, Obj, eListType.EditableList, convValues);
                    NotifyPropertyChanged("AcceptedModes");
                    break;
                }
            }
        }

        /// <summary>
        /// Creates the list on first use, appends the entry, then writes the complete member list,
        /// not just the new entry. The write uses the project's write priority and APDU wait turns.
        /// A failed write only triggers the error report, and the new entry stays in the local
        /// list.
        /// </summary>
        public void AddNewZoneMemberReference(BACnetDevObjReference newEntry)
        {
            if (ZoneMembers.Value == null)
            {
                ZoneMembers.Value = new List<BACnetDevObjReference>();
            }
            ZoneMembers.Value.Add(newEntry);

            // The enum id is explicitly cast to the library's property id type that WriteProperty
            // expects.
            var linkListObject = (BACnetPropertyId)eBACnetPropertyId.ZoneMembers;

            // GetZoneMemberEpicsString reads ZoneMembers.Value, which already holds the new entry,
            // so the written text includes it.
            if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, linkListObject, null, GetZoneMemberEpicsString(), CurrentProject.ApduWaitTurns))
            {
                ReportWritePropertyValueUserError("ZoneMembers");
            }
            // The notification is raised whether or not the write succeeded.
            NotifyPropertyChanged("ZoneMembers");
        }

        /// <summary>
        /// Does nothing and writes nothing when the list is null or empty. Otherwise it removes the
        /// entry and rewrites the full list, in the same way as AddNewZoneMemberReference.
        /// </summary>
        public void DeleteZoneMemberRef(BACnetDevObjReference entry)
        {
            if (_zoneMembers.Value == null || !ZoneMembers.Value.Any())
            {
                return;
            }
            // List.Remove drops the first element equal to entry under the type's default
            // equality. If none matches, the list is unchanged but the write below still runs.
            ZoneMembers.Value.Remove(entry);

            var trendListObject = (BACnetPropertyId)eBACnetPropertyId.ZoneMembers;

            if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, trendListObject, null, GetZoneMemberEpicsString(), CurrentProject.ApduWaitTurns))
            {
                ReportWritePropertyValueUserError("ZoneMembers");
            }
            NotifyPropertyChanged("ZoneMembers");
        }

        /// <summary>
        /// Returns back the EPICS string to write the zone member property
        /// </summary>
        /// <returns></returns>
        private string GetZoneMemberEpicsString()
        {
            // Builds the member list as nested parenthesised text, one "(device,object)" group per
            // entry. Both callers guarantee Value is non-null: the add method creates the list and
            // the delete method returns early when it is null. Example: members (device 5, zone 1)
            // and (undefined device, point 2) give
            // "(((device,5),(life-safety-zone,1)),(-,(life-safety-point,2)))".
            var properties = "(";
            // ZoneMembers is the readonly wrapper, so the useful test is Value.Any(). An empty
            // list skips the loop, and the method returns "()".
            if ((ZoneMembers != null) && ZoneMembers.Value.Any())
            {
                foreach (var entry in ZoneMembers.Value)
                {
                    properties += "(";
                    // A reference with an undefined device is written as "-" in place of the
                    // device group.
                    if (entry.DeviceId == BACnetObjectId.Undefined)
                    {
                        properties += "-,";
                    }
                    else
                    {
                        properties += "(device,";
                        properties += entry.DeviceId.instNumber;
                        properties += "),";
                    }

                    // Only two object types are written. Life safety zones get "life-safety-zone"
                    // and every other type is written as "life-safety-point". Only the instance
                    // number follows the type name.
                    if (entry.ObjectId.type == (BACnetObjectType)eBACnetObjectType.LifeSafetyZone)
                    {
                        properties += "(life-safety-zone,";
                    }
                    else
                    {
                        properties += "(life-safety-point,";
                    }

                    properties += entry.ObjectId.instNumber;
                    properties += ")";
                    properties += "),";
                }
                // Each group ends with ",", so this strips the single trailing comma left by the
                // last member. It runs only when there was at least one member.
                properties = properties.Substring(0, properties.Length - 1);
            }
            properties += ")";
            return properties;
        }
    }
}

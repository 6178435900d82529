/*
 * Wraps a base-library BACnet object as a bindable model of an access door, holding one property
 * wrapper per door property and updating it as property reads come in. The base constructor
 * receives the library object, project and read-multiple flag. InitExistingPropertiesDictionary
 * marks the door's property ids as present. HandlePropCall is then called once per received
 * property: it dispatches on the property id, calls SetProperties and then assigns Value on the
 * matching wrapper, and raises a change notification under the public property's name so bound
 * views re-read it. Read-only getters split the event message texts and event time stamps into
 * their three transitions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectAccessDoor : BACnetObject
    {
        /// <summary>
        /// Every wrapper is readonly and built with its display label, so each keeps one instance
        /// for the object's whole life; HandlePropCall fills it in place rather than replacing it.
        /// </summary>
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        /// <summary>
        /// Event state is filled through HandleEventStateIntProperty rather than inline, and it is
        /// not among PropertyIds.
        /// </summary>
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        /// <summary>
        /// Filled when a priority array is read, at which point it is also linked to the present
        /// value wrapper and PresentValue is flagged commandable.
        /// </summary>
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
        /// <summary>
        /// Holds the relinquish default as text built by Obj.CreateEpicString, not as a typed
        /// value.
        /// </summary>
        private readonly BACnetPropertyObjectString _relinqishDefault = new BACnetPropertyObjectString(PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectString _presentValue = new BACnetPropertyObjectString(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectString _doorStatus = new BACnetPropertyObjectString(PropertyLabel.Door_Status);
        private readonly BACnetPropertyObjectString _lockStatus = new BACnetPropertyObjectString(PropertyLabel.Lock_Status);
        private readonly BACnetPropertyObjectString _securedStatus = new BACnetPropertyObjectString(PropertyLabel.Secured_Status);
        /// <summary>
        /// Holds the list of door member references shown as an editable two-column grid.
        /// </summary>
        private readonly BACnetPropertyObjectListBACnetDevObjReference _doorMembers = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Door_Members);
        /// <summary>
        /// The four door timing wrappers take their values from prop.DataToUint, so they hold
        /// unsigned integers only.
        /// </summary>
        private readonly BACnetPropertyObjectUInt _doorPulseTime = new BACnetPropertyObjectUInt(PropertyLabel.Door_Pulse_Time);
        private readonly BACnetPropertyObjectUInt _doorExtendedPulseTime = new BACnetPropertyObjectUInt(PropertyLabel.Door_Extended_Pulse_Time);
        private readonly BACnetPropertyObjectUInt _doorUnlockDelayTime = new BACnetPropertyObjectUInt(PropertyLabel.Door_Unlock_Delay_Time);
        private readonly BACnetPropertyObjectUInt _doorOpenTooLongTime = new BACnetPropertyObjectUInt(PropertyLabel.Door_Open_Too_Long_Time);
        private readonly BACnetPropertyObjectString _doorAlarmState = new BACnetPropertyObjectString(PropertyLabel.Door_Alarm_State);
        /// <summary>
        /// Field name is singular, but it backs the MaskedAlarmValues property and the
        /// Masked_Alarm_Values label.
        /// </summary>
        private readonly BACnetPropertyObjectString _maskedAlarmValue = new BACnetPropertyObjectString(PropertyLabel.Masked_Alarm_Values);
        private readonly BACnetPropertyObjectString _maintenanceRequired = new BACnetPropertyObjectString(PropertyLabel.Maintenance_Required);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectString _alarmValues = new BACnetPropertyObjectString(PropertyLabel.Alarm_Values);
        private readonly BACnetPropertyObjectString _faultValues = new BACnetPropertyObjectString(PropertyLabel.Fault_Values);
        /// <summary>
        /// Holds the notify type as an int chosen from a drop-down filled by GetAllNotifyTypes.
        /// </summary>
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        /// <summary>
        /// Holds the event message texts; the getters below read entries 0, 1 and 2 as
        /// to-offnormal, to-fault and to-normal.
        /// </summary>
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        /// <summary>
        /// Holds the event enable flags as a bit array decoded with prop.DataToBitArray.
        /// </summary>
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        /// <summary>
        /// Holds the event time stamps; the timestamp getters only read from it when it holds
        /// exactly three entries.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);

        /// <summary>
        /// Does no setup of its own, because the field initializers above have already created
        /// every wrapper before the base constructor runs.
        /// </summary>
        public BACnetObjectAccessDoor(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Builds a new list on each access, holding the 23 property ids that
        /// InitExistingPropertiesDictionary marks present. Out-of-service and event state are
        /// handled in HandlePropCall but are not in this list. DoorUunlockDelayTime is written as
        /// the enum spells it.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.PriorityArray,
                    eBACnetPropertyId.RelinquishDefault,
                    eBACnetPropertyId.DoorPulseTime,
                    eBACnetPropertyId.DoorExtendedPulseTime,
                    eBACnetPropertyId.DoorUunlockDelayTime,
                    eBACnetPropertyId.DoorOpenTooLongTime,
                    eBACnetPropertyId.TimeDelay,
                    eBACnetPropertyId.NotificationClass,
                    eBACnetPropertyId.EventTimeStamps,
                    eBACnetPropertyId.EventMessageText,
                    eBACnetPropertyId.EventEnable,
                    eBACnetPropertyId.AckedTransitions,
                    eBACnetPropertyId.PresentValue,
                    eBACnetPropertyId.DoorStatus,
                    eBACnetPropertyId.LockStatus,
                    eBACnetPropertyId.SecuredStatus,
                    eBACnetPropertyId.DoorMembers,
                    eBACnetPropertyId.DoorAlarmState,
                    eBACnetPropertyId.MaskedAlarmValues,
                    eBACnetPropertyId.MaintenanceRequired,
                    eBACnetPropertyId.AlarmValues,
                    eBACnetPropertyId.FaultValues,
                    eBACnetPropertyId.NotifyType
                };
            }
        }

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        public BACnetPropertyObjectString PresentValue
        {
            get { return _presentValue; }
        }

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        public BACnetPropertyObjectString RelinquishDefault
        {
            get { return _relinqishDefault; }
        }

        public BACnetPropertyObjectString DoorStatus
        {
            get { return _doorStatus; }
        }

        public BACnetPropertyObjectString LockStatus
        {
            get { return _lockStatus; }
        }

        public BACnetPropertyObjectString SecuredStatus
        {
            get { return _securedStatus; }
        }

        public BACnetPropertyObjectListBACnetDevObjReference DoorMembers
        {
            get { return _doorMembers; }
        }

        public BACnetPropertyObjectUInt DoorPulseTime
        {
            get { return _doorPulseTime; }
        }

        public BACnetPropertyObjectUInt DoorExtendedPulseTime
        {
            get { return _doorExtendedPulseTime; }
        }

        public BACnetPropertyObjectUInt DoorUnlockDelayTime
        {
            get { return _doorUnlockDelayTime; }
        }

        public BACnetPropertyObjectUInt DoorOpenTooLongTime
        {
            get { return _doorOpenTooLongTime; }
        }

        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        public BACnetPropertyObjectString DoorAlarmState
        {
            get { return _doorAlarmState; }
        }

        public BACnetPropertyObjectString MaskedAlarmValues
        {
            get { return _maskedAlarmValue; }
        }

        public BACnetPropertyObjectString MaintenanceRequired
        {
            get { return _maintenanceRequired; }
        }

        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        public BACnetPropertyObjectString AlarmValues
        {
            get { return _alarmValues; }
        }

        public BACnetPropertyObjectString FaultValues
        {
            get { return _faultValues; }
        }

        public BACnetPropertyObjectInt NotifyType
        {
            get { return _notifyType; }
        }

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get { return _eventTimeStamps; }
        }

        /// <summary>
        /// Returns the to-offnormal time stamp, but only when the stamps hold exactly three
        /// entries. For example, a Value with two entries, or a null Value, yields an empty string,
        /// and so does one with four. The count check goes through the field, while the text comes
        /// through EventTimeStamps, which returns that same field.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var s = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    s = EventTimeStamps.OffNormal;
                }
                return s;
            }
        }

        /// <summary>
        /// Returns the to-fault time stamp under the same null and exactly-three-entries check, and
        /// an empty string otherwise.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var s = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    s = EventTimeStamps.Fault;
                }
                return s;
            }
        }

        /// <summary>
        /// Returns the to-normal time stamp under the same null and exactly-three-entries check,
        /// and an empty string otherwise.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var s = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    s = EventTimeStamps.Normal;
                }
                return s;
            }
        }

        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        /// <summary>
        /// Returns the first message text, or an empty string when the list has no entries.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                if (_eventMessageText == null || !_eventMessageText.Value.Any())
                {
                    return string.Empty;
                }
                // ToArray copies the whole list on each read just to take one element.
                return _eventMessageText.Value.ToArray()[0];
            }
        }

        /// <summary>
        /// Returns the second message text. A list with only one entry gives an empty string,
        /// because Count &lt; 2 stops before index 1 is read.
        /// </summary>
        public string EventMessageTextToFault
        {
            get
            {
                if (_eventMessageText == null || _eventMessageText.Value.Count < 2)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[1];
            }
        }

        /// <summary>
        /// Returns the third message text. One or two entries give an empty string, because Count
        /// &lt; 3 guards index 2.
        /// </summary>
        public string EventMessageTextToNormal
        {
            get
            {
                if (_eventMessageText == null || _eventMessageText.Value.Count < 3)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[2];
            }
        }

        public BACnetPropertyObjectBitArray EventEnable
        {
            get { return _eventEnable; }
        }

        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get { return _ackedTransitions; }
        }

        /// <summary>
        /// Runs the base setup first, then adds each id from PropertyIds with true. The door
        /// entries therefore sit alongside whatever the base put into ExistingProperties.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var eBacnetPropertyId in PropertyIds)
            {
                ExistingProperties.Add(eBacnetPropertyId, true);
            }
            // Raised once, after all entries have been added, so views bound to ExistingProperties
            // re-read the filled collection.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Runs the base handling first, then routes by property id. Ids with no case here get
        /// nothing beyond the base handling. Each case calls SetProperties with prop, a label, Obj,
        /// a list type and an optional items source, then assigns Value, then notifies. The string
        /// passed to NotifyPropertyChanged must match the public property's name, or bindings to it
        /// will not refresh.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.OutOfService:

                    // SetProperties comes before Value in every case, so the wrapper is bound to
                    // this prop and Obj before it receives the decoded data.
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None, null);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None, null);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                // Besides EventEnable, three per-transition names are raised, so bindings on each
                // of those names re-read after the bit array changes.
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None, null);
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToNormal");
                    break;
                case eBACnetPropertyId.AckedTransitions:
                    // Acked transitions, event state, time stamps and message texts are filled by
                    // shared helpers that take prop, the wrapper and Obj.
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.AlarmValues:
                    // In each text-valued case, Obj.CreateEpicString runs on prop first. The
                    // wrapper then takes prop.EpicsString as its value, and WriteEpicsString is
                    // set to true. The same three steps repeat for present value, relinquish
                    // default, the status and alarm properties, and maintenance required.
                    AlarmValues.SetProperties(prop, PropertyLabel.Alarm_Values, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    AlarmValues.Value = prop.EpicsString;
                    AlarmValues.WriteEpicsString = true;
                    NotifyPropertyChanged("AlarmValues");
                    break;
                case eBACnetPropertyId.FaultValues:
                    FaultValues.SetProperties(prop, PropertyLabel.Fault_Values, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    FaultValues.Value = prop.EpicsString;
                    FaultValues.WriteEpicsString = true;
                    NotifyPropertyChanged("FaultValues");
                    break;
                case eBACnetPropertyId.NotifyType:
                    // Columns are assigned before SetProperties: the Key column shows the ID
                    // read-only, and the Value column shows the description read-only. The list
                    // type is DropDownBox, with GetAllNotifyTypes as its items source.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    // The selected notify type is stored as the int decoded by prop.DataToInt.
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    PresentValue.Value = prop.EpicsString;
                    PresentValue.WriteEpicsString = true;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // Marks the present value commandable whenever the device reports a priority
                    // array, whether or not PresentValue has been read yet, since it flags the
                    // existing wrapper.
                    PresentValue.IsCommandable = true;
                    var coll = prop.DataToPriorityArray;
                    var source = new List<KeyValueObject>();
                    // Fills source from the decoded priority array so the editable list has one
                    // row per entry.
                    GetItemsSourcePriorityArray(source, coll);
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, source);
                    PriorityArray.Value = coll;
                    // Links the present value wrapper to the priority array, and raises only
                    // PriorityArray although PresentValue.IsCommandable also changed.
                    PriorityArray.PresentValue = PresentValue;
                    // The priority number in the Key column is read-only, while the value in the
                    // Value column can be edited in the grid.
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Wert, IsReadOnly = false}
                    };
                    NotifyPropertyChanged("PriorityArray");
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    RelinquishDefault.Value = prop.EpicsString;
                    RelinquishDefault.WriteEpicsString = true;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case eBACnetPropertyId.DoorStatus:
                    DoorStatus.SetProperties(prop, PropertyLabel.Door_Status, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    DoorStatus.Value = prop.EpicsString;
                    DoorStatus.WriteEpicsString = true;
                    NotifyPropertyChanged("DoorStatus");
                    break;
                case eBACnetPropertyId.LockStatus:
                    LockStatus.SetProperties(prop, PropertyLabel.Lock_Status, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    LockStatus.Value = prop.EpicsString;
                    LockStatus.WriteEpicsString = true;
                    NotifyPropertyChanged("LockStatus");
                    break;
                case eBACnetPropertyId.SecuredStatus:
                    SecuredStatus.SetProperties(prop, PropertyLabel.Secured_Status, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    SecuredStatus.Value = prop.EpicsString;
                    SecuredStatus.WriteEpicsString = true;
                    NotifyPropertyChanged("SecuredStatus");
                    break;
                case eBACnetPropertyId.DoorMembers:
                    var doorMembers = prop.DataToDeviceObjectReferenceList;
                    // targetList is just another name for doorMembers, so SetProperties receives
                    // the same list as items source that Value receives below.
                    var targetList = doorMembers;
                    // Both the object id and the device id columns are read-only, even though the
                    // list type is EditableList.
                    DoorMembers.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true}
                    };
                    DoorMembers.SetProperties(prop, PropertyLabel.Door_Members, Obj, eListType.EditableList, targetList);
                    DoorMembers.Value = doorMembers;
                    NotifyPropertyChanged("DoorMembers");
                    break;
                case eBACnetPropertyId.DoorPulseTime:
                    DoorPulseTime.SetProperties(prop, PropertyLabel.Door_Pulse_Time, Obj, eListType.None, null);
                    DoorPulseTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("DoorPulseTime");
                    break;
                case eBACnetPropertyId.DoorExtendedPulseTime:
                    DoorExtendedPulseTime.SetProperties(prop, PropertyLabel.Door_Extended_Pulse_Time, Obj, eListType.None, null);
                    DoorExtendedPulseTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("DoorExtendedPulseTime");
                    break;
                // The enum case is spelled DoorUunlockDelayTime, while the notification uses
                // DoorUnlockDelayTime to match the public property.
                case eBACnetPropertyId.DoorUunlockDelayTime:
                    DoorUnlockDelayTime.SetProperties(prop, PropertyLabel.Door_Unlock_Delay_Time, Obj, eListType.None, null);
                    DoorUnlockDelayTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("DoorUnlockDelayTime");
                    break;
                case eBACnetPropertyId.DoorOpenTooLongTime:
                    DoorOpenTooLongTime.SetProperties(prop, PropertyLabel.Door_Open_Too_Long_Time, Obj, eListType.None, null);
                    DoorOpenTooLongTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("DoorOpenTooLongTime");
                    break;
                case eBACnetPropertyId.DoorAlarmState:
                    DoorAlarmState.SetProperties(prop, PropertyLabel.Door_Alarm_State, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    DoorAlarmState.Value = prop.EpicsString;
                    DoorAlarmState.WriteEpicsString = true;
                    NotifyPropertyChanged("DoorAlarmState");
                    break;
                case eBACnetPropertyId.MaskedAlarmValues:
                    MaskedAlarmValues.SetProperties(prop, PropertyLabel.Masked_Alarm_Values, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    MaskedAlarmValues.Value = prop.EpicsString;
                    MaskedAlarmValues.WriteEpicsString = true;
                    NotifyPropertyChanged("MaskedAlarmValues");
                    break;
                case eBACnetPropertyId.MaintenanceRequired:
                    MaintenanceRequired.SetProperties(prop, PropertyLabel.Maintenance_Required, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    MaintenanceRequired.Value = prop.EpicsString;
                    MaintenanceRequired.WriteEpicsString = true;
                    NotifyPropertyChanged("MaintenanceRequired");
                    break;
                // TimeDelay follows the same unsigned-integer pattern as the door timing cases.
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None, null);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break;
                // Time stamps are decoded by HandleEventTimeStampProperty into the wrapper that
                // the three timestamp getters read.
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                // Message texts are filled by HandleEventMessageTextProperty, and the index-based
                // getters then read entries 0 to 2 from it.
                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
            }
        }
    }
}

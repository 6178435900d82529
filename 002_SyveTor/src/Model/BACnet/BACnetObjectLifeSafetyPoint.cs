using System;
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Windows.Controls;
namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// The Life Safety Point object is a supporting object type that defines the characteristics of Boolean physical inputs that may be combined with other objects types to provide alternative forms of notification in life safety systems. 
    /// It may represent either a discrete physical input or a state of the system as determined by a device, such as a prerecorded fire alarm system programmed to broadcast its state. 
    /// More than one Life Safety Point object may reference the same physical or abstract input, with differing defined sets of states. 
    /// This object may also represent states of the local device, such as a command to perform tests, maintenance, or resets.
    /// </summary>
    public class BACnetObjectLifeSafetyPoint : BACnetObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BACnetObjectLifeSafetyPoint"/> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        /// <param name="currentProject">The current project.</param>
        /// <param name="deviceSupportsReadPropMultiple">if set to <c>true</c> [device supports read prop multiple].</param>
        public BACnetObjectLifeSafetyPoint(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
            
        }

        /// <summary>
        /// These identifiers are marked as present on the object by
        /// InitExistingPropertiesDictionary. The trailing numbers are the protocol property
        /// identifiers. A new list is built on every read, so callers cannot change the set that is
        /// shared.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
               {
                eBACnetPropertyId.AckedTransitions,  // 0
                eBACnetPropertyId.EventEnable,  // 35
                eBACnetPropertyId.EventTimeStamps,  // 130
                eBACnetPropertyId.EventMessageText,  // 351
                eBACnetPropertyId.EventState,  // 36
                eBACnetPropertyId.NotificationClass,  // 17
                eBACnetPropertyId.NotifyType,  // 72
                eBACnetPropertyId.OutOfService,  // 81
                eBACnetPropertyId.TimeDelay,  // 113
                eBACnetPropertyId.PresentValue,  // 85
                eBACnetPropertyId.Units,  // 117
                eBACnetPropertyId.TrackingValue,  // 164
                eBACnetPropertyId.DeviceType,  // 31
                eBACnetPropertyId.Mode,  // 160
                eBACnetPropertyId.Setting,  // 162
                eBACnetPropertyId.Silenced,  // 163
                eBACnetPropertyId.OperationExpected,  // 161
                eBACnetPropertyId.MaintenanceRequired,  // 158
                eBACnetPropertyId.DirectReading, // 156
                eBACnetPropertyId.AcceptedModes, // 175
                eBACnetPropertyId.MemberOf, // 159
                eBACnetPropertyId.LifeSafetyAlarmValues, // 166
                eBACnetPropertyId.AlarmValues, // 7
                eBACnetPropertyId.FaultValues, // 39
                };
            }
        }


        private readonly BACnetPropertyObjectInt _trackingValue = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Tracking_Value);
        /// <summary>
        /// Tracking_Value property wrapper object
        /// </summary>
        /// <value>The tracking value.</value>
        public BACnetPropertyObjectInt TrackingValue
        {
            get
            {
                return _trackingValue;
            }
        }

        private readonly BACnetPropertyObjectString _deviceType = new BACnetPropertyObjectString(StringTables.PropertyLabel.Device_Type);
        /// <summary>
        /// The Device_type property, if present, shall be a BACnetARRAY of two or fewer elements.The first array element shall convey either traditional input (0), latch input (1), normally closed supervised input (2), or normally open supervised input (3). 
        /// The second array element, which should always appear if present, shall convey an optional character string value used to describe the nature or any other pertinent characteristics of the device wired to the input. 
        /// The second array element shall always be Extended ASCII text, with values as contained in ISO/IEC 8859-1. 
        /// The length of the character string is limited by the lesser of the maximum field device description size or the maximum object name size supported in an implementation. 
        /// If Device_type is not present in the object, it shall be assumed to be a traditional input.
        /// This Property can not be changed.
        /// </summary>
        /// <value>The device type.</value>
        public BACnetPropertyObjectString DeviceType
        {
            get { return _deviceType; }
        }

        private readonly BACnetPropertyObjectInt _mode = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Mode);
        /// <summary>
        /// Mode property wrapper object
        /// </summary>
        /// <value>The mode.</value>
        public BACnetPropertyObjectInt Mode
        {
            get { return _mode; }
        }

        private readonly BACnetPropertyObjectInt _silenced = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Silenced);
        /// <summary>
        /// Silenced property wrapper object
        /// </summary>
        /// <value>The silenced.</value>
        public BACnetPropertyObjectInt Silenced
        {
            get { return _silenced; }
        }

        private readonly BACnetPropertyObjectInt _operationExpected = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Operation_Expected);
        /// <summary>
        /// Operation_Expected property wrapper object
        /// </summary>
        /// <value>The operation expected.</value>
        public BACnetPropertyObjectInt OperationExpected
        {
            get { return _operationExpected; }
        }

        private readonly BACnetPropertyObjectInt _maintenanceRequired = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Maintenance_Required);
        /// <summary>
        /// Maintenance_Required property wrapper object
        /// </summary>
        /// <value>The maintenance required.</value>
        public BACnetPropertyObjectInt MaintenanceRequired
        {
            get { return _maintenanceRequired; }
        }

        private readonly BACnetPropertyObjectByte _setting = new BACnetPropertyObjectByte(StringTables.PropertyLabel.Setting);
        /// <summary>
        /// Setting property wrapper object
        /// </summary>
        /// <value>The setting.</value>
        public BACnetPropertyObjectByte Setting
        {
            get { return _setting; }
        }

        private readonly BACnetPropertyObjectReal _directReading = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Direct_Reading);
        /// <summary>
        /// Optional 6.5.5 Direct_Reading
        /// </summary>
        /// <value>The direct reading.</value>
        public BACnetPropertyObjectReal DirectReading
        {
            get { return _directReading; }
        }

        private readonly BACnetPropertyObjectListString _acceptedModes = new BACnetPropertyObjectListString(StringTables.PropertyLabel.Accepted_Modes);
        /// <summary>
        /// Optional 6.5.2 Accepted_Modes
        /// </summary>
        /// <value>The Accepted Modes.</value>
        public BACnetPropertyObjectListString AcceptedModes
        {
            get
            {
                return this._acceptedModes;
            }
        }

        private readonly BACnetPropertyObjectListBACnetDevObjReference _memberOf = new BACnetPropertyObjectListBACnetDevObjReference(StringTables.PropertyLabel.Member_Of);
        /// <summary>
        /// Optional 12.7 Member_Of
        /// </summary>
        /// <value>The member of.</value>
        public BACnetPropertyObjectListBACnetDevObjReference MemberOf
        {
            get
            {
                return this._memberOf;
            }
        }

        private readonly BACnetPropertyObjectListUInt _lifeSafetyAlarmValues = new BACnetPropertyObjectListUInt(StringTables.PropertyLabel.Life_Safety_Alarm_Values);
        /// <summary>
        /// 12.13.16 Life_Safety_Alarm_Values property, a List of Unsigned. This property, of type BACnetLIST of BACnetLifeSafetyState, is a read - only property which lists the alarm values to which the point may transition as a result of the occurrence of any significant value change (refer to 3.5.1). This property enables a peer BACnet device to determine, for example, that any value in the Present_Value property could represent an alarm condition, or that alarms may be limited to known values.
        /// </summary>
        /// <value>The life safety alarm values.</value>
        public BACnetPropertyObjectListUInt LifeSafetyAlarmValues
        {
            get
            {
                return this._lifeSafetyAlarmValues;
            }
        }

        private readonly BACnetPropertyObjectListUInt _alarmValues = new BACnetPropertyObjectListUInt(StringTables.PropertyLabel.Alarm_Values);
        /// <summary>
        /// Optional 12.13.3 Alarm_Values
        /// </summary>
        /// <value>The alarm values.</value>
        public BACnetPropertyObjectListUInt AlarmValues
        {
            get
            {
                return this._alarmValues;
            }
        }

        private readonly BACnetPropertyObjectListUInt _faultValues = new BACnetPropertyObjectListUInt(StringTables.PropertyLabel.Fault_Values);
        /// <summary>
        /// Optional 12.13.8 Fault_Values
        /// </summary>
        /// <value>The fault values.</value>
        public BACnetPropertyObjectListUInt FaultValues
        {
            get
            {
                return this._faultValues;
            }
        }

        private readonly BACnetPropertyObjectInt _unit = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Units);
        /// <summary>
        /// Optional 12.13.1 Units Property
        /// </summary>
        /// <value>The unit.</value>
        public BACnetPropertyObjectInt Unit
        {
            get
            {
                return this._unit;
            }
        }


        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(StringTables.PropertyLabel.Acked_Transitions);
        /// <summary>
        /// 12.13.19 Acked_Transitions Property
        /// </summary>
        /// <value>The acked transitions.</value>
        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get
            {
                return _ackedTransitions;
            }
        }

        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(StringTables.PropertyLabel.Event_Enable);
        /// <summary>
        /// Optional 12.2.35 Event_Enable second bit isn't used at life safety point objects
        /// </summary>
        /// <value>The event enable.</value>
        public BACnetPropertyObjectBitArray EventEnable
        {
            get
            {
                return _eventEnable;
            }
        }

        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(StringTables.PropertyLabel.Event_Message_Texts);
        /// <summary>
        /// Optional 12.13.e Event_Message_Texts
        /// </summary>
        /// <value>The event message text.</value>
        public BACnetPropertyObjectListString EventMessageText
        {
            get
            {
                return _eventMessageText;
            }
        }

        /// <summary>
        /// Gets the event message text to off normal time stamp.
        /// </summary>
        /// <value>The event message text to off normal time stamp.</value>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                string result = string.Empty;
                // A time stamp is shown only when the array holds exactly three entries, read as
                // to-offnormal, to-fault and to-normal. Any other count, or a null value, yields
                // an empty string instead of an out-of-range read.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.OffNormal;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the event message text to fault time stamp.
        /// </summary>
        /// <value>The event message text to fault time stamp.</value>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                string result = string.Empty;
                // Uses the same three-entry rule as the off-normal stamp, so all three stamp texts
                // appear or vanish together.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.Fault;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the event message text to normal time stamp.
        /// </summary>
        /// <value>The event message text to normal time stamp.</value>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                string result = string.Empty;
                // Uses the same three-entry rule as the other two stamps.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.Normal;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the event message text to off normal.
        /// </summary>
        /// <value>The event message text to off normal.</value>
        public string EventMessageTextToOffNormal
        {
            get
            {
                // Message texts are positional: index 0 is to-offnormal, 1 is to-fault and 2 is
                // to-normal. A null or empty list gives an empty string.
                if (_eventMessageText.Value == null || !_eventMessageText.Value.Any())
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[0];
            }
        }

        /// <summary>
        /// Gets the event message text to fault.
        /// </summary>
        /// <value>The event message text to fault.</value>
        public string EventMessageTextToFault
        {
            get
            {
                // This needs at least two entries, because the fault text sits at index 1. A
                // one-entry list still shows its off-normal text while this stays empty.
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 2)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[1];
            }
        }

        /// <summary>
        /// Gets the event message text to normal.
        /// </summary>
        /// <value>The event message text to normal.</value>
        public string EventMessageTextToNormal
        {
            get
            {
                // This needs all three entries, because the normal text sits at index 2.
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 3)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[2];
            }
        }

        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(StringTables.PropertyLabel.Event_Time_Stamps);
        /// <summary>
        /// 12.13.e Event_Time_Stamps property
        /// </summary>
        /// <value>The event time stamps.</value>
        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get
            {
                return _eventTimeStamps;
            }
        }

        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Event_State);
        /// <summary>
        /// 12.13.C Event_State Property
        /// </summary>
        public BACnetPropertyObjectInt EventState
        {
            get
            {
                return _eventState;
            }
        }

        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Notification_Class);
        /// <summary>
        /// Optional 12.13.a Notification_Class
        /// </summary>
        /// <value>The notification class.</value>
        public BACnetPropertyObjectUInt NotificationClass
        {
            get
            {
                return _notificationClass;
            }
        }

        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Notify_Type);
        /// <summary>
        /// Alarm 135-2008 12.13.2
        /// Event 135-2008 12.13.4
        /// </summary>
        /// <value>The type of the notify.</value>
        public BACnetPropertyObjectInt NotifyType
        {
            get
            {
                return _notifyType;
            }
        }

        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(StringTables.PropertyLabel.Out_Of_Service);
        /// <summary>
        /// Out_Of_Service property wrapper object
        /// </summary>
        /// <value><c>true</c> if [out of service]; otherwise, <c>false</c>.</value>
        public BACnetPropertyObjectBool OutOfService
        {
            get
            {
                return _outOfService;
            }
        }

        private readonly BACnetPropertyObjectInt _presentValue = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Present_Value);
        /// <summary>
        /// Present_Value property wrapper object
        /// </summary>
        /// <value>The gets the present value.</value>
        public BACnetPropertyObjectInt PresentValue
        {
            get
            {
                return _presentValue;
            }
        }

        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Time_Delay);
        /// <summary>
        /// Optional 12.13.22 Time_Delay
        /// </summary>
        /// <value>The time delay.</value>
        public BACnetPropertyObjectUInt TimeDelay
        {
            get
            {
                return _timeDelay;
            }
        }

        /// <summary>
        /// Initializes the existing properties dictionary.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // The base entries are registered first, and this object's own identifiers are added
            // on top of them.
            base.InitExistingPropertiesDictionary();

            foreach (var id in PropertyIds)
            {
                ExistingProperties.Add(id, true);
            }
            // This raises a single change notification after the whole batch, so bindings refresh
            // once with the complete set.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Gets the member of epics string.
        /// </summary>
        /// <returns></returns>
        private string GetMemberOfEpicsString()
        {
            // Builds Member_Of as nested parenthesised text for device documentation. An empty or
            // missing list gives "()". Two references, the first with an undefined device and
            // object instance 5, the second on device 12 with instance 7, give
            // "((-,(life-safety-zone,5)),((device,12),(life-safety-zone,7)))".
            var memberOfEpicsValue = "(";
            if (MemberOf != null && MemberOf.Value.Any())
            {
                foreach (var deviceObjectReference in MemberOf.Value)
                {
                    memberOfEpicsValue += "(";
                    // An undefined device part is written as "-" and no device instance number is
                    // emitted.
                    if (deviceObjectReference.DeviceId == BACnetObjectId.Undefined)
                    {
                        memberOfEpicsValue += "-,";
                    }
                    else
                    {
                        memberOfEpicsValue += "(device,";
                        memberOfEpicsValue += deviceObjectReference.DeviceId.instNumber;
                        memberOfEpicsValue += "),";
                    }

                    // The object part is always labelled life-safety-zone, whatever type the
                    // reference holds. Only the instance number is taken from the reference.
                    memberOfEpicsValue += "(life-safety-zone," + deviceObjectReference.ObjectId.instNumber;
                    memberOfEpicsValue += ")";
                    // Each entry ends with a comma so the entries can be joined without tracking
                    // which one is last. The one trailing comma is removed after the loop.
                    memberOfEpicsValue += "),";

                }
                // This step only runs when at least one entry was appended, so the string always
                // ends with a comma here and the cut never eats a parenthesis.
                memberOfEpicsValue = memberOfEpicsValue.Substring(0, memberOfEpicsValue.Length - 1); // crop 
            }
            // The closing parenthesis is added on both paths, which keeps the outer brackets
            // balanced even when there are no entries.
            memberOfEpicsValue += ")";

            return memberOfEpicsValue;
        }

        /// <summary>
        /// Handles the property call.
        /// </summary>
        /// <param name="prop">The property.</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base class handles the properties common to all objects first. The switch below
            // covers only this object type's identifiers, and an unlisted identifier falls through
            // with nothing done.
            base.HandlePropCall(prop);

            var propId = prop.PropertyId;
            switch (propId.EnumValue)
            {
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, StringTables.PropertyLabel.Event_Enable, Obj, eListType.None);
                    // The value is stored before the notifications, so bound views read the new
                    // bits. The three per-transition names are raised as well, because views bind
                    // to them separately from the bit array.
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    break;
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, StringTables.PropertyLabel.Notification_Class, Obj, eListType.None);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                case eBACnetPropertyId.NotifyType:
                    // The two read-only columns show the numeric key next to its readable name in
                    // the pick list.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true }
                    };

                    // The pick list comes from the notify-type table, and the stored value is the
                    // raw enumerated number.
                    NotifyType.SetProperties(prop, StringTables.PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, BACnetObject.GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, StringTables.PropertyLabel.Out_Of_Service, Obj, eListType.None);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, StringTables.PropertyLabel.Time_Delay, Obj, eListType.None);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break;
                case eBACnetPropertyId.PresentValue:
                    // Present_Value and Tracking_Value share the life-safety state table, so both
                    // show the same labels for the same number.
                    PresentValue.SetProperties(prop, StringTables.PropertyLabel.Present_Value, Obj, eListType.DropDownBox, BACnetObject.GetAllLifeSafetyStates());
                    PresentValue.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true }
                    };
                    PresentValue.Value = prop.DataToInt;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.Units:
                    Unit.SetProperties(prop, StringTables.PropertyLabel.Units, Obj, eListType.DropDownBox, BACnetObject.GetAllUnits());
                    // These are the same two key/description columns the other pick lists use,
                    // built here through Add calls.
                    Unit.ItemsSourceColumns = new List<DataGridColumInfo>();
                    Unit.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true });
                    Unit.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true });
                    Unit.Value = prop.DataToInt;
                    NotifyPropertyChanged("Unit");
                    break;
                case eBACnetPropertyId.TrackingValue:
                    // This uses the same state table as Present_Value.
                    TrackingValue.SetProperties(prop, StringTables.PropertyLabel.Tracking_Value, Obj, eListType.DropDownBox, BACnetObject.GetAllLifeSafetyStates());
                    TrackingValue.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true }
                    };
                    TrackingValue.Value = prop.DataToInt;
                    NotifyPropertyChanged("TrackingValue");
                    break;
                case eBACnetPropertyId.DeviceType:
                    DeviceType.SetProperties(prop, StringTables.PropertyLabel.Device_Type, Obj, eListType.None);
                    // The value is kept as a single string.
                    DeviceType.Value = prop.DataToString;
                    NotifyPropertyChanged("DeviceType");
                    break;
                case eBACnetPropertyId.Mode:
                    // Each enumerated property gets its own lookup table of modes, silenced
                    // states, operations or maintenance kinds. The raw number is stored, and the
                    // table supplies only the label.
                    Mode.SetProperties(prop, StringTables.PropertyLabel.Mode, Obj, eListType.DropDownBox, BACnetObject.GetAllLifeSafetyModes());
                    Mode.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true }
                    };
                    Mode.Value = prop.DataToInt;
                    NotifyPropertyChanged("Mode");
                    break;
                case eBACnetPropertyId.Silenced:
                    Silenced.SetProperties(prop, StringTables.PropertyLabel.Silenced, Obj, eListType.DropDownBox, BACnetObject.GetAllSilencedStates());
                    Silenced.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true }
                    };
                    Silenced.Value = prop.DataToInt;
                    NotifyPropertyChanged("Silenced");
                    break;
                case eBACnetPropertyId.OperationExpected:
                    OperationExpected.SetProperties(prop, StringTables.PropertyLabel.Operation_Expected, Obj, eListType.DropDownBox, BACnetObject.GetAllLifeSafetyOperations());
                    OperationExpected.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true }
                    };
                    OperationExpected.Value = prop.DataToInt;
                    NotifyPropertyChanged("OperationExpected");
                    break;
                case eBACnetPropertyId.MaintenanceRequired:
                    MaintenanceRequired.SetProperties(prop, StringTables.PropertyLabel.Maintenance_Required, Obj, eListType.DropDownBox, BACnetObject.GetAllMaintenances());
                    MaintenanceRequired.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true }
                    };
                    MaintenanceRequired.Value = prop.DataToInt;
                    NotifyPropertyChanged("MaintenanceRequired");
                    break;
                case eBACnetPropertyId.Setting:
                    Setting.SetProperties(prop, StringTables.PropertyLabel.Setting, Obj, eListType.None);
                    // The unsigned value is cast to a byte in an unchecked context, so only the
                    // low 8 bits are kept. For example, 300 is stored as 44.
                    Setting.Value = (byte)prop.DataToUint;
                    NotifyPropertyChanged("Setting");
                    break;
                case eBACnetPropertyId.DirectReading:
                    DirectReading.SetProperties(prop, StringTables.PropertyLabel.Direct_Reading, Obj, eListType.None);
                    // The value is read as a single-precision float.
                    DirectReading.Value = prop.DataToFloat;
                    NotifyPropertyChanged("DirectReading");
                    break;
                case eBACnetPropertyId.MemberOf:
                    // The same list instance serves as both the pick-list source and the stored
                    // value, so a change through one is seen through the other.
                    var memberOf = prop.DataToDeviceObjectReferenceList;
                    List<BACnetDevObjReference> list = memberOf;
                    MemberOf.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "ObjectId", Header = StringTables.Resources.ObjectId, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "DeviceId", Header = StringTables.Resources.DeviceId, IsReadOnly = true}
                    };

                    MemberOf.SetProperties(prop, StringTables.PropertyLabel.Member_Of, Obj, eListType.EditableList, list);
                    MemberOf.Value = memberOf;
                    NotifyPropertyChanged("MemberOf");
                    break;
                case eBACnetPropertyId.AcceptedModes:
                    var modes = prop.DataToUintList;
                    // A fresh list replaces the previous read's entries, so repeated reads do not
                    // pile up duplicates.
                    AcceptedModes.Value = new List<string>();
                    AcceptedModes.ItemsSourceColumns = new List<DataGridColumInfo>()
                       {
                           new DataGridColumInfo{PropertyName = "Key",Header = StringTables.Resources.ID,IsReadOnly = true},
                           new DataGridColumInfo{PropertyName = "Value",Header = StringTables.Resources.Description1,IsReadOnly = true}
                       };
                    List<KeyValueObject> list2 = new List<KeyValueObject>();
                    // A null decode leaves both the stored names and the display list empty
                    // instead of throwing.
                    if (modes != null)
                    {
                        foreach (uint mode in modes)
                        {
                            // Casting to the enum does not check the value. A number with no named
                            // member turns into its digits when ToString is called, so unknown
                            // modes still appear.
                            eBACnetLifeSafetyMode value = (eBACnetLifeSafetyMode)mode;
                            // Only names are stored here, while the display list keeps the key and
                            // name pairs.
                            AcceptedModes.Value.Add(value.ToString());
                            list2.Add(new KeyValueObject
                            {
                                Key = (int)value,
                                Value = value.ToString()
                            });
                        }
                    }


                    AcceptedModes.SetProperties(prop, StringTables.PropertyLabel.Accepted_Modes, Obj, eListType.EditableList,
                        list2);

                    NotifyPropertyChanged("AcceptedModes");
                    break;
                case eBACnetPropertyId.LifeSafetyAlarmValues:
                    var lifeSafetyAlarmValues = prop.DataToUintList;
                    var lifeSafetyAlarmValuesList = new List<KeyValueObjectUInt>();
                    // A null decode gives an empty display list, while Value itself is set to null
                    // below.
                    if (lifeSafetyAlarmValues != null)
                    {
                        // Enum.ToObject accepts numbers that are not defined. These turn into
                        // their digits as the label, so vendor values are listed rather than
                        // dropped.
                        lifeSafetyAlarmValuesList.AddRange(lifeSafetyAlarmValues.Select(u => new KeyValueObjectUInt
                        {
                            Key = u,
                            Value = ((eBACnetLifeSafetyState)Enum.ToObject(typeof(eBACnetLifeSafetyState), u)).ToString()
                        }));
                    }
                    LifeSafetyAlarmValues.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo{PropertyName = "Key",Header = StringTables.Resources.ID,IsReadOnly = true},
                        new DataGridColumInfo{PropertyName = "Value",Header = StringTables.Resources.Description1,IsReadOnly = true}
                    };
                    LifeSafetyAlarmValues.SetProperties(prop, StringTables.PropertyLabel.Life_Safety_Alarm_Values, Obj, eListType.EditableList,
                        lifeSafetyAlarmValuesList);
                    // The raw unsigned list is stored as the value, and the key/label pairs are
                    // used only for display.
                    LifeSafetyAlarmValues.Value = lifeSafetyAlarmValues;
                    NotifyPropertyChanged("LifeSafetyAlarmValues");
                    break;
                case eBACnetPropertyId.AlarmValues:
                    var alarmValues = prop.DataToUintList;
                    var alarmValuesList = new List<KeyValueObjectUInt>();
                    if (alarmValues != null)
                    {
                        // Alarm_Values is labelled with the life-safety state table, the same as
                        // Life_Safety_Alarm_Values.
                        alarmValuesList.AddRange(alarmValues.Select(u => new KeyValueObjectUInt
                        {
                            Key = u,
                            Value = ((eBACnetLifeSafetyState)Enum.ToObject(typeof(eBACnetLifeSafetyState), u)).ToString()
                        }));
                    }
                    AlarmValues.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo{PropertyName = "Key",Header = StringTables.Resources.ID,IsReadOnly = true},
                        new DataGridColumInfo{PropertyName = "Value",Header = StringTables.Resources.Description1,IsReadOnly = true}
                    };
                    AlarmValues.SetProperties(prop, StringTables.PropertyLabel.Alarm_Values, Obj, eListType.EditableList,
                        alarmValuesList);
                    AlarmValues.Value = alarmValues;
                    NotifyPropertyChanged("AlarmValues");
                    break;
                case eBACnetPropertyId.FaultValues:
                    var faultValues = prop.DataToUintList;
                    var faultValuesList = new List<KeyValueObjectUInt>();
                    if (faultValues != null)
                    {
                        // Fault_Values uses the same state table, and undefined numbers are shown
                        // as digits.
                        faultValuesList.AddRange(faultValues.Select(u => new KeyValueObjectUInt
                        {
                            Key = u,
                            Value = ((eBACnetLifeSafetyState)Enum.ToObject(typeof(eBACnetLifeSafetyState), u)).ToString()
                        }));
                    }
                    FaultValues.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo{PropertyName = "Key",Header = StringTables.Resources.ID,IsReadOnly = true},
                        new DataGridColumInfo{PropertyName = "Value",Header = StringTables.Resources.Description1,IsReadOnly = true}
                    };
                    FaultValues.SetProperties(prop, StringTables.PropertyLabel.Fault_Values, Obj, eListType.EditableList,
                        faultValuesList);
                    FaultValues.Value = faultValues;
                    NotifyPropertyChanged("FaultValues");
                    break;
                case eBACnetPropertyId.EventMessageText:
                    // Message texts are handled by the shared helper. The positional getters above
                    // then read index 0 to 2 from the list it stores.
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
            }

        }
    }
}

/*
 * Models a BACnet CharacterString Value object for the UI. It keeps one wrapper per supported
 * property, and each wrapper is created once with its display label.
 * `InitExistingPropertiesDictionary` registers a fixed list of property ids as present.
 * `HandlePropCall` receives each property read from the device, dispatches on its id, fills the
 * matching wrapper's metadata and value, and raises change notifications so bound views update.
 * Derived getters split the event message texts and event time stamps into their to-offnormal,
 * to-fault and to-normal parts.
 */
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectCharacterStringValue : BACnetObject
    {
        /// <summary>
        /// Every wrapper is a readonly field built at construction, so views can bind to a stable
        /// instance. `HandlePropCall` later only fills it and never replaces it.
        /// </summary>
        readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        /// <summary>
        /// Fault and alarm values are held as strings rather than lists. `HandlePropCall` fills
        /// them from the property's EPICS text form.
        /// </summary>
        readonly BACnetPropertyObjectString _faultValues = new BACnetPropertyObjectString(PropertyLabel.Fault_Values);
        readonly BACnetPropertyObjectString _alarmValues = new BACnetPropertyObjectString(PropertyLabel.Alarm_Values);
        readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        /// <summary>
        /// A dedicated priority-array wrapper type is used here because `HandlePropCall` links it
        /// to the PresentValue wrapper and gives it an editable list source.
        /// </summary>
        readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
        readonly BACnetPropertyObjectString _relinquishDefault = new BACnetPropertyObjectString(PropertyLabel.Relinquish_Default);
        readonly BACnetPropertyObjectString _presentValue = new BACnetPropertyObjectString(PropertyLabel.Present_Value);
        readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);

        public BACnetObjectCharacterStringValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// A new list is built on every access. It holds the 14 ids this object type adds to the
        /// existing-properties set on top of those the base registers.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                           {
                               eBACnetPropertyId.PresentValue,
                               eBACnetPropertyId.AckedTransitions,
                               eBACnetPropertyId.EventEnable,
                               eBACnetPropertyId.EventTimeStamps,
                               eBACnetPropertyId.EventMessageText,
                               eBACnetPropertyId.EventState,
                               eBACnetPropertyId.NotificationClass,
                               eBACnetPropertyId.NotifyType,
                               eBACnetPropertyId.OutOfService,
                               eBACnetPropertyId.PriorityArray,
                               eBACnetPropertyId.TimeDelay,
                               eBACnetPropertyId.RelinquishDefault,
                               eBACnetPropertyId.AlarmValues,
                               eBACnetPropertyId.FaultValues
                           };
            }
        }

        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get { return _ackedTransitions; }
        }

        public BACnetPropertyObjectBitArray EventEnable
        {
            get { return _eventEnable; }
        }

        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        public BACnetPropertyObjectString FaultValues
        {
            get { return _faultValues; }
        }

        public BACnetPropertyObjectString AlarmValues
        {
            get { return _alarmValues; }
        }

        /// <summary>
        /// Each of the three time-stamp getters returns an empty string unless exactly three stamps
        /// are loaded; only then does it read its slot from the wrapper. For example, a loaded
        /// array of two stamps yields "" here.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var result = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.OffNormal;
                }
                return result;
            }
        }

        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var result = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.Fault;
                }
                return result;
            }
        }

        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var result = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.Normal;
                }
                return result;
            }
        }

        /// <summary>
        /// The message texts are read by position: index 0 is to-offnormal, 1 is to-fault and 2 is
        /// to-normal. A null or empty list gives "".
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                if (_eventMessageText.Value == null || !_eventMessageText.Value.Any())
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[0];
            }
        }

        public string EventMessageTextToFault
        {
            get
            {
                // The count guard protects index 1. A list such as {"a"} yields "", and {"a", "b"}
                // yields "b".
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 2)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[1];
            }
        }

        public string EventMessageTextToNormal
        {
            get
            {
                // Needs at least three entries. {"a", "b"} gives "" here while
                // `EventMessageTextToFault` returns "b".
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 3)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[2];
            }
        }

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get { return _eventTimeStamps; }
        }

        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        public BACnetPropertyObjectInt NotifyType
        {
            get { return _notifyType; }
        }

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        public BACnetPropertyObjectString RelinquishDefault
        {
            get { return _relinquishDefault; }
        }

        public BACnetPropertyObjectString PresentValue
        {
            get { return _presentValue; }
        }

        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }


        /// <summary>
        /// The base entries are added first, then each id from `PropertyIds` is marked true. The
        /// final notification lets bindings on `ExistingProperties` re-evaluate after all ids are
        /// in.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            foreach (var id in PropertyIds)
            {
                ExistingProperties.Add(id, true);
            }

            NotifyPropertyChanged("ExistingProperties");
        }
        /// <summary>
        /// The base handler runs first for every property. Ids without a case below are left to it
        /// alone.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                // `SetProperties` is applied before `Value` is assigned, so the wrapper already
                // carries the property's metadata and label when the new bits arrive.
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None, null);
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    // Besides the wrapper itself, the three per-transition names are notified,
                    // because views bind to them as separate values derived from the same bits.
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    break;
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None, null);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                case eBACnetPropertyId.NotifyType:
                    // The column layout is assigned before `SetProperties`. `SetProperties`
                    // receives `GetAllNotifyTypes()` as the drop-down source, and both columns
                    // (`Key` as ID, `Value` as description) are read-only.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>()
                                                        {
                                                            new DataGridColumInfo()
                                                                {
                                                                    PropertyName = "Key",
                                                                    Header = Resources.ID,
                                                                    IsReadOnly = true
                                                                },
                                                            new DataGridColumInfo()
                                                                {
                                                                    PropertyName = "Value",
                                                                    Header = Resources.Description1,
                                                                    IsReadOnly = true
                                                                }
                                                        };
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None, null);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // When the priority array arrives, the present value is marked commandable.
                    PresentValue.IsCommandable = true;
                    // The decoded array is turned into key/value rows by
                    // `GetItemsSourcePriorityArray`, which fills `propArray`. Those rows serve as
                    // the editable list source, while the raw list becomes the wrapper's value.
                    var valueList = prop.DataToPriorityArray;
                    var propArray = new List<KeyValueObject>();
                    GetItemsSourcePriorityArray(propArray, valueList);
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, propArray);
                    PriorityArray.Value = valueList;
                    // Links the array to the PresentValue wrapper, so both are reachable from the
                    // priority array wrapper.
                    PriorityArray.PresentValue = PresentValue;
                    // Two read-only grid columns are shown: the key under the priority header and
                    // the value under the value header.
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>()
                                                        {
                                                            new DataGridColumInfo()
                                                                {
                                                                    PropertyName = "Key",
                                                                    Header = Resources.Prio,
                                                                    IsReadOnly = true
                                                                },
                                                            new DataGridColumInfo()
                                                                {
                                                                    PropertyName = "Value",
                                                                    Header = Resources.Wert,
                                                                    IsReadOnly = true
                                                                }
                                                        };
                    NotifyPropertyChanged("PriorityArray");
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj, eListType.None, null);
                    RelinquishDefault.Value = prop.DataToString;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.None, null);
                    PresentValue.Value = prop.DataToString;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.AlarmValues:
                    AlarmValues.SetProperties(prop, PropertyLabel.Alarm_Values, Obj, eListType.None, null);
                    // `CreateEpicString` fills `prop.EpicsString`, which then becomes the
                    // displayed value. `WriteEpicsString` is set true on the wrapper for this
                    // property.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    AlarmValues.Value = prop.EpicsString;
                    AlarmValues.WriteEpicsString = true;
                    NotifyPropertyChanged("AlarmValues");
                    break;
                case eBACnetPropertyId.FaultValues:
                    FaultValues.SetProperties(prop, PropertyLabel.Fault_Values, Obj, eListType.None, null);
                    // Handled the same way as AlarmValues: EPICS text is created for the property,
                    // stored as the value, and flagged with `WriteEpicsString`.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    FaultValues.Value = prop.EpicsString;
                    FaultValues.WriteEpicsString = true;
                    NotifyPropertyChanged("FaultValues");
                    break;
                case eBACnetPropertyId.EventMessageText:
                    // Message texts, time stamps, acked transitions and event state go through
                    // shared base helpers rather than inline code like the other cases.
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None, null);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break;
            }
        }
    }
}

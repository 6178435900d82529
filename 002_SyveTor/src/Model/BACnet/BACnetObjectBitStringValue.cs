/*
 * Models a BACnet Bit String Value object on top of the shared BACnetObject base. It keeps one
 * property wrapper per supported property and exposes each one, adding convenience accessors that
 * pick single entries out of the event texts, event time stamps and limit flags.
 * InitExistingPropertiesDictionary marks the ids in PropertyIds as existing. HandlePropCall routes
 * each read response by property id into the matching wrapper, sets up how that wrapper is
 * displayed, and raises change notifications so bound views refresh. In this class, only the
 * EventEnable setter sends a value back to the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using Resources = SyveTor.StringTables.Resources;

// ReSharper disable LocalizableElement

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// BACnet Bit String Value object
    /// </summary>
    public class BACnetObjectBitStringValue : BACnetObject
    {
        //DataMebers for Objects and Properties
        #region Datamembers

        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        /// <summary>
        /// Unlike most of the fields here, this one holds text: HandlePropCall stores the EPICS
        /// string built from the response, not a decoded bit array.
        /// </summary>
        private readonly BACnetPropertyObjectString _alarmValues = new BACnetPropertyObjectString(PropertyLabel.Alarm_Values);
        /// <summary>
        /// Holds one text per bit; HandlePropCall also turns the list into numbered key/value rows
        /// for display.
        /// </summary>
        private readonly BACnetPropertyObjectListString _bitText = new BACnetPropertyObjectListString(PropertyLabel.Bit_Text);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectBitArray _limitEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Limit_Enable);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        /// <summary>
        /// When a response for this property arrives, HandlePropCall links the wrapper to
        /// _presentValue and marks the present value as commandable.
        /// </summary>
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectBitArray _relinquishDefault = new BACnetPropertyObjectBitArray(PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectBitArray _presentValue = new BACnetPropertyObjectBitArray(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectBitArray _bitMask = new BACnetPropertyObjectBitArray(PropertyLabel.Bit_Mask);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BACnetObjectBitStringValue"/> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        /// <param name="currentProject">The current project.</param>
        /// <param name="deviceSupportsReadPropMultiple">if set to <c>true</c> [device supports read prop multiple].</param>
        public BACnetObjectBitStringValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        #region PropertySupport

        /// <summary>
        /// Builds a new list on every access. InitExistingPropertiesDictionary adds each id to
        /// ExistingProperties, so a property left out here is not marked as existing by this class.
        /// Priority is handled in HandlePropCall but is not listed.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds => new List<eBACnetPropertyId>
        {
            eBACnetPropertyId.PresentValue,
            eBACnetPropertyId.AckedTransitions,
            eBACnetPropertyId.EventEnable,
            eBACnetPropertyId.EventTimeStamps,
            eBACnetPropertyId.EventMessageText,
            eBACnetPropertyId.EventState,
            eBACnetPropertyId.LimitEnable,
            eBACnetPropertyId.NotificationClass,
            eBACnetPropertyId.NotifyType,
            eBACnetPropertyId.OutOfService,
            eBACnetPropertyId.PriorityArray,
            eBACnetPropertyId.TimeDelay,
            eBACnetPropertyId.RelinquishDefault,
            eBACnetPropertyId.BitMask,
            eBACnetPropertyId.AlarmValues,
            eBACnetPropertyId.BitText
        };

        #endregion

        #region Public Properties

        public BACnetPropertyObjectBitArray AckedTransitions => _ackedTransitions;

        public BACnetPropertyObjectString AlarmValues => _alarmValues;

        public BACnetPropertyObjectListString BitText => _bitText;

        /// <summary>
        /// Reads return the local wrapper.
        /// </summary>
        public BACnetPropertyObjectBitArray EventEnable
        {
            get { return _eventEnable; }
            // The setter does not assign _eventEnable. It only asks the device to write the value,
            // using the project's write priority and APDU wait turns. The local wrapper changes
            // only when a later read response passes through HandlePropCall.
            set
            {
                // A failed write is reported to the user under this property's name; no exception
                // is raised here.
                if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.EventEnable, value, CurrentProject.ApduWaitTurns))ReportWritePropertyValueUserError(nameof(EventEnable));
                // Raised whether or not the write succeeded, so bound views re-read the getter.
                NotifyPropertyChanged(nameof(EventEnable));
            }
        }

        public BACnetPropertyObjectListString EventMessageText => _eventMessageText;

        /// <summary>
        /// Returns the OffNormal stamp only when the time stamp array holds exactly three entries;
        /// otherwise it returns an empty string. For example, with two stamps the result is "".
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var eventMessageTextToOffNormalTimeStamp = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    eventMessageTextToOffNormalTimeStamp = EventTimeStamps.OffNormal;
                }
                return eventMessageTextToOffNormalTimeStamp;
            }
        }

        /// <summary>
        /// Uses the same exactly-three guard as the OffNormal accessor, so a null or short array
        /// yields an empty string rather than an error.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var eventMessageTextToFaultTimeStamp = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    eventMessageTextToFaultTimeStamp = EventTimeStamps.Fault;
                }
                return eventMessageTextToFaultTimeStamp;
            }
        }

        /// <summary>
        /// Uses the same exactly-three guard as the other time stamp accessors.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var eventMessageTextToNormalTimeStamp = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    eventMessageTextToNormalTimeStamp = EventTimeStamps.Normal;
                }
                return eventMessageTextToNormalTimeStamp;
            }
        }

        /// <summary>
        /// Takes entry 0 of the message text list. The Any check keeps an empty list from indexing
        /// out of range. ToArray copies the whole list on each read.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get { return _eventMessageText.Value != null && _eventMessageText.Value.Any() ? _eventMessageText.Value.ToArray()[0] : string.Empty; }
        }

        /// <summary>
        /// Needs at least two entries to read index 1. For example, with the texts ["A","B"] the
        /// to-offnormal text is "A", the to-fault text is "B" and the to-normal text is "".
        /// </summary>
        public string EventMessageTextToFault
        {
            get { return _eventMessageText.Value != null && _eventMessageText.Value.Count >= 2 ? _eventMessageText.Value.ToArray()[1] : string.Empty; }
        }

        /// <summary>
        /// Needs at least three entries to read index 2; with fewer it returns an empty string.
        /// </summary>
        public string EventMessageTextToNormal
        {
            get { return _eventMessageText.Value != null && _eventMessageText.Value.Count >= 3 ? _eventMessageText.Value.ToArray()[2] : string.Empty; }
        }

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps => _eventTimeStamps;

        public BACnetPropertyObjectInt EventState => _eventState;

        /// <summary>
        /// Bit 0 of Limit_Enable is read as the low limit flag. A null array gives false.
        /// </summary>
        public bool LowLimitEnable => _limitEnable.Value != null && _limitEnable.Value[0];

        /// <summary>
        /// Bit 1 of Limit_Enable is read as the high limit flag. A null array gives false.
        /// </summary>
        public bool HighLimitEnable => _limitEnable.Value != null && _limitEnable.Value[1];

        public BACnetPropertyObjectBitArray LimitEnable => _limitEnable;

        public BACnetPropertyObjectUInt NotificationClass => _notificationClass;

        public BACnetPropertyObjectInt NotifyType => _notifyType;

        public BACnetPropertyObjectBool OutOfService => _outOfService;

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray => _priorityArray;

        public BACnetPropertyObjectBitArray RelinquishDefault => _relinquishDefault;

        public BACnetPropertyObjectBitArray PresentValue => _presentValue;

        public BACnetPropertyObjectBitArray BitMask => _bitMask;

        public BACnetPropertyObjectUInt TimeDelay => _timeDelay;

        /// <summary>
        /// The base entries are added first, then this type's ids. The change notification comes
        /// last so bound views see the complete dictionary.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var id in PropertyIds) ExistingProperties.Add(id, true);
            NotifyPropertyChanged(nameof(ExistingProperties));
        }

        #endregion

        #region Property calls

        /// <summary>
        /// Handle read responses from device
        /// </summary>
        /// <param name="prop"></param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handles properties shared by all objects first. The switch then fills this
            // type's wrappers; ids without a case here are handled by the base only.
            base.HandlePropCall(prop);

            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.EventEnable:
                    // Each case follows the same order: SetProperties with the response metadata
                    // first, then Value from the decoded data, then the notification.
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None, null);
                    // The response data is decoded as a bit array.
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged(nameof(EventEnable));
                    // Also raises the three per-transition names so anything bound to them
                    // re-reads once the new bits arrive.
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    break;
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.AlarmValues:
                    AlarmValues.SetProperties(prop, PropertyLabel.Alarm_Values, Obj, eListType.None, null);
                    // CreateEpicString must run before the next line because it produces the
                    // prop.EpicsString value that is stored in AlarmValues.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
                    AlarmValues.Value = prop.EpicsString;
                    // Marks the stored value as an EPICS string.
                    AlarmValues.WriteEpicsString = true;
                    NotifyPropertyChanged(nameof(AlarmValues));
                    break;
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.LimitEnable:
                    LimitEnable.SetProperties(prop, PropertyLabel.Limit_Enable, Obj, eListType.None, null);
                    // The decoded bits feed LowLimitEnable and HighLimitEnable.
                    LimitEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged(nameof(LimitEnable));
                    // The two derived flags read _limitEnable, so they are notified here too;
                    // otherwise bound views would keep stale values.
                    NotifyPropertyChanged(nameof(HighLimitEnable));
                    NotifyPropertyChanged(nameof(LowLimitEnable));
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None, null);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged(nameof(NotificationClass));
                    break;
                case eBACnetPropertyId.NotifyType:
                    // Column definitions are set before SetProperties, which configures a
                    // drop-down list filled from GetAllNotifyTypes.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    // The stored value is the raw integer from the response.
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged(nameof(NotifyType));
                    break;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None, null);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged(nameof(OutOfService));
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // Receiving a priority array is what marks the present value as commandable.
                    PresentValue.IsCommandable = true;

                    var valuelist = prop.DataToPriorityArray;
                    var itemsSourceList = new List<KeyValueObject>();
                    // Fills itemsSourceList from the decoded priority values; the list is then
                    // handed to SetProperties as the editable list source.
                    GetItemsSourcePriorityArray(itemsSourceList, valuelist);
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, itemsSourceList);
                    PriorityArray.Value = valuelist;
                    // Links the priority array to the present value wrapper.
                    PriorityArray.PresentValue = PresentValue;
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true}
                    };
                    NotifyPropertyChanged(nameof(PriorityArray));
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj, eListType.None, null);
                    RelinquishDefault.Value = prop.DataToBitArray;
                    NotifyPropertyChanged(nameof(RelinquishDefault));
                    break;
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.None, null);
                    PresentValue.Value = prop.DataToBitArray;
                    NotifyPropertyChanged(nameof(PresentValue));
                    break;
                case eBACnetPropertyId.BitMask:
                    BitMask.SetProperties(prop, PropertyLabel.Bit_Mask, Obj, eListType.None, null);
                    BitMask.Value = prop.DataToBitArray;
                    NotifyPropertyChanged(nameof(BitMask));
                    break;
                // Priority is accepted but ignored here; only the base handling applies.
                case eBACnetPropertyId.Priority:
                    break;
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None, null);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged(nameof(TimeDelay));
                    break;
                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                case eBACnetPropertyId.BitText:
                    // A null decode leaves both the items source and Value null.
                    var data = prop.DataToStringList;
                    IEnumerable<KeyValueObject> keyValuePair = null;
                    if (data != null)
                    {
                        // Rows are numbered from 1 in list order. For example, ["Open","Closed"]
                        // becomes {1,"Open"} and {2,"Closed"}. ToList fixes the rows once instead
                        // of re-running the projection on each enumeration.
                        keyValuePair = data.Select((t, i) => new KeyValueObject {Key = i + 1, Value = t}).ToList();
                    }
                    // The numbered rows are passed to SetProperties as the source of an editable
                    // list.
                    BitText.SetProperties(prop, PropertyLabel.Bit_Text, Obj, eListType.EditableList, keyValuePair);
                    BitText.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    // Value keeps the plain string list, while the rows above serve only as the
                    // display source.
                    BitText.Value = data;
                    NotifyPropertyChanged(nameof(BitText));
                    break;
            }
        }
        #endregion
    }
}

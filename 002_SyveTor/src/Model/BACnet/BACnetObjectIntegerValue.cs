using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Integer Value for BACnet Explorer
    /// </summary>
    public class BACnetObjectIntegerValue : BACnetObject
    {
        #region Fields

        private readonly BACnetPropertyObjectInt _highLimit = new BACnetPropertyObjectInt(PropertyLabel.High_Limit);
        private readonly BACnetPropertyObjectInt _lowLimit = new BACnetPropertyObjectInt(PropertyLabel.Low_Limit);
        private readonly BACnetPropertyObjectUInt _deadband = new BACnetPropertyObjectUInt(PropertyLabel.Deadband);
        private readonly BACnetPropertyObjectUInt _covIncrement = new BACnetPropertyObjectUInt(PropertyLabel.COV_Increment);
        private readonly BACnetPropertyObjectInt _unit = new BACnetPropertyObjectInt(PropertyLabel.Units);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectBitArray _limitEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Limit_Enable);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectInt _relinquishDefault = new BACnetPropertyObjectInt(PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectInt _presentValue = new BACnetPropertyObjectInt(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BACnetObjectIntegerValue"/> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        /// <param name="currentProject"></param>
        /// <param name="deviceSupportsReadPropMultiple"></param>
        public BACnetObjectIntegerValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }
        #endregion

        #region Getters

        /// <summary>
        /// Gets the property ids.
        /// </summary>
        /// <value>
        /// The property ids.
        /// </value>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            // A new list is built on every read, so callers may enumerate it freely without
            // affecting later reads.
            get
            {
                // Every id listed here is marked as existing for this object type. Adding a
                // property needs an entry here as well as a case in HandlePropCall, or it will not
                // be flagged as present.
                return new List<eBACnetPropertyId>
                {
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
                    eBACnetPropertyId.PresentValue,
                    eBACnetPropertyId.Units,
                    eBACnetPropertyId.HighLimit,
                    eBACnetPropertyId.LowLimit,
                    eBACnetPropertyId.Deadband,
                    eBACnetPropertyId.CovIncrement
                };
            }
        }

        #region Observables

        /// <summary>
        /// Gets the high limit.
        /// </summary>
        /// <value>
        /// The high limit.
        /// </value>
        public BACnetPropertyObjectInt HighLimit
        {
            get { return _highLimit; }
        }

        /// <summary>
        /// Gets the low limit.
        /// </summary>
        /// <value>
        /// The low limit.
        /// </value>
        public BACnetPropertyObjectInt LowLimit
        {
            get { return _lowLimit; }
        }

        /// <summary>
        /// Gets the deadband.
        /// </summary>
        /// <value>
        /// The deadband.
        /// </value>
        public BACnetPropertyObjectUInt Deadband
        {
            get { return _deadband; }
        }

        /// <summary>
        /// Gets the COV increment.
        /// </summary>
        /// <value>
        /// The COV increment.
        /// </value>
        public BACnetPropertyObjectUInt CovIncrement
        {
            get { return _covIncrement; }
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public BACnetPropertyObjectInt Unit
        {
            get { return _unit; }
        }

        /// <summary>
        /// Gets the acked transitions.
        /// </summary>
        /// <value>
        /// The acked transitions.
        /// </value>
        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get { return _ackedTransitions; }
        }

        /// <summary>
        /// Gets the event enable.
        /// </summary>
        /// <value>
        /// The event enable.
        /// </value>
        public BACnetPropertyObjectBitArray EventEnable
        {
            get { return _eventEnable; }
        }

        /// <summary>
        /// Gets the event message text.
        /// </summary>
        /// <value>
        /// The event message text.
        /// </value>
        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        /// <summary>
        /// Gets the event message text to off normal time stamp.
        /// </summary>
        /// <value>
        /// The event message text to off normal time stamp.
        /// </value>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var tempReturn = string.Empty;
                // Value is null until the Event_Time_Stamps property has been received, so the
                // getter must tolerate being bound before any data arrives.
                if (_eventTimeStamps.Value != null)
                {
                    // Only a list of exactly three entries is read as the per-transition stamps; a
                    // null or other-length list gives an empty string, so a device that returns
                    // fewer or more entries shows no time stamp here.
                    if (_eventTimeStamps.Value.Count() == 3)
                        tempReturn = EventTimeStamps.OffNormal;
                }
                return tempReturn;
            }
        }

        /// <summary>
        /// Gets the event message text to fault time stamp.
        /// </summary>
        /// <value>
        /// The event message text to fault time stamp.
        /// </value>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var tempReturn = string.Empty;
                if (_eventTimeStamps.Value != null)
                {
                    // Same length rule as the off-normal stamp: anything but three entries yields
                    // an empty string rather than a partial match.
                    if (_eventTimeStamps.Value.Count() == 3)
                        tempReturn = EventTimeStamps.Fault;
                }
                return tempReturn;
            }
        }

        /// <summary>
        /// Gets the event message text to normal time stamp.
        /// </summary>
        /// <value>
        /// The event message text to normal time stamp.
        /// </value>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var tempReturn = string.Empty;
                if (_eventTimeStamps.Value != null)
                {
                    // Same length rule as the other two stamp getters; keep all three in step if
                    // the accepted length ever changes.
                    if (_eventTimeStamps.Value.Count() == 3)
                        tempReturn = EventTimeStamps.Normal;
                }
                return tempReturn;
            }
        }

        /// <summary>
        /// Gets the event message text to off normal.
        /// </summary>
        /// <value>
        /// The event message text to off normal.
        /// </value>
        public string EventMessageTextToOffNormal
        {
            get
            {
                // The message texts are read by position: index 0 is the off-normal text, 1 the
                // fault text, 2 the normal text. An empty or missing list gives an empty string
                // instead of throwing.
                if (_eventMessageText.Value == null || !_eventMessageText.Value.Any()) return string.Empty;
                var tempArray = _eventMessageText.Value.ToArray();
                return tempArray[0];
            }
        }

        /// <summary>
        /// Gets the event message text to fault.
        /// </summary>
        /// <value>
        /// The event message text to fault.
        /// </value>
        public string EventMessageTextToFault
        {
            get
            {
                // Needs at least two entries because index 1 is read; a one-entry list from the
                // device yields an empty string.
                if ((_eventMessageText.Value == null) || (_eventMessageText.Value.Count < 2))
                    return string.Empty;
                var tempArray = _eventMessageText.Value.ToArray();
                return tempArray[1];
            }
        }

        /// <summary>
        /// Gets the event message text to normal.
        /// </summary>
        /// <value>
        /// The event message text to normal.
        /// </value>
        public string EventMessageTextToNormal
        {
            get
            {
                // Needs at least three entries because index 2 is read; shorter lists yield an
                // empty string.
                if ((_eventMessageText.Value == null) || (_eventMessageText.Value.Count < 3))
                    return string.Empty;
                var tempArray = _eventMessageText.Value.ToArray();
                return tempArray[2];
            }
        }

        /// <summary>
        /// Gets the event time stamps.
        /// </summary>
        /// <value>
        /// The event time stamps.
        /// </value>
        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get { return _eventTimeStamps; }
        }

        /// <summary>
        /// Gets the state of the event.
        /// </summary>
        /// <value>
        /// The state of the event.
        /// </value>
        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        /// <summary>
        /// Gets the low limit enable.
        /// </summary>
        /// <value>
        /// The low limit enable.
        /// </value>
        public bool LowLimitEnable
        {
            // Bit 0 of Limit_Enable is the low-limit flag. A null array reads as disabled; a
            // non-null array shorter than one bit would throw here.
            get { return _limitEnable.Value != null && _limitEnable.Value[0]; }
        }

        /// <summary>
        /// Gets the high limit enable.
        /// </summary>
        /// <value>
        /// The high limit enable.
        /// </value>
        public bool HighLimitEnable
        {
            // Bit 1 of Limit_Enable is the high-limit flag. A null array reads as disabled; an
            // array with fewer than two bits would throw.
            get { return _limitEnable.Value != null && _limitEnable.Value[1]; }
        }

        /// <summary>
        /// Gets the limit enable.
        /// </summary>
        /// <value>
        /// The limit enable.
        /// </value>
        public BACnetPropertyObjectBitArray LimitEnable
        {
            get { return _limitEnable; }
        }

        /// <summary>
        /// Gets the notification class.
        /// </summary>
        /// <value>
        /// The notification class.
        /// </value>
        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        /// <summary>
        /// Gets the notify type.
        /// </summary>
        /// <value>
        /// The notify type.
        /// </value>
        public BACnetPropertyObjectInt NotifyType
        {
            get { return _notifyType; }
        }

        /// <summary>
        /// Gets the out of service.
        /// </summary>
        /// <value>
        /// The out of service.
        /// </value>
        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        /// <summary>
        /// Gets the priority array.
        /// </summary>
        /// <value>
        /// The priority array.
        /// </value>
        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        /// <summary>
        /// Gets the relinquish default.
        /// </summary>
        /// <value>
        /// The relinquish default.
        /// </value>
        public BACnetPropertyObjectInt RelinquishDefault
        {
            get { return _relinquishDefault; }
        }

        /// <summary>
        /// Gets the present value.
        /// </summary>
        /// <value>
        /// The present value.
        /// </value>
        public BACnetPropertyObjectInt PresentValue
        {
            get { return _presentValue; }
        }

        /// <summary>
        /// Gets the time delay.
        /// </summary>
        /// <value>
        /// The time delay.
        /// </value>
        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Initialises the existing properties dictionary.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // The base entries must be added first; this loop then adds the integer-value
            // properties on top. Dictionary.Add throws on a duplicate key, so an id already added
            // by the base would fail here.
            base.InitExistingPropertiesDictionary();
            foreach (var propId in PropertyIds)
            {
                ExistingProperties.Add(propId, true);
            }
            // Raised once after the whole batch so bound views refresh a single time rather than
            // once per id.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Handles the prop call.
        /// </summary>
        /// <param name="prop">The prop.</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handles the common properties first; ids it covers that are not listed
            // below fall through the switch without effect.
            base.HandlePropCall(prop);

            // Ids not handled by any case are ignored here, so an unknown property from the device
            // leaves this object unchanged.
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.EventEnable:
                    // Metadata is set before the value so the value is assigned to an already
                    // configured property object.
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj);
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    // The per-transition flags derive from the same bit array, so each derived
                    // name is raised along with EventEnable for bindings that use them.
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    break;
                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.LimitEnable:
                    LimitEnable.SetProperties(prop, PropertyLabel.Limit_Enable, Obj);
                    LimitEnable.Value = prop.DataToBitArray;
                    // HighLimitEnable and LowLimitEnable are computed from this bit array and
                    // raise no change of their own, so they are raised here after the value is
                    // set.
                    NotifyPropertyChanged("LimitEnable");
                    NotifyPropertyChanged("HighLimitEnable");
                    NotifyPropertyChanged("LowLimitEnable");
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                case eBACnetPropertyId.NotifyType:
                    // Columns are assigned before SetProperties so the drop-down list already has
                    // its layout when it receives the notify-type entries.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    // The notify type is stored as its raw integer; the drop-down maps it to a
                    // description through GetAllNotifyTypes.
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // Receiving a priority array marks the present value as commandable; objects
                    // whose device never returns this property leave the flag unchanged.
                    PresentValue.IsCommandable = true;
                    var list = prop.DataToPriorityArray;
                    var tmpList = new List<KeyValueObject>();
                    // Fills tmpList with the display items for the editable list from the decoded
                    // priority entries.
                    GetItemsSourcePriorityArray(tmpList, list);
                    // The decoded list and its display items are handed over separately: tmpList
                    // feeds the editor, while list becomes the stored value.
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, tmpList);
                    PriorityArray.Value = list;
                    // Links the priority array to the present value so that editing a priority
                    // slot can act on the same property object shown as the present value.
                    PriorityArray.PresentValue = PresentValue;
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true}
                    };
                    NotifyPropertyChanged("PriorityArray");

                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj);
                    RelinquishDefault.Value = prop.DataToInt;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
                    PresentValue.Value = prop.DataToInt;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.HighLimit:
                    HighLimit.SetProperties(prop, PropertyLabel.High_Limit, Obj);
                    HighLimit.Value = prop.DataToInt;
                    NotifyPropertyChanged("HighLimit");
                    break;
                case eBACnetPropertyId.LowLimit:
                    LowLimit.SetProperties(prop, PropertyLabel.Low_Limit, Obj);
                    LowLimit.Value = prop.DataToInt;
                    NotifyPropertyChanged("LowLimit");
                    break;
                case eBACnetPropertyId.CovIncrement:
                    CovIncrement.SetProperties(prop, PropertyLabel.COV_Increment, Obj);
                    // COV increment, deadband, notification class and time delay are decoded as
                    // unsigned integers, while the limits, units and values use signed integers.
                    CovIncrement.Value = prop.DataToUint;
                    NotifyPropertyChanged("CovIncrement");
                    break;
                case eBACnetPropertyId.Deadband:
                    Deadband.SetProperties(prop, PropertyLabel.Deadband, Obj);
                    Deadband.Value = prop.DataToUint;
                    NotifyPropertyChanged("Deadband");
                    break;
                case eBACnetPropertyId.Units:
                    // Unlike the notify type, the units drop-down gets its column layout after
                    // SetProperties; the column list is replaced each time the property arrives.
                    Unit.SetProperties(prop, PropertyLabel.Units, Obj, eListType.DropDownBox, GetAllUnits());
                    Unit.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    // The units code is kept as a raw integer; its description comes from the list
                    // supplied by GetAllUnits.
                    Unit.Value = prop.DataToInt;
                    NotifyPropertyChanged("Unit");
                    break;
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break;
            }
        }

        #endregion
    }
}

/*
 * Wraps a library BACnet pulse converter object so its properties can be shown and edited, keeping
 * one typed holder per property. InitExistingPropertiesDictionary adds the converter's property
 * ids as present after the base entries. HandlePropCall is the entry point for each value the
 * library object delivers: it lets the base class handle the value, then converts the raw data to
 * the holder's type, applies label and list settings, and raises change notifications. Read-only
 * string properties derive per-transition texts and timestamps from the event message text and
 * event timestamp holders, and return an empty string when the data is absent or too short. The
 * event enable property has a setter that writes to the device directly.
 */
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model.BACnet {
    /// <summary>
    /// BACnet object pulse converter
    /// </summary>
    public class BACnetObjectPulseConverter : BACnetObject {
        #region member variables
        /// <summary>
        /// One holder per property, each created with its display label. Because they are readonly,
        /// the getters below return the same instance for the object's lifetime, and HandlePropCall
        /// changes the contents in place.
        /// </summary>
        private readonly BACnetPropertyObjectReal _highLimit = new BACnetPropertyObjectReal(PropertyLabel.High_Limit);
        private readonly BACnetPropertyObjectReal _lowLimit = new BACnetPropertyObjectReal(PropertyLabel.Low_Limit);
        private readonly BACnetPropertyObjectReal _deadband = new BACnetPropertyObjectReal(PropertyLabel.Deadband);
        private readonly BACnetPropertyObjectReal _covIncrement = new BACnetPropertyObjectReal(PropertyLabel.COV_Increment);
        private readonly BACnetPropertyObjectInt _unit = new BACnetPropertyObjectInt(PropertyLabel.Units);
        /// <summary>
        /// Acked transitions, event enable and limit enable are all bit arrays. Of these, only
        /// event enable has a setter in this class, and that setter writes to the device.
        /// </summary>
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        /// <summary>
        /// Event message texts are kept as a list and read by position. Index 0 is off-normal, 1 is
        /// fault and 2 is normal, as the getters below use them.
        /// </summary>
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        /// <summary>
        /// The per-transition timestamp getters read this holder's OffNormal, Fault and Normal
        /// members, but only when exactly three entries are present.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectUInt _eventState = new BACnetPropertyObjectUInt(PropertyLabel.Event_State);
        /// <summary>
        /// Limit enable bits: bit 0 feeds LowLimitEnable and bit 1 feeds HighLimitEnable.
        /// </summary>
        private readonly BACnetPropertyObjectBitArray _limitEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Limit_Enable);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectReal _presentValue = new BACnetPropertyObjectReal(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectUInt _covPeriod = new BACnetPropertyObjectUInt(PropertyLabel.COV_Period);
        private readonly BACnetPropertyObjectUInt _countBeforeChange = new BACnetPropertyObjectUInt(PropertyLabel.Count_Before_Change);
        private readonly BACnetPropertyObjectUInt _count = new BACnetPropertyObjectUInt(PropertyLabel.Count);
        private readonly BACnetPropertyObjectReal _adjustValue = new BACnetPropertyObjectReal(PropertyLabel.Adjust_Value);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);
        private readonly BACnetPropertyObjectReal _scaleFactor = new BACnetPropertyObjectReal(PropertyLabel.Scale_Factor);
        private readonly BACnetPropertyObjectBACnetDateTime _updateTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Update_Time);
        private readonly BACnetPropertyObjectBACnetDateTime _countChangeTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Count_Change_Time);
        private readonly BACnetPropertyObjectString _inputReference = new BACnetPropertyObjectString(PropertyLabel.Input_Reference);
        #endregion

        #region constructors

        /// <summary>
        /// Init a new BACnetObjectPulseConverter instance
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="currentProject"></param>
        /// <param name="deviceSupportsReadPropMultiple"></param>
        public BACnetObjectPulseConverter(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple) {
        }
        #endregion

        #region private members
        /// <summary>
        /// Ids this object type adds to the base set in InitExistingPropertiesDictionary. A new
        /// list is built on every read, so each caller gets its own copy.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds {            
            get {
                return new List<eBACnetPropertyId> {
                    eBACnetPropertyId.HighLimit,
                    eBACnetPropertyId.LowLimit,
                    eBACnetPropertyId.Deadband,
                    eBACnetPropertyId.Units,
                    eBACnetPropertyId.CovIncrement,
                    eBACnetPropertyId.AckedTransitions,
                    eBACnetPropertyId.EventEnable,
                    eBACnetPropertyId.EventMessageText,                    
                    eBACnetPropertyId.EventTimeStamps,
                    eBACnetPropertyId.EventState,
                    eBACnetPropertyId.LimitEnable,
                    eBACnetPropertyId.OutOfService,
                    eBACnetPropertyId.NotificationClass,
                    eBACnetPropertyId.NotifyType,
                    eBACnetPropertyId.PresentValue,
                    eBACnetPropertyId.CovPeriod,
                    eBACnetPropertyId.CountBeforeChange,
                    eBACnetPropertyId.Count,
                    eBACnetPropertyId.AdjustValue,
                    eBACnetPropertyId.ScaleFactor,
                    eBACnetPropertyId.UpdateTime,
                    eBACnetPropertyId.CountChangeTime,
                    eBACnetPropertyId.InputReference,
                    eBACnetPropertyId.TimeDelay
                };
            } 
        }
        #endregion

        #region public properties
        /// <summary>
        /// high limit
        /// </summary>
        public BACnetPropertyObjectReal HighLimit {
            get {
                return _highLimit;
            }
        }
        /// <summary>
        /// low limit
        /// </summary>
        public BACnetPropertyObjectReal LowLimit {
            get {
                return _lowLimit;
            }
        }
        /// <summary>
        /// deadband
        /// </summary>
        public BACnetPropertyObjectReal Deadband {
            get {
                return _deadband;
            }
        }
        /// <summary>
        /// cov increment
        /// </summary>
        public BACnetPropertyObjectReal CovIncrement {
            get {
                return _covIncrement;
            }
        }
        /// <summary>
        /// unit
        /// </summary>
        public BACnetPropertyObjectInt Unit {
            get {
                return _unit;
            }
        }
        /// <summary>
        /// acked transitions
        /// </summary>
        public BACnetPropertyObjectBitArray AckedTransitions {
            get {
                return _ackedTransitions;
            }
        }
        /// <summary>
        /// event enable
        /// </summary>
        public BACnetPropertyObjectBitArray EventEnable {
            get { return _eventEnable; }
            // Sends the new bits to the device using the project's write priority and APDU wait
            // turns. This setter does not change the holder itself; in this class, the holder's
            // Value is set only in HandlePropCall.
            set {
                // When WriteProperty returns true, a write error is reported to the user under the
                // name EventEnable.
                if (Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.EventEnable, value, CurrentProject.ApduWaitTurns)) {
                    ReportWritePropertyValueUserError("EventEnable");
                }
                // Raised whatever the outcome of the write, so bound views read the getter again.
                NotifyPropertyChanged("EventEnable");
            }
        }
        /// <summary>
        /// event message text
        /// </summary>
        public BACnetPropertyObjectListString EventMessageText {
            // Holds the raw text list. The three EventMessageTextTo getters below pick entries
            // from it by position.
            get { return _eventMessageText; }
        }
        /// <summary>
        /// time stamp of the transition to off normal
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp {
            get {
                var eventMessageTextToOffNormal = string.Empty;
                // Timestamps are taken only when the array holds exactly three entries. With null,
                // or with any other count such as two entries, the result stays the empty string.
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3) {
                    eventMessageTextToOffNormal = EventTimeStamps.OffNormal;
                }
                return eventMessageTextToOffNormal;
            }
        }
        /// <summary>
        /// time stamp of the transition to fault
        /// </summary>
        public string EventMessageTextToFaultTimeStamp {
            get {
                var eventMessageTextToFault = string.Empty;
                // Same three-entry rule as the off-normal timestamp, but returns the holder's
                // Fault text.
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3) {
                    eventMessageTextToFault = EventTimeStamps.Fault;
                }
                return eventMessageTextToFault;
            }
        }
        /// <summary>
        /// time stamp of the transition to normal
        /// </summary>
        public string EventMessageTextToNormalTimeStamp {
            get {
                var eventMessageTextToNormal = string.Empty;
                // Same three-entry rule again, returning the holder's Normal text.
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3) {
                    eventMessageTextToNormal = EventTimeStamps.Normal;
                }
                return eventMessageTextToNormal;
            }
        }
        /// <summary>
        /// event message text of the transition to off normal
        /// </summary>
        public string EventMessageTextToOffNormal {
            get {
                // A null or empty list yields the empty string. Otherwise the first entry is the
                // off-normal text.
                if (EventMessageText.Value == null || !EventMessageText.Value.Any()) {
                    return string.Empty;
                }
                // ToArray copies the sequence on each read so that it can be indexed by position.
                return EventMessageText.Value.ToArray()[0];
            }
        }
        /// <summary>
        /// event message text of the transition to fault
        /// </summary>
        public string EventMessageTextToFault {
            get {
                // Needs at least two entries. For example, a one-entry list returns the empty
                // string, while the list ["a", "b", "c"] returns "b".
                if (EventMessageText.Value == null || EventMessageText.Value.Count() < 2) {
                    return string.Empty;
                }
                return EventMessageText.Value.ToArray()[1];
            }
        }
        /// <summary>
        /// event message text of the transition to normal
        /// </summary>
        public string EventMessageTextToNormal {
            get {
                // Needs at least three entries. A two-entry list gives the empty string here, even
                // though the off-normal and fault texts above are still returned.
                if (EventMessageText.Value == null || EventMessageText.Value.Count() < 3) {
                    return string.Empty;
                }
                return EventMessageText.Value.ToArray()[2];
            }
        }
        /// <summary>
        /// Event Time Stamps
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps {
            get {
                return _eventTimeStamps;
            }
        }
        /// <summary>
        /// Event State
        /// </summary>
        public BACnetPropertyObjectUInt EventState {
            get {
                return _eventState;
            }
        }
        /// <summary>
        /// low alarm enable
        /// </summary>
        public bool LowLimitEnable {
            get {
                // False until a bit array has arrived. After that, it returns bit 0 cast to bool.
                return LimitEnable.Value != null && (bool)LimitEnable.Value[0];
            }
        }
        /// <summary>
        /// high alarm enable
        /// </summary>
        public bool HighLimitEnable {
            get {
                // Reads bit 1 instead. For example, bits [true, false] give LowLimitEnable true
                // and HighLimitEnable false.
                return LimitEnable.Value != null && (bool)LimitEnable.Value[1];
            }
        }
        /// <summary>
        /// limit enable
        /// </summary>
        public BACnetPropertyObjectBitArray LimitEnable {
            get {
                return _limitEnable;
            }
        }
        /// <summary>
        /// notification class
        /// </summary>
        public BACnetPropertyObjectUInt NotificationClass {
            get {
                return _notificationClass;
            }
        }
        /// <summary>
        /// notify type
        /// </summary>
        public BACnetPropertyObjectInt NotifyType {
            get {
                return _notifyType;
            }
        }
        /// <summary>
        /// out of service
        /// </summary>
        public BACnetPropertyObjectBool OutOfService {
            get {
                return _outOfService;
            }
        }
        /// <summary>
        /// present value
        /// </summary>
        public BACnetPropertyObjectReal PresentValue {
            get {
                return _presentValue;
            }
        }
        /// <summary>
        /// cov period
        /// </summary>
        public BACnetPropertyObjectUInt CovPeriod {
            get {
                return _covPeriod;
            }
        }
        /// <summary>
        /// count before change
        /// </summary>
        public BACnetPropertyObjectUInt CountBeforeChange {
            get {
                return _countBeforeChange;
            }
        }
        /// <summary>
        /// count
        /// </summary>
        public BACnetPropertyObjectUInt Count {
            get {
                return _count;
            }
        }
        /// <summary>
        /// adjust value
        /// </summary>
        public BACnetPropertyObjectReal AdjustValue {
            get {
                return _adjustValue;
            }
        }
        /// <summary>
        /// time delay
        /// </summary>
        public BACnetPropertyObjectUInt TimeDelay {
            get {
                return _timeDelay;
            }
        }
        /// <summary>
        /// scale factor
        /// </summary>
        public BACnetPropertyObjectReal ScaleFactor {
            get {
                return _scaleFactor;
            }
        }
        /// <summary>
        /// update time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime UpdateTime {
            get {
                return _updateTime;
            }
        }
        /// <summary>
        /// count change time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime CountChangeTime {
            get {
                return _countChangeTime;
            }
        }
        /// <summary>
        /// input reference
        /// </summary>
        public BACnetPropertyObjectString InputReference {
            get {
                return _inputReference;
            }
        }
        #endregion

        #region public member method

        /// <summary>
        /// initialize properties dictionary
        /// </summary>
        public override void InitExistingPropertiesDictionary() {
            // Base entries go in first. Then each converter id is added as present, followed by a
            // single notification for the whole dictionary so bindings reload it.
            base.InitExistingPropertiesDictionary();
            foreach (var id in PropertyIds) {
                ExistingProperties.Add(id, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// handle the prop calls
        /// </summary>
        /// <param name="prop"></param>
        public override void HandlePropCall(SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop) {
            // The base handles shared properties first. Ids that match no case below get only that
            // handling.
            base.HandlePropCall(prop);
            var id = prop.PropertyId;
            // Most cases follow the same order: SetProperties with the label, then conversion of
            // the raw data to the holder's type, then a notification under the public property
            // name that bindings use.
            switch (id.EnumValue) {
                #region Acked Transitions
                case eBACnetPropertyId.AckedTransitions:
                    // Acked transitions, event message texts, event state and event timestamps are
                    // passed to helper methods, which receive prop, the holder and Obj.
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                #endregion
                #region Event Enable
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj);  
                    // The raw data is stored as a bit array, replacing the previous Value.
                    EventEnable.Value = prop.DataToBitArray;
                    // Besides EventEnable itself, the change is announced under three
                    // per-transition names, so anything bound to them refreshes from the new bits.
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    break;
                #endregion
                #region Event Message Text
                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                #endregion
                #region Event State
                case eBACnetPropertyId.EventState:
                    HandleEventStateUIntProperty(prop, EventState, Obj);
                    break;
                #endregion
                #region Event Time Stamps
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                #endregion
                #region Limit Enable
                case eBACnetPropertyId.LimitEnable:
                    LimitEnable.SetProperties(prop, PropertyLabel.Limit_Enable, Obj);  
                    // Stored as a bit array. The two notifications that follow cover
                    // HighLimitEnable and LowLimitEnable, whose getters read bits 1 and 0 of this
                    // array.
                    LimitEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("LimitEnable");
                    NotifyPropertyChanged("HighLimitEnable");
                    NotifyPropertyChanged("LowLimitEnable");
                    break;
                #endregion
                #region Notification Class
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj);  
                    // Notification class, COV period, count before change, count and time delay
                    // all convert through DataToUint.
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                #endregion
                #region Notify Type
                case eBACnetPropertyId.NotifyType:
                    // Grid columns for the drop-down: Key shows the id and Value shows the
                    // description, both read-only. They are assigned before SetProperties receives
                    // the list from GetAllNotifyTypes.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true },
                    };
                    // Shown as a drop-down box listing all notify types. The integer set on the
                    // next line selects the entry.
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());  
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                #endregion
                #region High Limit
                case eBACnetPropertyId.HighLimit:
                    HighLimit.SetProperties(prop, PropertyLabel.High_Limit, Obj);  
                    // High limit, low limit, deadband, COV increment, present value, adjust value
                    // and scale factor all convert through DataToFloat.
                    HighLimit.Value = prop.DataToFloat;
                    NotifyPropertyChanged("HighLimit");
                    break;
                #endregion
                #region Low Limit
                case eBACnetPropertyId.LowLimit:
                    LowLimit.SetProperties(prop, PropertyLabel.Low_Limit, Obj);  
                    LowLimit.Value = prop.DataToFloat;
                    NotifyPropertyChanged("LowLimit");
                    break;
                #endregion
                #region Out Of Service
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj);  
                    // Converted through DataToBoolean. This handler does not set IsReadOnly on it.
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                #endregion
                #region Present Value
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);  
                    PresentValue.Value = prop.DataToFloat;
                    NotifyPropertyChanged("PresentValue");
                    break;
                #endregion
                #region Units
                case eBACnetPropertyId.Units:
                    // Units use a drop-down of all units. Here the column list is built after
                    // SetProperties, and a fresh list replaces the old one on each call.
                    Unit.SetProperties(prop, PropertyLabel.Units, Obj, eListType.DropDownBox, GetAllUnits());  
                    Unit.ItemsSourceColumns = new List<DataGridColumInfo>();
                    Unit.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true });
                    Unit.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true });
                    Unit.Value = prop.DataToInt;
                    NotifyPropertyChanged("Unit");
                    break;
                #endregion
                #region Deadband
                case eBACnetPropertyId.Deadband:
                    Deadband.SetProperties(prop, PropertyLabel.Deadband, Obj);  
                    Deadband.Value = prop.DataToFloat;
                    NotifyPropertyChanged("Deadband");
                    break;
                #endregion
                #region COV Increment
                case eBACnetPropertyId.CovIncrement:
                    CovIncrement.SetProperties(prop, PropertyLabel.COV_Increment, Obj);
                    CovIncrement.Value = prop.DataToFloat;
                    NotifyPropertyChanged("CovIncrement");
                    break;
                #endregion
                #region COV Period
                case eBACnetPropertyId.CovPeriod:
                    CovPeriod.SetProperties(prop, PropertyLabel.COV_Period, Obj);  
                    CovPeriod.Value = prop.DataToUint;
                    NotifyPropertyChanged("CovPeriod");
                    break;
                #endregion
                #region Count Before Change
                case eBACnetPropertyId.CountBeforeChange:
                    CountBeforeChange.SetProperties(prop, PropertyLabel.Count_Before_Change, Obj);  
                    CountBeforeChange.Value = prop.DataToUint;
                    NotifyPropertyChanged("CountBeforeChange");
                    break;
                #endregion
                #region Count
                case eBACnetPropertyId.Count:
                    Count.SetProperties(prop, PropertyLabel.Count, Obj);
                    Count.Value = prop.DataToUint;
                    // Count is marked read-only, and this is set last, after SetProperties has
                    // run.
                    Count.IsReadOnly = true;
                    NotifyPropertyChanged("Count");
                    break;
                #endregion
                #region Adjust Value
                case eBACnetPropertyId.AdjustValue:
                    AdjustValue.SetProperties(prop, PropertyLabel.Adjust_Value, Obj);  
                    AdjustValue.Value = prop.DataToFloat;
                    NotifyPropertyChanged("AdjustValue");
                    break;
                #endregion
                #region Scale Factor
                case eBACnetPropertyId.ScaleFactor:
                    ScaleFactor.SetProperties(prop, PropertyLabel.Scale_Factor, Obj);  
                    ScaleFactor.Value = prop.DataToFloat;
                    NotifyPropertyChanged("ScaleFactor");
                    break;
                #endregion
                #region Update Time
                case eBACnetPropertyId.UpdateTime:
                    UpdateTime.SetProperties(prop, PropertyLabel.Update_Time, Obj);  
                    // Update time and count change time arrive as BACnet date-time values.
                    UpdateTime.Value = prop.DataToBACnetDateTime;
                    // Marked read-only after SetProperties, the same as Count and count change
                    // time.
                    UpdateTime.IsReadOnly = true;
                    NotifyPropertyChanged("UpdateTime");
                    break;
                #endregion
                #region Count Change Time
                case eBACnetPropertyId.CountChangeTime:
                    CountChangeTime.SetProperties(prop, PropertyLabel.Count_Change_Time, Obj);  
                    CountChangeTime.Value = prop.DataToBACnetDateTime;
                    CountChangeTime.IsReadOnly = true;
                    NotifyPropertyChanged("CountChangeTime");
                    break;
                #endregion
                #region Input Reference
                case eBACnetPropertyId.InputReference:
                    InputReference.SetProperties(prop, PropertyLabel.Input_Reference, Obj);  
                    // Builds text on prop from the received value and the object id. The next line
                    // reads it from prop.EpicsString, so this call has to come first.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
                    InputReference.Value = prop.EpicsString;
                    InputReference.WriteEpicsString = true;
                    NotifyPropertyChanged("InputReference");
                    break;
                #endregion
                #region Time Delay
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj);
                    // Time delay is stored as an unsigned integer, and this handler does not set
                    // IsReadOnly on it.
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break; 
                #endregion
            }
        }

        #endregion
    }
}

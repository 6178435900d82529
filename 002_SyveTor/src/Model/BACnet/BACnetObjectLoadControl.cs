/*
 * Wraps a library BACnet object as a load-control model, with one property holder per load-control
 * property. InitExistingPropertiesDictionary lets the base register its own entries, then marks
 * the twenty ids in PropertyIds as present. HandlePropCall runs the base handler first and then
 * sends each property read from the device to its holder. Each handled case calls SetProperties
 * with the label, the owning Obj, a list type and an optional items source, stores the decoded
 * value, and raises NotifyPropertyChanged under the public property name. Extra string getters
 * pick single entries out of the event message text and event time stamp arrays, and give an empty
 * string when the data is missing or too short.
 */
using System.Collections.Generic;
using System.Globalization;
using SyveTor.StringTables;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Holders are readonly and created with their labels when the instance is built, and
    /// HandlePropCall only changes them in place, so anything bound to a getter keeps the same
    /// holder instance for the object's lifetime.
    /// </summary>
    public class BACnetObjectLoadControl : BACnetObject
    {
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectInt _presentValue = new BACnetPropertyObjectInt(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);
        private readonly BACnetPropertyObjectString _stateDescription = new BACnetPropertyObjectString(PropertyLabel.State_Description);
        private readonly BACnetPropertyObjectBACnetDateTime _startTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Start_Time);
        private readonly BACnetPropertyObjectUInt _shedDuration = new BACnetPropertyObjectUInt(PropertyLabel.Shed_Duration);
        private readonly BACnetPropertyObjectBool _isEnabled = new BACnetPropertyObjectBool(PropertyLabel.Enable);
        private readonly BACnetPropertyObjectUInt _dutyWindow = new BACnetPropertyObjectUInt(PropertyLabel.Duty_Window);
        private readonly BACnetPropertyObjectReal _fullDutyBaseLine = new BACnetPropertyObjectReal(PropertyLabel.Full_Duty_Baseline);
        private readonly BACnetPropertyObjectString _requestedShedLevel = new BACnetPropertyObjectString(PropertyLabel.Requested_Shed_Level);
        private readonly BACnetPropertyObjectString _expectedShedLevel = new BACnetPropertyObjectString(PropertyLabel.Expected_Shed_Level);
        private readonly BACnetPropertyObjectString _actualShedLevel = new BACnetPropertyObjectString(PropertyLabel.Actual_Shed_Level);
        private readonly BACnetPropertyObjectListUInt _shedLevels = new BACnetPropertyObjectListUInt(PropertyLabel.Shed_Levels);
        private readonly BACnetPropertyObjectListString _shedLevelDescriptions = new BACnetPropertyObjectListString(PropertyLabel.Shed_Level_Descriptions);


        /// <summary>
        /// Constructor to generate a BACnetObjectLoadControl Object
        /// </summary>
        /// <param name="baseObject">BACnetObject which ist needed to create all Properties</param>
        /// <param name="currentProject">Project where the Object ist List. Null is possible.</param>
        /// <param name="deviceSupportsReadPropMultiple">If it is false the app will send multiple readRequests</param>
        public BACnetObjectLoadControl(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject,
                                       bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Builds a new list on every read. Only InitExistingPropertiesDictionary uses it, so an id
        /// must be added here for the object to report that property as existing.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.AckedTransitions,
                    eBACnetPropertyId.EventEnable,
                    eBACnetPropertyId.EventMessageText,
                    eBACnetPropertyId.EventTimeStamps,
                    eBACnetPropertyId.EventState,
                    eBACnetPropertyId.NotificationClass,
                    eBACnetPropertyId.NotifyType,
                    eBACnetPropertyId.TimeDelay,
                    eBACnetPropertyId.PresentValue,
                    eBACnetPropertyId.StateDescription,
                    eBACnetPropertyId.StartTime,
                    eBACnetPropertyId.ShedDuration,
                    eBACnetPropertyId.Enable,
                    eBACnetPropertyId.DutyWindow,
                    eBACnetPropertyId.FullDutyBaseline,
                    eBACnetPropertyId.ShedLevels,
                    eBACnetPropertyId.ShedLevelDescriptions,
                    eBACnetPropertyId.RequestedShedLevel,
                    eBACnetPropertyId.ExpectedShedLevel,
                    eBACnetPropertyId.ActualShedLevel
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

        /// <summary>
        /// Gives the off-normal entry of the time stamp property, not a message text. It is filled
        /// only when the time stamp value has exactly three entries; with two or four entries, or a
        /// null value, the result is an empty string.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var mstr = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    mstr = EventTimeStamps.OffNormal;
                }
                return mstr;
            }

        }

        /// <summary>
        /// Gives the fault entry of the time stamp property under the same exactly-three-entries
        /// rule; otherwise it gives an empty string.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var mstr = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    mstr = EventTimeStamps.Fault;
                }
                return mstr;
            }

        }

        /// <summary>
        /// Gives the normal entry of the time stamp property under the same exactly-three-entries
        /// rule; otherwise it gives an empty string.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var mstr = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    mstr = EventTimeStamps.Normal;
                }
                return mstr;
            }

        }
        /// <summary>
        /// Gives the first message text, or an empty string when the list is null or has no items,
        /// so views bound to it never get null.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                if (EventMessageText.Value == null || !EventMessageText.Value.Any())
                {
                    return string.Empty;
                }
                return EventMessageText.Value.ToArray()[0];
            }
        }
        /// <summary>
        /// Gives the second message text only when there are at least two. For example, a list of
        /// ["a","b"] gives "b" here, while EventMessageTextToNormal gives "".
        /// </summary>
        public string EventMessageTextToFault
        {
            get
            {
                if (EventMessageText.Value == null || EventMessageText.Value.Count < 2)
                {
                    return string.Empty;
                }
                return EventMessageText.Value.ToArray()[1];
            }
        }
        /// <summary>
        /// Gives the third message text only when there are at least three. With exactly three
        /// texts, index 2 is the last one.
        /// </summary>
        public string EventMessageTextToNormal
        {
            get
            {
                if (EventMessageText.Value == null || EventMessageText.Value.Count < 3)
                {
                    return string.Empty;
                }
                return EventMessageText.Value.ToArray()[2];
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

        /// <summary>
        /// NotificationClass refer to clause 12.21. 0 to 0xFFFF
        /// </summary>
        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        /// <summary>
        /// NotifyType refer to clause 12.21. ALARM 0, EVENT 1
        /// </summary>
        public BACnetPropertyObjectInt NotifyType
        {
            get { return _notifyType; }
        }

        public BACnetPropertyObjectInt PresentValue
        {
            get { return _presentValue; }
        }



        /// <summary>
        /// TimeDelay in Seconds
        /// </summary>
        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        /// <summary>
        /// Eine lesbare description der Present value.
        /// </summary>
        public BACnetPropertyObjectString StateDescription
        {
            get { return _stateDescription; }
        }

        /// <summary>
        /// Time of the ddr. Gültigkeit von RequestedShedLevel
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime StartTime
        {
            get { return _startTime; }
        }

        /// <summary>
        /// Dauer der ddr anfrage. Gültigkeit von RequestedShedLevel.
        /// </summary>
        public BACnetPropertyObjectUInt ShedDuration
        {
            get { return _shedDuration; }
        }

        /// <summary>
        /// Der Object is aktiv. Membervariable Enable
        /// </summary>
        public BACnetPropertyObjectBool IsEnabled
        {
            get { return _isEnabled; }
        }

        /// <summary>
        /// Membervariable Duty Window
        /// </summary>
        public BACnetPropertyObjectUInt DutyWindow
        {
            get { return _dutyWindow; }
        }

        /// <summary>
        /// Die Membervariable Full Duty Baseline
        /// </summary>
        public BACnetPropertyObjectReal FullDutyBaseLine
        {
            get { return _fullDutyBaseLine; }
        }

        /// <summary>
        /// Gewünschte Doderung der DDR node
        /// </summary>
        public BACnetPropertyObjectString RequestedShedLevel
        {
            get { return _requestedShedLevel; }
        }

        /// <summary>
        /// die erwartion einhaltung der Anforderung
        /// </summary>
        public BACnetPropertyObjectString ExpectedShedLevel
        {
            get { return _expectedShedLevel; }
        }

        /// <summary>
        /// The actual response of the node to the DDR Request
        /// </summary>
        public BACnetPropertyObjectString ActualShedLevel
        {
            get { return _actualShedLevel; }
        }

        /// <summary>
        /// Liste der DDR Node
        /// </summary>
        public BACnetPropertyObjectListUInt ShedLevels
        {
            get { return _shedLevels; }
        }

        /// <summary>
        /// Liste Beschreibung der DDR Node
        /// </summary>
        public BACnetPropertyObjectListString ShedLevelDescriptions
        {
            get { return _shedLevelDescriptions; }
        }

        /// <summary>
        /// Fills a Dictionary with all Properties the BACnetObject has.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // The base entries go in first, so this object's list is the base set plus the
            // load-control ids.
            base.InitExistingPropertiesDictionary();
            foreach (eBACnetPropertyId id in PropertyIds)
            {
                // Each id is stored with the value true, marking the property as present on this
                // object.
                ExistingProperties.Add(id, true);
            }
            // One notification after the whole loop, so bound views refresh once and see the
            // complete set.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// This Method is called when the Properties they are read and save to object Properties
        /// </summary>
        /// <param name="prop">Fount Properties</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handler sees every property first. Ids that match no case below are left to
            // it, and nothing more happens here.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.AckedTransitions:
                    // Acked transitions are handled by a shared helper that fills the given holder
                    // from the property for Obj.
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.EventEnable:
                    // The holder's metadata is set before its value, so the value is stored on a
                    // holder that already has its label and owner.
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj,eListType.None,null);
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    // Also raises notices for the per-transition enable names, so anything bound
                    // to those names reads the new bits again along with EventEnable.
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    break;
                case eBACnetPropertyId.EventState:
                    // Event state goes through a shared helper that fills the int holder for Obj.
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None, null);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                case eBACnetPropertyId.NotifyType:
                    // The grid columns (read-only Key as ID, Value as description) are set before
                    // SetProperties, which receives the dropdown items from GetAllNotifyTypes.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                                                               {
                                                                   new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                                                                   new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true }
                                                               };
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj,eListType.DropDownBox, GetAllNotifyTypes());
                    // The stored value is the raw integer from the device. The dropdown items only
                    // supply its display text.
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                case eBACnetPropertyId.PresentValue:
                    // Present value is shown as a dropdown built from GetAllShedStates, with the
                    // same read-only Key and description columns.
                    PresentValue.ItemsSourceColumns = new List<DataGridColumInfo>
                                                               {
                                                                   new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                                                                   new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true }
                                                               };
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj,eListType.DropDownBox, GetAllShedStates());
                    PresentValue.Value = prop.DataToInt;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj,eListType.None,null);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break;
                case eBACnetPropertyId.EventTimeStamps:
                    // Time stamps go through a shared helper. The three-entry time stamp getters
                    // read from the holder it fills.
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.EventMessageText:
                    // Message texts go through a shared helper. The index-based message text
                    // getters read its resulting list.
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                case eBACnetPropertyId.ShedLevels:
                    // The columns are labelled as level and amount, so each row pairs a level
                    // index with its amount.
                    ShedLevels.ItemsSourceColumns = new List<DataGridColumInfo>
                                                               {
                                                                   new DataGridColumInfo { PropertyName = "Key", Header = Resources.Level, IsReadOnly = true },
                                                                   new DataGridColumInfo { PropertyName = "Value", Header = Resources.STR_AMOUNT, IsReadOnly = true }
                                                               };
                    // The decoded list may be null. In that case the items source stays empty and
                    // the holder's value is null.
                    var uitemp = prop.DataToUintList;
                    var tosAmount = new List<KeyValueObjectUInt>();
                    if (uitemp != null)
                    {
                        var a = 0u;
                        foreach (var ui in uitemp)
                        {
                            // Keys are zero-based positions. For [100, 50, 0] the rows are
                            // (0,"100"), (1,"50"), (2,"0"). The invariant culture keeps the number
                            // text the same in every user locale.
                            tosAmount.Add(new KeyValueObjectUInt { Key = a, Value = ui.ToString(CultureInfo.InvariantCulture) });
                            a++;
                        }
                    }
                    ShedLevels.SetProperties(prop, PropertyLabel.Shed_Levels, Obj, eListType.EditableList, tosAmount);
                    // The holder keeps the original unsigned list. The key/value rows exist only
                    // for display in the editable list.
                    ShedLevels.Value = uitemp;
                    NotifyPropertyChanged("ShedLevels");
                    break;
                case eBACnetPropertyId.ShedLevelDescriptions:
                    ShedLevelDescriptions.ItemsSourceColumns = new List<DataGridColumInfo>
                                                               {
                                                                   new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                                                                   new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true }
                                                               };
                    // Descriptions follow the same pattern with int keys: ["low","high"] becomes
                    // rows (0,"low"), (1,"high"), and a null list gives no rows.
                    var stemp = prop.DataToStringList;
                    var lkvo = new List<KeyValueObject>();
                    if (stemp != null)
                    {

                        var a = 0;
                        foreach (var s in stemp)
                        {
                            lkvo.Add(new KeyValueObject { Key = a, Value = s });
                            a++;
                        }
                    }
                    ShedLevelDescriptions.SetProperties(prop, PropertyLabel.Shed_Level_Descriptions, Obj, eListType.EditableList, lkvo);
                    // The raw string list is stored unchanged as the value.
                    ShedLevelDescriptions.Value = stemp;
                    NotifyPropertyChanged("ShedLevelDescriptions");
                    break;
                case eBACnetPropertyId.StateDescription:
                    StateDescription.SetProperties(prop, PropertyLabel.State_Description, Obj,eListType.None,null);
                    StateDescription.Value = prop.DataToString;
                    NotifyPropertyChanged("StateDescription");
                    break;
                case eBACnetPropertyId.StartTime:
                    StartTime.SetProperties(prop, PropertyLabel.Start_Time, Obj,eListType.None,null);
                    // Start time is stored as the BACnet date-time decoded from the property.
                    StartTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("StartTime");
                    break;
                case eBACnetPropertyId.ShedDuration:
                    ShedDuration.SetProperties(prop, PropertyLabel.Shed_Duration, Obj,eListType.None,null);
                    // Shed duration is stored as the decoded unsigned value.
                    ShedDuration.Value = prop.DataToUint;
                    NotifyPropertyChanged("ShedDuration");
                    break;
                case eBACnetPropertyId.Enable:
                    IsEnabled.SetProperties(prop, PropertyLabel.Enable, Obj,eListType.None,null);
                    // The Enable property is stored in the holder exposed as IsEnabled, and the
                    // notice uses that exposed name.
                    IsEnabled.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("IsEnabled");
                    break;
                case eBACnetPropertyId.DutyWindow:
                    DutyWindow.SetProperties(prop, PropertyLabel.Duty_Window, Obj,eListType.None,null);
                    DutyWindow.Value = prop.DataToUint;
                    NotifyPropertyChanged("DutyWindow");
                    break;
                case eBACnetPropertyId.FullDutyBaseline:
                    FullDutyBaseLine.SetProperties(prop, PropertyLabel.Full_Duty_Baseline, Obj,eListType.None,null);
                    // The baseline is decoded as a float.
                    FullDutyBaseLine.Value = prop.DataToFloat;
                    NotifyPropertyChanged("FullDutyBaseLine");
                    break;
                case eBACnetPropertyId.RequestedShedLevel:
                    RequestedShedLevel.SetProperties(prop, PropertyLabel.Requested_Shed_Level, Obj,eListType.None,null);
                    // CreateEpicString must run before the next line, because the value is read
                    // from prop.EpicsString, which this call produces from the object id and the
                    // property.
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    RequestedShedLevel.Value = prop.EpicsString;
                    // Marks this holder as carrying EPICS text rather than a typed value. The
                    // expected and actual shed level cases below follow the same order.
                    RequestedShedLevel.WriteEpicsString = true;
                    NotifyPropertyChanged("RequestedShedLevel");
                    break;
                case eBACnetPropertyId.ExpectedShedLevel:
                    ExpectedShedLevel.SetProperties(prop, PropertyLabel.Expected_Shed_Level, Obj,eListType.None,null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    ExpectedShedLevel.Value = prop.EpicsString;
                    ExpectedShedLevel.WriteEpicsString = true;
                    NotifyPropertyChanged("ExpectedShedLevel");
                    break;
                case eBACnetPropertyId.ActualShedLevel:
                    ActualShedLevel.SetProperties(prop, PropertyLabel.Actual_Shed_Level, Obj,eListType.None,null);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    ActualShedLevel.Value = prop.EpicsString;
                    ActualShedLevel.WriteEpicsString = true;
                    NotifyPropertyChanged("ActualShedLevel");
                    break;
            }
        }
    }
}

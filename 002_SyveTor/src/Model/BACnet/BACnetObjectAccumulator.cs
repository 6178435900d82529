/*
 * Models a BACnet object with counter-style properties (present value, pulse rate, scale,
 * prescale, limits, logging) on top of a library object, for display and editing.
 * InitExistingPropertiesDictionary registers the property ids the object offers. HandlePropCall
 * takes each property read that arrives, routes it by id into the matching typed container, and
 * raises change notifications by name so bound views refresh. Derived getters split the three-slot
 * event message texts, the event time stamps and the limit-enable bits into separate values.
 * EventEnable is the only property written back to the device here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Each property container is created once, and HandlePropCall fills it in place on every read.
    /// </summary>
    public class BACnetObjectAccumulator : BACnetObject
    {
        #region Fields

        public BACnetProperty PresentValueProp;

        /// <summary>
        /// All containers are readonly and never replaced, so anything bound through the public
        /// getters keeps seeing the same instance as new reads update its Value.
        /// </summary>
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectString _deviceType = new BACnetPropertyObjectString(PropertyLabel.Device_Type);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectUInt _presentValue = new BACnetPropertyObjectUInt(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);
        private readonly BACnetPropertyObjectInt _unit = new BACnetPropertyObjectInt(PropertyLabel.Units);
        private readonly BACnetPropertyObjectUInt _highLimit = new BACnetPropertyObjectUInt(PropertyLabel.High_Limit);
        private readonly BACnetPropertyObjectUInt _lowLimit = new BACnetPropertyObjectUInt(PropertyLabel.Low_Limit);
        private readonly BACnetPropertyObjectBitArray _limitEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Limit_Enable);
        private readonly BACnetPropertyObjectUInt _maxPresValue = new BACnetPropertyObjectUInt(PropertyLabel.Max_Pres_Value);
        private readonly BACnetPropertyObjectUInt _limitMonitoringInterval = new BACnetPropertyObjectUInt(PropertyLabel.Limit_Monitoring_Interval);
        private readonly BACnetPropertyObjectBACnetObjectId _loggingObject = new BACnetPropertyObjectBACnetObjectId(PropertyLabel.Logging_Object);
        private readonly BACnetPropertyObjectString _loggingRecord = new BACnetPropertyObjectString(PropertyLabel.Logging_Record);
        private readonly BACnetPropertyObjectString _prescale = new BACnetPropertyObjectString(PropertyLabel.Prescale);
        private readonly BACnetPropertyObjectString _scale = new BACnetPropertyObjectString(PropertyLabel.Scale);
        private readonly BACnetPropertyObjectUInt _pulseRate = new BACnetPropertyObjectUInt(PropertyLabel.Pulse_Rate);
        private readonly BACnetPropertyObjectUInt _valueBeforeChange = new BACnetPropertyObjectUInt(PropertyLabel.Value_Before_Change);
        private readonly BACnetPropertyObjectListString _stateText = new BACnetPropertyObjectListString(PropertyLabel.State_Text);
        private readonly BACnetPropertyObjectUInt _valueSet = new BACnetPropertyObjectUInt(PropertyLabel.Value_Set);
        private readonly BACnetPropertyObjectBACnetDateTime _valueChangeTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Value_Change_Time);

        #endregion

        #region Constructor

        public BACnetObjectAccumulator(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Builds a new list of 26 ids on every access, and InitExistingPropertiesDictionary passes
        /// each one to ExistingProperties.Add. Each id here has a matching case in HandlePropCall.
        /// Keep the list free of repeats, since every entry is added.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                           {
                               eBACnetPropertyId.PresentValue,
                               eBACnetPropertyId.AckedTransitions,
                               eBACnetPropertyId.DeviceType,
                               eBACnetPropertyId.EventEnable,
                               eBACnetPropertyId.EventTimeStamps,
                               eBACnetPropertyId.EventMessageText,
                               eBACnetPropertyId.EventState,
                               eBACnetPropertyId.NotificationClass,
                               eBACnetPropertyId.NotifyType,
                               eBACnetPropertyId.OutOfService,
                               eBACnetPropertyId.TimeDelay,
                               eBACnetPropertyId.Units,
                               eBACnetPropertyId.HighLimit,
                               eBACnetPropertyId.LowLimit,
                               eBACnetPropertyId.LimitEnable,
                               eBACnetPropertyId.MaxPresValue,
                               eBACnetPropertyId.LimitMonitoringInterval,
                               eBACnetPropertyId.LoggingObject,
                               eBACnetPropertyId.PulseRate,
                               eBACnetPropertyId.ValueBeforeChange,
                               eBACnetPropertyId.ValueChangeTime,
                               eBACnetPropertyId.ValueSet,
                               eBACnetPropertyId.StateText,
                               eBACnetPropertyId.LoggingRecord,
                               eBACnetPropertyId.Prescale,
                               eBACnetPropertyId.Scale
                           };
            }
        }
        #endregion

        #region Public Properties

        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get { return _ackedTransitions; }
        }

        public BACnetPropertyObjectString DeviceType
        {
            get { return _deviceType; }
        }

        /// <summary>
        /// Hands out the shared container only when EventEnable is registered in
        /// ExistingProperties. Otherwise it returns a fresh container with Exists false, so views
        /// treat the property as absent.
        /// </summary>
        public BACnetPropertyObjectBitArray EventEnable
        {
            get
            {
                if (ExistingProperties.ContainsKey(eBACnetPropertyId.EventEnable))
                {
                    return _eventEnable;
                }
                // This throwaway instance is also what HandlePropCall fills if a read arrives
                // before registration, so that data would not reach _eventEnable.
                return new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable) { Exists = false };
            }
            // Writes the new bits straight to the device, using the project's write priority and
            // APDU wait turns. _eventEnable itself is not changed here; its Value only updates
            // when a later read of EventEnable comes back through HandlePropCall.
            set
            {
                var func = Obj.WriteProperty(CurrentProject.WritePropertyPriority, (BACnetPropertyId)eBACnetPropertyId.EventEnable, value.Value, CurrentProject.ApduWaitTurns);
                // A failed write is reported to the user, but the change notification below is
                // raised either way. Views then re-read the getter, which still holds the last
                // value read from the device.
                if (!func)
                {
                    ReportWritePropertyValueUserError("EventEnable");
                }
                NotifyPropertyChanged("EventEnable");
            }
        }

        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        /// <summary>
        /// The three time-stamp getters give text only when exactly three stamps are present. For
        /// example, two stamps, or a null Value, both yield an empty string rather than a partial
        /// result.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var stamp = string.Empty;
                if (_eventTimeStamps.Value == null || _eventTimeStamps.Value.Count() != 3) return stamp;
                // Reads the same instance as _eventTimeStamps through its public getter.
                stamp = EventTimeStamps.OffNormal;
                return stamp;
            }
        }

        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var stamp = string.Empty;
                if (_eventTimeStamps.Value == null || _eventTimeStamps.Value.Count() != 3) return stamp;
                stamp = EventTimeStamps.Fault;
                return stamp;
            }
        }

        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var stamp = string.Empty;
                if (_eventTimeStamps.Value == null || _eventTimeStamps.Value.Count() != 3) return stamp;
                stamp = EventTimeStamps.Normal;
                return stamp;
            }
        }

        /// <summary>
        /// Message texts are positional: index 0 is to-offnormal, 1 is to-fault and 2 is to-normal.
        /// With two texts, this returns the first text, the to-fault getter the second, and the
        /// to-normal getter returns an empty string.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                // ToArray copies the list on each call, so indexing does not depend on the list's
                // own indexer.
                return (_eventMessageText.Value == null || !_eventMessageText.Value.Any()) ? string.Empty : _eventMessageText.Value.ToArray()[0];
            }
        }

        public string EventMessageTextToFault
        {
            get
            {
                // Count below 2 means there is no second slot, so the empty string is returned
                // instead of indexing past the end.
                return (_eventMessageText.Value == null || _eventMessageText.Value.Count < 2) ? string.Empty : _eventMessageText.Value.ToArray()[1];
            }
        }

        public string EventMessageTextToNormal
        {
            get
            {
                // Needs at least three entries for index 2; a null list also gives an empty
                // string.
                return (_eventMessageText.Value == null || _eventMessageText.Value.Count < 3) ? string.Empty : _eventMessageText.Value.ToArray()[2];
            }
        }

        /// <summary>
        /// The three time-stamp string getters above read their slots from this container once it
        /// holds three stamps.
        /// </summary>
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

        /// <summary>
        /// This is the container HandlePropCall fills; the public PresentValueProp field is a
        /// separate member this class never assigns.
        /// </summary>
        public BACnetPropertyObjectUInt PresentValue
        {
            get { return _presentValue; }
        }

        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        public BACnetPropertyObjectInt Unit
        {
            get { return _unit; }
        }

        public BACnetPropertyObjectUInt HighLimit
        {
            get { return _highLimit; }
        }

        public BACnetPropertyObjectUInt LowLimit
        {
            get { return _lowLimit; }
        }

        /// <summary>
        /// Bit 0 of Limit_Enable is read as the low-limit flag. A null Value gives false, so this
        /// is false until a LimitEnable read arrives.
        /// </summary>
        public Boolean LowLimitEnable
        {
            get { return _limitEnable.Value != null && _limitEnable.Value[0]; }
        }

        /// <summary>
        /// Bit 1 is read as the high-limit flag, with the same false result for a null Value.
        /// </summary>
        public Boolean HighLimitEnable
        {
            get { return _limitEnable.Value != null && _limitEnable.Value[1]; }
        }

        public BACnetPropertyObjectBitArray LimitEnable
        {
            get { return _limitEnable; }
        }

        public BACnetPropertyObjectUInt MaxPresValue
        {
            get { return _maxPresValue; }
        }

        public BACnetPropertyObjectUInt LimitMonitoringInterval
        {
            get { return _limitMonitoringInterval; }
        }

        public BACnetPropertyObjectBACnetObjectId LoggingObject
        {
            get { return _loggingObject; }
        }

        public BACnetPropertyObjectString LoggingRecord
        {
            get { return _loggingRecord; }
        }

        public BACnetPropertyObjectString Prescale
        {
            get { return _prescale; }
        }

        public BACnetPropertyObjectString Scale
        {
            get { return _scale; }
        }

        public BACnetPropertyObjectUInt PulseRate
        {
            get { return _pulseRate; }
        }

        public BACnetPropertyObjectUInt ValueBeforeChange
        {
            get { return _valueBeforeChange; }
        }

        public BACnetPropertyObjectListString StateText
        {
            get { return _stateText; }
        }

        public BACnetPropertyObjectUInt ValueSet
        {
            get { return _valueSet; }
        }

        public BACnetPropertyObjectBACnetDateTime ValueChangeTime
        {
            get { return _valueChangeTime; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The base registration runs first, then every id from PropertyIds is marked present with
        /// true. One notification at the end covers the whole batch. After this, the EventEnable
        /// getter returns the shared _eventEnable container.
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

        #endregion

        #region Protected Methods

        /// <summary>
        /// The base handler sees every property first; ids with no case below get no further
        /// handling here. Most cases follow one order: SetProperties with the raw property, its
        /// label and Obj, then Value from the matching DataTo conversion, then a notification under
        /// the public property name.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.EventState:
                    {
                        // Event state and acked transitions go to shared handlers, which receive
                        // this class's container and the library object.
                        HandleEventStateIntProperty(prop, EventState, Obj);
                        break;
                    }
                case eBACnetPropertyId.AckedTransitions:
                    {
                        HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                        break;
                    }
                case eBACnetPropertyId.EventEnable:
                    {
                        // EventEnable is read through its getter, so the data lands in the shared
                        // container only once the id is registered.
                        EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj);
                        EventEnable.Value = prop.DataToBitArray;
                        // Besides EventEnable, three per-transition names are raised so that any
                        // binding on those names re-reads after the bits change.
                        NotifyPropertyChanged("EventEnableToOffNormal");
                        NotifyPropertyChanged("EventEnable");
                        NotifyPropertyChanged("EventEnableToFault");
                        NotifyPropertyChanged("EventEnableToNormal");
                        break;
                    }
                case eBACnetPropertyId.DeviceType:
                    {
                        DeviceType.SetProperties(prop, PropertyLabel.Device_Type, Obj);
                        DeviceType.Value = prop.DataToString;
                        NotifyPropertyChanged("DeviceType");
                        break;
                    }
                case eBACnetPropertyId.EventMessageText:
                    {
                        HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                        break;
                    }
                case eBACnetPropertyId.EventTimeStamps:
                    {
                        HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                        break;
                    }
                case eBACnetPropertyId.HighLimit:
                    {
                        HighLimit.SetProperties(prop, PropertyLabel.High_Limit, Obj);
                        HighLimit.Value = prop.DataToUint;
                        NotifyPropertyChanged("HighLimit");
                        break;
                    }
                case eBACnetPropertyId.LowLimit:
                    {
                        LowLimit.SetProperties(prop, PropertyLabel.Low_Limit, Obj);
                        LowLimit.Value = prop.DataToUint;
                        NotifyPropertyChanged("LowLimit");
                        break;
                    }
                case eBACnetPropertyId.LimitEnable:
                    {
                        LimitEnable.SetProperties(prop, PropertyLabel.Limit_Enable, Obj);
                        LimitEnable.Value = prop.DataToBitArray;
                        NotifyPropertyChanged("LimitEnable");
                        NotifyPropertyChanged("HighLimitEnable");
                        NotifyPropertyChanged("LowLimitEnable");
                        break;
                    }
                case eBACnetPropertyId.MaxPresValue:
                    {
                        MaxPresValue.SetProperties(prop, PropertyLabel.Max_Pres_Value, Obj);
                        MaxPresValue.Value = prop.DataToUint;
                        NotifyPropertyChanged("MaxPresValue");
                        break;
                    }
                case eBACnetPropertyId.NotificationClass:
                    {
                        NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj);
                        NotificationClass.Value = prop.DataToUint;
                        NotifyPropertyChanged("NotificationClass");
                        break;
                    }
                case eBACnetPropertyId.NotifyType:
                    {
                        // NotifyType's drop-down gets two read-only columns, Key as the id and
                        // Value as the description. They are rebuilt on every read, before
                        // SetProperties receives the list from GetAllNotifyTypes.
                        NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo
                        {
                            PropertyName = "Key",
                            Header = Resources.ID,
                            IsReadOnly = true
                        },
                        new DataGridColumInfo
                        {
                            PropertyName = "Value",
                            Header = Resources.Description1,
                            IsReadOnly = true
                        }
                    };
                        // Value is stored as an int and is presumably shown against the Key column
                        // of that list.
                        NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                        NotifyType.Value = prop.DataToInt;
                        NotifyPropertyChanged("NotifyType");
                        break;
                    }
                case eBACnetPropertyId.OutOfService:
                    {
                        OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj);
                        OutOfService.Value = prop.DataToBoolean;
                        NotifyPropertyChanged("OutOfService");
                        break;
                    }
                case eBACnetPropertyId.Units:
                    {
                        // Units follows the same drop-down pattern as NotifyType, with the list
                        // from GetAllUnits. Here the columns are built after SetProperties and
                        // recreated on each read.
                        Unit.SetProperties(prop, PropertyLabel.Units, Obj, eListType.DropDownBox, GetAllUnits());
                        Unit.ItemsSourceColumns = new List<DataGridColumInfo>();
                        Unit.ItemsSourceColumns.Add(new DataGridColumInfo
                        {
                            PropertyName = "Key",
                            Header = Resources.ID,
                            IsReadOnly = true
                        });
                        Unit.ItemsSourceColumns.Add(new DataGridColumInfo
                        {
                            PropertyName = "Value",
                            Header = Resources.Description1,
                            IsReadOnly = true
                        });
                        Unit.Value = prop.DataToInt;
                        NotifyPropertyChanged("Unit");
                        break;
                    }
                case eBACnetPropertyId.TimeDelay:
                    {
                        TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj);
                        TimeDelay.Value = prop.DataToUint;
                        NotifyPropertyChanged("TimeDelay");
                        break;
                    }
                case eBACnetPropertyId.PresentValue:
                    {
                        PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
                        PresentValue.Value = prop.DataToUint;
                        NotifyPropertyChanged("PresentValue");
                        break;
                    }
                case eBACnetPropertyId.LimitMonitoringInterval:
                    {
                        LimitMonitoringInterval.SetProperties(prop, PropertyLabel.Limit_Monitoring_Interval, Obj);
                        LimitMonitoringInterval.Value = prop.DataToUint;
                        NotifyPropertyChanged("LimitMonitoringInterval");
                        break;
                    }
                case eBACnetPropertyId.LoggingObject:
                    {
                        LoggingObject.SetProperties(prop, PropertyLabel.Logging_Object, Obj);
                        // The property arrives as a list of object ids, and only the first is
                        // kept. A null or empty list leaves the previous Value in place, but the
                        // notification is still raised.
                        var tempList = prop.DataToObjectList;
                        if (tempList != null && tempList.Any())
                        {
                            LoggingObject.Value = tempList.FirstOrDefault();
                        }
                        NotifyPropertyChanged("LoggingObject");
                        break;
                    }
                case eBACnetPropertyId.ValueChangeTime:
                    {
                        ValueChangeTime.SetProperties(prop, PropertyLabel.Value_Change_Time, Obj);
                        // ValueChangeTime is converted to a BACnet date-time and forced read-only
                        // after every read, whatever SetProperties set.
                        ValueChangeTime.Value = prop.DataToBACnetDateTime;
                        ValueChangeTime.IsReadOnly = true;
                        NotifyPropertyChanged("ValueChangeTime");
                        break;
                    }
                case eBACnetPropertyId.PulseRate:
                    {
                        // PulseRate, ValueBeforeChange and ValueSet are all plain unsigned values
                        // taken through DataToUint.
                        PulseRate.SetProperties(prop, PropertyLabel.Pulse_Rate, Obj);
                        PulseRate.Value = prop.DataToUint;
                        NotifyPropertyChanged("PulseRate");
                        break;
                    }
                case eBACnetPropertyId.ValueBeforeChange:
                    {
                        ValueBeforeChange.SetProperties(prop, PropertyLabel.Value_Before_Change, Obj);
                        ValueBeforeChange.Value = prop.DataToUint;
                        NotifyPropertyChanged("ValueBeforeChange");
                        break;
                    }
                case eBACnetPropertyId.ValueSet:
                    {
                        ValueSet.SetProperties(prop, PropertyLabel.Value_Set, Obj);
                        ValueSet.Value = prop.DataToUint;
                        NotifyPropertyChanged("ValueSet");
                        break;
                    }
                case eBACnetPropertyId.StateText:
                    {
                        StateText.SetProperties(prop, PropertyLabel.State_Text, Obj);
                        // State texts are kept as a whole string list, unlike event message texts,
                        // which have positional getters.
                        StateText.Value = prop.DataToStringList;
                        NotifyPropertyChanged("StateText");
                        break;
                    }
                case eBACnetPropertyId.LoggingRecord:
                    {
                        LoggingRecord.SetProperties(prop, PropertyLabel.Logging_Record, Obj);
                        // 8 * 1024 is 8192, the same size passed for Prescale and Scale.
                        // EpicsString is read only after CreateEpicString has run for this prop,
                        // so the call must stay before the assignment.
                        Obj.CreateEpicString(Obj.ObjectId, prop, 8 * 1024);
                        LoggingRecord.Value = prop.EpicsString;
                        // Logging record, prescale and scale all set WriteEpicsString to true.
                        // Only the logging record is also made read-only.
                        LoggingRecord.WriteEpicsString = true;
                        LoggingRecord.IsReadOnly = true;
                        NotifyPropertyChanged("LoggingRecord");
                        break;
                    }
                case eBACnetPropertyId.Prescale:
                    {
                        Prescale.SetProperties(prop, PropertyLabel.Prescale, Obj);
                        // Prescale and Scale stay editable, unlike LoggingRecord; both take their
                        // text from the EPICS string built for the incoming property.
                        Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
                        Prescale.Value = prop.EpicsString;
                        Prescale.WriteEpicsString = true;
                        NotifyPropertyChanged("Prescale");
                        break;
                    }
                case eBACnetPropertyId.Scale:
                    {
                        Scale.SetProperties(prop, PropertyLabel.Scale, Obj);
                        // Same sequence as Prescale: build the EPICS string first, then copy it
                        // into Value and mark it as an EPICS string.
                        Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
                        Scale.Value = prop.EpicsString;
                        Scale.WriteEpicsString = true;
                        NotifyPropertyChanged("Scale");
                        break;
                    }
            }
        }
        #endregion
    }
}

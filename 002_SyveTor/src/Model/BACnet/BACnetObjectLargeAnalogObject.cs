/*
 * Wraps a library BACnet object of the large-analog kind as a model that keeps one typed property
 * holder for each event, limit and reporting property, and raises a change notification whenever
 * one is filled. The constructor hands everything to the base class.
 * InitExistingPropertiesDictionary then adds this type's property ids on top of the set the base
 * registers. As each property read arrives, HandlePropCall lets the base handle it first, then
 * copies the value into the matching holder and notifies bound views. Getters derive
 * per-transition strings and limit flags from the array-valued holders, giving an empty string or
 * false when data is missing.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
#endregion

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectLargeAnalogObject : BACnetObject
    {
        #region Private Properties

        /// <summary>
        /// Each holder is created once with its display label and is readonly, so it stays the same
        /// instance for the object's life. HandlePropCall fills these instances in place instead of
        /// replacing them, so bindings to them keep seeing updates.
        /// </summary>
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectInt _unit = new BACnetPropertyObjectInt(PropertyLabel.Units);
        private readonly BACnetPropertyObjectDouble _covIncrement = new BACnetPropertyObjectDouble(PropertyLabel.COV_Increment);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectDouble _highLimit = new BACnetPropertyObjectDouble(PropertyLabel.High_Limit);
        private readonly BACnetPropertyObjectDouble _lowLimit = new BACnetPropertyObjectDouble(PropertyLabel.Low_Limit);
        private readonly BACnetPropertyObjectDouble _deadband = new BACnetPropertyObjectDouble(PropertyLabel.Deadband);
        private readonly BACnetPropertyObjectBitArray _limitEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Limit_Enable);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);

        #endregion

        #region Public Properties

        /// <summary>
        /// All setup is left to the base constructor. The field initializers above have already
        /// created every holder before the base constructor body runs.
        /// </summary>
        public BACnetObjectLargeAnalogObject(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Lists the ids this type adds to ExistingProperties. A new list is built on every read,
        /// and the order only decides the order in which the ids are added.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.EventState, // 36
                    eBACnetPropertyId.OutOfService, // 81
                    eBACnetPropertyId.Units, // 117
                    eBACnetPropertyId.CovIncrement, // 22
                    eBACnetPropertyId.TimeDelay, // 113
                    eBACnetPropertyId.HighLimit, // 45
                    eBACnetPropertyId.LowLimit, // 59
                    eBACnetPropertyId.Deadband, // 25
                    eBACnetPropertyId.LimitEnable, // 52
                    eBACnetPropertyId.EventEnable, // 35
                    eBACnetPropertyId.AckedTransitions, // 0
                    eBACnetPropertyId.NotifyType, // 72
                    eBACnetPropertyId.EventMessageText, // 351
                    eBACnetPropertyId.EventTimeStamps, // 130
                    eBACnetPropertyId.NotificationClass // 17
                };
            }
        }

        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        /// <summary>
        /// Returns the off-normal stamp only when exactly three time stamps are present. Any other
        /// count, or no data yet, yields an empty string.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                string differenceTime = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    differenceTime = _eventTimeStamps.OffNormal;
                }
                return differenceTime;
            }
        }

        /// <summary>
        /// Uses the same rule as the off-normal getter: the fault stamp is returned only when
        /// exactly three time stamps exist, otherwise an empty string.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                string differenceTime = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    differenceTime = _eventTimeStamps.Fault;
                }
                return differenceTime;
            }
        }

        /// <summary>
        /// Uses the same exactly-three rule, returning the normal stamp or an empty string.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                string differenceTime = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    differenceTime = _eventTimeStamps.Normal;
                }
                return differenceTime;
            }
        }

        /// <summary>
        /// Reads the first message text only when the list holds exactly three entries, while the
        /// fault and normal getters below accept any list long enough to reach their index. For
        /// example, a two-entry list gives an empty string here but its second entry as the fault
        /// text.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count != 3)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[0];
            }
        }

        /// <summary>
        /// Index 1 needs at least two entries. ToArray copies the collection into a new array on
        /// each read.
        /// </summary>
        public string EventMessageTextToFault
        {
            get
            {
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 2)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[1];
            }
        }

        /// <summary>
        /// Index 2 needs at least three entries, so a longer list still returns its third entry.
        /// </summary>
        public string EventMessageTextToNormal
        {
            get
            {
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 3)
                {
                    return string.Empty;
                }
                return _eventMessageText.Value.ToArray()[2];
            }
        }

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        /// <summary>
        /// Returns the stored holder only once Units is registered in ExistingProperties. Before
        /// that, each call builds a fresh holder marked as not existing with value 0, and anything
        /// later set on that returned object is not kept by this class.
        /// </summary>
        public BACnetPropertyObjectInt Unit
        {
            get
            {
                if (_unit != null && ExistingProperties.ContainsKey(eBACnetPropertyId.Units))
                {
                    return _unit;
                }
                return new BACnetPropertyObjectInt(PropertyLabel.Units) { Exists = false, Value = 0 };
            }
        }

        public BACnetPropertyObjectDouble CovIncrement
        {
            get { return _covIncrement; }
        }

        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        public BACnetPropertyObjectDouble HighLimit
        {
            get { return _highLimit; }
        }

        public BACnetPropertyObjectDouble LowLimit
        {
            get { return _lowLimit; }
        }

        public BACnetPropertyObjectDouble Deadband
        {
            get { return _deadband; }
        }

        /// <summary>
        /// Bit 0 of the limit-enable array is read as the low-limit flag and bit 1 as the
        /// high-limit flag. With no bit array yet, both flags report false.
        /// </summary>
        public bool LowLimitEnable
        {
            get { return (_limitEnable.Value != null && _limitEnable.Value[0]); }
        }

        public bool HighLimitEnable
        {
            get { return (_limitEnable.Value != null && _limitEnable.Value[1]); }
        }

        public BACnetPropertyObjectBitArray LimitEnable
        {
            get { return _limitEnable; }
        }

        public BACnetPropertyObjectBitArray EventEnable
        {
            get { return _eventEnable; }
        }

        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get { return _ackedTransitions; }
        }

        public BACnetPropertyObjectInt NotifyType
        {
            get { return _notifyType; }
        }

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get { return _eventTimeStamps; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The base call runs first so its own ids are in ExistingProperties. Every id from
        /// PropertyIds is then marked as present, and a single notification tells bindings that the
        /// dictionary changed.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            foreach (eBACnetPropertyId item in PropertyIds)
            {
                ExistingProperties.Add(item, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// The base handler runs first for every property, and the switch then covers only this
        /// type's ids and ignores all others. Cases end with either break or return, which behave
        /// the same here because nothing follows the switch. In each simple case, SetProperties
        /// receives the read property, label, owning object and edit style before Value is
        /// assigned, then one notification is raised under the public property's name.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);
            BACnetPropertyId propertyId = prop.PropertyId;
            switch (propertyId.EnumValue)
            {
                // Acked transitions, event message texts, event state and event time stamps are
                // passed to shared handlers that take the read property, the holder and Obj. These
                // cases raise no notification here.
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.CovIncrement:
                    CovIncrement.SetProperties(prop, PropertyLabel.COV_Increment, Obj, eListType.None, null);
                    // DataToDouble converts the raw property data. The other cases follow the same
                    // pattern with DataToUint, DataToInt, DataToBoolean or DataToBitArray to match
                    // each holder's type.
                    CovIncrement.Value = prop.DataToDouble;
                    NotifyPropertyChanged("CovIncrement");
                    return;
                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                // Besides EventEnable itself, three per-transition names are announced so that
                // anything bound to them reads its value again after the bit array changes.
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None, null);
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToNormal");
                    break;
                case eBACnetPropertyId.HighLimit:
                    HighLimit.SetProperties(prop, PropertyLabel.High_Limit, Obj, eListType.None, null);
                    HighLimit.Value = prop.DataToDouble;
                    NotifyPropertyChanged("HighLimit");
                    return;
                case eBACnetPropertyId.Deadband:
                    Deadband.SetProperties(prop, PropertyLabel.Deadband, Obj, eListType.None, null);
                    Deadband.Value = prop.DataToDouble;
                    NotifyPropertyChanged("Deadband");
                    return;
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None, null);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    return;
                // LowLimitEnable and HighLimitEnable are derived from this bit array, so they are
                // notified together with LimitEnable.
                case eBACnetPropertyId.LimitEnable:
                    LimitEnable.SetProperties(prop, PropertyLabel.Limit_Enable, Obj, eListType.None, null);
                    LimitEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("LowLimitEnable");
                    NotifyPropertyChanged("HighLimitEnable");
                    NotifyPropertyChanged("LimitEnable");
                    return;
                case eBACnetPropertyId.LowLimit:
                    LowLimit.SetProperties(prop, PropertyLabel.Low_Limit, Obj, eListType.None, null);
                    LowLimit.Value = prop.DataToDouble;
                    NotifyPropertyChanged("LowLimit");
                    return;
                // The grid columns for the drop-down are assigned before SetProperties, which
                // receives the full notify-type list as its choices. The columns show each entry's
                // Key as ID and its Value as description, and both are read-only.
                case eBACnetPropertyId.NotifyType:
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
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    return;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None, null);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    return;
                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None, null);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    return;
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                // Unit is reached through its getter, so the holder changed here is the stored one
                // only when Units is registered. Unlike the NotifyType case, the columns are
                // assigned after SetProperties has been given the units list.
                case eBACnetPropertyId.Units:
                    Unit.SetProperties(prop, PropertyLabel.Units, Obj, eListType.DropDownBox, GetAllUnits());
                    Unit.ItemsSourceColumns = new List<DataGridColumInfo>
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
                    Unit.Value = prop.DataToInt;
                    NotifyPropertyChanged("Unit");
                    break;
            }
        }
        #endregion
    }
}

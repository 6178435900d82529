/*
 * Models the analog object shared by the analog object types, holding fifteen event, limit and
 * unit properties in readonly wrappers exposed through get-only properties.
 * InitExistingPropertiesDictionary registers those fifteen ids in ExistingProperties after the
 * base class has registered its own. The Unit getter later consults that collection to choose
 * between the stored wrapper and a throwaway placeholder. HandlePropCall forwards each incoming
 * property to the base class, decodes the value for the matching id into its wrapper, and raises
 * change notices under the public property names. Several read-only string properties split the
 * event message texts and event time stamps into their to-offnormal, to-fault and to-normal parts,
 * falling back to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    #region BACnetObjectAnalogObject

    /// <summary>
    /// class to handle BACnetbject AnalogObject
    /// </summary>
    public class BACnetObjectAnalogObject : BACnetObject
    {
        /// <summary>
        /// private members
        /// </summary>
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);

        /// <summary>
        /// Holds the event message texts as a list. The EventMessageTextTo properties below pick
        /// entries 0, 1 and 2 from it.
        /// </summary>
        private readonly BACnetPropertyObjectListString _eventMessageText =new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);

        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);

        private readonly BACnetPropertyObjectInt _unit = new BACnetPropertyObjectInt(PropertyLabel.Units);

        private readonly BACnetPropertyObjectReal _covIncrement = new BACnetPropertyObjectReal(PropertyLabel.COV_Increment);

        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);

        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);

        private readonly BACnetPropertyObjectReal _highLimit = new BACnetPropertyObjectReal(PropertyLabel.High_Limit);

        private readonly BACnetPropertyObjectReal _lowLimit = new BACnetPropertyObjectReal(PropertyLabel.Low_Limit);

        private readonly BACnetPropertyObjectReal _deadband = new BACnetPropertyObjectReal(PropertyLabel.Deadband);

        /// <summary>
        /// A bit array whose bit 0 backs LowLimitEnable and whose bit 1 backs HighLimitEnable.
        /// </summary>
        private readonly BACnetPropertyObjectBitArray _limitEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Limit_Enable);

        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);

        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);

        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);

        /// <summary>
        /// Time stamps for the three event transitions. The TimeStamp string properties read its
        /// OffNormal, Fault and Normal parts only when it holds exactly three entries.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps =new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="baseObject">SolreZo.BACnet.BACnetObjectLibrary.BACnetObject</param>
        /// <param name="currentProject"></param>
        /// <param name="deviceSupportsReadPropMultiple"></param>
        public BACnetObjectAnalogObject(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// property ids which belong to ObjectType AnalogObject
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                // Fifteen ids, one per wrapper field above, rebuilt as a new list on each read. It
                // is private, so a subclass with its own PropertyIds, such as the analog input,
                // does not replace it.
                return new List<eBACnetPropertyId>
                        {
                            eBACnetPropertyId.EventState,
                            eBACnetPropertyId.OutOfService,
                            eBACnetPropertyId.Units,
                            eBACnetPropertyId.CovIncrement,
                            eBACnetPropertyId.TimeDelay,
                            eBACnetPropertyId.HighLimit,
                            eBACnetPropertyId.LowLimit,
                            eBACnetPropertyId.Deadband,
                            eBACnetPropertyId.LimitEnable,
                            eBACnetPropertyId.EventEnable,
                            eBACnetPropertyId.AckedTransitions,
                            eBACnetPropertyId.NotifyType,
                            eBACnetPropertyId.EventMessageText,
                            eBACnetPropertyId.EventTimeStamps, 
                            eBACnetPropertyId.NotificationClass
                        };
            }
        }

        /// <summary>
        /// readOnly Property EventState
        /// </summary>
        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        /// <summary>
        /// readOnly Property EventMessageText
        /// </summary>
        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        #region EventMessageText

        /// <summary>
        /// readonly Property EventMessageTextToOffNormalTimeStamp
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var timeStamp = string.Empty;
                // Count() is the LINQ extension, so it walks the value. Any count other than
                // three, including an empty value, yields an empty string rather than a partial
                // stamp.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    // The text comes from the wrapper's OffNormal member, not from indexing Value
                    // here.
                    timeStamp = _eventTimeStamps.OffNormal;
                }
                // Nothing is cached: each of the three time-stamp getters repeats the check and
                // lookup on every read.
                return timeStamp;
            }
        }
        /// <summary>
        /// readonly Property EventMessageTextToFaultTimeStamp
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var timeStamp = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    timeStamp = _eventTimeStamps.Fault;
                }
                return timeStamp;
            }

        }
        /// <summary>
        /// readonly Property EventMessageTextToNormalTimeStamp
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var timeStamp = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    timeStamp = _eventTimeStamps.Normal;
                }
                return timeStamp;
            }
        }

        /// <summary>
        /// readonly Property EventMessageTextToOffNormal
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                // Requires exactly three texts. With three, entry 0 is returned; with one, two, or
                // four or more texts, the result is empty.
                return (_eventMessageText.Value != null && _eventMessageText.Value.Count == 3) ? _eventMessageText.Value.ToArray()[0] : string.Empty;
            }
        }

        /// <summary>
        /// readonly Property EventMessageTextToFault
        /// </summary>
        public string EventMessageTextToFault
        {
            get
            {
                // Requires at least two texts, so with two texts this returns entry 1 while the
                // off-normal text above is still empty. ToArray builds a fresh array on every
                // read.
                return (_eventMessageText.Value != null && _eventMessageText.Value.Count >= 2) ? _eventMessageText.Value.ToArray()[1] : string.Empty;
            }
        }

        /// <summary>
        /// readonly Property EventMessageTextToNormal
        /// </summary>
        public string EventMessageTextToNormal
        {
            get
            {
                // Requires at least three texts and returns entry 2, so a list of four or more
                // still yields this text, unlike the off-normal getter.
                return (_eventMessageText.Value != null && _eventMessageText.Value.Count >= 3) ? _eventMessageText.Value.ToArray()[2] : string.Empty;
            }
        }


        #endregion

        /// <summary>
        /// readOnly Property OutOfService
        /// </summary>
        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        /// <summary>
        /// readOnly Property Units
        /// </summary>
        public BACnetPropertyObjectInt Unit
        {
            get
            {
                // The _unit field is readonly and set by its initializer, so it is not null here.
                // The result therefore depends on whether ExistingProperties holds Units.
                if (_unit != null && ExistingProperties.ContainsKey(eBACnetPropertyId.Units))
                    return _unit;

                // When Units is absent, each read returns a new placeholder marked Exists = false
                // with Value 0. Settings made on it, including those in the Units case of
                // HandlePropCall, are therefore not kept.
                return new BACnetPropertyObjectInt(PropertyLabel.Units) { Exists = false, Value = 0 };
            }
        }

        /// <summary>
        /// readOnly Property CovIncrement
        /// </summary>
        public BACnetPropertyObjectReal CovIncrement
        {
            get { return _covIncrement; }
        }

        /// <summary>
        /// readOnly Property TimeDelay
        /// </summary>
        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        /// <summary>
        /// readOnly Property NotificationClass
        /// </summary>
        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        /// <summary>
        /// readOnly Property HighLimit
        /// </summary>
        public BACnetPropertyObjectReal HighLimit
        {
            get { return _highLimit; }
        }

        /// <summary>
        /// readOnly Property LowLimit
        /// </summary>
        public BACnetPropertyObjectReal LowLimit
        {
            get { return _lowLimit; }
        }

        /// <summary>
        /// readOnly Property Deadband
        /// </summary>
        public BACnetPropertyObjectReal Deadband
        {
            get { return _deadband; }
        }

        /// <summary>
        /// readOnly Property LowLimitEnable, part of LimitEnable
        /// </summary>
        public bool LowLimitEnable
        {
            // Reads bit 0 of the limit-enable bits. A null value counts as disabled, so this is
            // false until the property has been received.
            get { return _limitEnable.Value != null && _limitEnable.Value[0]; }
        }

        /// <summary>
        /// readOnly Property HighLimitEnable, part of LimitEnable
        /// </summary>
        public bool HighLimitEnable
        {
            // Reads bit 1 of the same bits, with the same null rule.
            get { return _limitEnable.Value != null && _limitEnable.Value[1]; }
        }

        /// <summary>
        /// readOnly Property LimitEnable
        /// </summary>
        public BACnetPropertyObjectBitArray LimitEnable
        {
            get { return _limitEnable; }
        }

        /// <summary>
        /// readOnly Property EventEnabled
        /// </summary>
        public BACnetPropertyObjectBitArray EventEnable
        {
            get { return _eventEnable; }
        }

        /// <summary>
        /// readOnly Property AckedTransitions
        /// </summary>
        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get { return _ackedTransitions; }
        }

        /// <summary>
        /// readOnly Property NotifyType
        /// </summary>
        public BACnetPropertyObjectInt NotifyType
        {
            get { return _notifyType; }
        }

        /// <summary>
        /// readOnly Property EventTimeStamps
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get { return _eventTimeStamps; }
        }

        /// <summary>
        /// add all the properties which belongs to ObjectType AnalogObject to the ExistingProperties-Dictionary
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // Base registrations come first. The loop then adds the fifteen analog ids, each
            // marked true.
            base.InitExistingPropertiesDictionary();
            foreach (var item in PropertyIds)
            {
                ExistingProperties.Add(item, true);
            }
            // One notice is raised for the whole collection after all ids are in.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Handles properties of the basic analog object
        /// </summary>
        /// <param name="prop">Property</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base class handles the property before this switch. Ids outside the fifteen
            // cases below pass through without change here.
            base.HandlePropCall(prop);
            var curProp = prop.PropertyId;
            switch (curProp.EnumValue)
            {
                case eBACnetPropertyId.AckedTransitions:
                    {
                        // Acked transitions, event state, message texts and time stamps go to
                        // inherited helpers, which receive the wrapper and Obj. This method raises
                        // no notice for them itself.
                        HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                        break;
                    }
                case eBACnetPropertyId.CovIncrement:
                    {
                        // The scalar cases share one order. SetProperties binds the wrapper as a
                        // plain field with no item source, the decoded value is stored, and then
                        // the public property name is raised so bindings refresh.
                        CovIncrement.SetProperties(prop, PropertyLabel.COV_Increment, Obj, eListType.None, null);
                        CovIncrement.Value = prop.DataToFloat;
                        NotifyPropertyChanged("CovIncrement");
                        break;
                    }
                case eBACnetPropertyId.TimeDelay:
                    {
                        TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None, null);
                        TimeDelay.Value = prop.DataToUint;
                        NotifyPropertyChanged("TimeDelay");
                        break;
                    }
                case eBACnetPropertyId.HighLimit:
                    {
                        HighLimit.SetProperties(prop, PropertyLabel.High_Limit, Obj, eListType.None, null);
                        HighLimit.Value = prop.DataToFloat;
                        NotifyPropertyChanged("HighLimit");
                        break;
                    }
                case eBACnetPropertyId.LowLimit:
                    {
                        LowLimit.SetProperties(prop, PropertyLabel.Low_Limit, Obj, eListType.None, null);
                        LowLimit.Value = prop.DataToFloat;
                        NotifyPropertyChanged("LowLimit");
                        break;
                    }
                case eBACnetPropertyId.Deadband:
                    {
                        Deadband.SetProperties(prop, PropertyLabel.Deadband, Obj, eListType.None, null);
                        Deadband.Value = prop.DataToFloat;
                        NotifyPropertyChanged("Deadband");
                        break;
                    }
                case eBACnetPropertyId.LimitEnable:
                    {
                        LimitEnable.SetProperties(prop, PropertyLabel.Limit_Enable, Obj, eListType.None, null);
                        // LowLimitEnable and HighLimitEnable are computed from this value, so
                        // their names are raised along with LimitEnable. Without these notices,
                        // bound views would keep showing the old bits.
                        LimitEnable.Value = prop.DataToBitArray;
                        NotifyPropertyChanged("LowLimitEnable");
                        NotifyPropertyChanged("HighLimitEnable");
                        NotifyPropertyChanged("LimitEnable");
                        break;
                    }
                case eBACnetPropertyId.EventEnable:
                    {
                        EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None, null);
                        // The three per-transition event-enable names are raised along with
                        // EventEnable, so anything bound to them re-reads after the bits change.
                        EventEnable.Value = prop.DataToBitArray;
                        NotifyPropertyChanged("EventEnableToOffNormal");
                        NotifyPropertyChanged("EventEnable");
                        NotifyPropertyChanged("EventEnableToFault");
                        NotifyPropertyChanged("EventEnableToNormal");
                        break;
                    }
                case eBACnetPropertyId.NotificationClass:
                    {
                        NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None, null);
                        NotificationClass.Value = prop.DataToUint;
                        NotifyPropertyChanged("NotificationClass");
                        break;
                    }
                case eBACnetPropertyId.NotifyType:
                    {
                        // Columns are assigned before SetProperties here, while the Units case
                        // assigns them after. Both describe a read-only grid with a Key column
                        // headed by the ID resource and a Value column headed by the description
                        // resource.
                        NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo
                    {
                        PropertyName = "Key",
                        Header = StringTables.Resources.ID,
                        IsReadOnly = true
                    },
                    new DataGridColumInfo
                    {
                        PropertyName = "Value",
                        Header = StringTables.Resources.Description1,
                        IsReadOnly = true
                    }
                };

                        // Uses a drop-down list type filled with the items from
                        // BACnetObject.GetAllNotifyTypes. The stored value is the integer decoded
                        // by DataToInt.
                        NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, BACnetObject.GetAllNotifyTypes());
                        // The wrapper stays the same between calls, so its columns and item source
                        // are reassigned every time this id arrives.
                        NotifyType.Value = prop.DataToInt;
                        NotifyPropertyChanged("NotifyType");
                        break;
                    }
                case eBACnetPropertyId.OutOfService:
                    {
                        OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None, null);
                        // Decoded as a boolean through DataToBoolean.
                        OutOfService.Value = prop.DataToBoolean;
                        NotifyPropertyChanged("OutOfService");
                        break;
                    }
                case eBACnetPropertyId.EventState:
                    {
                        // Event state is stored in an integer wrapper, which is filled by the
                        // inherited helper rather than decoded inline.
                        HandleEventStateIntProperty(prop, EventState, Obj);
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
                case eBACnetPropertyId.Units:
                    {
                        // Each use of Unit in this case goes through the getter above, so the
                        // stored wrapper is updated only when Units is registered in
                        // ExistingProperties. The drop-down items come from
                        // BACnetObject.GetAllUnits.
                        Unit.SetProperties(prop, PropertyLabel.Units, Obj, eListType.DropDownBox, BACnetObject.GetAllUnits());
                        Unit.ItemsSourceColumns = new List<DataGridColumInfo>
                {
                    new DataGridColumInfo
                    {
                        PropertyName = "Key",
                        Header = StringTables.Resources.ID,
                        IsReadOnly = true
                    },
                    new DataGridColumInfo
                    {
                        PropertyName = "Value",
                        Header = StringTables.Resources.Description1,
                        IsReadOnly = true
                    }
                };
                        // The integer unit code is stored. The name raised is Unit, the public
                        // property, not the Units id.
                        Unit.Value = prop.DataToInt;
                        NotifyPropertyChanged("Unit");
                        break;
                    }
            }
        }
    }

    #endregion BACnetObjectAnalogObject
}

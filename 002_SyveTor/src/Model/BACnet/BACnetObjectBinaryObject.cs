/*
 * Holds the common properties of BACnet binary objects as wrapper fields and fills them from
 * device reads. HandlePropCall dispatches on the property id. Each case either sets wrapper
 * metadata, decodes the data and raises a notice, or passes the property to a Handle helper
 * together with Obj. ActiveText and InactiveText also serve as labels for the entries keyed 1 and
 * 0 in the PresentValue and AlarmValue drop-downs. Read-only string getters pick per-transition
 * texts and timestamps out of the list and array wrappers by position. Subclasses such as
 * BACnetObjectBinaryInput call both overrides as their base, so these ids are registered and
 * handled first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectBinaryObject:BACnetObject
    {
        /// <summary>
        /// Wrappers are created once and updated in place. ActiveText and InactiveText are copied
        /// into drop-down item labels, so their values also affect the PresentValue and AlarmValue
        /// display.
        /// </summary>
        private readonly BACnetPropertyObjectString _activeText =
            new BACnetPropertyObjectString(PropertyLabel.Active_Text);

        private readonly BACnetPropertyObjectString _inactiveText =
            new BACnetPropertyObjectString(PropertyLabel.Inactive_Text);

        private readonly BACnetPropertyObjectInt _eventState =
          new BACnetPropertyObjectInt(PropertyLabel.Event_State);

        private readonly BACnetPropertyObjectBACnetDateTime _changeOfStateTime =
            new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Change_Of_State_Time);

        private readonly BACnetPropertyObjectBACnetDateTime _timeOfActiveTimeReset =
             new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Time_Of_Active_Time_Reset);

        private readonly BACnetPropertyObjectBACnetDateTime _timeOfStateCountReset =
             new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Time_Of_State_Count_Reset);

        private readonly BACnetPropertyObjectBool _outOfService =
            new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);

        private readonly BACnetPropertyObjectUInt _changeOfStateCount =
            new BACnetPropertyObjectUInt(PropertyLabel.Change_Of_State_Count);

        private readonly BACnetPropertyObjectUInt _timeDelay =
            new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);

        private readonly BACnetPropertyObjectInt _alarmValueProp =
            new BACnetPropertyObjectInt(PropertyLabel.Alarm_Value);

        /// <summary>
        /// Holds a three-bit array set by the constructor until the device's EventEnable value has
        /// been read.
        /// </summary>
        private readonly BACnetPropertyObjectBitArray _eventEnable =
            new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);

        private readonly BACnetPropertyObjectUInt _notificationClass =
            new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);

        private readonly BACnetPropertyObjectBitArray _ackedTransitions =
            new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);

        private readonly BACnetPropertyObjectUInt _elapsedActiveTime =
            new BACnetPropertyObjectUInt(PropertyLabel.Elapsed_Active_Time);

        private readonly BACnetPropertyObjectInt _notifyType =
            new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);

        /// <summary>
        /// A list of strings read by position: entry 0 for off-normal, 1 for fault and 2 for
        /// normal, as used by the three message-text getters.
        /// </summary>
        private readonly BACnetPropertyObjectListString _eventMessageText =
            new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);

        /// <summary>
        /// Stored as an int holding the enumerated state. It is matched against the drop-down items
        /// whose keys 0 and 1 are relabelled with the inactive and active texts.
        /// </summary>
        private readonly BACnetPropertyObjectInt _presentValue =
          new BACnetPropertyObjectInt(PropertyLabel.Present_Value);

        /// <summary>
        /// Read through OffNormal, Fault and Normal, but only when it holds exactly three entries.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps =
             new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);

        public BACnetObjectBinaryObject(
            SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, 
            Project currentProject, 
            bool deviceSupportsReadPropMultiple) 
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
            // EventEnable starts as three cleared bits, so it has a value before any read. The
            // EventEnable case later replaces this whole BitArray with the decoded one.
            _eventEnable.Value = new BitArray(3);
        }

        /// <summary>
        /// Eighteen ids, each with a case in HandlePropCall. A new list is returned on each read.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.PresentValue,
                    eBACnetPropertyId.EventState,
                    eBACnetPropertyId.OutOfService,
                    eBACnetPropertyId.ChangeOfStateTime,
                    eBACnetPropertyId.ChangeOfStateCount,
                    eBACnetPropertyId.TimeOfStateCountReset,
                    eBACnetPropertyId.TimeOfActiveTimeReset,
                    eBACnetPropertyId.ElapsedActiveTime,
                    eBACnetPropertyId.TimeDelay,
                    eBACnetPropertyId.EventEnable,
                    eBACnetPropertyId.AckedTransitions,
                    eBACnetPropertyId.NotificationClass,
                    eBACnetPropertyId.NotifyType,
                    eBACnetPropertyId.EventTimeStamps,
                    eBACnetPropertyId.EventMessageText,
                    eBACnetPropertyId.ActiveText,
                    eBACnetPropertyId.InactiveText,
                    eBACnetPropertyId.AlarmValue
                };
            }
        }

        public BACnetPropertyObjectString ActiveText
        {
            get { return _activeText; }
        }

        public BACnetPropertyObjectString InactiveText
        {
            get { return _inactiveText; }
        }

        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        public BACnetPropertyObjectBACnetDateTime ChangeOfStateTime
        {
            get { return _changeOfStateTime; }
        }

        public BACnetPropertyObjectBACnetDateTime TimeOfActiveTimeReset
        {
            get { return _timeOfActiveTimeReset; }
        }

        public BACnetPropertyObjectBACnetDateTime TimeOfStateCountReset
        {
            get { return _timeOfStateCountReset; }
        }

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        public BACnetPropertyObjectUInt ChangeOfStateCount
        {
            get { return _changeOfStateCount; }
        }

        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        public BACnetPropertyObjectInt AlarmValue
        {
            get { return _alarmValueProp; }
        }

        public BACnetPropertyObjectBitArray EventEnable
        {
            get { return _eventEnable; }
        }

        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get { return _ackedTransitions; }
        }

        public BACnetPropertyObjectUInt ElapsedActiveTime
        {
            get { return _elapsedActiveTime; }
        }

        public BACnetPropertyObjectInt NotifyType
        {
            get { return _notifyType; }
        }

        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        /// <summary>
        /// Returns the off-normal stamp only when the array holds exactly three entries. A null
        /// array, or any other count such as 2, gives an empty string. The fault and normal getters
        /// below use the same check.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                string tmp = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    tmp = EventTimeStamps.OffNormal;
                }

                return tmp;
            }
        }

        public BACnetPropertyObjectInt PresentValue
        {
            get { return _presentValue; }
        }

        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                string tmp = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    tmp = EventTimeStamps.Fault;
                }

                return tmp;
            }
        }

        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                string tmp = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    tmp = EventTimeStamps.Normal;
                }

                return tmp;
            }
        }

        /// <summary>
        /// Returns entry 0 of the message-text list, or an empty string when the list is null or
        /// empty. ToArray makes a new array on every read.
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

        /// <summary>
        /// Returns entry 1, guarded by Count &lt; 2. For example, with two texts ToOffNormal gives
        /// the first, ToFault gives the second, and ToNormal gives an empty string because it needs
        /// three.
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
        /// Returns entry 2 and needs at least three texts. Any texts beyond the third are never
        /// returned by these getters.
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

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get { return _eventTimeStamps; }
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base class handles the property first. An id that matches no case in this switch
            // gets no further handling here, and a subclass's switch runs only after this method
            // returns.
            base.HandlePropCall(prop);

            eBACnetPropertyId id = prop.PropertyId.EnumValue;

            switch (id)
            {
                case eBACnetPropertyId.AckedTransitions:
                    {
                        // Acked transitions, event state, timestamps and message texts are passed
                        // to the Handle helpers with the wrapper and Obj instead of being decoded
                        // inline.
                        HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                        break;
                    }

                case eBACnetPropertyId.ActiveText:
                {
                        // After the text is stored, the PresentValue item keyed 1 is relabelled
                        // with it and PresentValue is notified. A drop-down that already exists
                        // therefore shows the new label.
                        ActiveText.SetProperties(prop, PropertyLabel.Active_Text, Obj, eListType.None, null);
                        ActiveText.Value = prop.DataToString;

                        SetBinaryPresentValueItemsSource();

                        NotifyPropertyChanged("ActiveText");
                        NotifyPropertyChanged("PresentValue");
                        break;
                }

                case eBACnetPropertyId.ChangeOfStateCount:
                {
                    // The scalar cases all follow the same steps: SetProperties with no item list,
                    // then a typed decode (DataToUint, DataToBACnetDateTime or DataToBoolean),
                    // then a notice under the getter's name.
                    ChangeOfStateCount.SetProperties(prop, PropertyLabel.Change_Of_State_Count, Obj, eListType.None, null);
                    ChangeOfStateCount.Value = prop.DataToUint;

                    NotifyPropertyChanged("ChangeOfStateCount");
                    break;
                }

                case eBACnetPropertyId.ChangeOfStateTime:
                {
                    ChangeOfStateTime.SetProperties(prop, PropertyLabel.Change_Of_State_Time, Obj, eListType.None, null);
                    ChangeOfStateTime.Value = prop.DataToBACnetDateTime;

                    NotifyPropertyChanged("ChangeOfStateTime");
                    break;
                }

                case eBACnetPropertyId.ElapsedActiveTime:
                {
                    ElapsedActiveTime.SetProperties(prop, PropertyLabel.Elapsed_Active_Time, Obj, eListType.None, null);
                    ElapsedActiveTime.Value = prop.DataToUint;

                    NotifyPropertyChanged("ElapsedActiveTime");
                    break;
                }

                case eBACnetPropertyId.AlarmValue:
                {
                    // Two read-only columns, Key and Value, are set before SetProperties builds
                    // the drop-down from GetAllBACnetBinaryPV().
                    AlarmValue.ItemsSourceColumns = new List<DataGridColumInfo>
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

                    AlarmValue.SetProperties(prop, PropertyLabel.Alarm_Value, Obj, eListType.DropDownBox, GetAllBACnetBinaryPV());

                    // Key 0 takes InactiveText and key 1 takes ActiveText; any other key keeps its
                    // label from GetAllBACnetBinaryPV(). The labels are copied at this point, so
                    // they hold whatever the two texts contain when AlarmValue is read.
                    foreach (KeyValueObject item in AlarmValue.ItemsSource)
                    {
                        switch (item.Key)
                        {
                            case 0:
                                item.Value = InactiveText.Value;
                                break;
                            case 1:
                                item.Value = ActiveText.Value;
                                break;
                        }
                    }

                    // The enumerated value is stored after relabelling, so a value of 1 selects
                    // the entry now labelled with ActiveText.
                    AlarmValue.Value = prop.DataToEnumerated;
                    NotifyPropertyChanged("AlarmValue");
                    break;
                }

                case eBACnetPropertyId.EventEnable:
                {
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None, null);
                    // The decoded BitArray replaces the three-bit default set by the constructor.
                    EventEnable.Value = prop.DataToBitArray;

                    // The per-transition names are notified along with EventEnable, so bindings on
                    // them re-read after the bits change.
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToNormal");
                    break;
                }

                case eBACnetPropertyId.EventState:
                {
                    // EventState is decoded by HandleEventStateIntProperty, and this case raises
                    // no notice of its own.
                    HandleEventStateIntProperty(prop, EventState, Obj);

                    break;
                }

                case eBACnetPropertyId.EventTimeStamps:
                    {
                        HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                        break;
                    }

                case eBACnetPropertyId.EventMessageText:
                    {
                        HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                        break;
                    }

                case eBACnetPropertyId.InactiveText:
                {
                    // Mirrors the ActiveText case for the item keyed 0.
                    InactiveText.SetProperties(prop, PropertyLabel.Inactive_Text, Obj, eListType.None, null);
                    InactiveText.Value = prop.DataToString;

                    SetBinaryPresentValueItemsSource();

                    NotifyPropertyChanged("InactiveText");
                    NotifyPropertyChanged("PresentValue");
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
                    // Uses the same two-column layout with GetAllNotifyTypes() as the item list.
                    // The value is decoded with DataToInt rather than DataToEnumerated.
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
                    break;
                }

                case eBACnetPropertyId.OutOfService:
                {
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None, null);
                    OutOfService.Value = prop.DataToBoolean;

                    NotifyPropertyChanged("OutOfService");
                    break;
                }

                case eBACnetPropertyId.PresentValue:
                {
                    PresentValue.ItemsSourceColumns = new List<DataGridColumInfo>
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

                    // The order matters: SetProperties supplies the item list,
                    // SetBinaryPresentValueItemsSource then relabels keys 0 and 1 from those items
                    // with the current texts, and only then is the value set.
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.DropDownBox, GetAllBACnetBinaryPV());

                    SetBinaryPresentValueItemsSource();

                    PresentValue.Value = prop.DataToEnumerated;
                    NotifyPropertyChanged("PresentValue");
                    break;
                }

                case eBACnetPropertyId.TimeDelay:
                {
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None, null);
                    TimeDelay.Value = prop.DataToUint;

                    NotifyPropertyChanged("TimeDelay");
                    break;
                }

                case eBACnetPropertyId.TimeOfActiveTimeReset:
                {
                    TimeOfActiveTimeReset.SetProperties(prop, PropertyLabel.Time_Of_Active_Time_Reset, Obj, eListType.None, null);
                    TimeOfActiveTimeReset.Value = prop.DataToBACnetDateTime;

                    NotifyPropertyChanged("TimeOfActiveTimeReset");
                    break;
                }

                case eBACnetPropertyId.TimeOfStateCountReset:
                {
                    TimeOfStateCountReset.SetProperties(prop, PropertyLabel.Time_Of_State_Count_Reset, Obj, eListType.None, null);
                    TimeOfStateCountReset.Value = prop.DataToBACnetDateTime;

                    NotifyPropertyChanged("TimeOfStateCountReset");
                    break;
                }
            }
        }

        /// <summary>
        /// Relabels PresentValue items, giving key 0 InactiveText and key 1 ActiveText. It does
        /// nothing while ItemsSource is null, so the text cases can call it before PresentValue has
        /// been read. The PresentValue case relabels again once items exist, so either arrival
        /// order ends with the labels applied.
        /// </summary>
        private void SetBinaryPresentValueItemsSource()
        {
            if (PresentValue.ItemsSource != null)
            {
                foreach (KeyValueObject item in PresentValue.ItemsSource)
                {
                    switch (item.Key)
                    {
                        case 0:
                            item.Value = InactiveText.Value;
                            break;
                        case 1:
                            item.Value = ActiveText.Value;
                            break;
                    }
                }
            }
        }

        public override void InitExistingPropertiesDictionary()
        {
            // Base ids are added first, then these eighteen, followed by one ExistingProperties
            // notice. Subclasses add their own ids after this method returns.
            base.InitExistingPropertiesDictionary();

            foreach (eBACnetPropertyId propId in PropertyIds)
            {
                ExistingProperties.Add(propId, true);
            }

            NotifyPropertyChanged("ExistingProperties");
        }
    }
}

/*
 * Wraps a library BACnet object as a global-group model with nineteen property holders. These
 * cover event reporting, COV update settings, the present value and the group membership.
 * InitExistingPropertiesDictionary registers the same nineteen ids after the base entries.
 * HandlePropCall has a case for each of them: it decodes the property data, configures the holder
 * (label, list type, display rows, grid columns) and raises a change notification named after the
 * accessor. Several string getters split the event message texts and the three-entry time-stamp
 * array into per-transition values for display. These getters return empty strings when data is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectGlobalGroup : BACnetObject
    {
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);

        private readonly BACnetPropertyObjectBitArray _memberstatusFlags = new BACnetPropertyObjectBitArray(PropertyLabel.Member_Status_Flags);
        private readonly BACnetPropertyObjectString _clientCovIncrement = new BACnetPropertyObjectString(PropertyLabel.Client_COV_Increment);
        private readonly BACnetPropertyObjectUInt _covuPeriod = new BACnetPropertyObjectUInt(PropertyLabel.COVU_Period);
        private readonly BACnetPropertyObjectListBACnetRecipient _covuRecipients = new BACnetPropertyObjectListBACnetRecipient(PropertyLabel.COVU_Recipients);
        private readonly BACnetPropertyObjectUInt _updateInterval = new BACnetPropertyObjectUInt(PropertyLabel.Update_Interval);
        private readonly BACnetPropertyObjectUInt _requestedUpdateInterval = new BACnetPropertyObjectUInt(PropertyLabel.Requested_Update_Interval);
        private readonly BACnetPropertyObjectUInt _covResubscriptionInterval = new BACnetPropertyObjectUInt(PropertyLabel.COV_Resubscription_Interval);

        private readonly BACnetPropertyObjectString _presentValue = new BACnetPropertyObjectString(PropertyLabel.Present_Value); 
        private readonly BACnetPropertyObjectListBACnetDevObjPropReference _groupMembers = new BACnetPropertyObjectListBACnetDevObjPropReference(PropertyLabel.Group_Members);
        private readonly BACnetPropertyObjectListString _groupMemberNames = new BACnetPropertyObjectListString(PropertyLabel.Group_Member_Names);

        public BACnetObjectGlobalGroup(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple) { }

        private IEnumerable<eBACnetPropertyId> PropertyIds => new List<eBACnetPropertyId>
            {
                eBACnetPropertyId.EventState,
                eBACnetPropertyId.AckedTransitions,
                eBACnetPropertyId.NotificationClass,
                eBACnetPropertyId.EventMessageText,
                eBACnetPropertyId.EventTimeStamps,
                eBACnetPropertyId.OutOfService,
                eBACnetPropertyId.TimeDelay,
                eBACnetPropertyId.NotifyType,
                eBACnetPropertyId.EventEnable,
                
                eBACnetPropertyId.MemberStatusFlags,
                eBACnetPropertyId.ClientCovIncrement,
                eBACnetPropertyId.CovUPeriod,
                eBACnetPropertyId.CovURecipients,
                eBACnetPropertyId.UpdateInterval,
                eBACnetPropertyId.RequestedUpdateInterval,
                eBACnetPropertyId.CovResubscribeInterval,
                eBACnetPropertyId.PresentValue,
                eBACnetPropertyId.GroupMembers,
                eBACnetPropertyId.GroupMemberNames
            };

        public BACnetPropertyObjectInt EventState => _eventState;

        public BACnetPropertyObjectBitArray AckedTransitions => _ackedTransitions;

        public BACnetPropertyObjectBitArray EventEnable => _eventEnable;

        public BACnetPropertyObjectListString EventMessageText => _eventMessageText;

        /// <summary>
        /// Gives the holder's OffNormal text only when the time-stamp array has exactly three
        /// entries; a null value or any other count gives an empty string.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                string eventTime = string.Empty;
                if (_eventTimeStamps.Value != null)
                {
                    if (_eventTimeStamps.Value.Count() == 3)
                    {
                        eventTime = EventTimeStamps.OffNormal;
                    }
                }
                return eventTime;
            }
        }

        /// <summary>
        /// Follows the same three-entry rule as the off-normal getter but reads the holder's Fault
        /// text.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                string eventTime = string.Empty;
                if (_eventTimeStamps.Value != null)
                {
                    if (_eventTimeStamps.Value.Count() == 3)
                    {
                        eventTime = EventTimeStamps.Fault;
                    }
                }
                return eventTime;
            }
        }

        /// <summary>
        /// Reads the holder's Normal text under the same exactly-three-entries rule.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                string eventTime = string.Empty;
                if (_eventTimeStamps.Value != null)
                {
                    if (_eventTimeStamps.Value.Count() == 3)
                    {
                        eventTime = EventTimeStamps.Normal;
                    }
                }
                return eventTime;
            }
        }

        /// <summary>
        /// The message texts are taken by position: index 0 is off-normal, 1 is fault and 2 is
        /// normal. A null or empty list gives an empty string.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                if (_eventMessageText.Value == null || !_eventMessageText.Value.Any())
                {
                    return string.Empty;
                }
                // The list is copied to an array before indexing; the guard above ensures index 0
                // exists.
                return _eventMessageText.Value.ToArray()[0];
            }
        }

        /// <summary>
        /// Needs at least two texts. With two texts, for example, this returns the second and the
        /// normal getter returns empty.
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
        /// Needs three or more texts; any texts beyond the third are ignored by all three getters.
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

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps => _eventTimeStamps;

        public BACnetPropertyObjectUInt NotificationClass => _notificationClass;

        public BACnetPropertyObjectInt NotifyType => _notifyType;

        public BACnetPropertyObjectBool OutOfService => _outOfService;

        public BACnetPropertyObjectUInt TimeDelay => _timeDelay;

        public BACnetPropertyObjectBitArray MemberStatusFlags => _memberstatusFlags;

        public BACnetPropertyObjectString ClientCovIncrement => _clientCovIncrement;

        public BACnetPropertyObjectUInt CovuPeriod => _covuPeriod;

        public BACnetPropertyObjectListBACnetRecipient CovuRecipients => _covuRecipients;

        public BACnetPropertyObjectUInt UpdateInterval => _updateInterval;

        public BACnetPropertyObjectUInt RequestedUpdateInterval => _requestedUpdateInterval;

        public BACnetPropertyObjectUInt CovResubscriptionInterval => _covResubscriptionInterval;

        public BACnetPropertyObjectString PresentValue => _presentValue;
        public BACnetPropertyObjectListBACnetDevObjPropReference GroupMembers => _groupMembers;
        public BACnetPropertyObjectListString GroupMemberNames => _groupMemberNames;

        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handles shared properties before the switch covers the ids registered
            // above.
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.AckedTransitions:
                    // Acked transitions, event state, message texts and time stamps go to shared
                    // handlers that are given this object's holder and Obj.
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;

                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;

                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None);
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    // Three extra per-transition names are raised along with EventEnable so views
                    // bound to them re-read after the bit array changes.
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    break;

                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;

                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;

                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;

                case eBACnetPropertyId.TimeDelay:
                    TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break;

                case eBACnetPropertyId.NotifyType:
                    // The grid columns are set before SetProperties here. GetAllNotifyTypes
                    // supplies the options for the drop-down list type.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;

                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;

                case eBACnetPropertyId.MemberStatusFlags:
                    MemberStatusFlags.SetProperties(prop, PropertyLabel.Member_Status_Flags, Obj, eListType.None);
                    MemberStatusFlags.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("MemberStatusFlags");
                    break;
                case eBACnetPropertyId.ClientCovIncrement:
                    ClientCovIncrement.SetProperties(prop, PropertyLabel.Client_COV_Increment, Obj, eListType.None);
                    // The value stored is read from prop.EpicsString right after this call on Obj,
                    // with the fixed 8192u argument, so the two steps must stay in this order.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    ClientCovIncrement.Value = prop.EpicsString;
                    ClientCovIncrement.WriteEpicsString = true;
                    NotifyPropertyChanged("ClientCovIncrement");
                    break;
                case eBACnetPropertyId.CovUPeriod:
                    CovuPeriod.SetProperties(prop, PropertyLabel.COVU_Period, Obj, eListType.None);
                    CovuPeriod.Value = prop.DataToUint;
                    NotifyPropertyChanged("CovuPeriod");
                    break;
                case eBACnetPropertyId.CovURecipients:
                    // rc may be null. In that case the items source passed to SetProperties stays
                    // null and Value is set to null as well.
                    var rc = prop.DataToBACnetRecipientList;
                    CovuRecipients.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Recipient", Header = Resources.Recipient, IsReadOnly = true},
                    };
                    IEnumerable<BACnetRecipientDisplay> coll2 = null;
                    if (rc != null)
                    {
                        // Each recipient is wrapped in a display object exposing the Recipient
                        // column, and ToList fixes the rows at this point.
                        coll2 = (from sub in rc
                                 select new BACnetRecipientDisplay(sub)).ToList();
                    }
                    CovuRecipients.SetProperties(prop, PropertyLabel.COVU_Recipients, Obj, eListType.EditableList, coll2);
                    CovuRecipients.Value = rc;
                    NotifyPropertyChanged("CovuRecipients");
                    break;
                case eBACnetPropertyId.UpdateInterval:
                    UpdateInterval.SetProperties(prop, PropertyLabel.Update_Interval, Obj, eListType.None);
                    UpdateInterval.Value = prop.DataToUint;
                    NotifyPropertyChanged("UpdateInterval");
                    break;
                case eBACnetPropertyId.RequestedUpdateInterval:
                    RequestedUpdateInterval.SetProperties(prop, PropertyLabel.Requested_Update_Interval, Obj, eListType.None);
                    RequestedUpdateInterval.Value = prop.DataToUint;
                    NotifyPropertyChanged("RequestedUpdateInterval");
                    break;
                case eBACnetPropertyId.CovResubscribeInterval:
                    CovResubscriptionInterval.SetProperties(prop, PropertyLabel.COV_Resubscription_Interval, Obj, eListType.None);
                    CovResubscriptionInterval.Value = prop.DataToUint;
                    NotifyPropertyChanged("CovResubscriptionInterval");
                    break;

                case eBACnetPropertyId.GroupMemberNames:
                    var gml = prop.DataToStringList;
                    // Stays null when no name list was decoded, unlike GroupMembers, which always
                    // passes a list.
                    IEnumerable<KeyValueObject> coll3 = null;
                    if (gml != null)
                    {
                        // Keys are one-based positions. For example, names ["A","B"] become rows
                        // (1,"A") and (2,"B").
                        coll3 = gml.Select((t1, i) => new KeyValueObject { Key = i + 1, Value = t1 }).ToList();
                    }
                    GroupMemberNames.SetProperties(prop, PropertyLabel.Group_Member_Names, Obj, eListType.EditableList, coll3);
                    // Here the columns are set after SetProperties, the reverse of the order used
                    // for NotifyType and GroupMembers.
                    GroupMemberNames.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    GroupMemberNames.Value = gml;
                    NotifyPropertyChanged("GroupMemberNames");
                    break;
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.None);
                    // Uses the same EPICS text path as ClientCovIncrement: the call on Obj runs
                    // first, then the text is read back from prop.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    PresentValue.Value = prop.EpicsString;
                    PresentValue.WriteEpicsString = true;
                    // Present value is the only holder this class marks read-only.
                    PresentValue.IsReadOnly = true;
                    NotifyPropertyChanged("PresentValue");
                    break;

                case eBACnetPropertyId.GroupMembers:
                    var gm = prop.DataToDevObjectPropertyReferenceList;
                    // This list is created even when gm is null, so the grid gets an empty row set
                    // rather than null.
                    var coll = new List<BACnetDevObjPropRefGridDisplay>();
                    if (gm != null)
                    {
                        foreach (BACnetDevObjPropReference devObjRef in gm)
                        {
                            // Each reference is wrapped for display; its ObjectId, DeviceId,
                            // PropertyId and ArrayIndex back the four columns below.
                            coll.Add(new BACnetDevObjPropRefGridDisplay(devObjRef));
                        }
                    }
                    // All four columns are read-only and bind by property name to the display
                    // wrapper, so renaming a wrapper property breaks its column.
                    GroupMembers.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "PropertyId", Header = Resources.PropertyId, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "ArrayIndex", Header = Resources.ArrayIndex, IsReadOnly = true}
                    };
                    GroupMembers.SetProperties(prop, PropertyLabel.Group_Members, Obj, eListType.EditableList, coll);
                    // Value keeps the decoded references, while the items source holds only their
                    // display wrappers.
                    GroupMembers.Value = gm;
                    NotifyPropertyChanged("GroupMembers");
                    break;
            }
        }
    }
}

/*
 * Models one BACnet access point in a project: it keeps one property wrapper for each access-point
 * property and fills those wrappers as read results arrive. InitExistingPropertiesDictionary adds
 * the access-point property ids to the set the base class builds. HandlePropCall receives each
 * read property, passes it to the base handler first, then routes it by id to the matching
 * wrapper, where the data is decoded, labelled and announced through a change notification.
 * Several read-only string properties derive per-transition texts from the event message text and
 * event timestamp lists, and return an empty string when a list is too short.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Each wrapper field is created once and never replaced. HandlePropCall only updates a
    /// wrapper's labels, items, columns and Value, so a binding that holds a wrapper keeps seeing
    /// current data.
    /// </summary>
    public class BACnetObjectAccessPoint : BACnetObject
    {
        /// <summary>
        /// All three arguments go unchanged to the base constructor. C# runs the field initialisers
        /// below before that base call, so every property wrapper already exists even if the base
        /// constructor calls the methods this class overrides.
        /// </summary>
        public BACnetObjectAccessPoint(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }
        
        /// <summary>
        /// Lists the access-point property ids that InitExistingPropertiesDictionary marks as
        /// present. Each read builds a new list of 38 ids with no repeats. OutOfService is not
        /// among them, although HandlePropCall has a case for it. Adding an id here does not make
        /// HandlePropCall decode it: that also needs a switch case and a wrapper field.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                // The order of this list only sets the order in which
                // InitExistingPropertiesDictionary adds ids, because HandlePropCall never reads
                // this list.
                var properties = new List<eBACnetPropertyId>
                                     {
                                         eBACnetPropertyId.ActiveAuthenticationPolicy,
                                         eBACnetPropertyId.NumberOfAuthenticationPolicies,
                                         eBACnetPropertyId.AuthenticationPolicyNames,
                                         eBACnetPropertyId.VerificationTime,
                                         eBACnetPropertyId.LockOut,
                                         eBACnetPropertyId.LockoutRelinquishTime,
                                         eBACnetPropertyId.FailedAttempts,
                                         eBACnetPropertyId.MaxFailedAttempts,
                                         eBACnetPropertyId.FailedAttemptsTime,
                                         eBACnetPropertyId.OccupancyUpperLimitEnforced,
                                         eBACnetPropertyId.OccupancyLowerLimitEnforced,
                                         eBACnetPropertyId.OccupancyCountAdjust,
                                         eBACnetPropertyId.AccompanimentTime,
                                         eBACnetPropertyId.AccessEventTag,
                                         eBACnetPropertyId.AccessEventTime,
                                         eBACnetPropertyId.PriorityForWriting,
                                         eBACnetPropertyId.MusterPoint,
                                         eBACnetPropertyId.NotificationClass,
                                         eBACnetPropertyId.TransactionNotificationClass,
                                         eBACnetPropertyId.EventEnable,
                                         eBACnetPropertyId.AckedTransitions,
                                         eBACnetPropertyId.EventTimeStamps,
                                         eBACnetPropertyId.EventMessageText,
                                         eBACnetPropertyId.EventState,
                                         eBACnetPropertyId.AccessEventAuthenticationFactor,
                                         eBACnetPropertyId.AuthenticationStatus,
                                         eBACnetPropertyId.AuthenticationPolicyList,
                                         eBACnetPropertyId.AuthorizationMode,
                                         eBACnetPropertyId.FailedAttemptEvents,
                                         eBACnetPropertyId.ThreatLevel,
                                         eBACnetPropertyId.AccessEvent,
                                         eBACnetPropertyId.AccessEventCredential,
                                         eBACnetPropertyId.AccessDoors,
                                         eBACnetPropertyId.ZoneTo,
                                         eBACnetPropertyId.ZoneFrom,
                                         eBACnetPropertyId.AccessAlarmEvents,
                                         eBACnetPropertyId.AccessTransactionEvents,
                                         eBACnetPropertyId.NotifyType
                                     };
                return properties;
            }
        }

        /// <summary>
        /// Each wrapper gets its display label when it is constructed, and HandlePropCall passes
        /// the same label again when it sets the wrapper up from a received property. The wrapper
        /// type fixes what Value holds: a bool, an int, an unsigned int, a string, a list, a bit
        /// array or timestamps.
        /// </summary>
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        /// <summary>
        /// Authentication status, like the other string wrappers that HandlePropCall fills through
        /// CreateEpicString, holds prop.EpicsString rather than a value from a DataTo...
        /// conversion.
        /// </summary>
        private readonly BACnetPropertyObjectString _authenticationStatus = new BACnetPropertyObjectString(PropertyLabel.Authentication_Status);
        private readonly BACnetPropertyObjectUInt _activeAuthenticationPolicy = new BACnetPropertyObjectUInt(PropertyLabel.Active_Authentication_Policy);
        private readonly BACnetPropertyObjectUInt _numberOfAuthenticationPolicies = new BACnetPropertyObjectUInt(PropertyLabel.Number_Of_Authentication_Policies);
        private readonly BACnetPropertyObjectString _authenticationPolicyList = new BACnetPropertyObjectString(PropertyLabel.Authentication_Policy_List);
        /// <summary>
        /// Holds the policy names as a string list. HandlePropCall also gives this wrapper a
        /// numbered key/value copy of the same names for its editable grid.
        /// </summary>
        private readonly BACnetPropertyObjectListString _authenticationPolicyNames = new BACnetPropertyObjectListString(PropertyLabel.Authentication_Policy_Names);
        private readonly BACnetPropertyObjectString _authorizationMode = new BACnetPropertyObjectString(PropertyLabel.Authorization_Mode);
        private readonly BACnetPropertyObjectUInt _verificationTime = new BACnetPropertyObjectUInt(PropertyLabel.Verification_Time);
        private readonly BACnetPropertyObjectBool _lockOut = new BACnetPropertyObjectBool(PropertyLabel.Lockout);
        private readonly BACnetPropertyObjectUInt _lockoutRelinquishTime = new BACnetPropertyObjectUInt(PropertyLabel.Lockout_Relinquish_Time);
        private readonly BACnetPropertyObjectUInt _failedAttempts = new BACnetPropertyObjectUInt(PropertyLabel.Failed_Attempts);
        private readonly BACnetPropertyObjectString _failedAttemptEvents = new BACnetPropertyObjectString(PropertyLabel.Failed_Attempt_Events);
        private readonly BACnetPropertyObjectUInt _maxFailedAttempts = new BACnetPropertyObjectUInt(PropertyLabel.Max_Failed_Attempts);
        private readonly BACnetPropertyObjectUInt _failedAttemptsTime = new BACnetPropertyObjectUInt(PropertyLabel.Failed_Attempts_Time);
        private readonly BACnetPropertyObjectString _threatLevel = new BACnetPropertyObjectString(PropertyLabel.Threat_Level);
        private readonly BACnetPropertyObjectBool _occupancyUpperLimitEnforced = new BACnetPropertyObjectBool(PropertyLabel.Occupancy_Upper_Limit_Enforced);
        private readonly BACnetPropertyObjectBool _occupancyLowerLimitEnforced = new BACnetPropertyObjectBool(PropertyLabel.Occupancy_Lower_Limit_Enforced);
        private readonly BACnetPropertyObjectBool _occupancyCountAdjust = new BACnetPropertyObjectBool(PropertyLabel.Occupancy_Count_Adjust);
        private readonly BACnetPropertyObjectUInt _accompanimentTime = new BACnetPropertyObjectUInt(PropertyLabel.Accompaniment_Time);
        private readonly BACnetPropertyObjectString _accessEvent = new BACnetPropertyObjectString(PropertyLabel.Access_Event);
        private readonly BACnetPropertyObjectUInt _accessEventTag = new BACnetPropertyObjectUInt(PropertyLabel.Access_Event_Tag);
        /// <summary>
        /// Access event time is kept as text, because HandlePropCall formats only the first
        /// received timestamp with BacnetTimeStampToString.
        /// </summary>
        private readonly BACnetPropertyObjectString _accessEventTime = new BACnetPropertyObjectString(PropertyLabel.Access_Event_Time);
        private readonly BACnetPropertyObjectString _accessEventCredential = new BACnetPropertyObjectString(PropertyLabel.Access_Event_Credential);
        /// <summary>
        /// Holds the device/object references of the access doors, shown in the two-column grid
        /// that HandlePropCall sets up.
        /// </summary>
        private readonly BACnetPropertyObjectListBACnetDevObjReference _accessDoors = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Access_Doors);
        private readonly BACnetPropertyObjectUInt _priorityForWriting = new BACnetPropertyObjectUInt(PropertyLabel.Priority_For_Writing);
        private readonly BACnetPropertyObjectBool _musterPoint = new BACnetPropertyObjectBool(PropertyLabel.Muster_Point);
        private readonly BACnetPropertyObjectString _zoneTo = new BACnetPropertyObjectString(PropertyLabel.Zone_To);
        private readonly BACnetPropertyObjectString _zoneFrom = new BACnetPropertyObjectString(PropertyLabel.Zone_From);
        /// <summary>
        /// Notification class and transaction notification class are both plain unsigned numbers
        /// taken from prop.DataToUint.
        /// </summary>
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectUInt _transactionNotificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Transaction_Notification_Class);
        private readonly BACnetPropertyObjectString _accessAlarmEvents = new BACnetPropertyObjectString(PropertyLabel.Access_Alarm_Events);
        private readonly BACnetPropertyObjectString _accessTransactionEvents = new BACnetPropertyObjectString(PropertyLabel.Access_Transaction_Events);
        private readonly BACnetPropertyObjectString _accessEventAuthenticationFactor = new BACnetPropertyObjectString(PropertyLabel.Access_Event_Authentication_Factor);
        /// <summary>
        /// EventEnable and AckedTransitions both hold bit arrays. EventEnable is decoded inline in
        /// HandlePropCall, while AckedTransitions goes through the shared
        /// HandleAckedTransitionsProperty helper.
        /// </summary>
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        /// <summary>
        /// Holds the event message texts by position. The EventMessageTextTo... getters read
        /// indexes 0, 1 and 2 of this list.
        /// </summary>
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        /// <summary>
        /// Notify type is stored as an int and edited through a drop-down whose items come from
        /// GetAllNotifyTypes.
        /// </summary>
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        /// <summary>
        /// Holds the event timestamps. The ...TimeStamp getters read its OffNormal, Fault and
        /// Normal members only when exactly three timestamps are present.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);

        /// <summary>
        /// Each getter below returns the wrapper field itself, not a copy of its value, so a caller
        /// that changes a wrapper changes this object's state.
        /// </summary>
        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }
        /// <summary>
        /// EventState is filled by the shared HandleEventStateIntProperty helper rather than inline
        /// in HandlePropCall.
        /// </summary>
        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        public BACnetPropertyObjectString AuthenticationStatus
        {
            get { return _authenticationStatus; }
        }

        public BACnetPropertyObjectUInt ActiveAuthenticationPolicy
        {
            get { return _activeAuthenticationPolicy; }
        }

        public BACnetPropertyObjectUInt NumberOfAuthenticationPolicies
        {
            get { return _numberOfAuthenticationPolicies; }
        }

        public BACnetPropertyObjectString AuthenticationPolicyList
        {
            get { return _authenticationPolicyList; }
        }
        public BACnetPropertyObjectListString AuthenticationPolicyNames
        {
            get { return _authenticationPolicyNames; }
        }

        public BACnetPropertyObjectString AuthorizationMode
        {
            get { return _authorizationMode; }
        }

        public BACnetPropertyObjectUInt VerificationTime
        {
            get { return _verificationTime; }
        }

        public BACnetPropertyObjectBool LockOut
        {
            get { return _lockOut; }
        }

        public BACnetPropertyObjectUInt LockoutRelinquishTime
        {
            get { return _lockoutRelinquishTime; }
        }

        public BACnetPropertyObjectUInt FailedAttempts
        {
            get { return _failedAttempts; }
        }

        public BACnetPropertyObjectString FailedAttemptEvents
        {
            get { return _failedAttemptEvents; }
        }

        public BACnetPropertyObjectUInt MaxFailedAttempts
        {
            get { return _maxFailedAttempts; }
        }

        public BACnetPropertyObjectUInt FailedAttemptsTime
        {
            get { return _failedAttemptsTime; }
        }

        public BACnetPropertyObjectString ThreatLevel
        {
            get { return _threatLevel; }
        }

        public BACnetPropertyObjectBool OccupancyUpperLimitEnforced
        {
            get { return _occupancyUpperLimitEnforced; }
        }

        public BACnetPropertyObjectBool OccupancyLowerLimitEnforced
        {
            get { return _occupancyLowerLimitEnforced; }
        }

        public BACnetPropertyObjectBool OccupancyCountAdjust
        {
            get { return _occupancyCountAdjust; }
        }

        public BACnetPropertyObjectUInt AccompanimentTime
        {
            get { return _accompanimentTime; }
        }

        public BACnetPropertyObjectString AccessEvent
        {
            get { return _accessEvent; }
        }

        public BACnetPropertyObjectUInt AccessEventTag
        {
            get { return _accessEventTag; }
        }

        public BACnetPropertyObjectString AccessEventTime
        {
            get { return _accessEventTime; }
        }

        public BACnetPropertyObjectString AccessEventCredential
        {
            get { return _accessEventCredential; }
        }

        public BACnetPropertyObjectListBACnetDevObjReference AccessDoors
        {
            get { return _accessDoors; }
        }

        public BACnetPropertyObjectUInt PriorityForWriting
        {
            get { return _priorityForWriting; }
        }

        public BACnetPropertyObjectBool MusterPoint
        {
            get { return _musterPoint; }
        }

        public BACnetPropertyObjectString ZoneTo
        {
            get { return _zoneTo; }
        }

        public BACnetPropertyObjectString ZoneFrom
        {
            get { return _zoneFrom; }
        }

        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        public BACnetPropertyObjectUInt TransactionNotificationClass
        {
            get { return _transactionNotificationClass; }
        }

        public BACnetPropertyObjectString AccessAlarmEvents
        {
            get { return _accessAlarmEvents; }
        }

        public BACnetPropertyObjectString AccessTransactionEvents
        {
            get { return _accessTransactionEvents; }
        }
        public BACnetPropertyObjectString AccessEventAuthenticationFactor
        {
            get { return _accessEventAuthenticationFactor; }
        }
        #region Events Properties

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

        /// <summary>
        /// Returns the off-normal timestamp text, or an empty string unless the timestamp list
        /// holds exactly three entries. With two or four entries the result is also empty, not a
        /// partial value.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var txt = string.Empty;
                // The null check comes first, so Count() is never called on a missing list. The
                // exact-three test limits the read of OffNormal to a complete set of stamps.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                    txt = EventTimeStamps.OffNormal;
                return txt;
            }
        }

        /// <summary>
        /// Follows the same rule as the off-normal getter: an empty string unless there are exactly
        /// three timestamps, otherwise the Fault member of EventTimeStamps.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var txt = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                    txt = EventTimeStamps.Fault;
                return txt;
            }
        }

        /// <summary>
        /// Follows the same rule again and returns the Normal member only for a list of exactly
        /// three timestamps.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var txt = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                    txt = EventTimeStamps.Normal;
                return txt;
            }
        }

        /// <summary>
        /// Raw list of event message texts, from which the three getters below pick entries by
        /// position.
        /// </summary>
        public BACnetPropertyObjectListString EventMessageText
        {
            get { return _eventMessageText; }
        }

        /// <summary>
        /// Returns the first message text, or an empty string when the list is null or empty.
        /// Example: texts ["Door forced", "Reader fault"] give "Door forced" here, "Reader fault"
        /// from EventMessageTextToFault and an empty string from EventMessageTextToNormal.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                if (_eventMessageText.Value == null || !_eventMessageText.Value.Any())
                {
                    return string.Empty;
                }
                // ToArray copies the list on every read. The check above guarantees that index 0
                // exists.
                return _eventMessageText.Value.ToArray()[0];
            }
        }

        /// <summary>
        /// Returns the second text only when at least two are present, so a one-entry list gives an
        /// empty string instead of an index error.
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
        /// Returns the third text only when at least three are present. Any entries after the third
        /// are ignored by all three getters.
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
        #endregion
        
        /// <summary>
        /// Builds the set of properties this object reports as existing: the base entries first,
        /// then one true flag for each id in PropertyIds.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // The base call must come first, so that its entries are in ExistingProperties before
            // the access-point ids are added.
            base.InitExistingPropertiesDictionary();

            foreach (var eBacnetPropertyId in PropertyIds)
            {
                // Add runs once per id. PropertyIds has no duplicates, so this loop never adds the
                // same id twice by itself.
                ExistingProperties.Add(eBacnetPropertyId, true);
            }
            // One notification after the loop refreshes bindings on ExistingProperties once,
            // rather than once for each added id.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Receives one read property at a time and copies its decoded value into the matching
        /// wrapper. The base handler runs first. The switch then picks a case by the property's
        /// enum id, and ids with no case get only the base handling. Most cases follow the same
        /// order: SetProperties gives the wrapper the property, its label, Obj and a list type;
        /// Value is set from the decoded data; NotifyPropertyChanged is raised with the public
        /// property's name so views bound to it re-read it.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);
            var propertyId = prop.PropertyId;
            // The switch works on the enum value held inside the property id, not on the id object
            // itself.
            var type = propertyId.EnumValue;
            switch (type)
            {
                // Boolean properties such as this one take prop.DataToBoolean, and the unsigned
                // ones below take prop.DataToUint. The notification string must stay equal to the
                // public property name, or bindings on that property are not refreshed.
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.EventState:
                    // Decoding, wrapper setup and notification for event state are left to the
                    // shared helper, which receives the wrapper and Obj.
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.ActiveAuthenticationPolicy:
                    ActiveAuthenticationPolicy.SetProperties(prop, PropertyLabel.Active_Authentication_Policy, Obj, eListType.None);
                    ActiveAuthenticationPolicy.Value = prop.DataToUint;
                    NotifyPropertyChanged("ActiveAuthenticationPolicy");
                    break;
                case eBACnetPropertyId.NumberOfAuthenticationPolicies:
                    NumberOfAuthenticationPolicies.SetProperties(prop, PropertyLabel.Number_Of_Authentication_Policies, Obj, eListType.None);
                    NumberOfAuthenticationPolicies.Value = prop.DataToUint;
                    NotifyPropertyChanged("NumberOfAuthenticationPolicies");
                    break;
                // Policy names become an editable list. The wrapper gets a numbered key/value copy
                // as its grid items and the plain string list as its Value.
                case eBACnetPropertyId.AuthenticationPolicyNames:

                    var res = prop.DataToStringList;
                    List<KeyValueObject> objects = null;
                    // When the data decodes to null, objects stays null, so SetProperties receives
                    // null items and Value is set to null as well.
                    if (res != null)
                    {
                        // The Select index starts at 0, so keys are 1-based: names ["Day",
                        // "Night"] become (1, "Day") and (2, "Night").
                        objects = res.Select((t1, i) => new KeyValueObject() { Key = i + 1, Value = t1 }).ToList();
                    }
                    AuthenticationPolicyNames.SetProperties(prop, PropertyLabel.Authentication_Policy_Names, Obj, eListType.EditableList, objects);
                    // The grid shows two read-only columns, bound to the Key and Value members of
                    // KeyValueObject. A new column list is assigned on every call.
                    AuthenticationPolicyNames.ItemsSourceColumns = new List<DataGridColumInfo>()
                                                                       {
                                                                           new DataGridColumInfo() {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                                                                           new DataGridColumInfo() {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true},
                                                                       };
                  
                    // Value keeps the plain string list, and the numbered copy passed above serves
                    // only the grid.
                    AuthenticationPolicyNames.Value = res;
                    NotifyPropertyChanged("AuthenticationPolicyNames");
                    break;
                case eBACnetPropertyId.VerificationTime:
                    VerificationTime.SetProperties(prop, PropertyLabel.Verification_Time, Obj, eListType.None);
                    VerificationTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("VerificationTime");
                    break;
                case eBACnetPropertyId.LockOut:
                    LockOut.SetProperties(prop, PropertyLabel.Lockout, Obj, eListType.None);
                    LockOut.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("LockOut");
                    break;
                case eBACnetPropertyId.LockoutRelinquishTime:
                    LockoutRelinquishTime.SetProperties(prop, PropertyLabel.Lockout_Relinquish_Time, Obj, eListType.None);
                    LockoutRelinquishTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("LockoutRelinquishTime");
                    break;
                case eBACnetPropertyId.FailedAttempts:
                    FailedAttempts.SetProperties(prop, PropertyLabel.Failed_Attempts, Obj, eListType.None);
                    FailedAttempts.Value = prop.DataToUint;
                    NotifyPropertyChanged("FailedAttempts");
                    break;
                case eBACnetPropertyId.MaxFailedAttempts:
                    MaxFailedAttempts.SetProperties(prop, PropertyLabel.Max_Failed_Attempts, Obj, eListType.None);
                    MaxFailedAttempts.Value = prop.DataToUint;
                    NotifyPropertyChanged("MaxFailedAttempts");
                    break;
                case eBACnetPropertyId.FailedAttemptsTime:
                    FailedAttemptsTime.SetProperties(prop, PropertyLabel.Failed_Attempts_Time, Obj, eListType.None);
                    FailedAttemptsTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("FailedAttemptsTime");
                    break;
                case eBACnetPropertyId.OccupancyLowerLimitEnforced:
                    OccupancyLowerLimitEnforced.SetProperties(prop, PropertyLabel.Occupancy_Lower_Limit_Enforced, Obj, eListType.None);
                    OccupancyLowerLimitEnforced.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OccupancyLowerLimitEnforced");
                    break;
                case eBACnetPropertyId.OccupancyCountAdjust:
                    OccupancyCountAdjust.SetProperties(prop, PropertyLabel.Occupancy_Count_Adjust, Obj, eListType.None);
                    OccupancyCountAdjust.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OccupancyCountAdjust");
                    break;
                case eBACnetPropertyId.AccompanimentTime:
                    AccompanimentTime.SetProperties(prop, PropertyLabel.Accompaniment_Time, Obj, eListType.None);
                    AccompanimentTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("AccompanimentTime");
                    break;
                // Only the first timestamp in the decoded array is used, and it is formatted as
                // text.
                case eBACnetPropertyId.AccessEventTime:
                    AccessEventTime.SetProperties(prop, PropertyLabel.Access_Event_Time, Obj, eListType.None);
                    var values = prop.DataToTimeStampArray;
                    // With an empty array, Value is not assigned, so the previous text stays while
                    // the notification below still fires.
                    if (values.Length > 0)
                        AccessEventTime.Value = BacnetTimeStampToString(values[0]);
                    NotifyPropertyChanged("AccessEventTime");
                    break;
                case eBACnetPropertyId.OccupancyUpperLimitEnforced:
                    OccupancyUpperLimitEnforced.SetProperties(prop, PropertyLabel.Occupancy_Upper_Limit_Enforced, Obj, eListType.None);
                    OccupancyUpperLimitEnforced.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OccupancyUpperLimitEnforced");
                    break;
                // Threat level and every other case here that calls CreateEpicString take Value
                // from prop.EpicsString rather than from a DataTo... conversion.
                case eBACnetPropertyId.ThreatLevel:
                    ThreatLevel.SetProperties(prop, PropertyLabel.Threat_Level, Obj, eListType.None);
                    // CreateEpicString is called before prop.EpicsString is read, so the value
                    // read next is the one built for this ObjectId and property. Every such case
                    // passes the same 8192 argument.
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    ThreatLevel.Value = prop.EpicsString;
                    // WriteEpicsString is set after the value, and each EPICS-string case in this
                    // switch sets it to true.
                    ThreatLevel.WriteEpicsString = true;
                    NotifyPropertyChanged("ThreatLevel");
                    break;
                case eBACnetPropertyId.AccessEventTag:
                    AccessEventTag.SetProperties(prop, PropertyLabel.Access_Event_Tag, Obj, eListType.None);
                    AccessEventTag.Value = prop.DataToUint;
                    NotifyPropertyChanged("AccessEventTag");
                    break;
                case eBACnetPropertyId.PriorityForWriting:
                    PriorityForWriting.SetProperties(prop, PropertyLabel.Priority_For_Writing, Obj, eListType.None);
                    PriorityForWriting.Value = prop.DataToUint;
                    NotifyPropertyChanged("PriorityForWriting");
                    break;
                case eBACnetPropertyId.MusterPoint:
                    MusterPoint.SetProperties(prop, PropertyLabel.Muster_Point, Obj, eListType.None);
                    MusterPoint.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("MusterPoint");
                    break;
                // ZoneTo and ZoneFrom go through the same EPICS-string steps as ThreatLevel.
                case eBACnetPropertyId.ZoneTo:
                    ZoneTo.SetProperties(prop, PropertyLabel.Zone_To, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    ZoneTo.Value = prop.EpicsString;
                    ZoneTo.WriteEpicsString = true;
                    NotifyPropertyChanged("ZoneTo");
                    break;
                case eBACnetPropertyId.ZoneFrom:
                    ZoneFrom.SetProperties(prop, PropertyLabel.Zone_From, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    ZoneFrom.Value = prop.EpicsString;
                    ZoneFrom.WriteEpicsString = true;
                    NotifyPropertyChanged("ZoneFrom");
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                case eBACnetPropertyId.TransactionNotificationClass:
                    TransactionNotificationClass.SetProperties(prop, PropertyLabel.Transaction_Notification_Class, Obj, eListType.None);
                    TransactionNotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("TransactionNotificationClass");
                    break;


                // Event timestamps are handled by a shared helper that receives the wrapper, and
                // the ...TimeStamp getters read the result afterwards.
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.EventMessageText:
                   // The message text list is filled by a shared helper, and the
                   // EventMessageTextTo... getters then read it by index.
                   HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                // EventEnable takes its label from Resources.EventEnable instead of a
                // PropertyLabel entry, and its bit array is decoded inline.
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, Resources.EventEnable, Obj, eListType.None);
                    EventEnable.Value = prop.DataToBitArray;
                    // Four notifications are raised. Besides EventEnable itself, the names
                    // EventEnableToOffNormal, EventEnableToFault and EventEnableToNormal are
                    // signalled, so anything bound to those names re-reads after the bit array
                    // changes.
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToNormal");
                    break;

                case eBACnetPropertyId.AckedTransitions:
                    // Acked transitions go through the shared helper, as event state and
                    // timestamps do.
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.AccessEventAuthenticationFactor:
                    AccessEventAuthenticationFactor.SetProperties(prop, PropertyLabel.Access_Event_Authentication_Factor, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    AccessEventAuthenticationFactor.Value = prop.EpicsString;
                    AccessEventAuthenticationFactor.WriteEpicsString = true;
                    NotifyPropertyChanged("AccessEventAuthenticationFactor");
                    break;

                case eBACnetPropertyId.AuthenticationStatus:
                    AuthenticationStatus.SetProperties(prop, PropertyLabel.Authentication_Status, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    AuthenticationStatus.Value = prop.EpicsString;
                    AuthenticationStatus.WriteEpicsString = true;
                    NotifyPropertyChanged("AuthenticationStatus");
                    break;
                case eBACnetPropertyId.AuthenticationPolicyList:
                    AuthenticationPolicyList.SetProperties(prop, PropertyLabel.Authentication_Policy_List, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    AuthenticationPolicyList.Value = prop.EpicsString;
                    AuthenticationPolicyList.WriteEpicsString = true;
                    NotifyPropertyChanged("AuthenticationPolicyList");
                    break;
                case eBACnetPropertyId.AuthorizationMode:
                    AuthorizationMode.SetProperties(prop, PropertyLabel.Authorization_Mode, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    AuthorizationMode.Value = prop.EpicsString;
                    AuthorizationMode.WriteEpicsString = true;
                    NotifyPropertyChanged("AuthorizationMode");
                    break;
                case eBACnetPropertyId.FailedAttemptEvents:
                    FailedAttemptEvents.SetProperties(prop, PropertyLabel.Failed_Attempt_Events, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    FailedAttemptEvents.Value = prop.EpicsString;
                    FailedAttemptEvents.WriteEpicsString = true;
                    NotifyPropertyChanged("FailedAttemptEvents");
                    break;
                case eBACnetPropertyId.AccessEvent:
                    AccessEvent.SetProperties(prop, PropertyLabel.Access_Event, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    AccessEvent.Value = prop.EpicsString;
                    AccessEvent.WriteEpicsString = true;
                    NotifyPropertyChanged("AccessEvent");
                    break;
                case eBACnetPropertyId.AccessEventCredential:
                    AccessEventCredential.SetProperties(prop, PropertyLabel.Access_Event_Credential, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    AccessEventCredential.Value = prop.EpicsString;
                    AccessEventCredential.WriteEpicsString = true;
                    NotifyPropertyChanged("AccessEventCredential");
                    break;
                // Access doors are shown as an editable list of device/object references. The same
                // decoded list serves both as the grid items and as Value.
                case eBACnetPropertyId.AccessDoors:
                    var orefs = prop.DataToDeviceObjectReferenceList;
                    // val refers to the same list as orefs, not to a copy, so the items and Value
                    // share one list instance.
                    List<BACnetDevObjReference> val = orefs;
                    // The columns bind to the ObjectId and DeviceId members of each reference and
                    // are read-only. A new column list is assigned on every call.
                    AccessDoors.ItemsSourceColumns = new List<DataGridColumInfo>()
                                                                       {
                                                                           new DataGridColumInfo() {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
                                                                           new DataGridColumInfo() {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true},
                                                                       };
                    // SetProperties receives eListType.EditableList with the reference list as
                    // items. If the decoded list is null, both the items and Value are null.
                    AccessDoors.SetProperties(prop, PropertyLabel.Access_Doors, Obj, eListType.EditableList, val);
                    AccessDoors.Value = orefs;
                    NotifyPropertyChanged("AccessDoors");
                    break;
                case eBACnetPropertyId.AccessAlarmEvents:
                    AccessAlarmEvents.SetProperties(prop, PropertyLabel.Access_Alarm_Events, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    AccessAlarmEvents.Value = prop.EpicsString;
                    AccessAlarmEvents.WriteEpicsString = true;
                    NotifyPropertyChanged("AccessAlarmEvents");
                    break;
                case eBACnetPropertyId.AccessTransactionEvents:
                    AccessTransactionEvents.SetProperties(prop, PropertyLabel.Access_Transaction_Events, Obj, eListType.None);
                    Obj.CreateEpicString(ObjectId, prop, 8192);
                    AccessTransactionEvents.Value = prop.EpicsString;
                    AccessTransactionEvents.WriteEpicsString = true;
                    NotifyPropertyChanged("AccessTransactionEvents");
                    break;
                // Notify type is edited through a drop-down: GetAllNotifyTypes supplies the items,
                // shown in a Key/Value grid, and Value holds the decoded int.
                case eBACnetPropertyId.NotifyType:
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
                                                            },
                                                    };
                    // SetProperties gets eListType.DropDownBox with the GetAllNotifyTypes result
                    // as its items, and the columns assigned just above describe how those items
                    // are shown.
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
            }
        }
    }
}

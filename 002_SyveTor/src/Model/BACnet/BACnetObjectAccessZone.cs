/*
 * Models a BACnet access zone object for display and editing. It creates twenty-six typed property
 * holders up front, one per property id, each with its label, and exposes them through getters.
 * InitExistingPropertiesDictionary marks those same ids as present. HandlePropCall takes each
 * property value that arrives, routes it by id to its holder, converts the raw data to the
 * holder's type and raises a change notification under the matching name. Both overrides call the
 * base first, and a few derived strings split the event message texts and pick status labels from
 * the event time stamps.
 */
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using PropertyLabel = SyveTor.StringTables.PropertyLabel;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectAccessZone : BACnetObject
    {
		/// <summary>
		/// Each holder is built with only its display label; HandlePropCall fills in its value and
		/// list settings later, so nothing in this class sets a value before the matching property
		/// arrives. Being readonly, the instances never change, so anything bound to the public
		/// getters keeps pointing at the live holder.
		/// </summary>
		private readonly BACnetPropertyObjectString _occupancyState = new BACnetPropertyObjectString(PropertyLabel.Occupancy_State);
		private readonly BACnetPropertyObjectString _lastCredentialAdded = new BACnetPropertyObjectString(PropertyLabel.Last_Credential_Added);
		private readonly BACnetPropertyObjectString _lastCredentialRemoved = new BACnetPropertyObjectString(PropertyLabel.Last_Credential_Removed);
		private readonly BACnetPropertyObjectBACnetDateTime _lastCredentialAddedTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Last_Credential_Added_Time);
		private readonly BACnetPropertyObjectBACnetDateTime _lastCredentialRemovedTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Last_Credential_Removed_Time);
		private readonly BACnetPropertyObjectString _passbackMode = new BACnetPropertyObjectString(PropertyLabel.Passback_Mode);
		private readonly BACnetPropertyObjectString _alarmValues = new BACnetPropertyObjectString(PropertyLabel.Alarm_Values);
		/// <summary>
		/// These three reference lists are handled the same way in HandlePropCall: each gets the
		/// two read-only columns ObjectId and DeviceId and is shown as an editable list.
		/// </summary>
		private readonly BACnetPropertyObjectListBACnetDevObjReference _credentialsInZone = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Credentials_In_Zone);
		private readonly BACnetPropertyObjectListBACnetDevObjReference _entryPoints = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Entry_Points);
		private readonly BACnetPropertyObjectListBACnetDevObjReference _exitPoints = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Exit_Points);
		private readonly BACnetPropertyObjectUInt _globalIdentifier = new BACnetPropertyObjectUInt(PropertyLabel.Global_Identifier);
		private readonly BACnetPropertyObjectUInt _passbackTimeout = new BACnetPropertyObjectUInt(PropertyLabel.Passback_Timeout);
		private readonly BACnetPropertyObjectUInt _occupancyCount = new BACnetPropertyObjectUInt(PropertyLabel.Occupancy_Count);
		private readonly BACnetPropertyObjectInt _adjustValue = new BACnetPropertyObjectInt(PropertyLabel.Adjust_Value);
		private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
		/// <summary>
		/// Positions 0, 1 and 2 of this list are read by EventMessageTextToOffNormal,
		/// EventMessageTextToFault and EventMessageTextToNormal, in that order.
		/// </summary>
		private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
		private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
		private readonly BACnetPropertyObjectBool _occupancyCountEnable = new BACnetPropertyObjectBool(PropertyLabel.Occupancy_Count_Enable);
		private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);
		private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
		private readonly BACnetPropertyObjectUInt _occupancyUpperLimit = new BACnetPropertyObjectUInt(PropertyLabel.Occupancy_Upper_Limit);
		private readonly BACnetPropertyObjectUInt _occupancyLowerLimit = new BACnetPropertyObjectUInt(PropertyLabel.Occupancy_Lower_Limit);
		/// <summary>
		/// When this bit array is set, HandlePropCall raises notifications for EventEnable and for
		/// the three per-transition names, so views bound to any of them re-read.
		/// </summary>
		private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
		private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
		private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
		/// <summary>
		/// The three EventMessageTextTo...TimeStamp getters check only how many entries this array
		/// holds, never what they contain.
		/// </summary>
		private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);

		/// <summary>
		/// C# runs the field initializers above before this base constructor call, so all holders
		/// already exist even if the base constructor calls InitExistingPropertiesDictionary or
		/// HandlePropCall.
		/// </summary>
		public BACnetObjectAccessZone(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
		{
		}

		/// <summary>
		/// Liste alle Propertys, welche dieses OBJECT besitzt.
		/// </summary>
		private System.Collections.Generic.IEnumerable<eBACnetPropertyId> PropertyIds
		{
			// Builds a new list on every read, so callers cannot change the set of ids for later
			// reads. Each of these 26 ids has its own case in HandlePropCall; a new property needs
			// an id here, a field, a getter and a case there.
			get
			{
				return new System.Collections.Generic.List<eBACnetPropertyId>()
					   {
						   eBACnetPropertyId.OccupancyCountEnable,
						   eBACnetPropertyId.AdjustValue,
						   eBACnetPropertyId.OccupancyCount,
						   eBACnetPropertyId.PassbackTimeout,
						   eBACnetPropertyId.GlobalIdentifier,
						   eBACnetPropertyId.EventState,
						   eBACnetPropertyId.EventMessageText,
						   eBACnetPropertyId.EventTimeStamps,
						   eBACnetPropertyId.OutOfService,
						   eBACnetPropertyId.TimeDelay,
						   eBACnetPropertyId.NotificationClass,
						   eBACnetPropertyId.OccupancyUpperLimit,
						   eBACnetPropertyId.OccupancyLowerLimit,
						   eBACnetPropertyId.EventEnable,
						   eBACnetPropertyId.AckedTransitions,
						   eBACnetPropertyId.NotifyType,
						   eBACnetPropertyId.LastCredentialAddedTime,
						   eBACnetPropertyId.LastCredentialRemovedTime,
						   eBACnetPropertyId.OccupancyState,
						   eBACnetPropertyId.LastCredentialAdded,
						   eBACnetPropertyId.LastCredentialRemoved,
						   eBACnetPropertyId.PassbackMode,
						   eBACnetPropertyId.CredentialsInZone,
						   eBACnetPropertyId.AlarmValues,
						   eBACnetPropertyId.EntryPoints,
						   eBACnetPropertyId.ExitPoints
					   };
			}
		}

		/// <summary>
		/// These getters return the same holder instance every time; callers change its contents
		/// rather than replace it.
		/// </summary>
		public BACnetPropertyObjectString OccupancyState
        {
            get { return _occupancyState; }
        }

        public BACnetPropertyObjectString LastCredentialAdded
        {
            get { return _lastCredentialAdded; }
        }

        public BACnetPropertyObjectString LastCredentialRemoved
        {
            get { return _lastCredentialRemoved; }
        }

        public BACnetPropertyObjectBACnetDateTime LastCredentialAddedTime
        {
            get { return _lastCredentialAddedTime; }
        }

        public BACnetPropertyObjectBACnetDateTime LastCredentialRemovedTime
        {
            get { return _lastCredentialRemovedTime; }
        }

        public BACnetPropertyObjectString PassbackMode
        {
            get { return _passbackMode; }
        }

        public BACnetPropertyObjectString AlarmValues
        {
            get { return _alarmValues; }
        }

        public BACnetPropertyObjectListBACnetDevObjReference CredentialsInZone
        {
            get { return _credentialsInZone; }
        }

        public BACnetPropertyObjectListBACnetDevObjReference EntryPoints
        {
            get { return _entryPoints; }
        }

        public BACnetPropertyObjectListBACnetDevObjReference ExitPoints
        {
            get { return _exitPoints; }
        }

        public BACnetPropertyObjectUInt GlobalIdentifier
        {
            get { return _globalIdentifier; }
        }

        public BACnetPropertyObjectUInt PassbackTimeout
        {
            get { return _passbackTimeout; }
        }

        public BACnetPropertyObjectUInt OccupancyCount
        {
            get { return _occupancyCount; }
        }

		public BACnetPropertyObjectInt AdjustValue
		{
			get { return _adjustValue; }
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
		/// Returns the off-normal label only when the time stamp array holds exactly three entries,
		/// one per transition. With a null value, or with two or four entries, the result is an
		/// empty string.
		/// </summary>
		public string EventMessageTextToOffNormalTimeStamp
		{
			get
			{
				string result = string.Empty;
				if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
				{
					result = SyveTor.StringTables.Resources.OffNormal;
				}
				return result;
			}
		}

		/// <summary>
		/// Uses the same exactly-three check as the off-normal getter, but returns the fault label.
		/// </summary>
		public string EventMessageTextToFaultTimeStamp
		{
			get
			{
				string result = string.Empty;
				if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
				{
					result = SyveTor.StringTables.Resources.Fault;
				}
				return result;
			}
		}

		/// <summary>
		/// Uses the same exactly-three check again, returning the normal label; all three getters
		/// therefore switch between empty and filled together.
		/// </summary>
		public string EventMessageTextToNormalTimeStamp
		{
			get
			{
				string result = string.Empty;
				if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
				{
					result = SyveTor.StringTables.Resources.Normal;
				}
				return result;
			}
		}

		/// <summary>
		/// Takes the first message text, position 0. For a list ["A", "B"] this returns "A"; a null
		/// or empty list returns an empty string instead of throwing.
		/// </summary>
		public string EventMessageTextToOffNormal {
			get
			{
				// Any() guards the [0] index below; without it an empty list would throw an index
				// error.
				if (_eventMessageText.Value == null || !_eventMessageText.Value.Any())
				{
					return string.Empty;
				}
				return _eventMessageText.Value.ToArray()[0];
			}
		}

		/// <summary>
		/// Takes position 1 of the message text list. For ["A", "B"] the count is 2, which passes
		/// the check, so the result is "B"; for ["A"] the count is 1, which is below 2, so the
		/// result is empty.
		/// </summary>
		public string EventMessageTextToFault
		{
			get
			{
				// The Count < 2 bound is exactly what keeps the [1] index below in range.
				if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 2)
				{
					return string.Empty;
				}
				return _eventMessageText.Value.ToArray()[1];
			}
		}

		/// <summary>
		/// Takes position 2. For ["A", "B"] the count 2 is below 3, so the result is empty; only a
		/// list of three or more texts yields its third entry.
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

        public BACnetPropertyObjectBool OccupancyCountEnable
        {
            get { return _occupancyCountEnable; }
        }

        public BACnetPropertyObjectUInt TimeDelay
        {
            get { return _timeDelay; }
        }

        public BACnetPropertyObjectUInt NotificationClass
        {
            get { return _notificationClass; }
        }

        public BACnetPropertyObjectUInt OccupancyUpperLimit
        {
            get { return _occupancyUpperLimit; }
        }

        public BACnetPropertyObjectUInt OccupancyLowerLimit
        {
            get { return _occupancyLowerLimit; }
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

		/// <summary>
		/// Calls the base first so its entries are in place, then adds every access-zone id with
		/// the flag true. A single "ExistingProperties" notification follows the whole loop, so
		/// views refresh once after all ids are in, not per id.
		/// </summary>
		public override void InitExistingPropertiesDictionary()
		{
			base.InitExistingPropertiesDictionary();
			foreach (var id in this.PropertyIds)
			{
				// Each id is added exactly once, because PropertyIds holds no duplicates.
				this.ExistingProperties.Add(id, true);
			}
			NotifyPropertyChanged("ExistingProperties");
		}

		/// <summary>
		/// Lets the base handle the property first, then fills the matching holder here. An id that
		/// matches no case gets no further handling in this method. Most cases follow the same
		/// order: SetProperties with the label and list type, then Value from the converted data,
		/// then a change notification named after the getter so bindings pick it up.
		/// </summary>
		public override void HandlePropCall(BACnetProperty prop)
        {
			base.HandlePropCall(prop);
	        switch (prop.PropertyId.EnumValue)
	        {
		        // String-typed properties follow a fixed order. CreateEpicString runs on this prop
		        // before prop.EpicsString is read, so the holder takes the text only after that
		        // call. WriteEpicsString is then set to true on the holder. LastCredentialAdded,
		        // LastCredentialRemoved, PassbackMode and AlarmValues repeat this sequence with
		        // the same arguments.
		        case eBACnetPropertyId.OccupancyState:
			        OccupancyState.SetProperties(prop, PropertyLabel.Occupancy_State, Obj, eListType.None);
			        Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
			        OccupancyState.Value = prop.EpicsString;
			        OccupancyState.WriteEpicsString = true;
			        NotifyPropertyChanged("OccupancyState");
			        break;
		        case eBACnetPropertyId.LastCredentialAdded:
			        LastCredentialAdded.SetProperties(prop, PropertyLabel.Last_Credential_Added, Obj, eListType.None);
			        Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
			        LastCredentialAdded.Value = prop.EpicsString;
			        LastCredentialAdded.WriteEpicsString = true;
			        NotifyPropertyChanged("LastCredentialAdded");
			        break;
		        case eBACnetPropertyId.LastCredentialRemoved:
			        LastCredentialRemoved.SetProperties(prop, PropertyLabel.Last_Credential_Removed, Obj, eListType.None);
			        Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
			        LastCredentialRemoved.Value = prop.EpicsString;
			        LastCredentialRemoved.WriteEpicsString = true;
			        NotifyPropertyChanged("LastCredentialRemoved");
			        break;
		        // Date-time properties skip the EPICS string steps and take the value straight
		        // from DataToBACnetDateTime; WriteEpicsString stays untouched for them.
		        case eBACnetPropertyId.LastCredentialAddedTime:
			        LastCredentialAddedTime.SetProperties(prop, PropertyLabel.Last_Credential_Added_Time, Obj, eListType.None);
			        LastCredentialAddedTime.Value = prop.DataToBACnetDateTime;
			        NotifyPropertyChanged("LastCredentialAddedTime");
			        break;
		        case eBACnetPropertyId.LastCredentialRemovedTime:
			        LastCredentialRemovedTime.SetProperties(prop, PropertyLabel.Last_Credential_Removed_Time, Obj, eListType.None);
			        LastCredentialRemovedTime.Value = prop.DataToBACnetDateTime;
			        NotifyPropertyChanged("LastCredentialRemovedTime");
			        break;
		        // The two boolean properties, this one and OutOfService, are read with
		        // DataToBoolean and shown without a list.
		        case eBACnetPropertyId.OccupancyCountEnable:
			        OccupancyCountEnable.SetProperties(prop, PropertyLabel.Occupancy_Count_Enable, Obj, eListType.None);
			        OccupancyCountEnable.Value = prop.DataToBoolean;
			        NotifyPropertyChanged("OccupancyCountEnable");
			        break;
		        case eBACnetPropertyId.PassbackMode:
			        PassbackMode.SetProperties(prop, PropertyLabel.Passback_Mode, Obj, eListType.None);
			        Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
			        PassbackMode.Value = prop.EpicsString;
			        PassbackMode.WriteEpicsString = true;
			        NotifyPropertyChanged("PassbackMode");
			        break;
		        // AdjustValue is the only count-related property read as a signed int.
		        // OccupancyCount and the other counters below are read with DataToUint.
		        case eBACnetPropertyId.AdjustValue:
			        AdjustValue.SetProperties(prop, PropertyLabel.Adjust_Value, Obj, eListType.None);
			        AdjustValue.Value = prop.DataToInt;
			        NotifyPropertyChanged("AdjustValue");
			        break;
		        case eBACnetPropertyId.OccupancyCount:
			        OccupancyCount.SetProperties(prop, PropertyLabel.Occupancy_Count, Obj, eListType.None);
			        OccupancyCount.Value = prop.DataToUint;
			        NotifyPropertyChanged("OccupancyCount");
			        break;
		        case eBACnetPropertyId.PassbackTimeout:
			        PassbackTimeout.SetProperties(prop, PropertyLabel.Passback_Timeout, Obj, eListType.None);
			        PassbackTimeout.Value = prop.DataToUint;
			        NotifyPropertyChanged("PassbackTimeout");
			        break;
		        case eBACnetPropertyId.NotificationClass:
			        NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None);
			        NotificationClass.Value = prop.DataToUint;
			        NotifyPropertyChanged("NotificationClass");
			        break;
		        case eBACnetPropertyId.OccupancyLowerLimit:
			        OccupancyLowerLimit.SetProperties(prop, PropertyLabel.Occupancy_Lower_Limit, Obj, eListType.None);
			        OccupancyLowerLimit.Value = prop.DataToUint;
			        NotifyPropertyChanged("OccupancyLowerLimit");
			        break;
		        case eBACnetPropertyId.OccupancyUpperLimit:
			        OccupancyUpperLimit.SetProperties(prop, PropertyLabel.Occupancy_Upper_Limit, Obj, eListType.None);
			        OccupancyUpperLimit.Value = prop.DataToUint;
			        NotifyPropertyChanged("OccupancyUpperLimit");
			        break;
		        case eBACnetPropertyId.TimeDelay:
			        TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj, eListType.None);
			        TimeDelay.Value = prop.DataToUint;
			        NotifyPropertyChanged("TimeDelay");
			        break;
		        // Event state, time stamps, acked transitions and message texts are not filled
		        // here; this method hands the incoming prop, the holder and Obj to the shared
		        // helper named for each property.
		        case eBACnetPropertyId.EventState:
					HandleEventStateIntProperty(prop, EventState, Obj);
			        break;
		        case eBACnetPropertyId.EventTimeStamps:
					HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
			        break;
		        case eBACnetPropertyId.OutOfService:
			        OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None);
			        OutOfService.Value = prop.DataToBoolean;
			        NotifyPropertyChanged("OutOfService");
			        break;
		        // After the bit array is stored, four notifications fire, covering EventEnable and
		        // the three per-transition names that depend on the same bits.
		        case eBACnetPropertyId.EventEnable:
					EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None);
			        EventEnable.Value = prop.DataToBitArray;
					NotifyPropertyChanged("EventEnableToOffNormal");
					NotifyPropertyChanged("EventEnable");
					NotifyPropertyChanged("EventEnableToFault");
					NotifyPropertyChanged("EventEnableToNormal");
			        break;
		        case eBACnetPropertyId.AckedTransitions:
					HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
			        break;
		        case eBACnetPropertyId.NotifyType:
					// The Key and Value columns are assigned before SetProperties receives the
					// drop-down entries from GetAllNotifyTypes, and both columns are read-only.
					// The holder's value is then read as an int.
					NotifyType.ItemsSourceColumns = new System.Collections.Generic.List<DataGridColumInfo>()
															{new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
															 new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
															};
					NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, BACnetObject.GetAllNotifyTypes());
			        NotifyType.Value = prop.DataToInt;
			        NotifyPropertyChanged("NotifyType");
			        break;
		        case eBACnetPropertyId.EventMessageText:
			        HandleEventMessageTextProperty(prop, EventMessageText, Obj); 
			        break;
		        case eBACnetPropertyId.GlobalIdentifier:
			        GlobalIdentifier.SetProperties(prop, PropertyLabel.Global_Identifier, Obj, eListType.None);
			        GlobalIdentifier.Value = prop.DataToUint;
			        NotifyPropertyChanged("GlobalIdentifier");
			        break;
		        case eBACnetPropertyId.CredentialsInZone:
			        // ref1 and devObjRef1 point to the same list, so SetProperties receives as its
			        // items the very instance that Value is then set to.
			        System.Collections.Generic.List<BACnetDevObjReference> ref1 = prop.DataToDeviceObjectReferenceList;
			        System.Collections.Generic.List<BACnetDevObjReference> devObjRef1 = ref1;
			        // Both columns are read-only even though the list type passed below is
			        // EditableList.
			        CredentialsInZone.ItemsSourceColumns = new System.Collections.Generic.List<DataGridColumInfo>()
															{new DataGridColumInfo {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
															 new DataGridColumInfo {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true},
															};
			        CredentialsInZone.SetProperties(prop, PropertyLabel.Credentials_In_Zone, Obj, eListType.EditableList, devObjRef1);
			        CredentialsInZone.Value = ref1;
			        NotifyPropertyChanged("CredentialsInZone");
			        break;
		        case eBACnetPropertyId.AlarmValues:
			        // Alarm values go through the same EPICS string sequence as OccupancyState
			        // rather than a typed conversion.
			        AlarmValues.SetProperties(prop, PropertyLabel.Alarm_Values, Obj, eListType.None);
			        Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
			        AlarmValues.Value = prop.EpicsString;
			        AlarmValues.WriteEpicsString = true;
			        NotifyPropertyChanged("AlarmValues");
			        break;
		        case eBACnetPropertyId.EntryPoints:
			        // Same steps as CredentialsInZone: one list read from prop serves as both the
			        // items and the value, with the same two columns.
			        System.Collections.Generic.List<BACnetDevObjReference> ref2 = prop.DataToDeviceObjectReferenceList;
			        System.Collections.Generic.List<BACnetDevObjReference> devObjRef2 = ref2;
			        EntryPoints.ItemsSourceColumns = new System.Collections.Generic.List<DataGridColumInfo>()
															{new DataGridColumInfo {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
															 new DataGridColumInfo {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true},
															};
			        EntryPoints.SetProperties(prop, PropertyLabel.Entry_Points, Obj, eListType.EditableList, devObjRef2);
			        EntryPoints.Value = ref2;
			        NotifyPropertyChanged("EntryPoints");
			        break;
		        case eBACnetPropertyId.ExitPoints:
			        // Exit points repeat the entry-point steps unchanged apart from the holder,
			        // label and notification name.
			        System.Collections.Generic.List<BACnetDevObjReference> ref3 = prop.DataToDeviceObjectReferenceList;
			        System.Collections.Generic.List<BACnetDevObjReference> devObjRef3 = ref3;
			        ExitPoints.ItemsSourceColumns = new System.Collections.Generic.List<DataGridColumInfo>()
															{new DataGridColumInfo {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
															 new DataGridColumInfo {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true},
															};
			        ExitPoints.SetProperties(prop, PropertyLabel.Exit_Points, Obj, eListType.EditableList, devObjRef3);
			        ExitPoints.Value = ref3;
			        NotifyPropertyChanged("ExitPoints");
			        break;
	        }
        }
    }
}

/*
 * Models a BACnet event enrollment object as ten property objects, each created once with its
 * display label and filled in as property values arrive from the device.
 * InitExistingPropertiesDictionary registers the ten property ids on top of the base set.
 * HandlePropCall first lets the base class handle the property, then switches on the property id
 * to copy the decoded value into the matching property object and raise a change notification.
 * Convenience getters split the event message texts and event time stamps into their to-offnormal,
 * to-fault and to-normal parts, and return an empty string when the data is absent or too short.
 */
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectEventEnrollment : BACnetObject
    {

        #region Fields

        /// <summary>
        /// Each field is readonly and built with its label, so HandlePropCall updates the same
        /// property object in place and the getters below expose that object.
        /// </summary>
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectString _objectPropertyReference = new BACnetPropertyObjectString(PropertyLabel.Object_Property_Reference);
        private readonly BACnetPropertyObjectInt _eventType = new BACnetPropertyObjectInt(PropertyLabel.Event_Type);
        private readonly BACnetPropertyObjectString _eventParameters = new BACnetPropertyObjectString(PropertyLabel.Event_Parameters);

        #endregion

        #region Constructors


        #endregion

        /// <summary>
        /// All setup is left to the base constructor; the field initializers have already built the
        /// property objects.
        /// </summary>
        public BACnetObjectEventEnrollment(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {

        }

        #region Properties


        /// <summary>
        /// A new list is built on each read; it names the same ten ids that HandlePropCall switches
        /// on.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.EventState,
                    eBACnetPropertyId.AckedTransitions,
                    eBACnetPropertyId.EventEnable,
                    eBACnetPropertyId.EventMessageText,
                    eBACnetPropertyId.EventTimeStamps,
                    eBACnetPropertyId.NotificationClass,
                    eBACnetPropertyId.NotifyType,
                    eBACnetPropertyId.ObjectPropertyReference,
                    eBACnetPropertyId.EventType,
                    eBACnetPropertyId.EventParameters
                };
            }
        }



        public BACnetPropertyObjectInt EventState { get { return _eventState; } }
        public BACnetPropertyObjectBitArray AckedTransitions { get { return _ackedTransitions; } }
        public BACnetPropertyObjectBitArray EventEnable { get { return _eventEnable; } }
        public BACnetPropertyObjectListString EventMessageText { get { return _eventMessageText; } }

        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var retVal = string.Empty;
                // The time stamp is read only when exactly three entries are present; any other
                // count, including none, yields an empty string.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                    retVal = EventTimeStamps.OffNormal;
                return retVal;
            }
        }

        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var retVal = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                    retVal = EventTimeStamps.Fault;
                return retVal;
            }
        }

        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var retVal = string.Empty;
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                    retVal = EventTimeStamps.Normal;
                return retVal;
            }
        }

        /// <summary>
        /// Message texts are positional: index 0 is to-offnormal, 1 is to-fault and 2 is to-normal.
        /// A list of two texts gives its first and second entries here and in
        /// EventMessageTextToFault, while EventMessageTextToNormal returns an empty string.
        /// </summary>
        public string EventMessageTextToOffNormal { get
        {
            if (_eventMessageText.Value == null || !_eventMessageText.Value.Any() )
            return string.Empty;
            return _eventMessageText.Value.ToArray()[0];
        } }

        public string EventMessageTextToFault
        {
            get
            {
                // Needs at least two entries, so a list holding one text yields an empty string
                // here.
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 2)
                    return string.Empty;
                return _eventMessageText.Value.ToArray()[1];
            }
        }

        public string EventMessageTextToNormal
        {
            get
            {
                if (_eventMessageText.Value == null || _eventMessageText.Value.Count < 3)
                    return string.Empty;
                return _eventMessageText.Value.ToArray()[2];
            }
        }

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps { get { return _eventTimeStamps; } }
        public BACnetPropertyObjectUInt NotificationClass { get { return _notificationClass; } }
        public BACnetPropertyObjectInt NotifyType { get { return _notifyType; } }
        public BACnetPropertyObjectString ObjectPropertyReference { get { return _objectPropertyReference; } }
        public BACnetPropertyObjectInt EventType { get { return _eventType; }}
        public BACnetPropertyObjectString EventParameters { get { return _eventParameters; } }
        #endregion
        
        /// <summary>
        /// The base entries are added first. Each id from PropertyIds is then added with the value
        /// true, and a single notification tells bindings the dictionary has changed.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var id in PropertyIds)
            {
                this.ExistingProperties.Add(id, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // Base handling runs first for every property; ids not listed in the switch get only
            // that base handling.
            base.HandlePropCall(prop);

            var propId = prop.PropertyId;
            switch (propId.EnumValue)
            {
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.ObjectPropertyReference:
                    // The reference is not decoded into parts. The library builds an EPICS-format
                    // string from the object id and the raw property, that text becomes the value,
                    // and WriteEpicsString is set on the property object.
                    ObjectPropertyReference.SetProperties(prop, PropertyLabel.Object_Property_Reference, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    ObjectPropertyReference.Value = prop.EpicsString;
                    ObjectPropertyReference.WriteEpicsString = true;
                    NotifyPropertyChanged("ObjectPropertyReference");
                    break;
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj);
                    // The raw data is stored as a bit array. Notifications then go out for the
                    // property itself and for three per-transition names, so anything bound to a
                    // single transition bit re-reads it.
                    EventEnable.Value = prop.DataToBitArray;
                    
                    
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    break;
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj);
                    // The notification class number is stored as an unsigned integer decoded from
                    // the raw data.
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                case eBACnetPropertyId.NotifyType:
                    // The drop-down shows two read-only columns, Key under the ID header and Value
                    // under the description header, over the options from GetAllNotifyTypes; the
                    // selected value is the integer decoded from the data.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                case eBACnetPropertyId.EventType:
                    EventType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                    };
                    EventType.SetProperties(prop, PropertyLabel.Event_Type, Obj,
                        eListType.DropDownBox, GetAllEventTypes());
                    EventType.Value = prop.DataToInt;
                    // Set after SetProperties, so event type is read-only after every read
                    // whatever flags that call applied, and it cannot be edited in the grid.
                    EventType.IsReadOnly = true;
                    NotifyPropertyChanged("EventType");
                    break;
                case eBACnetPropertyId.EventParameters:
                    EventParameters.SetProperties(prop, PropertyLabel.Event_Parameters, Obj);
                    // Handled like ObjectPropertyReference: the parameters are kept as an EPICS
                    // string rather than decoded.
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    EventParameters.Value = prop.EpicsString;
                    EventParameters.WriteEpicsString = true;
                    NotifyPropertyChanged("EventParameters");
                    break;
                
            }
        }
    }
}

using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// The BACnetEventNotification class models a BACnet event notification or alarm
    /// It is a INotifyPropertyChanged that is bound to a view. 
    /// </summary>
    public class BACnetEventNotification : INotifyPropertyChanged
    {
        /// <summary>
        /// A new notification starts unselected and unacknowledged, whatever AckRequired says.
        /// </summary>
        private bool _isSelected = false;
        private bool _isAcknowledged = false;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="eventArgs">The received BACnetReceivedEventNotificationEventArgs</param>
        public BACnetEventNotification(BACnetReceivedEventNotificationEventArgs eventArgs)
        {
            // eventArgs must not be null. Every value is copied once here and cannot change
            // afterwards; only IsSelected and IsAcknowledged vary.
            ReceivedAt = eventArgs.ReceivedAt;
            Timestamp = eventArgs.Timestamp;
            ProcessId = eventArgs.ProcessId;
            DeviceId = eventArgs.DeviceId;
            ObjectType = eventArgs.ObjType;
            // BACnet instance numbers are 22-bit, so they fit in int, and the cast back in
            // ObjectId restores the same value.
            ObjectInstNo = (int)eventArgs.ObjInstNo;
            NotificationClass = eventArgs.NotificationClass;
            NotifyType = eventArgs.BacNetNotifyType;
            EventType = eventArgs.BacNetEventType;
            AckRequired = eventArgs.AckRequired;
            FromState = eventArgs.FromState;
            ToState = eventArgs.ToState;
            Priority = eventArgs.Priority;
            Message = eventArgs.Message;
            EventValues = eventArgs.EventValues;
        }

        /// <summary>
        /// The time the event notfication was received
        /// </summary>
        public DateTime ReceivedAt { get; private set; }
        
        /// <summary>
        /// The timestamp given by the issuer. 
        /// </summary>
        public BACnetTimeStamp Timestamp { get; private set; }

        /// <summary>
        /// A process identifier, that was translated by the receiving device into an appropriate value
        /// </summary>
        public int ProcessId { get; private set; }

        /// <summary>
        /// The device id of the device, that sent the event notfication
        /// </summary>
        public int DeviceId { get; private set; }

        /// <summary>
        /// The object type of the object, that sent the event notfication
        /// </summary>
        public BACnetObjectType ObjectType { get; private set; }

        /// <summary>
        /// The name of object type
        /// </summary>
        public string ObjectTypeName
        {
            get
            {
                // Proprietary types have no enum name, so the raw number is shown instead, e.g.
                // value 600 gives "proprietary-600".
                return ObjectType.IsProprietary ?
                    string.Format("proprietary-{0}", ObjectType.Value) :
                    ObjectType.ToString();
            }
        }

        /// <summary>
        /// The short name of object type in string table
        /// </summary>
        public string ObjectTypeShortName
        {
            get
            {
                // The key is "eBACnetObjectTypeShort_" plus the enum value.
                // ResourceManager.GetString returns null when no such entry exists.
                return ObjectType.IsProprietary ?
                    string.Format("proprietary-{0}", ObjectType.Value) :
                    PropertyLabel.ResourceManager.GetString("eBACnetObjectTypeShort_" + ObjectType.EnumValue);
            }
        }

        /// <summary>
        /// The instance number of the object, that sent the event notfication
        /// </summary>
        public int ObjectInstNo { get; private set; }

        /// <summary>
        /// The object id of the object, that sent the event notfication
        /// </summary>
        public BACnetObjectId ObjectId
        {
            get
            {
                // A new BACnetObjectId is built on every read from ObjectType and ObjectInstNo.
                return new BACnetObjectId(ObjectType, (uint) ObjectInstNo);
            }
        }

        /// <summary>
        /// The notification class of the event notfication
        /// </summary>
        public uint NotificationClass { get; private set; }
        
        /// <summary>
        /// The notfy type
        /// </summary>
        public eBacnetNotifyType NotifyType { get; private set; }

        /// <summary>
        /// The name of notify type
        /// </summary>
        public string NotifyTypeName
        {
            get
            {
                return NotifyType.ToString();
            }
        }

        /// <summary>
        /// The event type
        /// </summary>
        public eBACnetEventType EventType { get; private set; }

        /// <summary>
        /// The name of event type
        /// </summary>
        public string EventTypeName
        {
            get
            {
                return EventType.ToString();
            }
        }

        /// <summary>
        /// Is an ack required?
        /// </summary>
        public bool AckRequired { get; private set; }

        /// <summary>
        /// The from state of the event
        /// </summary>
        public eBacnetEventState FromState { get; private set; }

        /// <summary>
        /// The name of from state
        /// </summary>
        public string FromStateName
        {
            get
            {
                return FromState.ToString();
            }
        }

        /// <summary>
        /// The to state of the event
        /// </summary>
        public eBacnetEventState ToState { get; private set; }

        /// <summary>
        /// The name of to state
        /// </summary>
        public string ToStateName
        {
            get
            {
                return ToState.ToString();
            }
        }

        /// <summary>
        /// The priority of the notofication
        /// </summary>
        public int Priority { get; private set; }

        /// <summary>
        /// The message of the notfication
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// New event values or other custom error informations
        /// </summary>
        public string EventValues { get; private set; }

        /// <summary>
        /// Propertychanged Event for IsSelected 
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Unlike IsAcknowledged, this raises PropertyChanged even when the value is
                // unchanged.
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
       
        /// <summary>
        /// Propertychanged for IsAcknowledged.
        /// </summary>
        public bool IsAcknowledged
        {
            get
            {
                return _isAcknowledged;
            }
            set
            {
                // The event is raised only on a real change, so repeated acknowledgements do not
                // refresh bound views.
                if (_isAcknowledged != value)
                {
                    _isAcknowledged = value;
                    NotifyPropertyChanged("IsAcknowledged");
                }                
            }
        }

        /// <summary>
        /// Function for acknowledging the notification
        /// </summary>
        /// <param name="bw">Optional worker for progress reporting and cancellation</param>
        /// <returns>True if the alarm was acknowledged</returns>
        public bool AcknowledgeAlarm(BackgroundWorker bw = null)
        {
            // find device
            BACnetDevice device;
            // A device missing from ItemsStore.Devices ends the call with false before any
            // progress is reported. A negative DeviceId wraps in the unchecked cast, e.g. -1
            // becomes 4294967295.
            if (!ItemsStore.Devices.TryGetValue((uint)DeviceId, out device))
                return false;

            // trigger progressChanged and check if canceled
            if (bw != null)
            {
                // Progress 50 comes before the request is sent. Cancellation is honoured only
                // here, because the acknowledgement cannot be withdrawn once sent.
                // BackgroundWorker.ReportProgress throws if the worker does not report progress.
                bw.ReportProgress(50, true);
                if (bw.CancellationPending)
                    return false;
            }

            // The acknowledgement timestamp keeps the tag and sequence number of the event's own
            // timestamp but carries the current local time. ToState is sent as the acknowledged
            // state and the original Timestamp as the event timestamp.
            BACnetTimeStamp ackTimestamp = new BACnetTimeStamp((int)Timestamp.Tag, Timestamp.SeqNumber, DateTime.Now);

            // acknowledge
            bool result = BACnetObjectFactory.AcknowledgeAlarm(device.Instance, ObjectId, (int)ToState, ProcessId, Timestamp, ackTimestamp);

            // IsAcknowledged is only ever set to true here; a failed attempt leaves the flag as it
            // was.
            if (result)
                IsAcknowledged = true;

            // trigger progressChanged and check if canceled
            if (bw != null)
            {
                // Progress 100 carries the real result, so the listener can tell success from
                // failure.
                bw.ReportProgress(100, result);
                // Cancellation at this point does not change the outcome, since the
                // acknowledgement has already been sent.
                if (bw.CancellationPending)
                    return result;
            }

            return result;
        }

        #region Export to XML
        /// <summary>
        /// Export event notification to XML-Format
        /// </summary>
        /// <returns>The XML element of the event notification</returns>
        public XElement ExportToXml()
        {
            // Numbers and ReceivedAt use the invariant culture, so the export does not depend on
            // the user's locale. ReceivedAt is written day first with a 24-hour clock. Message and
            // EventValues become child elements only when non-empty, so a missing element means
            // null or empty.
            XElement xTrendLogDataNew = new XElement("EventNotification");

            //ReceivedAt
            xTrendLogDataNew.Add(new XAttribute("ReceivedAt", ReceivedAt.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture)));

            //Timestamp
            xTrendLogDataNew.Add(new XAttribute("Timestamp", Timestamp.ToString() ));

            //ProcessId
            xTrendLogDataNew.Add(new XAttribute("ProcessId", ProcessId.ToString(CultureInfo.InvariantCulture)));

            //DeviceId
            xTrendLogDataNew.Add(new XAttribute("DeviceId", DeviceId.ToString(CultureInfo.InvariantCulture)));

            //ObjectId
            xTrendLogDataNew.Add(new XAttribute("ObjectId", ObjectId.ToString()));

            //NotificationClass
            xTrendLogDataNew.Add(new XAttribute("NotificationClass", NotificationClass.ToString(CultureInfo.InvariantCulture)));

            //NotifyType
            xTrendLogDataNew.Add(new XAttribute("NotifyType", NotifyType.ToString()));

            //EventType
            xTrendLogDataNew.Add(new XAttribute("EventType", EventType.ToString()));
            
            //AckRequired
            xTrendLogDataNew.Add(new XAttribute("AckRequired", AckRequired.ToString(CultureInfo.InvariantCulture)));

            //FromState
            xTrendLogDataNew.Add(new XAttribute("FromState", FromState.ToString()));

            //ToState
            xTrendLogDataNew.Add(new XAttribute("ToState", ToState.ToString()));

            //Priority
            xTrendLogDataNew.Add(new XAttribute("Priority", Priority.ToString(CultureInfo.InvariantCulture)));

            //Message
            if(!string.IsNullOrEmpty(Message))
                xTrendLogDataNew.Add(new XElement("Message", Message));

            //EventValues
            if (!string.IsNullOrEmpty(EventValues))
                xTrendLogDataNew.Add(new XElement("EventValues", EventValues));

            return xTrendLogDataNew;
        }
        #endregion Export to XML

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String name)
        {
            UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, false);
        }
    }
}

using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs of BACnetObjectFactory.ReceivedEventNotification: one (un)confirmed event
    /// notification, as BACnetBase.ReceiveEventNotification hands it over.
    /// </summary>
    public class BACnetReceivedEventNotificationEventArgs : EventArgs
    {
        internal BACnetReceivedEventNotificationEventArgs(DateTime receivedAt, BACnetTimeStamp timestamp, int processId,
                                                          int deviceId, int objInstNo, BACnetObjectType objType,
                                                          uint notificationClass, int notifyType, int eventType,
                                                          bool ackRequired, int fromState, int toState, int priority,
                                                          string message, string eventValues)
        {
            ReceivedAt = receivedAt;
            Timestamp = timestamp;
            ProcessId = processId;
            DeviceId = deviceId;
            ObjInstNo = objInstNo;
            ObjType = objType;
            NotificationClass = notificationClass;
            BacNetNotifyType = (eBacnetNotifyType) notifyType;
            BacNetEventType = (eBACnetEventType) eventType;
            AckRequired = ackRequired;
            FromState = (eBacnetEventState) fromState;
            ToState = (eBacnetEventState) toState;
            Priority = priority;
            Message = message;
            EventValues = eventValues;
        }

        /// <summary>GET: Local time of receipt.</summary>
        public DateTime ReceivedAt { get; private set; }
        /// <summary>GET: Time stamp given by the issuer.</summary>
        public BACnetTimeStamp Timestamp { get; private set; }
        /// <summary>GET: Process identifier of the recipient.</summary>
        public int ProcessId { get; private set; }
        /// <summary>GET: Instance number of the initiating device.</summary>
        public int DeviceId { get; private set; }
        /// <summary>GET: Instance number of the initiating object.</summary>
        public int ObjInstNo { get; private set; }
        /// <summary>GET: Type of the initiating object.</summary>
        public BACnetObjectType ObjType { get; private set; }
        /// <summary>GET: Notification class.</summary>
        public uint NotificationClass { get; private set; }
        /// <summary>GET: Alarm, event or ack notification.</summary>
        public eBacnetNotifyType BacNetNotifyType { get; private set; }
        /// <summary>GET: Event type.</summary>
        public eBACnetEventType BacNetEventType { get; private set; }
        /// <summary>GET: True when the notification must be acknowledged.</summary>
        public bool AckRequired { get; private set; }
        /// <summary>GET: Event state before the transition.</summary>
        public eBacnetEventState FromState { get; private set; }
        /// <summary>GET: Event state after the transition.</summary>
        public eBacnetEventState ToState { get; private set; }
        /// <summary>GET: Priority of the notification.</summary>
        public int Priority { get; private set; }
        /// <summary>GET: Message text.</summary>
        public string Message { get; private set; }
        /// <summary>GET: Event values as text.</summary>
        public string EventValues { get; private set; }
    }
}

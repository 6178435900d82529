using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs for an alarm of a device object (the data of BACnetBase.ReceiveDeviceEvent).
    /// </summary>
    public class BACnetReceivedAlarmEventArgs : EventArgs
    {
        public BACnetReceivedAlarmEventArgs(int objInstNo, BACnetObjectType objInstType, int toState, int procId, BACnetTimeStamp timeStamp)
        {
            ObjectInstNumber = objInstNo;
            ObjectInstType = objInstType;
            ToState = toState;
            ProcessID = procId;
            EventTimeStamp = timeStamp;
        }

        /// <summary>
        /// GET: Instance number of the object in alarm.
        /// </summary>
        public int ObjectInstNumber { get; private set; }

        /// <summary>
        /// GET: Type of the object in alarm.
        /// </summary>
        public BACnetObjectType ObjectInstType { get; private set; }

        /// <summary>
        /// GET: The event state the object went to.
        /// </summary>
        public int ToState { get; private set; }

        /// <summary>
        /// GET: Process id of the notification.
        /// </summary>
        public int ProcessID { get; private set; }

        /// <summary>
        /// GET: Time stamp of the event.
        /// </summary>
        public BACnetTimeStamp EventTimeStamp { get; private set; }
    }
}

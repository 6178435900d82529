/*
 * Wraps one received BACnet alarm event along with its device and object, and maps its ToState to
 * numeric alarm-state and event ids. It tracks whether the alarm was received and acknowledged,
 * and it sends the acknowledgement through BACnetObjectFactory.
 */
using System;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class Alarm
    {
        private bool _hasBeenReceived;
        private bool _isAcknowledged;
        /// <summary>
        /// Codes for the event-state values found in ToState; AlarmStateId compares against them.
        /// </summary>
        private enum FromToValue { Normal = 0, Fault = 1, OffNormal = 2, HighLimit = 3, LowLimit = 4, LifeSafetyAlarm = 5 };
        private readonly BACnetObjectId _bacObjId;

        public Alarm(BACnetReceivedAlarmEventArgs ev, BACnetObjectId bacObjId, BACnetDeviceInstanceBase device, BACnetObject deviceBacNetObject)
        {
            _hasBeenReceived = false;
            _isAcknowledged = false;
            // With no device, every property keeps its default value, and DeviceId stays 0.
            if (device == null) return;
            DeviceId = (int)device.InstNumber;
            // With no event, only DeviceId is set.
            if (ev == null) return;
            ObjectInstNumber = ev.ObjectInstNumber;
            ObjectInstType = (eBACnetObjectType)ev.ObjectInstType;
            ToState = ev.ToState;
            ProcessId = ev.ProcessID;
            _bacObjId = bacObjId;
            DeviceInstance = device;
            DeviceBACnetObject = deviceBacNetObject;
            EventTimeStamp = new BACnetTimeStamp(ev.EventTimeStamp);
            // Uses the event timestamp's tag and sequence number together with the current local
            // time.
            AcknowledgeTimeStamp = new BACnetTimeStamp((int)ev.EventTimeStamp.Tag, ev.EventTimeStamp.SeqNumber, DateTime.Now);
        }

        public BACnetDeviceInstanceBase DeviceInstance { get; private set; }
        public BACnetObject DeviceBACnetObject { get; private set; }
        public BACnetTimeStamp EventTimeStamp { get; private set; }
        public BACnetTimeStamp AcknowledgeTimeStamp { get; private set; }
        public int ProcessId { get; private set; }
        public int DeviceId { get; private set; }
        public string DeviceAddress { get; set; }
        public int ObjectInstNumber { get; private set; }
        public eBACnetObjectType ObjectInstType { get; private set; }
        public int ToState { get; private set; }

        public bool HasBeenReceived { get { return _hasBeenReceived; } }
        public bool IsAcknowledged { get { return _isAcknowledged; } }

        public BACnetObjectId BacObjId { get { return _bacObjId; } }

        /// <summary>
        /// Ids below 2010 give "2000", ids from 2010 to 2019 give "2001", and the rest give "2002".
        /// </summary>
        public string EventId
        {
            get
            {
                if (AlarmStateId < 2010) return "2000";
                if (AlarmStateId < 2020) return "2001";
                return "2002";
            }
        }

        /// <summary>
        /// Fault through LifeSafetyAlarm map to 2000–2004; Normal, or any other state, maps to
        /// 2005.
        /// </summary>
        public int AlarmStateId
        {
            get
            {
                switch (ToState)
                {
                    case (int)FromToValue.Fault : return 2000;
                    case (int)FromToValue.OffNormal : return 2001;
                    case (int)FromToValue.HighLimit : return 2002;
                    case (int)FromToValue.LowLimit : return 2003;
                    case (int)FromToValue.LifeSafetyAlarm : return 2004;
                    default : return 2005;
                }
            }
        }

        /// <summary>
        /// The acknowledged flag is set only after the factory call returns, so it stays false if
        /// that call throws.
        /// </summary>
        public void AcknowledgeAlarm()
        {
            BACnetObjectFactory.AcknowledgeAlarm(DeviceInstance, BacObjId, ToState, ProcessId, EventTimeStamp, AcknowledgeTimeStamp);
            _isAcknowledged = true;
        }

        public void AlarmWasReceived()
        {
            _hasBeenReceived = true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.CliBACnetWrapper;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// Entry point of the object library: connects the BACnet client, finds devices and hands out
    /// what the client reports for no single object (I-Am, event notifications, errors).
    /// </summary>
    public static class BACnetObjectFactory
    {
        /// <summary>
        /// Raised for every error of a request; the sender is the object or device concerned.
        /// </summary>
        public static event EventHandler<BACnetErrorReportEventArgs> ErrorReport;

        /// <summary>
        /// Raised for every I-Am received and for every statically bound device shown.
        /// </summary>
        public static event EventHandler<BACnetReceivedDeviceEventArgs> ReceivedDevice;

        /// <summary>
        /// Raised for every event notification received.
        /// </summary>
        public static event EventHandler<BACnetReceivedEventNotificationEventArgs> ReceivedEventNotification;

        /// <summary>
        /// Receives from the client what is addressed to no object.
        /// </summary>
        private static readonly FactoryCaller Caller = new FactoryCaller();

        private static List<BACnetDeviceInstance> _staticallyBoundDevices = new List<BACnetDeviceInstance>();

        /// <summary>
        /// True between a successful ConnectClient and CloseClient.
        /// </summary>
        public static bool IsConnected { get; private set; }

        /// <summary>
        /// Number of 100 ms turns a synchronous request waits for its reply.
        /// </summary>
        public static int WaitTurns
        {
            get { return 100; }
        }

        /// <summary>
        /// Requests sent whose replies are still awaited.
        /// </summary>
        public static int CountOfCurrentInvokes
        {
            get { return BACnetInvoke.CountOfCurrentInvokes; }
        }

        /// <summary>
        /// Error of the last request the client could not send.
        /// </summary>
        public static BACnetErrorReply LastDirectError
        {
            get { return BACnetClient.LastDirectError; }
        }

        /// <summary>
        /// Waits one turn (100 ms), e.g. for pending replies.
        /// </summary>
        public static void WaitTurn()
        {
            Thread.Sleep(100);
        }

        /// <summary>
        /// Starts the BACnet client as a device of its own. An open connection is closed first.
        /// </summary>
        /// <param name="configFile">Configuration (ini) file of the stack.</param>
        /// <returns>True if connected.</returns>
        public static bool ConnectClient(uint deviceInstance, uint vendorId, string vendorName, string configFile,
                                         string location, string description, string objectName, string modelName,
                                         string applicationName, string applicationVersion,
                                         BACnetApduProperties apduProperties)
        {
            CloseClient();
            IsConnected = BACnetClient.InitializeClient(deviceInstance, vendorId, vendorName, configFile, location,
                                                        description, objectName, modelName, applicationName,
                                                        applicationVersion, apduProperties)
                          && BACnetClient.Register(Caller);
            return IsConnected;
        }

        /// <summary>
        /// Closes the BACnet client, if connected.
        /// </summary>
        public static void CloseClient()
        {
            if (!IsConnected) return;
            IsConnected = false;
            BACnetClient.Unregister(Caller);
            BACnetClient.TheClient = null;
        }

        /// <summary>
        /// Sends a Who-Is for one device.
        /// </summary>
        public static bool FindDevice(uint deviceInstance)
        {
            return IsConnected && BACnetClient.WhoIs(deviceInstance);
        }

        /// <summary>
        /// Sends a Who-Is for a range of device instances; each answer raises ReceivedDevice.
        /// </summary>
        public static bool FindDevices(uint lowLimit, uint highLimit)
        {
            return IsConnected && BACnetClient.WhoIs(lowLimit, highLimit);
        }

        #region Statically bound devices

        public static void SetStaticallyBoundDevices(List<BACnetDeviceInstance> devices)
        {
            SetStaticallyBoundDevices(devices, null);
        }

        /// <summary>
        /// Replaces the statically bound devices (devices reached by a fixed address, without Who-Is).
        /// </summary>
        /// <param name="devices">The devices, or null for none.</param>
        /// <param name="onInvalidDevice">Called with the instance number of each device left out
        /// because it has no address.</param>
        public static void SetStaticallyBoundDevices(List<BACnetDeviceInstance> devices, Action<uint> onInvalidDevice)
        {
            var bound = new List<BACnetDeviceInstance>();
            foreach (var device in devices ?? bound)
            {
                if (device.Addr.adr == null || device.Addr.len == 0)
                {
                    if (onInvalidDevice != null) onInvalidDevice(device.InstNumber);
                }
                else bound.Add(device);
            }
            _staticallyBoundDevices = bound;
        }

        /// <summary>
        /// Adds one statically bound device, replacing one with the same instance number.
        /// </summary>
        public static void SetSingleStaticallyBoundDevices(BACnetDeviceInstance device)
        {
            var bound = _staticallyBoundDevices.Where(d => d.InstNumber != device.InstNumber).ToList();
            bound.Add(device);
            _staticallyBoundDevices = bound;
        }

        /// <summary>
        /// Raises ReceivedDevice for each statically bound device, as if it had answered Who-Is.
        /// </summary>
        public static void ShowStaticallyBoundDevices()
        {
            foreach (var device in _staticallyBoundDevices)
                RaiseReceivedDevice(device);
        }
        #endregion Statically bound devices

        #region Property descriptions

        public static BACnetPropertyDescription GetPropertyDescription(BACnetObjectType objType, BACnetPropertyId propId)
        {
            return BACnetConverter.GetPropertyDescription(objType, propId);
        }

        public static eBACnetDataType GetPropertyObjectType(BACnetObjectId objId, BACnetPropertyId propId)
        {
            return GetPropertyDescription(objId.type, propId).dataType.EnumValue;
        }

        public static bool IsPropertyArray(BACnetObjectId objId, BACnetPropertyId propId)
        {
            return GetPropertyDescription(objId.type, propId).IsArray;
        }
        #endregion Property descriptions

        /// <summary>
        /// BACnet/IP address of an UDP end point: the four bytes of the IPv4 address, then the port,
        /// high byte first.
        /// </summary>
        public static BACnetAddress CreateBACnetAddress(IPEndPoint endPoint, ushort networkNumber)
        {
            var adr = new byte[6];
            endPoint.Address.GetAddressBytes().CopyTo(adr, 0);
            adr[4] = (byte) (endPoint.Port >> 8);
            adr[5] = (byte) endPoint.Port;
            return new BACnetAddress { net = networkNumber, len = 6, adr = adr };
        }

        /// <summary>
        /// Acknowledges an alarm of an object of a device.
        /// </summary>
        /// <returns>True if the device acknowledged.</returns>
        public static bool AcknowledgeAlarm(BACnetDeviceInstanceBase device, BACnetObjectId objId, int toState, int procId,
                                            BACnetTimeStamp eventTimeStamp, BACnetTimeStamp ackTimeStamp)
        {
            return IsConnected &&
                   BACnetClient.AcknowledgeAlarm(device, objId, toState, procId,
                                                 (int) eventTimeStamp.Tag, eventTimeStamp.SeqNumber,
                                                 eventTimeStamp.Date.DayOfMonth, eventTimeStamp.Date.DayOfWeek,
                                                 eventTimeStamp.Date.Month, eventTimeStamp.Date.Year,
                                                 eventTimeStamp.Time.Hour, eventTimeStamp.Time.Minute,
                                                 eventTimeStamp.Time.Second, eventTimeStamp.Time.Hundredths,
                                                 (int) ackTimeStamp.Tag, ackTimeStamp.SeqNumber,
                                                 ackTimeStamp.Date.DayOfMonth, ackTimeStamp.Date.DayOfWeek,
                                                 ackTimeStamp.Date.Month, ackTimeStamp.Date.Year,
                                                 ackTimeStamp.Time.Hour, ackTimeStamp.Time.Minute,
                                                 ackTimeStamp.Time.Second, ackTimeStamp.Time.Hundredths);
        }

        /// <summary>
        /// The security levels by name.
        /// </summary>
        public static Dictionary<string, int> GetBACnetSecurityLevels()
        {
            return Enum.GetValues(typeof (eBACnetSecurityLevel)).Cast<eBACnetSecurityLevel>()
                       .ToDictionary(level => level.ToString(), level => (int) level);
        }

        #region Error report

        public static void ReportError(object sender, string report, BACnetErrorReply error)
        {
            RaiseErrorReport(sender, error, string.Format("{0}: {1}", report, error));
        }

        public static void ReportError(object sender, string report, string errorText)
        {
            RaiseErrorReport(sender, null, string.Format("{0}: {1}", report, errorText));
        }

        private static void RaiseErrorReport(object sender, BACnetErrorReply error, string report)
        {
            var handler = ErrorReport;
            if (handler != null) handler(sender, new BACnetErrorReportEventArgs(error, report));
        }
        #endregion Error report

        private static void RaiseReceivedDevice(BACnetDeviceInstance device)
        {
            var handler = ReceivedDevice;
            if (handler != null) handler(null, new BACnetReceivedDeviceEventArgs(device));
        }

        /// <summary>
        /// The factory's caller registered with the client.
        /// </summary>
        private class FactoryCaller : BACnetBase
        {
            public override void ReceiveIam(BACnetDeviceInstanceBase device)
            {
                RaiseReceivedDevice(new BACnetDeviceInstance(device));
            }

            public override void ReceiveEventNotification(DateTime dtReceived, BACnetTimeStamp timeStamp, int procId,
                                                          int devId, int objInstNo, BACnetObjectType objType,
                                                          uint notificationClass, int notifyType, int eventType,
                                                          bool ackRequired, int fromState, int toState, int prority,
                                                          string message, string eventValues)
            {
                var handler = ReceivedEventNotification;
                if (handler != null)
                    handler(null, new BACnetReceivedEventNotificationEventArgs(dtReceived, timeStamp, procId, devId,
                                                                              objInstNo, objType, notificationClass,
                                                                              notifyType, eventType, ackRequired,
                                                                              fromState, toState, prority, message,
                                                                              eventValues));
            }
        }
    }
}

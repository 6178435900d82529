using System;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs of BACnetObjectFactory.ReceivedDevice: a device that answered Who-Is, or a statically
    /// bound one.
    /// </summary>
    public class BACnetReceivedDeviceEventArgs : EventArgs
    {
        internal BACnetReceivedDeviceEventArgs(BACnetDeviceInstance device)
        {
            Device = device;
        }

        /// <summary>
        /// GET: The device.
        /// </summary>
        public BACnetDeviceInstance Device { get; private set; }
    }
}

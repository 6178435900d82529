using System;

namespace SolreZo.BACnet.CliBACnetWrapper
{
    /// <summary>
    /// Receives the connection state of the device of a registered data point.
    /// </summary>
    public delegate void ClientDeviceConnectionStateCallback(uint deviceInstance, bool isConnected);
}

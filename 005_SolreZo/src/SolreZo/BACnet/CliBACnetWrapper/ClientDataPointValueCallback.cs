using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.CliBACnetWrapper
{
    /// <summary>
    /// Receives each new value (or error) of a data point registered with
    /// BACnetClient.RegisterClientDataPoint; valuePolled tells a polled value from a notified one.
    /// </summary>
    public delegate void ClientDataPointValueCallback(BACnetPropertyBase property, BACnetErrorReply error, bool valuePolled);
}

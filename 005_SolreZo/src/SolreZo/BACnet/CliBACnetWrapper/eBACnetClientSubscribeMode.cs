using System;

namespace SolreZo.BACnet.CliBACnetWrapper
{
    /// <summary>
    /// How the stack subscribes a registered data point: COV of the object, or COV of the
    /// property.
    /// </summary>
    public enum eBACnetClientSubscribeMode
    {
        SubscribeCov = 0,
        SubscribeCovProperty = 1
    }
}

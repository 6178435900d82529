using System;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs for an unconfirmed COV notification of an object.
    /// </summary>
    public class BACnetReceivedCovEventArgs : EventArgs
    {
        internal BACnetReceivedCovEventArgs(List<BACnetPropertyId> updatedProperties, ulong timeRemaining)
        {
            UpdatedProperties = updatedProperties;
            TimeRemaining = timeRemaining;
        }

        /// <summary>
        /// GET: The properties the notification updated.
        /// </summary>
        public List<BACnetPropertyId> UpdatedProperties { get; private set; }

        /// <summary>
        /// GET: Seconds left of the subscription.
        /// </summary>
        public ulong TimeRemaining { get; private set; }
    }
}

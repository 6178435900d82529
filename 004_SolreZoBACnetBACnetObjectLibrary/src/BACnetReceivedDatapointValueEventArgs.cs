using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs for a new value of a registered datapoint.
    /// </summary>
    public class BACnetReceivedDatapointValueEventArgs : EventArgs
    {
        internal BACnetReceivedDatapointValueEventArgs(BACnetPropertyId propertyId, BACnetErrorReply error, bool valuePolled)
        {
            PropertyId = propertyId;
            Error = error;
            ValuePolled = valuePolled;
        }

        /// <summary>
        /// GET: The property of the datapoint.
        /// </summary>
        public BACnetPropertyId PropertyId { get; private set; }

        /// <summary>
        /// GET: Error message, or null.
        /// </summary>
        public BACnetErrorReply Error { get; private set; }

        /// <summary>
        /// GET: True when the value was polled, false when it came by COV.
        /// </summary>
        public bool ValuePolled { get; private set; }
    }
}

using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs for the reply of a WriteProperty request.
    /// </summary>
    public class BACnetWritePropertyAnswerEventArgs : EventArgs
    {
        internal BACnetWritePropertyAnswerEventArgs(eBACnetPriorityLevel priority, BACnetProperty property, BACnetErrorReply error)
        {
            Priority = priority;
            Property = property;
            Error = error;
        }

        /// <summary>
        /// GET: The priority written with.
        /// </summary>
        public eBACnetPriorityLevel Priority { get; private set; }

        /// <summary>
        /// GET: The property written.
        /// </summary>
        public BACnetProperty Property { get; private set; }

        /// <summary>
        /// GET: Error message, or null.
        /// </summary>
        public BACnetErrorReply Error { get; private set; }
    }
}

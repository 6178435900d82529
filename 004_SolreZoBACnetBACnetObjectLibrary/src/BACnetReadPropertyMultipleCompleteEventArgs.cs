using System;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs for the reply of a ReadPropertyMultiple request.
    /// </summary>
    public class BACnetReadPropertyMultipleCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// GET: The calls of the request, each with its Result or Error.
        /// </summary>
        public List<ReadPropertyCall> Results { get; internal set; }

        /// <summary>
        /// GET: Error of the whole request, or null.
        /// </summary>
        public BACnetErrorReply Error { get; internal set; }
    }
}

using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs of BACnetObjectFactory.ErrorReport; the sender is the object or device that failed.
    /// </summary>
    public class BACnetErrorReportEventArgs : EventArgs
    {
        internal BACnetErrorReportEventArgs(BACnetErrorReply error, string report)
        {
            BACnetError = error;
            Report = report;
        }

        /// <summary>
        /// GET: The error reply, or null when only a text is reported.
        /// </summary>
        public BACnetErrorReply BACnetError { get; private set; }

        /// <summary>
        /// GET: Where the error happened and what it was.
        /// </summary>
        public string Report { get; private set; }
    }
}

using System;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs for the reply of a ReadRange request.
    /// </summary>
    public class BACnetReceiveReadRangeCompleteEventArgs : EventArgs
    {
        internal BACnetReceiveReadRangeCompleteEventArgs(BACnetPropertyBase records, BACnetErrorReply err, List<object> recordList)
        {
            Records = records;
            Error = err;
            RecordList = recordList;
        }

        /// <summary>
        /// GET: The records as one property.
        /// </summary>
        public BACnetPropertyBase Records { get; private set; }

        /// <summary>
        /// GET: Error message, or null.
        /// </summary>
        public BACnetErrorReply Error { get; private set; }

        /// <summary>
        /// GET: The records, one element each.
        /// </summary>
        public List<object> RecordList { get; private set; }
    }
}

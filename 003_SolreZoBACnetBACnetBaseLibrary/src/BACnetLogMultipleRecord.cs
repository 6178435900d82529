using System.Collections;
using System.Collections.Generic;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// One record of a trend log multiple buffer (ASHRAE 135-2012, 21 BACnetLogMultipleRecord).
    /// RecordType tells which of Status, LogData and TimeChange holds the record's content.
    /// </summary>
    public class BACnetLogMultipleRecord
    {
        public eBACnetLogMultipleRecordType RecordType { get; set; }
        public BACnetDateTime TimeStamp { get; set; }

        /// <summary>
        /// Log disabled, buffer purged, log interrupted.
        /// </summary>
        public BitArray Status { get; set; }

        public List<BACnetLogMultipleRecordLogDataEntry> LogData { get; set; }

        /// <summary>
        /// Clock change in seconds.
        /// </summary>
        public float TimeChange { get; set; }
    }
}

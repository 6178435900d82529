using System.Collections;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// One record of a trend log buffer (ASHRAE 135-2012, 21 BACnetLogRecord). The subclass
    /// that RecordType names carries the logged datum.
    /// </summary>
    public class BACnetLogRecord
    {
        public BACnetLogRecord(eBACnetLogRecordType recordType)
        {
            RecordType = recordType;
        }

        public eBACnetLogRecordType RecordType { get; private set; }
        public BACnetDateTime TimeStamp { get; set; }

        /// <summary>
        /// In alarm, fault, overridden, out of service; null when the record has none.
        /// </summary>
        public BitArray StatusFlags { get; set; }
    }
}

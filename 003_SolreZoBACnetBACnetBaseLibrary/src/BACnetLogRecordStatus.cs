using System.Collections;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A change of the log's status: log disabled, buffer purged, log interrupted.
    /// </summary>
    public class BACnetLogRecordStatus : BACnetLogRecord
    {
        public BACnetLogRecordStatus()
            : base(eBACnetLogRecordType.Status)
        {
        }

        public BitArray Value { get; set; }
    }
}

/*
 * A trend log record holding a bit string keeps it as a BitArray. Its constructor fixes RecordType
 * to BitString.
 */
using System.Collections;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A logged bit string.
    /// </summary>
    public class BACnetLogRecordBitString : BACnetLogRecord
    {
        public BACnetLogRecordBitString()
            : base(eBACnetLogRecordType.BitString)
        {
        }

        public BitArray Value { get; set; }
    }
}

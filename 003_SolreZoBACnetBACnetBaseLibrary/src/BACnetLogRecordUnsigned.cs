/*
 * Trend log record whose logged datum is an unsigned value, tagged with the Unsigned record type.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A logged unsigned value.
    /// </summary>
    public class BACnetLogRecordUnsigned : BACnetLogRecord
    {
        public BACnetLogRecordUnsigned()
            : base(eBACnetLogRecordType.Unsigned)
        {
        }

        public uint Value { get; set; }
    }
}

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A logged signed value.
    /// </summary>
    public class BACnetLogRecordSigned : BACnetLogRecord
    {
        public BACnetLogRecordSigned()
            : base(eBACnetLogRecordType.Signed)
        {
        }

        public int Value { get; set; }
    }
}

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A logged enumerated value.
    /// </summary>
    public class BACnetLogRecordEnum : BACnetLogRecord
    {
        public BACnetLogRecordEnum()
            : base(eBACnetLogRecordType.Enum)
        {
        }

        public uint Value { get; set; }
    }
}

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A logged boolean value.
    /// </summary>
    public class BACnetLogRecordBool : BACnetLogRecord
    {
        public BACnetLogRecordBool()
            : base(eBACnetLogRecordType.Bool)
        {
        }

        public bool Value { get; set; }
    }
}

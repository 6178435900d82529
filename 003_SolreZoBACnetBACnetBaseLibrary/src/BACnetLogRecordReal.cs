namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A logged real value.
    /// </summary>
    public class BACnetLogRecordReal : BACnetLogRecord
    {
        public BACnetLogRecordReal()
            : base(eBACnetLogRecordType.Real)
        {
        }

        public float Value { get; set; }
    }
}

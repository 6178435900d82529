namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A clock change, in seconds.
    /// </summary>
    public class BACnetLogRecordTimeChange : BACnetLogRecord
    {
        public BACnetLogRecordTimeChange()
            : base(eBACnetLogRecordType.TimeChange)
        {
        }

        public float Value { get; set; }
    }
}

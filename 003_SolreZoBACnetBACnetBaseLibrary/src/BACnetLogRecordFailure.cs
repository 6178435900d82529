namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A failed read of the logged property.
    /// </summary>
    public class BACnetLogRecordFailure : BACnetLogRecord
    {
        public BACnetLogRecordFailure()
            : base(eBACnetLogRecordType.Failure)
        {
        }

        public BACnetErrorReply Value { get; set; }
    }
}

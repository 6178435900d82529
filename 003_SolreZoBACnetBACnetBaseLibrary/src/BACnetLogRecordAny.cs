namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A logged value of any data type.
    /// </summary>
    public class BACnetLogRecordAny : BACnetLogRecord
    {
        public BACnetLogRecordAny()
            : base(eBACnetLogRecordType.Any)
        {
        }

        public object Value { get; set; }
        public BACnetDataType DataType { get; set; }

        /// <summary>
        /// The value as text, formatted as BACnetLogMultipleRecordAny formats one value.
        /// </summary>
        public string ValueToString()
        {
            return new BACnetLogMultipleRecordAny { Value = Value, DataType = DataType, Elements = 1 }.ValueToString();
        }
    }
}

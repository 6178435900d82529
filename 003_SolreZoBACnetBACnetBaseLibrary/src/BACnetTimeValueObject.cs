namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A time and the value a schedule takes from then on.
    /// </summary>
    public class BACnetTimeValueObject
    {
        /// <summary>
        /// Starts with a zero time and an empty value.
        /// </summary>
        public BACnetTimeValueObject()
        {
            Time = new BACnetTime();
            Value = new BACnetPropertyContents();
        }

        /// <summary>
        /// New time and contents objects; Buffer and RawBuffer are shared with origin.
        /// </summary>
        public BACnetTimeValueObject(BACnetTimeValueObject origin)
        {
            Time = new BACnetTime { Hour = origin.Time.Hour, Minute = origin.Time.Minute, Second = origin.Time.Second, Hundredths = origin.Time.Hundredths };
            Value = new BACnetPropertyContents { Buffer = origin.Value.Buffer, Elemnts = origin.Value.Elemnts, RawBuffer = origin.Value.RawBuffer, Tag = origin.Value.Tag };
        }

        public BACnetTime Time { get; set; }
        public BACnetPropertyContents Value { get; set; }
    }
}

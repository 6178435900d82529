namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A value of any data type as a schedule holds it: Tag names the type, Buffer holds the value
    /// and RawBuffer its encoded bytes.
    /// </summary>
    public class BACnetPropertyContents
    {
        public object Buffer { get; set; }
        public int Elemnts { get; set; }
        public byte[] RawBuffer { get; set; }
        public BACnetDataType Tag { get; set; }
    }
}

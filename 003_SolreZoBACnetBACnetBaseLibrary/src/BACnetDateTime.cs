namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A BACnet date and time.
    /// </summary>
    public class BACnetDateTime
    {
        public BACnetDate Date { get; set; }
        public BACnetTime Time { get; set; }
    }
}

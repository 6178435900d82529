namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// COV increment that a client asks for (ASHRAE 135-2012, 21 BACnetClientCOV).
    /// </summary>
    public class BACnetClientCOV
    {
        public float RealIncrement { get; set; }
    }
}

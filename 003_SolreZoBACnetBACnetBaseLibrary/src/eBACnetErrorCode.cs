namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Error code of a BACnet error reply (ASHRAE 135-2012, 21 BACnetErrorCode). Codes without a name
    /// keep their number.
    /// </summary>
    public enum eBACnetErrorCode
    {
        Timeout         = 30,
        UnknownProperty = 32,
        RejectOther     = 69,
        AbortTsmTimeout = 126
    }
}

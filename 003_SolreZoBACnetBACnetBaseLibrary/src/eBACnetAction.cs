namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Control action of a loop (ASHRAE 135-2012, 21 BACnetAction).
    /// </summary>
    public enum eBACnetAction
    {
        Direct  = 0,
        Reverse = 1
    }
}

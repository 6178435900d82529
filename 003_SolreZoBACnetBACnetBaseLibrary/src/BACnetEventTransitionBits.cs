namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Bit positions of the event transition bit string (ASHRAE 135-2012, 21).
    /// </summary>
    public enum BACnetEventTransitionBits
    {
        TO_OFFNORMAL = 0,
        TO_FAULT     = 1,
        TO_NORMAL    = 2
    }
}

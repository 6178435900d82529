namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Binary present value (ASHRAE 135-2012, 21 BACnetBinaryPV).
    /// </summary>
    public enum BACnetBinaryPV
    {
        Inactive = 0,
        Active   = 1
    }
}

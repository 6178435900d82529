namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Node type of a structured view (ASHRAE 135-2012, 21 BACnetNodeType).
    /// </summary>
    public enum eBACnetNodeType
    {
        Unknown        = 0,
        System         = 1,
        Network        = 2,
        Device         = 3,
        Organizational = 4,
        Area           = 5,
        Equipment      = 6,
        Point          = 7,
        Collection     = 8,
        Property       = 9,
        Functional     = 10,
        Other          = 11
    }
}

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// The value 255 that BACnet puts in a date field to leave it unspecified. Each field has its
    /// own name, all with the same value, so use these only as numbers, never by ToString.
    /// </summary>
    public enum eBACnetUnusedDate
    {
        UnspecifiedYear      = 255,
        UnspecifiedMonth     = 255,
        UnspecifiedDay       = 255,
        UnspecifiedDayOfWeek = 255
    }
}

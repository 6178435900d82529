namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Month of a week-and-day entry (ASHRAE 135-2012, 21 BACnetWeekNDay). Months 1 to 12 are cast from
    /// their numbers.
    /// </summary>
    public enum eBACnetMonth
    {
        Odd  = 13,
        Even = 14,
        Any  = 255
    }
}

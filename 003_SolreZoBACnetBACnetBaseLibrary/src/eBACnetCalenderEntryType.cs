namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Choice of a BACnetCalendarEntry; the values are the tags its Tag holds.
    /// </summary>
    public enum eBACnetCalenderEntryType
    {
        CalenderEntryDate      = 0,
        CalenderEntryDateRange = 1,
        WeekNDay               = 2
    }
}

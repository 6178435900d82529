namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Day of week as BACnet encodes it: 1 = Monday to 7 = Sunday, 255 = any day.
    /// </summary>
    public enum eBACnetDayOfWeek
    {
        Monday    = 1,
        Tuesday   = 2,
        Wednesday = 3,
        Thursday  = 4,
        Friday    = 5,
        Saturday  = 6,
        Sunday    = 7,
        Any       = 255
    }
}

using System.Collections.Generic;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// The time values of one day of a weekly schedule.
    /// </summary>
    public class BACnetDailySchedule
    {
        public BACnetDailySchedule()
        {
            Entries = new List<BACnetTimeValueObject>();
        }

        public List<BACnetTimeValueObject> Entries { get; set; }
        public uint EntryCount { get; set; }
    }
}

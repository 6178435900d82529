using System.Collections.Generic;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// The special events of a schedule object.
    /// </summary>
    public class BACnetExceptionSchedule
    {
        public BACnetExceptionSchedule()
        {
            SpecialEvents = new List<BACnetSpecialEvent>();
        }

        public List<BACnetSpecialEvent> SpecialEvents { get; set; }
    }
}

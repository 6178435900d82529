/*
 * Describes a BACnet special event made of a period, a priority, and a list of time-value entries
 * with a separate count. The period is held untyped in Period, and Tag tells whether it is a
 * calendar entry or a calendar reference.
 */
using System.Collections.Generic;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public class BACnetSpecialEvent
    {
        public enum eBACnetPeriodType
        {
            PeriodCalendarEntry,
            PeriodCalendarReference
        }

        /// <summary>
        /// The list is created lazily by the Entries getter, so reading Entries never returns null.
        /// </summary>
        List<BACnetTimeValueObject> _entries;
        private uint _entryCount;
        private byte _eventPriority;
        private object _period;
        /// <summary>
        /// Tells if thi object fore calender entries or calender refrance
        /// </summary>
        private eBACnetPeriodType _tag;

        public BACnetSpecialEvent()
        {
        }

        /// <summary>
        /// Cinstance a new BACnetSpecialEvent that is a copy of the BACnetSpecialEvent object origin.
        /// The method performs a 'deep' copy.
        /// </summary>
        /// <param name="origin">The object origin.</param>
        public BACnetSpecialEvent(BACnetSpecialEvent origin)
        {
            // Entries are copied one by one through the BACnetTimeValueObject copy constructor,
            // but Period is assigned by reference, so the copy and its origin share one period
            // object. Checking origin._entries instead of origin.Entries avoids creating an empty
            // list on the origin.
            EntryCount = origin.EntryCount;
            if (origin._entries != null)
            {
                foreach (BACnetTimeValueObject time in origin.Entries)
                {
                    BACnetTimeValueObject _time = new BACnetTimeValueObject(time);
                    Entries.Add(_time);
                }
            }
            EventPriority = origin.EventPriority;
            Period = origin.Period;
            Tag = origin.Tag;
        }

        /// <summary>
        /// EntryCount is stored on its own and is not kept in step with Entries.Count.
        /// </summary>
        public uint EntryCount
        {
            get { return _entryCount; }
            set { _entryCount = value; }
        }

        public byte EventPriority
        {
            get { return _eventPriority; }
            set { _eventPriority = value; }
        }

        public List<BACnetTimeValueObject> Entries
        {
            get { return _entries ?? (_entries = new List<BACnetTimeValueObject>()); }
        }

        public object Period
        {
            get { return _period; }
            set { _period = value; }
        }

        public eBACnetPeriodType Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
    }
}

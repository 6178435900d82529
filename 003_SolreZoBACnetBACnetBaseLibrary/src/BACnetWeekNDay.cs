/*
 * Holds the three parts of a BACnet week-and-day pattern (month, week of month and day of week) as
 * plain settable fields. BACnetCalendarEntry fills and prints them for tag 2 entries.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public class BACnetWeekNDay
    {
        private eBACnetDayOfWeek _dayOfWeek;
        private eBACnetMonth _month;
        private int _weekOfMonth;

        public eBACnetDayOfWeek DayOfWeek
        {
            get { return _dayOfWeek; }
            set { _dayOfWeek = value; }
        }

        public eBACnetMonth Month
        {
            get { return _month; }
            set { _month = value; }
        }

        public int WeekOfMonth
        {
            get { return _weekOfMonth; }
            set { _weekOfMonth = value; }
        }
    }
}

using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;

namespace SyveTor.Tools
{
    /// <summary>
    /// Comparisons for sorting schedule and list entries, passed to List.Sort.
    /// </summary>
    public static class Sorting
    {
        /// <summary>
        /// Orders entries by their time: hour, then minute, second and hundredths.
        /// </summary>
        public static int CompareBACnetTimeValue(BacNetTimeValueObjectDisplay x, BacNetTimeValueObjectDisplay y)
        {
            int result = x.Time.Hour.CompareTo(y.Time.Hour);
            if (result == 0)
                result = x.Time.Minute.CompareTo(y.Time.Minute);
            if (result == 0)
                result = x.Time.Second.CompareTo(y.Time.Second);
            if (result == 0)
                result = x.Time.Hundredths.CompareTo(y.Time.Hundredths);
            return result;
        }

        /// <summary>
        /// Orders weekly schedule entries by weekday (Monday first), then by time, so each entry
        /// follows the one before it on the same day.
        /// </summary>
        public static int CompareBACnetDailyScheduleData(BacNetTimeValueObjectDisplay x, BacNetTimeValueObjectDisplay y)
        {
            int result = x.Weekday.CompareTo(y.Weekday);
            return result != 0 ? result : CompareBACnetTimeValue(x, y);
        }

        /// <summary>
        /// Orders exception schedule events by event priority, 1 (the highest) first.
        /// </summary>
        public static int CompareBACnetspecialEventData(BACnetspecialEventData x, BACnetspecialEventData y)
        {
            return x.EventPriority.CompareTo(y.EventPriority);
        }

        /// <summary>
        /// Orders list entries by key.
        /// </summary>
        public static int CompareKeyValueObject(KeyValueObject x, KeyValueObject y)
        {
            return x.Key.CompareTo(y.Key);
        }
    }
}

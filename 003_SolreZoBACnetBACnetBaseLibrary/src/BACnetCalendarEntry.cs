/*
 * Holds one BACnet calendar entry as a Tag plus an untyped Entry: tag 0 is a BACnetDate, tag 1 a
 * BACnetDateRange and tag 2 a BACnetWeekNDay. An entry is filled either by decoding a fixed-layout
 * byte buffer in FromByteArray or by deep-copying another entry. BuildEpicsString turns it back
 * into text by dispatching on Tag to one of three private builders. Tag and Entry are set
 * separately, so callers must keep them matching; a mismatch leaves a copy empty and makes the
 * EPICS text empty.
 */
using System;
using System.Globalization;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public class BACnetCalendarEntry
    {
        private int _tag;
        private object _entry;

        public BACnetCalendarEntry()
        {
        }

        public BACnetCalendarEntry(BACnetCalendarEntry origin)
        {
            // Every tag other than 0 and 1 goes to the week-and-day branch. If origin.Entry is not
            // of the type its tag names, neither Tag nor Entry is set, which leaves Tag 0 and
            // Entry null.
            switch ((eBACnetCalenderEntryType)origin.Tag)
            {
                case eBACnetCalenderEntryType.CalenderEntryDate:
                    BACnetDate calenderEntryDate = origin.Entry as BACnetDate;
                    if (calenderEntryDate != null)
                    {
                        // Fresh BACnetDate objects are built so the copy shares no date object
                        // with the origin.
                        BACnetDate _date = new BACnetDate
                        {
                            DayOfMonth = calenderEntryDate.DayOfMonth,
                            DayOfWeek = calenderEntryDate.DayOfWeek,
                            Month = calenderEntryDate.Month,
                            Year = calenderEntryDate.Year
                        };
                        Entry = _date;
                        Tag = origin.Tag;
                    }
                    break;
                case eBACnetCalenderEntryType.CalenderEntryDateRange:
                    BACnetDateRange calenderEntryDateRange = origin.Entry as BACnetDateRange;
                    if (calenderEntryDateRange != null)
                    {
                        BACnetDateRange _dateRange = new BACnetDateRange();
                        BACnetDate _start = new BACnetDate
                        {
                            DayOfMonth = calenderEntryDateRange.Start.DayOfMonth,
                            DayOfWeek = calenderEntryDateRange.Start.DayOfWeek,
                            Month = calenderEntryDateRange.Start.Month,
                            Year = calenderEntryDateRange.Start.Year
                        };
                        _dateRange.Start = _start;
                        BACnetDate _end = new BACnetDate
                        {
                            DayOfMonth = calenderEntryDateRange.End.DayOfMonth,
                            DayOfWeek = calenderEntryDateRange.End.DayOfWeek,
                            Month = calenderEntryDateRange.End.Month,
                            Year = calenderEntryDateRange.End.Year
                        };
                        _dateRange.End = _end;
                        Entry = _dateRange;
                        Tag = origin.Tag;
                    }
                    break;
                default:
                    BACnetWeekNDay calenderEntryWeekNDay = origin.Entry as BACnetWeekNDay;
                    if (calenderEntryWeekNDay != null)
                    {
                        BACnetWeekNDay _weekNDay = new BACnetWeekNDay
                        {
                            DayOfWeek = calenderEntryWeekNDay.DayOfWeek,
                            Month = calenderEntryWeekNDay.Month,
                            WeekOfMonth = calenderEntryWeekNDay.WeekOfMonth
                        };
                        Entry = _weekNDay;
                        Tag = origin.Tag;
                    }
                    break;
            }
        }

        /// <summary>
        /// Tells what one this will be
        /// </summary>
        public int Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public object Entry
        {
            get { return _entry; }
            set { _entry = value; }
        }

        public void FromByteArray(byte[] arr, int startIdx)
        {
            // Needs at least 36 bytes from startIdx, the size of the range layout, even for a
            // single date. A shorter buffer leaves the entry unchanged and raises no error; for
            // example, a 40-byte array with startIdx 8 leaves 32 bytes and is ignored.
            if ((arr.Length - startIdx) < 36)
                return;
            // The tag is the single byte at offset 0. A tag above 2 is stored, but no Entry is
            // built, so any earlier Entry stays.
            Tag = arr[startIdx];
            switch (Tag)
            {
                case 0: //Case Date:
                case 1: //Case DateDrange:
                    // Start date layout: year as a 16-bit value at offset 4, month byte at 8, day
                    // of month at 12 and day of week at 16.
                    BACnetDate date = new BACnetDate {
                        DayOfMonth = arr[startIdx + 12],
                        Month = (byte)(arr[startIdx + 8]),
                        Year = BitConverter.ToInt16(arr, startIdx + 4)
                    };

                    int day = arr[startIdx + 16];
                    // The day of week is taken only when it is at most 7; a larger byte leaves the
                    // BACnetDate default.
                    if (day <= 7)
                        date.DayOfWeek = day;

                    if (Tag == 1)
                    {
                        BACnetDateRange range = new BACnetDateRange();
                        range.Start = date;

                        // The end date is written into the End object that the BACnetDateRange
                        // constructor creates. It uses the same layout shifted by 16 bytes, at
                        // offsets 20 to 32.
                        range.End.DayOfMonth = arr[startIdx + 28];
                        range.End.Month = (byte)(arr[startIdx + 24]);
                        range.End.Year = BitConverter.ToInt16(arr, startIdx + 20);

                        day = arr[startIdx + 32];
                        if (day <= 7)
                            range.End.DayOfWeek = day;

                        Entry = range;
                    }
                    else
                        Entry = date;

                    break;
                case 2: //Case WeekNDay
                    BACnetWeekNDay weekNDay = new BACnetWeekNDay();
                    // Week-and-day layout: month at offset 4, week of month at 8 and day of week
                    // at 12. Each is kept only below its limit of 15, 7 and 8 respectively;
                    // otherwise that field keeps its default.
                    if (arr[startIdx + 4] < 15)
                        weekNDay.Month = (eBACnetMonth)arr[startIdx + 4];

                    if (arr[startIdx + 12] < 8)
                        weekNDay.DayOfWeek = (eBACnetDayOfWeek)arr[startIdx + 12];

                    if (arr[startIdx + 8] < 7)
                        weekNDay.WeekOfMonth = arr[startIdx + 8];

                    Entry = weekNDay;
                    break;
            }
        }

        public string BuildEpicsString()
        {
            // Any tag other than 0, 1 or 2 yields an empty string.
            string retVal = string.Empty;
            switch (Tag)
            {
                case 0: //Date
                    retVal = BuildEpicsStringForDateEntry();
                    break;

                case 1: //DateRange
                    retVal = BuildEpicsStringForDateRangeEntry();
                    break;

                case 2: //WeekAndDay
                    retVal = BuildEpicsStringForWeekAndDayEntry();
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Builds an epics string for an date entry of the calander entry.
        /// </summary>
        /// <returns>The epics string for the date entry.</returns>
        private string BuildEpicsStringForDateEntry()
        {
            BACnetDate dateEntry = Entry as BACnetDate;
            string retval = string.Empty;

            if (dateEntry != null)
            {
                string dateValue = dateEntry.CreateEPICSWithoutType();
                // Produces "[0] " followed by the date text written without its type.
                retval = string.Format("[0] {0}", dateValue);
            }
            return retval;
        }


        /// <summary>
        /// Builds an epics string for an date range entry of the calander entry.
        /// </summary>
        /// <returns>The epics string for the date range entry.</returns>
        private string BuildEpicsStringForDateRangeEntry()
        {
            BACnetDateRange _dateRange = Entry as BACnetDateRange;
            string retval = string.Empty;

            if (_dateRange != null)
            {
                string startDateValue = _dateRange.Start.CreateEPICSWithoutType();
                string endDateValue = _dateRange.End.CreateEPICSWithoutType();
                // Produces "[1] (start,end)", with both dates written without their type.
                retval = string.Format("[1] ({0},{1})",
                    startDateValue, endDateValue);
            }
            return retval;
        }


        /// <summary>
        /// Builds an epics string for an week and day entry of the calander entry.
        /// </summary>
        /// <returns>The epics string for the week and day entry.</returns>
        private string BuildEpicsStringForWeekAndDayEntry()
        {
            BACnetWeekNDay weekAndDayEntry = Entry as BACnetWeekNDay;
            string retval = string.Empty;

            if (weekAndDayEntry != null)
            {
                string monthExpression = BACnetDate.GetMonthEnglishExpression((int)weekAndDayEntry.Month);
                string dayOfWeekExpression = BACnetDate.GetDayOfWeekEnglishExpression((int)weekAndDayEntry.DayOfWeek);
                // An unspecified week of month prints as "*". Otherwise it is padded to two digits
                // with the invariant culture, so 3 becomes "03" and the text reads like "[2]
                // month-03-day".
                string weekOfMonth = BACnetDate.IsDateValueUnspecified(weekAndDayEntry.WeekOfMonth) 
                    ? "*" : weekAndDayEntry.WeekOfMonth.ToString("D2", 
                    System.Globalization.CultureInfo.InvariantCulture);

                retval = string.Format("[2] {0}-{1}-{2}",
                     monthExpression, weekOfMonth, dayOfWeekExpression);
            }
            return retval;
        }
    }
}

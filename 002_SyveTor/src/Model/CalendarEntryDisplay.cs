/*
 * Turns a calendar entry into the texts of a grid row. The constructor stores the entry and calls
 * SetDisplays once. SetDisplays clears all eight texts, fills the ones that fit the entry's tag,
 * then raises PropertyChanged for each text and for CalendarEntryType, so a bound grid refreshes
 * whenever SetDisplays is called again after an edit. Four private helpers turn days, months,
 * years, weekdays and weeks of month into text, giving "*" for unspecified or unknown values and
 * resource strings for special values.
 */
using System.ComponentModel;
using System.Globalization;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model
{
    /// <summary>
    /// A BACnetCalendarEntry adapter for the calendar's grid: the entry's date, date range or
    /// week-and-day as column texts. The entry itself is kept, not copied, so edits to it show
    /// after SetDisplays.
    /// </summary>
    public class CalendarEntryDisplay : INotifyPropertyChanged
    {
        public CalendarEntryDisplay(BACnetCalendarEntry calendarEntry)
        {
            CalendarEntry = calendarEntry;
            // Without this call every column text would stay null until SetDisplays is run from
            // outside.
            SetDisplays();
        }

        public BACnetCalendarEntry CalendarEntry { get; private set; }

        /// <summary>
        /// The tag is cast straight to the enum, so a tag matching none of the three handled cases
        /// leaves every column empty in SetDisplays.
        /// </summary>
        public eBACnetCalenderEntryType CalendarEntryType => (eBACnetCalenderEntryType)CalendarEntry.Tag;

        public string Day { get; private set; }

        public string Month { get; private set; }

        public string Year { get; private set; }

        public string DayOfWeek { get; private set; }

        public string EndDay { get; private set; }

        public string EndMonth { get; private set; }

        public string EndYear { get; private set; }

        public string EndDayOfWeek { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Builds the column texts from the entry again. A date fills the first four columns, a
        /// range all eight, a week-and-day the week of month (as Day), the month and the weekday.
        /// </summary>
        public void SetDisplays()
        {
            // Clearing first matters when an entry changes kind: a range edited into a date would
            // otherwise keep its old End texts.
            Day = Month = Year = DayOfWeek = EndDay = EndMonth = EndYear = EndDayOfWeek = string.Empty;
            switch (CalendarEntryType)
            {
                case eBACnetCalenderEntryType.CalenderEntryDate:
                    // If Entry is not of the type the tag names, the as-cast gives null and the
                    // columns stay empty instead of throwing.
                    var date = CalendarEntry.Entry as BACnetDate;
                    if (date != null)
                    {
                        Day = GetDayText(date.DayOfMonth);
                        Month = GetMonthText(date.Month);
                        Year = GetYearText(date.Year);
                        DayOfWeek = GetWeekdayName(date.DayOfWeek);
                    }
                    break;
                case eBACnetCalenderEntryType.CalenderEntryDateRange:
                    var range = CalendarEntry.Entry as BACnetDateRange;
                    if (range != null)
                    {
                        // Start and End each go through the same helpers, so both ends can show
                        // "*" or the special day and month texts independently.
                        Day = GetDayText(range.Start.DayOfMonth);
                        Month = GetMonthText(range.Start.Month);
                        Year = GetYearText(range.Start.Year);
                        DayOfWeek = GetWeekdayName(range.Start.DayOfWeek);
                        EndDay = GetDayText(range.End.DayOfMonth);
                        EndMonth = GetMonthText(range.End.Month);
                        EndYear = GetYearText(range.End.Year);
                        EndDayOfWeek = GetWeekdayName(range.End.DayOfWeek);
                    }
                    break;
                case eBACnetCalenderEntryType.WeekNDay:
                    var weekNDay = CalendarEntry.Entry as BACnetWeekNDay;
                    if (weekNDay != null)
                    {
                        // A week-and-day has no day of month, so its week of month is shown in the
                        // Day column; Year and all End columns stay empty.
                        Day = GetWeekOfMonth(weekNDay.WeekOfMonth);
                        Month = GetMonthText((int)weekNDay.Month);
                        DayOfWeek = GetWeekdayName((int)weekNDay.DayOfWeek);
                    }
                    break;
            }
            // Every name is raised even when its text did not change, so one call refreshes the
            // whole row; each string must match its property name exactly or that column will not
            // update.
            foreach (var name in new[] { "Day", "Month", "Year", "DayOfWeek", "EndDay", "EndMonth", "EndYear", "EndDayOfWeek", "CalendarEntryType" })
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Day 32 is the last day of the month.
        /// </summary>
        private static string GetDayText(int day)
        {
            // 32 is tested before the unspecified check so that it gets its own text rather than
            // being shown as a number.
            if (day == 32)
            {
                return Resources.CalendarEntryDisplay_FromCalenderEntry_Letzter_Tag_des_Monats;
            }
            // A day such as 5 gives "5"; the invariant culture keeps the digits the same under any
            // UI culture.
            return BACnetDate.IsDateValueUnspecified(day) ? "*" : day.ToString(CultureInfo.InvariantCulture);
        }

        private static string GetYearText(int year)
        {
            // A year that counts as unspecified shows as "*", any other year as its plain number,
            // e.g. 2024 gives "2024".
            return BACnetDate.IsYearValueUnspecified(year) ? "*" : year.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Month 13 stands for the odd months, 14 for the even ones.
        /// </summary>
        private static string GetMonthText(int month)
        {
            // Odd and Even are matched before the unspecified check, so they show their own texts
            // instead of a number or "*".
            switch (month)
            {
                case (int)eBACnetMonth.Odd:
                    return Resources.CalendarEntryDisplay_FromCalenderEntry_ungerade_Monate;
                case (int)eBACnetMonth.Even:
                    return Resources.CalendarEntryDisplay_FromCalenderEntry_gerade_Monate;
                default:
                    return BACnetDate.IsDateValueUnspecified(month) ? "*" : month.ToString(CultureInfo.InvariantCulture);
            }
        }

        private static string GetWeekdayName(int dayOfWeek)
        {
            // Any value that matches none of the seven weekday members falls through to the
            // default and is shown as "*".
            switch ((eBACnetDayOfWeek)dayOfWeek)
            {
                case eBACnetDayOfWeek.Monday:
                    return Resources.CalendarEntryDisplay_GetWeekdayName_Montag;
                case eBACnetDayOfWeek.Tuesday:
                    return Resources.CalendarEntryDisplay_GetWeekdayName_Dienstag;
                case eBACnetDayOfWeek.Wednesday:
                    return Resources.CalendarEntryDisplay_GetWeekdayName_Mittwoch;
                case eBACnetDayOfWeek.Thursday:
                    return Resources.CalendarEntryDisplay_GetWeekdayName_Donnerstag;
                case eBACnetDayOfWeek.Friday:
                    return Resources.CalendarEntryDisplay_GetWeekdayName_Freitag;
                case eBACnetDayOfWeek.Saturday:
                    return Resources.CalendarEntryDisplay_GetWeekdayName_Samstag;
                case eBACnetDayOfWeek.Sunday:
                    return Resources.CalendarEntryDisplay_GetWeekdayName_Sonntag;
                default:
                    return "*";
            }
        }

        private static string GetWeekOfMonth(int weekOfMonth)
        {
            // A value that matches none of the six week-of-month members, including an unspecified
            // one, is shown as "*".
            switch ((eBACnetWeekOfMonth)weekOfMonth)
            {
                case eBACnetWeekOfMonth.Week1to7:
                    return Resources.CalendarEntryDisplay_GetWeekOfMonth__1____7_;
                case eBACnetWeekOfMonth.Week8to14:
                    return Resources.CalendarEntryDisplay_GetWeekOfMonth__8____14_;
                case eBACnetWeekOfMonth.Week15to21:
                    return Resources.CalendarEntryDisplay_GetWeekOfMonth__15____21;
                case eBACnetWeekOfMonth.Week22to28:
                    return Resources.CalendarEntryDisplay_GetWeekOfMonth__22____28;
                case eBACnetWeekOfMonth.Week29to31:
                    return Resources.CalendarEntryDisplay_GetWeekOfMonth__29____31;
                case eBACnetWeekOfMonth.WeekLast7:
                    return Resources.CalendarEntryDisplay_GetWeekOfMonth_letzte_7_Tage_des_Monats;
                default:
                    return "*";
            }
        }
    }
}

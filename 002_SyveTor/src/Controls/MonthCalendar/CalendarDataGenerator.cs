using System;
using System.Globalization;

namespace SyveTor.Controls.MonthCalendar
{
    /// <summary>
    /// Date arithmetic of the month calendar.
    /// </summary>
    public static class CalendarDataGenerator
    {
        /// <summary>
        /// Week number of one row of a month's grid, where each row is a week starting on
        /// firstDayOfWeek and row 0 holds the 1st of the month. The number is that of the row's
        /// first day between minDate and maxDate, in the Gregorian calendar; -1 when no day of the
        /// row lies in that range (e.g. row 5 of a month that fills five rows).
        /// </summary>
        public static int GetWeekNumber(int year, int month, DayOfWeek firstDayOfWeek, CalendarWeekRule rule, int row, DateTime minDate, DateTime maxDate)
        {
            DateTime firstOfMonth = new DateTime(year, month, 1);
            int daysBeforeFirst = ((int)firstOfMonth.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
            DateTime rowStart = firstOfMonth.AddDays(7 * row - daysBeforeFirst);
            for (int i = 0; i < 7; i++)
            {
                DateTime day = rowStart.AddDays(i);
                if (day >= minDate && day <= maxDate)
                {
                    return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(day, rule, firstDayOfWeek);
                }
            }
            return -1;
        }
    }
}

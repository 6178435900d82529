using System;
using System.Globalization;
using SyveTor.Controls.MonthCalendar;
using Xunit;

namespace SyveTor.Tests.Controls
{
    public class CalendarDataGeneratorTests
    {
        /// <summary>
        /// Row 0 of January 2021 (weeks from Monday) starts on 28 December, in week 53 of 2020; its
        /// number comes from 1 January, the row's first day inside the month.
        /// </summary>
        [Fact]
        public void WeekNumberOfFirstRowCountsFromFirstDayInMonth()
        {
            Assert.Equal(1, CalendarDataGenerator.GetWeekNumber(2021, 1, DayOfWeek.Monday, CalendarWeekRule.FirstDay, 0,
                new DateTime(2021, 1, 1), new DateTime(2021, 1, 31, 23, 59, 59)));
        }

        /// <summary>
        /// February 2021 starts on a Monday and fills four rows, so row 4 has no day of it.
        /// </summary>
        [Fact]
        public void WeekNumberOfRowPastMonthIsMinusOne()
        {
            Assert.Equal(-1, CalendarDataGenerator.GetWeekNumber(2021, 2, DayOfWeek.Monday, CalendarWeekRule.FirstFourDayWeek, 4,
                new DateTime(2021, 2, 1), new DateTime(2021, 2, 28, 23, 59, 59)));
        }
    }
}

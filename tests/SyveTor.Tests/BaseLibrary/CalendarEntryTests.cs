/*
 * Checks calendar entries decoded from byte records built by DateTimeTests.Record. It covers their
 * EPICS text for a date range and for a week-and-day, checks that the copy constructor copies a
 * range deeply, and checks that an entry whose object does not match its tag gives no text.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using Xunit;

namespace SyveTor.Tests.BaseLibrary
{
    public class CalendarEntryTests
    {
        [Fact]
        public void DateRangeDecodesAndCopiesDeep()
        {
            var entry = new BACnetCalendarEntry();
            // Tag 1 is a date range. The eight fields are the year, month, day and day of week of
            // the start, then of the end, so day of week 5 prints as Friday and 7 as Sunday.
            entry.FromByteArray(DateTimeTests.Record(1, 2024, 3, 1, 5, 2024, 3, 31, 7), 0);
            Assert.Equal("[1] (Friday,1-March-2024,Sunday,31-March-2024)", entry.BuildEpicsString());

            var copy = new BACnetCalendarEntry(entry);
            ((BACnetDateRange)copy.Entry).End.DayOfMonth = 30;
            Assert.Equal(31, ((BACnetDateRange)entry.Entry).End.DayOfMonth);
            Assert.Equal("((Friday,1-March-2024),(Sunday,30-March-2024))", ((BACnetDateRange)copy.Entry).CreateEPICS());
        }

        [Fact]
        public void WeekAndDayTreatsAnyAsUnspecified()
        {
            var entry = new BACnetCalendarEntry();
            // Month 13 prints as Odd, week 2 as 02 and day 5 as Friday; 255 in any field prints as
            // *.
            entry.FromByteArray(DateTimeTests.Record(2, 13, 2, 5), 0);
            Assert.Equal("[2] Odd-02-Friday", entry.BuildEpicsString());
            entry.FromByteArray(DateTimeTests.Record(2, 255, 255, 255), 0);
            Assert.Equal("[2] *-*-*", entry.BuildEpicsString());
        }

        [Fact]
        public void EntryNotOfItsTagsTypeGivesNothing()
        {
            var entry = new BACnetCalendarEntry { Tag = (int)eBACnetCalenderEntryType.WeekNDay, Entry = new BACnetDate() };
            Assert.Equal(string.Empty, entry.BuildEpicsString());
            Assert.Null(new BACnetCalendarEntry(entry).Entry);
        }
    }
}

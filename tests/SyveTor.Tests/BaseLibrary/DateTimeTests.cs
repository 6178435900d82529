/*
 * Tests how unspecified date and time fields print and how a time stamp's text follows its tag. It
 * also holds Record, which lays out calendar-entry bytes for both these tests and
 * CalendarEntryTests.
 */
using System;
using SolreZo.BACnet.BACnetBaseLibrary;
using Xunit;

namespace SyveTor.Tests.BaseLibrary
{
    public class DateTimeTests
    {
        /// <summary>
        /// Builds a calendar-entry record as the stack lays it out (tag at 0, then 4-byte fields).
        /// </summary>
        internal static byte[] Record(int tag, params int[] fields)
        {
            // The 36 bytes hold the tag word and up to eight 4-byte fields, enough for the two
            // dates of a range. A ninth field would not fit, and CopyTo would throw.
            var arr = new byte[36];
            arr[0] = (byte)tag;
            for (int i = 0; i < fields.Length; i++)
                BitConverter.GetBytes(fields[i]).CopyTo(arr, 4 + 4 * i);
            return arr;
        }

        [Fact]
        public void UnspecifiedDateFieldsPrintAsStars()
        {
            var entry = new BACnetCalendarEntry();
            entry.FromByteArray(Record(0, 255, 255, 255, 255), 0);
            Assert.Equal("[0] *,*-*-*", entry.BuildEpicsString());
            // A year of 65535 prints as *, just as 255 does in the other fields.
            entry.FromByteArray(Record(0, 65535, 3, 1, 5), 0);
            Assert.Equal("[0] Friday,1-March-*", entry.BuildEpicsString());
            Assert.Equal("*,*-*-*", BACnetDate.UnspecifiedDate.CreateEPICSWithoutType());
        }

        [Fact]
        public void TimeStampTextFollowsItsTag()
        {
            var dateTime = new BACnetTimeStamp(2, 0, new DateTime(2024, 3, 15, 13, 45, 30, 129));
            // The 129 milliseconds print as .12: only hundredths are shown, and they are cut off,
            // not rounded.
            Assert.Equal("(Friday,15-March-2024),13:45:30.12", dateTime.ToString());

            var ts = new BACnetTimeStamp();
            var arr = new byte[24];
            // Bytes 4 and 5 give 8 hours and 5 minutes. The tag at byte 0 stays zero, so only the
            // time prints.
            arr[4] = 8; arr[5] = 5;
            ts.FromByteArray(arr, 0);
            Assert.Equal("08:05:00.00", ts.ToString());

            // a time that was never given keeps -1 in every field and prints as unspecified
            Assert.Equal("*:*:*.*", new BACnetTimeStamp { Tag = eBACnetTimeStampType.Time }.ToString());
            Assert.Equal("*:*:*.*", BACnetTime.UnspezifiedTime.TimeToString());
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Tools;
using Xunit;

namespace SyveTor.Tests.App
{
    /// <summary>
    /// The app's own tools whose paths touch no window: IniFile, DateLists (calendar and schedule
    /// views) and HelpFunctions' checks.
    /// </summary>
    public class ToolsTests
    {
        [Fact]
        public void IniFileKeepsSectionsAndCommentsThroughSave()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "; stack\n[general]\nflag\ncnt_data_link = 1\n[data_link 1]\nlan_name=127.0.0.1\n=broken\n");
            var ini = new IniFile();
            Assert.True(ini.Load(path));
            Assert.Equal(IniFile.Error.NotWellformed, ini.LastError);
            ini.Group("data_link 1");
            ini["udp_port"] = "47808";
            Assert.True(ini.Save(path));

            var again = new IniFile();
            Assert.True(again.Load(path));
            again.Group("general");
            Assert.Equal("1", again["cnt_data_link"]);
            again.Group("data_link 1");
            Assert.Equal(new[] { "127.0.0.1", "47808", "" }, new[] { again["lan_name"], again["udp_port"], again["net_number"] });
            Assert.StartsWith("; stack", File.ReadAllText(path));
            File.Delete(path);

            Assert.False(again.Load(path));
            Assert.Equal(IniFile.Error.FileNotFound, again.LastError);
        }

        /// <summary>
        /// 2026: 1 January is a Thursday, February has 28 days; 255 is "any".
        /// </summary>
        [Theory]
        [InlineData(255, 255, 32, 255, 12, "2026-01-31")] // last day of every month
        [InlineData(255, 2, 33, 255, 14, "2026-02-01")]   // odd days of February
        [InlineData(255, 13, 1, 255, 6, "2026-01-01")]    // first day of odd months
        [InlineData(2026, 3, 255, 7, 5, "2026-03-01")]    // Sundays of March (7 is Sunday)
        public void DateEntryListsItsDays(int year, int month, int day, int dayOfWeek, int count, string first)
        {
            var days = DateLists.DayListForDate(2026, Date(year, month, day, dayOfWeek), null);
            Assert.Equal(count, days.Count);
            Assert.Equal(DateTime.Parse(first), days[0]);
        }

        [Fact]
        public void WeekNDayListsItsDays()
        {
            var lastSundayOfFebruary = new BACnetWeekNDay { Month = (eBACnetMonth)2, WeekOfMonth = 6, DayOfWeek = eBACnetDayOfWeek.Sunday };
            Assert.Equal(new[] { new DateTime(2026, 2, 22) }, DateLists.DayListForWeekNDay(2026, lastSundayOfFebruary, null));
            var firstMondayOfOddMonths = new BACnetWeekNDay { Month = eBACnetMonth.Odd, WeekOfMonth = 1, DayOfWeek = eBACnetDayOfWeek.Monday };
            Assert.Equal(new[] { 5, 2, 4, 6, 7, 2 }, DateLists.DayListForWeekNDay(2026, firstMondayOfOddMonths, null).Select(d => d.Day));
        }

        /// <summary>
        /// A range over the year's end gives each year its part; an effective period limits a
        /// list only when both its ends are wholly given or wholly "any".
        /// </summary>
        [Fact]
        public void RangeAndEffectivePeriodLimitTheDays()
        {
            var winter = new BACnetDateRange { Start = Date(2025, 11, 1, 255), End = Date(2026, 2, 28, 255) };
            Assert.Equal(59, DateLists.DayListForRange(2026, winter, null).Count);
            Assert.Equal(61, DateLists.DayListForRange(2025, winter, null).Count);

            var any = Date(255, 255, 255, 255);
            // An open start up to the last day of June, and Saturdays to Sundays (7 is Sunday).
            Assert.Equal(181, DateLists.DayListForRange(2026, new BACnetDateRange { Start = any, End = Date(2026, 6, 32, 2) }, null).Count);
            Assert.Equal(104, DateLists.DayListForRange(2026, new BACnetDateRange { Start = Date(255, 255, 255, 6), End = Date(255, 255, 255, 7) }, null).Count);
            var march = new BACnetDateRange { Start = Date(2026, 3, 1, 7), End = Date(2026, 3, 31, 2) };
            Assert.Equal(31, DateLists.DayListForDate(2026, any, march).Count);
            Assert.Equal(365, DateLists.DayListForDate(2026, any, winter).Count);
        }

        [Fact]
        public void CalendarFieldChecksAcceptRangeAndAny()
        {
            Assert.Equal(new[] { false, true, true, false }, new[] { 0, 34, 255, 35 }.Select(HelpFunctions.CheckIfDayIsValid));
            Assert.Equal(new[] { false, true, true, false }, new[] { 0, 14, 255, 15 }.Select(HelpFunctions.CheckIfMonthIsValid));
            Assert.Equal(new[] { false, true, true, false }, new[] { -2, -1, 65535, 10000 }.Select(HelpFunctions.CheckIfYearIsValid));
            Assert.Equal(new[] { false, true, true, false }, new[] { 0, 7, 255, 8 }.Select(HelpFunctions.CheckIfDayOfWeekIsValid));
            Assert.Equal(new[] { false, true, true, false }, new[] { 0, 6, 255, 7 }.Select(HelpFunctions.CheckIfWeekOfMonthIsValid));
        }

        /// <summary>
        /// The settings views refuse an address and port that another program holds, but not the
        /// program's own.
        /// </summary>
        [Fact]
        public void ConnectionInUseIsFoundUnlessItIsTheProgramsOwn()
        {
            using (var other = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var port = (uint)((IPEndPoint)other.Client.LocalEndPoint).Port;
                Assert.True(HelpFunctions.CheckIfConnectionIsAlreadyUsed("127.0.0.1", port));
                HelpFunctions.CurrentIpAddress = "127.0.0.1";
                HelpFunctions.CurrentPort = port;
                Assert.False(HelpFunctions.CheckIfConnectionIsAlreadyUsed("127.0.0.1", port));
                HelpFunctions.CurrentIpAddress = null;
            }
            // A listener on all addresses holds the port for each of them.
            using (var any = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
                Assert.True(HelpFunctions.CheckIfConnectionIsAlreadyUsed("127.0.0.1", (uint)((IPEndPoint)any.Client.LocalEndPoint).Port));
        }

        private static BACnetDate Date(int year, int month, int day, int dayOfWeek)
        {
            return new BACnetDate { Year = year, Month = month, DayOfMonth = day, DayOfWeek = dayOfWeek };
        }
    }
}

/*
 * Reads and writes structured BACnet values (weekly and exception schedules, calendar date lists,
 * date-times and notification recipient lists) on device 100 of the simulated network in Network.
 * The constructor writes the XML and an ini into a fresh temp folder and connects the shared
 * static client, and Dispose closes the client and deletes the folder. Most tests check the values
 * parsed from Network, change one part, write the whole value back, and read it again through
 * Read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using Xunit;

namespace SyveTor.Tests.ObjectLibrary
{
    /// <summary>
    /// Schedules, calendars, date-times and recipient lists read and written through the object
    /// library on the stand-in, as the views' Send and the models' and controllers' writes hand
    /// them over.
    /// </summary>
    [Collection("BACnetStack")]
    public class StructuredValueTests : IDisposable
    {
        /// <summary>
        /// The schedule's weekly array has entries only for its first day, and its exception
        /// schedule has two events: one by date with priority 16, and one naming calendar 1 with
        /// priority 10. The calendar's date list holds one entry each of tags 0, 1 and 2, and the
        /// notification class holds a single device recipient.
        /// </summary>
        private const string Network =
            @"<network>
  <device instance='100' mac='7F000001BAC0' vendor='7'>
    <object type='8' instance='100'/>
    <object type='17' instance='1'>
      <property id='32' type='13'>((*,1-Jan-2026), (*,31-Dec-2026))</property>
      <property id='123' type='18' array='true'>{((08:00:00.00, [4] 21.5), (17:00:00.00, [0] NULL)), (), (), (), (), (), ()}</property>
      <property id='38' type='19' array='true'>{([0] [0] (*,24-Dec-2026), ((08:00:00.00, [4] 18)), 16), ([1] (6, 1), (), 10)}</property>
    </object>
    <object type='6' instance='1'>
      <property id='23' type='20' array='true'>{[0] (*,24-Dec-2026), [1] ((*,1-Jan-2026), (*,6-Jan-2026)), [2] Jan-*-Monday}</property>
    </object>
    <object type='44' instance='1'><property id='85' type='17'>((Monday,14-Dec-2026), 10:00:00.00)</property></object>
    <object type='15' instance='1'>
      <property id='102' type='21' array='true'>{({T,T,T,T,T,F,F}, 06:00:00.00, 18:00:00.00, [0] (8, 101), 3, FALSE, {T,T,F})}</property>
    </object>
  </device>
</network>";

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SyveTorStruct" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Only the instance number is set, and every object in these tests is created from this
        /// one handle.
        /// </summary>
        private readonly BACnetDeviceInstance _device = new BACnetDeviceInstance { InstNumber = 100 };

        public StructuredValueTests()
        {
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "net.xml"), Network);
            File.WriteAllText(Path.Combine(_dir, "stack.ini"), "network_file=net.xml\n");
            Assert.True(BACnetObjectFactory.ConnectClient(4000, 7, "Test", Path.Combine(_dir, "stack.ini"), "", "", "SyveTor",
                                                          "", "", "", BACnetApduProperties.Default));
        }

        public void Dispose()
        {
            BACnetObjectFactory.CloseClient();
            Directory.Delete(_dir, true);
        }

        private static BACnetProperty Read(BACnetObject obj, eBACnetPropertyId id)
        {
            // Asserting here stops a test at the failed read rather than at a later cast or null
            // access.
            Assert.True(obj.ReadProperty((int) id));
            return (BACnetProperty) obj[id];
        }

        [Fact]
        public void ScheduleIsReadAndAnEditedEntryReadsBack()
        {
            var schedule = _device.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.Schedule, 1));
            // Loads every property at once, so the three schedule properties can be taken from the
            // indexer without separate reads.
            Assert.True(schedule.ReadPropertyMultipleAll(50));
            Assert.Equal(31, ((BACnetProperty) schedule[eBACnetPropertyId.EffectivePeriod]).DataToBACnetDateRange.End.DayOfMonth);
            var weekly = ((BACnetProperty) schedule[eBACnetPropertyId.WeeklySchedule]).DataToWeeklySchedule;
            var monday = weekly.DailySchedules[0].Entries;
            // Seven daily schedules are expected, with the first at hour 8 holding 21.5 and the
            // second at hour 17 holding null, as Network declares.
            Assert.Equal(new object[] { 7, 8, 21.5f, 17, null }, new object[] { weekly.DailySchedules.Length, monday[0].Time.Hour, monday[0].Value.Buffer, monday[1].Time.Hour, monday[1].Value.Buffer });
            var events = ((BACnetProperty) schedule[eBACnetPropertyId.ExceptionSchedule]).DataToExceptionSchedule.SpecialEvents;
            Assert.Equal(24, ((BACnetDate) events[0].Period).DayOfMonth);
            // The first event's entry value is 18 as a float and its priority 16 as a byte, while
            // the second event's period is calendar 1's object identifier instead of a date.
            Assert.Equal(new object[] { 18f, (byte) 16, new BACnetObjectId(eBACnetObjectType.Calendar, 1) }, new[] { events[0].Entries[0].Value.Buffer, events[0].EventPriority, events[1].Period });

            // Edits go straight into the weekly object read above, and that whole object is what
            // gets written.
            monday[0].Value.Buffer = 22.5f;
            // An object identifier as the time value editor stores it.
            monday[1].Value.Tag = eBACnetDataType.ObjectIdentifier;
            monday[1].Value.Buffer = "analogue-input,12";
            // With the misspelled type name the write must return false; with the corrected name
            // the same write succeeds.
            Assert.False(schedule.WriteProperty(eBACnetPriorityLevel.ManualOperator, eBACnetPropertyId.WeeklySchedule, weekly, 50));
            monday[1].Value.Buffer = "analog-input,12";
            Assert.True(schedule.WriteProperty(eBACnetPriorityLevel.ManualOperator, eBACnetPropertyId.WeeklySchedule, weekly, 50));
            var read = Read(schedule, eBACnetPropertyId.WeeklySchedule).DataToWeeklySchedule.DailySchedules[0].Entries;
            // The identifier reads back as the text (0, 12), not in the form it was written.
            Assert.Equal(new object[] { 22.5f, "(0, 12)" }, new[] { read[0].Value.Buffer, read[1].Value.Buffer });
        }

        [Fact]
        public void CalendarEntryIsAddedToTheDateList()
        {
            var calendar = _device.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.Calendar, 1));
            // The three entries come back in Network order, and the tag-2 entry is a
            // BACnetWeekNDay.
            var entries = Read(calendar, eBACnetPropertyId.Datelist).DataToCalendarEntryList;
            Assert.Equal(new[] { 0, 1, 2 }, entries.Select(e => e.Tag));
            Assert.Equal(eBACnetDayOfWeek.Monday, ((BACnetWeekNDay) entries[2].Entry).DayOfWeek);

            // Appends a tag 0 date to the list just read, so the write sends the old entries plus
            // the new one and the count passed matches that full list.
            entries.Add(new BACnetCalendarEntry { Tag = 0, Entry = new BACnetDate { Year = 2026, Month = 12, DayOfMonth = 31, DayOfWeek = 4 } });
            Assert.True(calendar.WriteProperty(eBACnetPriorityLevel.ManualOperator, eBACnetPropertyId.Datelist, entries, -1, string.Empty, entries.Count, 50));
            var added = (BACnetDate) Read(calendar, eBACnetPropertyId.Datelist).DataToCalendarEntryList.Last().Entry;
            Assert.Equal(new[] { 2026, 12, 31, 4 }, new[] { added.Year, added.Month, added.DayOfMonth, added.DayOfWeek });
        }

        [Fact]
        public void DateTimeValueReadsBack()
        {
            var value = _device.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.DatetimeValue, 1));
            // Only the hour and minute are set, and the read checks those along with all four date
            // fields.
            var written = new BACnetDateTime { Date = new BACnetDate { Year = 2027, Month = 1, DayOfMonth = 2, DayOfWeek = 6 }, Time = new BACnetTime { Hour = 7, Minute = 30 } };
            Assert.True(value.WriteProperty(eBACnetPriorityLevel.ManualOperator, eBACnetPropertyId.PresentValue, written, 50));
            var read = Read(value, eBACnetPropertyId.PresentValue).DataToBACnetDateTime;
            Assert.Equal(new[] { 2027, 1, 2, 6, 7, 30 }, new[] { read.Date.Year, read.Date.Month, read.Date.DayOfMonth, read.Date.DayOfWeek, read.Time.Hour, read.Time.Minute });
        }

        /// <summary>
        /// The recipient list: ListViewControllerNotificationClassRecipient cannot load its path under Mono
        /// (it reads Project), so its write is made as it makes it: the read list plus this
        /// program's address destination, then read back and found by Equals (HasRecipient), in
        /// 004 and in the model.
        /// </summary>
        [Fact]
        public void RecipientIsAddedToTheRecipientList()
        {
            var notificationClass = _device.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.NotificationClass, 1));
            // The test never reloads this model after creating it; the last assertion still checks
            // its RecipientList.
            var model = new SyveTor.Model.BACnet.BACnetObjectNotificationClass(notificationClass, null, false);
            var recipients = Read(notificationClass, eBACnetPropertyId.RecipientList).DataToDestinationList;
            Assert.Equal(new BACnetObjectId(eBACnetObjectType.Device, 101), recipients.Single().RecipientData);
            // Friday valid, ToNormal false and process id 3 match the recipient declared in
            // Network.
            Assert.Equal(new object[] { true, false, 3 }, new object[] { recipients[0].ValidDays[DayOfWeek.Friday], recipients[0].ToNormal, (int) recipients[0].ProcessId });

            var address = BACnetObjectFactory.CreateBACnetAddress(new IPEndPoint(IPAddress.Loopback, 47808), 0);
            // FromTime is left at its default and ToTime set to 23:59:59.99, with all seven days
            // and all three transitions set.
            var destination = new BACnetDestination
                {
                    FromTime = new BACnetTime(), ToTime = new BACnetTime { Hour = 23, Minute = 59, Second = 59, Hundredths = 99 },
                    ValidDaysRaw = new BitArray(7, true), Transitions = new BitArray(3, true), RecipientType = eBACnetRecipientType.RecipientAddress,
                    IssueConfNotification = true, RecipientData = address, ProcessId = 1
                };
            recipients.Add(destination);
            Assert.True(notificationClass.WriteProperty(eBACnetPriorityLevel.Undefined, eBACnetPropertyId.RecipientList, recipients, -1, null, recipients.Count, 50));
            // Equals compares by value. The read-back first entry, the device recipient, differs,
            // and the second matches destination even though it is a new object built by the read.
            Assert.Equal(new[] { false, true }, Read(notificationClass, eBACnetPropertyId.RecipientList).DataToDestinationList.Select(d => d.Equals(destination)));
            // The model follows 004's read-back, so a Remove right after finds the entry.
            Assert.Equal(new[] { false, true }, model.RecipientList.Value.Select(d => d.Equals(destination)));
        }
    }
}

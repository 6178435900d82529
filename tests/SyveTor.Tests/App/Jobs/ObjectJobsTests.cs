using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using Xunit;
using LibObject = SolreZo.BACnet.BACnetObjectLibrary.BACnetObject;

namespace SyveTor.Tests.App
{
    /// <summary>
    /// The device and object jobs: the logs' reads run through their models on the stand-in's
    /// network. Opening a device and reading or sending properties (objects, schedules, calendars,
    /// proprietary ones) go through Project (wait turns), the detail view controllers load WPF
    /// types, and the log windows and CSV exports show WPF message boxes: those have no test here.
    /// </summary>
    [Collection("BACnetStack")]
    public class ObjectJobsTests : IDisposable
    {
        private const string Network =
            @"<network>
  <device instance='100' mac='7F000001BAC0' vendor='7'>
    <object type='8' instance='100'><property id='77' type='7'>""Boiler room""</property></object>
    <object type='20' instance='1'>
      <record seq='1' time='2026-12-14T10:00:00' type='2'>60.5</record>
      <record seq='2' time='2026-12-14T10:15:00' type='2'>61.0</record>
      <record seq='3' time='2026-12-14T10:30:00' type='2'>61.5</record>
    </object>
    <object type='25' instance='1'>
      <record seq='7' time='2026-12-14T09:00:00' status='0'/>
      <record seq='8' time='2026-12-14T09:05:00' objectType='0' objectInstance='1' from='0' to='3' eventType='5' notificationClass='1'>Flow high</record>
    </object>
    <object type='27' instance='1'>
      <record seq='1' time='2026-12-14T10:00:00'><datum type='4'>60.5</datum><datum type='2'>7</datum><datum type='1'>TRUE</datum><datum type='9'>1</datum></record>
      <record seq='2' time='2026-12-14T10:15:00' status='4'/>
    </object>
  </device>
</network>";

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SyveTorJobs" + Guid.NewGuid().ToString("N"));

        public ObjectJobsTests()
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

        private static LibObject Object(eBACnetObjectType type)
        {
            var device = new BACnetDeviceInstance
                {
                    InstNumber = 100,
                    Addr = BACnetObjectFactory.CreateBACnetAddress(new IPEndPoint(IPAddress.Loopback, 47808), 0)
                };
            return (LibObject) device.CreateNewBaseObject(new BACnetObjectId(type, 1));
        }

        /// <summary>
        /// Waits for the model's "LogBufferCompleted" after the read has been started.
        /// </summary>
        private static void ReadLog(SyveTor.Model.BACnet.BACnetObject log, Func<bool> startRead)
        {
            var done = false;
            log.PropertyChanged += (s, e) => done |= e.PropertyName == "LogBufferCompleted";
            Assert.True(startRead());
            Assert.True(SpinWait.SpinUntil(() => done, 5000));
        }

        /// <summary>
        /// The trend log window reads the records of the range its filter chose.
        /// </summary>
        [Fact]
        public void TrendLogReadsTheRangeOfTheFilter()
        {
            var log = new BACnetObjectTrendLog(Object(eBACnetObjectType.Trendlog), null, true);
            ReadLog(log, () => log.ReadTrendLog(new BACnetReadRangeByPosition(2, 2)));
            Assert.Equal(new[] { 61f, 61.5f }, log.LogBuffer.Value.Cast<BACnetLogRecordReal>().Select(r => r.Value));

            ReadLog(log, () => log.ReadTrendLog(new BACnetReadRangeAllData()));
            Assert.Equal(3, log.LogBuffer.Value.Count);
        }

        /// <summary>
        /// The trend log multiple window shows each record's values, one per logged
        /// property (a boolean or an enumerated datum, which has no text of its own, by its bytes),
        /// and its log status records.
        /// </summary>
        [Fact]
        public void TrendLogMultipleShowsOneValuePerLoggedProperty()
        {
            var log = new BACnetObjectTrendLogMultiple(Object(eBACnetObjectType.TrendlogMultiple), null, true);
            ReadLog(log, () => log.ReadLogBuffer(new BACnetReadRangeAllData()));
            Assert.Equal("LogData Status", string.Join(" ", log.LogBuffer.Value.Select(r => r.RecordType)));
            Assert.Equal(new[] { "60.50", "7", "01", "01-00-00-00" }, new LogMultipleRecordDisplayView(log.LogBuffer.Value[0]).LogDataList);
        }

        /// <summary>
        /// The event log window reads the records from the sequence number on.
        /// </summary>
        [Fact]
        public void EventLogReadsFromTheSequenceNumber()
        {
            var log = new BACnetObjectEventLog(Object(eBACnetObjectType.Eventlog), null, true);
            ReadLog(log, () => log.ReadLogBuffer(new BACnetReadRangeBySequenceNum(5, 8)));
            Assert.Contains("Flow high", log.LogBuffer.Value.Single().EPICString);
        }
    }
}

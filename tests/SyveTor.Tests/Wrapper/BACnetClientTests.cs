/*
 * Drives the low-level BACnetClient directly against the simulated network in Network, receiving
 * every answer through Caller, which pushes each callback's result into a blocking queue. The
 * constructor writes the XML and an ini into a shared temp folder and starts the client with a 100
 * ms APDU timeout and no retries. Each test sends a request with a fresh invoke id from
 * GetInvokeId and takes the answer with Caller.Next, which fails the test when nothing arrives in
 * time or the reply has another type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.CliBACnetWrapper;
using Xunit;

namespace SyveTor.Tests.Wrapper
{
    /// <summary>
    /// 005's BACnetClient on the stack's stand-in, with a network that the test writes.
    /// </summary>
    [Collection("BACnetStack")]
    public class BACnetClientTests
    {
        /// <summary>
        /// Device 10 sits on network 5, and device 30 has only its device object. Device 20 holds a
        /// file, an analog value of 61.5, and a trend log of three records 15 minutes apart with
        /// values 60.5, 61 and 61.5.
        /// </summary>
        const string Network = @"<network>
  <device instance='10' net='5' mac='0A000001BAC0'><object type='8' instance='10'/></device>
  <device instance='20' mac='0A000002BAC0'>
    <object type='10' instance='1'><property id='77' type='7'>""cfg.bin""</property><data>0102</data></object>
    <object type='2' instance='1'><property id='85' type='4'>61.5</property><property id='77' type='7'>""Setpoint""</property></object>
    <object type='20' instance='1'>
      <record seq='1' time='2026-12-14T10:00:00' type='2'>60.5</record>
      <record seq='2' time='2026-12-14T10:15:00' type='2'>61</record>
      <record seq='3' time='2026-12-14T10:30:00' type='2'>61.5</record>
    </object>
  </device>
  <device instance='30' mac='0A000003BAC0'><object type='8' instance='30'/></device>
</network>";

        /// <summary>
        /// Each callback queues one item: the device for an I-Am, otherwise the error if present,
        /// else the property, the string ack or the final file position. File callbacks queue only
        /// once complete is true, and ReadRange queues its record list even when an error is
        /// passed.
        /// </summary>
        class Caller : BACnetBase
        {
            public readonly BlockingCollection<object> Replies = new BlockingCollection<object>();
            public override void ReceiveIam(BACnetDeviceInstanceBase device) { Replies.Add(device); }
            public override void ReceiveReadPropertyAnswer(IntPtr invokeId, BACnetPropertyBase prop, BACnetErrorReply err) { Replies.Add((object)err ?? prop); }
            public override void ReceiveWritePropertyAnswer(IntPtr invokeId, BACnetErrorReply err) { Replies.Add((object)err ?? "ack"); }
            public override void ReceiveReadRangeComplete(IntPtr invokeId, BACnetPropertyId id, BACnetPropertyBase records, List<object> recordList, int firstSequenceNum, BACnetErrorReply err) { Replies.Add(recordList); }
            public override void ReceiveReadFileAnswer(IntPtr invokeId, bool complete, uint pos, BACnetErrorReply err) { if (complete) Replies.Add((object)err ?? pos); }
            public override void ReceiveWriteFileAnswer(IntPtr invokeId, bool complete, uint pos, BACnetErrorReply err) { if (complete) Replies.Add((object)err ?? pos); }
            public override void ReceiveEpicsStringConversionAnswer(BACnetPropertyBase prop, string epicsString) { Replies.Add(epicsString); }

            /// <summary>
            /// Takes the oldest item, waiting up to timeout ms; Assert.IsAssignableFrom both checks
            /// the type and returns the item as T.
            /// </summary>
            public T Next<T>(int timeout = 5000)
            {
                object reply;
                Assert.True(Replies.TryTake(out reply, timeout), "no reply");
                return Assert.IsAssignableFrom<T>(reply);
            }
        }

        readonly Caller _caller = new Caller();
        readonly BACnetDeviceInstanceBase _device = new BACnetDeviceInstanceBase { InstNumber = 20 };
        readonly BACnetObjectId _setpoint = new BACnetObjectId(eBACnetObjectType.AnalogValue, 1);

        public BACnetClientTests()
        {
            // The folder name is fixed, so every test instance overwrites the same two files.
            string dir = Path.Combine(Path.GetTempPath(), "wrapper-tests");
            Directory.CreateDirectory(dir);
            // Only the attribute quotes change here; the quotes around cfg.bin and Setpoint are
            // already double in the verbatim string.
            File.WriteAllText(Path.Combine(dir, "net.xml"), Network.Replace('\'', '"'));
            File.WriteAllText(Path.Combine(dir, "BACnetClient.ini"), "[general]\nnetwork_file=net.xml\n");
            var apdu = BACnetApduProperties.Default;
            apdu.nTimeout = 100;
            apdu.nRetryCount = 0;
            Assert.True(BACnetClient.InitializeClient(1, 7, "", Path.Combine(dir, "BACnetClient.ini"), "", "", "", "", "", "", apdu));
        }

        /// <summary>
        /// ReadProperty returns the invoke id it was given once the request is sent, and the answer
        /// arrives later through _caller.
        /// </summary>
        IntPtr Read(BACnetDeviceInstanceBase device, BACnetObjectId objId)
        {
            IntPtr id = BACnetClient.GetInvokeId();
            Assert.Equal(id, BACnetClient.ReadProperty(id, _caller, device, objId, (int)eBACnetPropertyId.PresentValue, -1));
            return id;
        }

        [Fact]
        public void WhoIsAnswersWithIAmForExactlyTheDevicesInTheRange()
        {
            // Register comes before WhoIs so that I-Am answers reach _caller, whereas the other
            // requests pass _caller with each call.
            BACnetClient.Register(_caller);
            Assert.True(BACnetClient.WhoIs(15, 30));
            // Devices 20 and 30 fall in the range 15 to 30, and device 10 does not.
            var devices = new[] { _caller.Next<BACnetDeviceInstanceBase>(), _caller.Next<BACnetDeviceInstanceBase>() };
            Assert.Equal(new uint[] { 20, 30 }, devices.Select(d => d.InstNumber).OrderBy(i => i));
            // devices[0] is whichever answer came first; the check holds for either because every
            // mac in Network begins with 0A.
            Assert.Equal(0x0A, devices[0].Addr.adr[0]);
            // Nothing more arrives within 300 ms, so device 10 did not answer.
            Assert.False(_caller.Replies.TryTake(out _, 300));
        }

        [Fact]
        public void ReadReturnsTheStoredValueAndAWrittenOne()
        {
            Read(_device, _setpoint);
            BACnetPropertyBase prop = _caller.Next<BACnetPropertyBase>();
            // DataToByteArray holds the raw float bytes, decoded here with BitConverter, and
            // EpicsString holds the same value as text.
            Assert.Equal(61.5f, BitConverter.ToSingle(prop.DataToByteArray, 0));
            Assert.Equal("61.5", prop.EpicsString);

            IntPtr id = BACnetClient.GetInvokeId();
            // Writes the text 70.25 using the read property for its type. Success returns the
            // given invoke id, and the answer is ack.
            Assert.Equal(id, BACnetClient.WritePropertyEpicsString(id, _caller, _device, _setpoint, prop, -1, eBACnetPriorityLevel.Undefined, "70.25", false));
            Assert.Equal("ack", _caller.Next<string>());
            Read(_device, _setpoint);
            Assert.Equal(70.25f, BitConverter.ToSingle(_caller.Next<BACnetPropertyBase>().DataToByteArray, 0));
        }

        [Fact]
        public void TextThatIsNotOfThePropertysTypeIsNotSent()
        {
            Read(_device, _setpoint);
            BACnetPropertyBase prop = _caller.Next<BACnetPropertyBase>();
            IntPtr id = BACnetClient.GetInvokeId();
            // The text warm cannot be taken as the property's type, so the call returns an id
            // different from the one given and LastDirectError carries InvalidDataType.
            Assert.NotEqual(id, BACnetClient.WritePropertyEpicsString(id, _caller, _device, _setpoint, prop, -1, eBACnetPriorityLevel.Undefined, "warm", false));
            Assert.Equal(eBACnetStatus.InvalidDataType, BACnetClient.LastDirectError.Status);
        }

        [Fact]
        public void ReadOfAnUnknownObjectAnswersWithTheBACnetError()
        {
            // Instance 99 is not declared on device 20, so the answer is a BACnetError of class
            // Object.
            Read(_device, new BACnetObjectId(eBACnetObjectType.AnalogValue, 99));
            var err = _caller.Next<BACnetError>();
            Assert.Equal(eBACnetErrorClass.Object, err.ErrorClass);
            Assert.Equal(31, (int)err.ErrorCode);
        }

        /// <summary>
        /// The APDU timeout and retries given at the start govern the request: 100 ms without a
        /// retry, where the stack's own timing would outlast the wait.
        /// </summary>
        [Fact]
        public void ReadOfAnAbsentDeviceTimesOutAfterTheStartsApduTimeout()
        {
            Read(new BACnetDeviceInstanceBase { InstNumber = 99 }, _setpoint);
            Assert.Equal(eBACnetStatus.Timeout, _caller.Next<BACnetErrorReply>().Status);
        }

        [Fact]
        public void ReadRangeReturnsTheStoredLogRecords()
        {
            IntPtr id = BACnetClient.GetInvokeId();
            // Position 2 with count 2 selects the second and third records, 61 and 61.5, and the
            // first of these is stamped at minute 15.
            BACnetClient.ReadRange(id, _caller, _device, new BACnetObjectId(eBACnetObjectType.Trendlog, 1), eBACnetPropertyId.LogBuffer, -1, new BACnetReadRangeByPosition(2, 2));
            var records = _caller.Next<List<object>>().Cast<BACnetLogRecordReal>().ToList();
            Assert.Equal(new[] { 61f, 61.5f }, records.Select(r => r.Value));
            Assert.Equal(15, records[0].TimeStamp.Time.Minute);
        }

        [Fact]
        public void CreateEpicStringFormatsAValue()
        {
            Read(_device, _setpoint);
            BACnetPropertyBase prop = _caller.Next<BACnetPropertyBase>();
            // SetData replaces the read 61.5, so the string reflects 21.25. Next waits 0 ms, so
            // the answer must already be queued when CreateEpicString returns.
            prop.SetData(21.25f);
            BACnetClient.CreateEpicString(_caller, prop, 256);
            Assert.Equal("21.25", _caller.Next<string>(0));
        }

        [Fact]
        public void FileWrittenByRecordsReadsBackAsOneStream()
        {
            string local = Path.Combine(Path.GetTempPath(), "wrapper-file.txt");
            // The two lines are written as records and the position reported is 2. Reading the
            // file back by stream access overwrites the local file with the three bytes 10, 11 and
            // 255.
            File.WriteAllLines(local, new[] { "0A0B", "ff" });
            var file = new BACnetObjectId(eBACnetObjectType.File, 1);
            IntPtr id = BACnetClient.WriteFile(BACnetClient.GetInvokeId(), _caller, _device, file, local, eBACnetFileAccessMethod.RecordAccess);
            Assert.Equal(2u, _caller.Next<uint>());
            BACnetClient.ReleaseFileIOInvokeId(id, false);
            id = BACnetClient.ReadFile(BACnetClient.GetInvokeId(), _caller, _device, file, 0, local, eBACnetFileAccessMethod.StreamAccess);
            Assert.Equal(3u, _caller.Next<uint>());
            BACnetClient.ReleaseFileIOInvokeId(id, true);
            Assert.Equal(new byte[] { 10, 11, 255 }, File.ReadAllBytes(local));
        }
    }
}

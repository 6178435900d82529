/*
 * Runs the BACnet object library end to end against the simulated network described by Network.
 * The constructor writes that XML and an ini naming it into a fresh temp folder, then connects the
 * shared static client. Dispose closes the client and deletes the folder, so each test starts from
 * a newly connected client and from Network's values. Tests reach device 100 either through
 * Boiler(), which sets its address, or by instance number alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using Xunit;

namespace SyveTor.Tests.ObjectLibrary
{
    /// <summary>
    /// The object library on the stand-in's simulated network.
    /// </summary>
    [Collection("BACnetStack")]
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// Device 100 holds a file object with property 42 at 2, and an analog value with a
        /// sixteen-slot all-NULL array and property 104 at 20, which is the value the relinquish
        /// test reads back. Its password attribute is the one Backup accepts. Of devices 101 and
        /// 500, which have only an address, only 101 falls in FindDevices' range of 100 to 200.
        /// </summary>
        private const string Network =
            @"<network>
  <device instance='100' mac='7F000001BAC0' vendor='7' password='pw'>
    <object type='8' instance='100'><property id='77' type='7'>""Boiler room""</property></object>
    <object type='10' instance='1'><property id='77' type='7'>""cfg.bin""</property><property id='42' type='2'>2</property><data>0102</data></object>
    <object type='2' instance='1'>
      <property id='77' type='7'>""Flow temperature""</property>
      <property id='85' type='4'>21.5</property>
      <property id='87' type='4' array='true'>{NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL}</property>
      <property id='104' type='4'>20</property>
    </object>
  </device>
  <device instance='101' mac='7F000001BAC1' vendor='7' />
  <device instance='500' mac='7F000001BAC2' vendor='7' />
  <device instance='300' mac='7F000001BAC3' maxApdu='50' segmentation='3'><object type='8' instance='300'/><object type='0' instance='1'/><object type='0' instance='2'/>
    <object type='0' instance='3'/><object type='0' instance='4'/><object type='0' instance='5'/><object type='0' instance='6'/><object type='0' instance='7'/></device>
</network>";

        /// <summary>
        /// These match the type 10 and type 2 objects declared on device 100, and the object list
        /// is expected in the order device object, ConfigFile, FlowTemperature.
        /// </summary>
        private static readonly BACnetObjectId ConfigFile = new BACnetObjectId(eBACnetObjectType.File, 1);
        private static readonly BACnetObjectId FlowTemperature = new BACnetObjectId(eBACnetObjectType.AnalogValue, 1);

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SyveTorNet" + Guid.NewGuid().ToString("N"));

        public NetworkTests()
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

        /// <summary>
        /// Builds a new handle for instance 100 on each call, with an explicit loopback address, so
        /// no LastError, event handlers or cached properties carry over between uses.
        /// </summary>
        private static BACnetDeviceInstance Boiler()
        {
            return new BACnetDeviceInstance
                {
                    InstNumber = 100,
                    Addr = BACnetObjectFactory.CreateBACnetAddress(new IPEndPoint(IPAddress.Loopback, 47808), 0)
                };
        }

        private static BACnetProperty Prop(BACnetObject obj, eBACnetPropertyId id)
        {
            // This is an explicit cast, so a null entry passes through as null and an entry of
            // another type throws InvalidCastException.
            return (BACnetProperty) obj[id];
        }

        [Fact]
        public void FindDevicesReportsEachDeviceInRange()
        {
            var found = new List<BACnetDeviceInstance>();
            // Answers may arrive on another thread, so the list is locked both here and in the
            // polling lambda.
            EventHandler<BACnetReceivedDeviceEventArgs> onDevice = (s, e) => { lock (found) found.Add(e.Device); };
            BACnetObjectFactory.ReceivedDevice += onDevice;
            try
            {
                Assert.True(BACnetObjectFactory.FindDevices(100, 200));
                // Waits up to five seconds for two answers, then 300 ms more, so that a late extra
                // answer, such as one from device 500, would already be in the list for the exact
                // comparison below.
                Assert.True(SpinWait.SpinUntil(() => { lock (found) return found.Count >= 2; }, 5000));
                Thread.Sleep(300);
            }
            finally
            {
                // ReceivedDevice is static, so the handler is removed in finally to stop it adding
                // to this list during later tests.
                BACnetObjectFactory.ReceivedDevice -= onDevice;
            }
            // Answers are sorted because they can arrive in any order, and 500 must not appear.
            // Device 100's endpoint must equal the one Boiler() builds.
            Assert.Equal(new uint[] { 100, 101 }, found.Select(d => d.InstNumber).OrderBy(n => n));
            Assert.Equal(new IPEndPoint(IPAddress.Loopback, 47808), found.First(d => d.InstNumber == 100).IpEndPoint);

            // With the client closed, FindDevices returns false, and Dispose then closes it a
            // second time.
            BACnetObjectFactory.CloseClient();
            Assert.False(BACnetObjectFactory.FindDevices(100, 200));
        }

        [Fact]
        public void ObjectListAndPropertiesAreRead()
        {
            var dev = Boiler();
            Assert.Equal(new[] { dev.DeviceObjectId, ConfigFile, FlowTemperature }, dev.ReadAllObjectIds());

            Assert.True(dev.LoadDeviceObject());
            var devObj = (BACnetObject) dev[dev.DeviceObjectId];
            Assert.Equal("Boiler room", devObj.ObjectName);
            // Clearing the cached name makes ReadPropertyMultipleAll the only source of the value
            // checked next.
            devObj[eBACnetPropertyId.ObjectName] = null;
            Assert.True(dev.ReadPropertyMultipleAll(50));
            Assert.Equal("Boiler room", Prop(devObj, eBACnetPropertyId.ObjectName).DataToString);
        }

        [Fact]
        public void WildcardDeviceAtAnAddressAnswersAsTheDeviceThere()
        {
            // A 100 ms timeout with no retry makes the load at the unanswered endpoint below fail
            // quickly. The test does not restore this static setting.
            SolreZo.BACnet.CliBACnetWrapper.BACnetClient.ClientGlobalTimingParameters =
                new SolreZo.BACnet.CliBACnetWrapper.BACnetClientGlobalCommTimingParameters { Timeout = 100, RetryCount = 0, SegmentTimeout = 100 };
            // Instance 4194303 is used with device 100's address. The load is expected to give
            // device 100's object, whose ObjectIdentifier reads back as device 100's own
            // identifier rather than 4194303.
            var dev = new BACnetDeviceInstance { InstNumber = 4194303, Addr = Boiler().Addr };
            Assert.True(dev.LoadDeviceObject());
            var devObj = (BACnetObject) dev[dev.DeviceObjectId];
            Assert.Equal("Boiler room", devObj.ObjectName);
            Assert.True(devObj.ReadProperty((int) eBACnetPropertyId.ObjectIdentifier));
            Assert.Equal(new[] { Boiler().DeviceObjectId }, Prop(devObj, eBACnetPropertyId.ObjectIdentifier).DataToObjectList);

            var nobody = new BACnetDeviceInstance { InstNumber = 4194303, Addr = BACnetObjectFactory.CreateBACnetAddress(new IPEndPoint(IPAddress.Loopback, 47900), 0) };
            Assert.False(nobody.LoadDeviceObject());
            // The Timeout status is read from the device object's LastError, not from the device
            // handle.
            Assert.Equal(eBACnetStatus.Timeout, ((BACnetObject) nobody[nobody.DeviceObjectId]).LastError.Status);
        }

        [Fact]
        public void WrittenValueReadsBackAndUnknownPropertyFails()
        {
            // A freshly created object has nothing read yet, so the value checked comes from the
            // read after the write.
            var av = Boiler().CreateNewBaseObject(FlowTemperature);
            Assert.True(av.WriteProperty(eBACnetPriorityLevel.ManualOperator, eBACnetPropertyId.PresentValue, 42.5f, 50));
            Assert.True(av.ReadProperty((int) eBACnetPropertyId.PresentValue));
            Assert.Equal(42.5f, Prop(av, eBACnetPropertyId.PresentValue).DataToFloat);

            // Description is not among the properties Network declares on this object, so the read
            // fails and LastError, cast to BACnetError, carries UnknownProperty.
            Assert.False(av.ReadProperty((int) eBACnetPropertyId.Description));
            Assert.Equal(eBACnetErrorCode.UnknownProperty, ((BACnetError) av.LastError).ErrorCode);
        }

        [Fact]
        public void NullWriteRelinquishesThePrioritySlot()
        {
            var av = Boiler().CreateNewBaseObject(FlowTemperature);
            Assert.True(av.WriteProperty(eBACnetPriorityLevel.ManualOperator, eBACnetPropertyId.PresentValue, 42.5f, 50));
            // Writing null at the same priority clears that slot. With all sixteen slots empty
            // again, the present value falls back to 20, property 104 in Network, and not to the
            // 21.5 it started with.
            Assert.True(av.WriteProperty(eBACnetPriorityLevel.ManualOperator, eBACnetPropertyId.PresentValue, null, 50));
            Assert.True(av.ReadProperty((int) eBACnetPropertyId.PresentValue));
            Assert.Equal(20f, Prop(av, eBACnetPropertyId.PresentValue).DataToFloat);
        }

        [Fact]
        public void AlarmOfAnUnknownObjectIsNotAcknowledged()
        {
            var stamp = new BACnetTimeStamp(2, 0, DateTime.Now);
            var unknown = new BACnetObjectId(eBACnetObjectType.AnalogValue, 99);
            // Analog value 99 is not declared on device 100, so the acknowledgement must return
            // false.
            Assert.False(BACnetObjectFactory.AcknowledgeAlarm(Boiler(), unknown, 3, 0, stamp, stamp));
        }

        [Fact]
        public void BackupArchiveIsRestored()
        {
            var dev = Boiler();
            var steps = new List<eBackupRestoreSteps>();
            dev.BackupRestoreProgress += (s, e) => steps.Add(e.Step);
            string backup = Path.Combine(_dir, "backup"), restore = Path.Combine(_dir, "restore"), zip = Path.Combine(_dir, "b.bak");
            Directory.CreateDirectory(Path.Combine(backup, "Device_100"));

            // A wrong password must fail with error class Security; pw is device 100's password
            // attribute in Network.
            Assert.False(dev.Backup(Path.Combine(backup, "Device_100"), "wrong"));
            Assert.Equal(eBACnetErrorClass.Security, ((BACnetError) dev.LastError).ErrorClass);
            Assert.True(dev.Backup(Path.Combine(backup, "Device_100"), "pw"));
            // The handler stays attached, so the restore's steps are appended to the same list and
            // Last() checks each run's final step.
            Assert.Equal(eBackupRestoreSteps.eBackupCompleted, steps.Last());

            Assert.True(SolreZo.BACnet.BACnetObjectLibrary.Tools.ZipFolder(backup, zip, false, string.Empty));
            Assert.True(SolreZo.BACnet.BACnetObjectLibrary.Tools.UnzipFolder(zip, restore, string.Empty));
            // Overwrites the unpacked file with three bytes, so a FileSize of 3 after Restore
            // shows the device received the file from restore and not its original size of 2.
            File.WriteAllBytes(Path.Combine(restore, "Device_100", "cfg.bin"), new byte[] { 1, 2, 3 });
            Assert.True(dev.Restore(Path.Combine(restore, "Device_100"), "pw"));
            Assert.Equal(eBackupRestoreSteps.eRestoreComplete, steps.Last());

            var file = dev.CreateNewBaseObject(ConfigFile);
            Assert.True(file.ReadProperty((int) eBACnetPropertyId.FileSize));
            Assert.Equal(3u, Prop(file, eBACnetPropertyId.FileSize).DataToUint);
        }
    

        [Fact]
        public void CancelledBackupStops()
        {
            var dev = Boiler();
            var steps = new List<eBackupRestoreSteps>();
            dev.BackupRestoreProgress += (s, e) =>
                {
                    steps.Add(e.Step);
                    // Cancels from inside the progress handler when a file read step is reported.
                    // Backup must then return false, end with eBackupCancelled and clear
                    // BackupRestoreInProgress.
                    if (e.Step == eBackupRestoreSteps.eBackupReadFile) dev.CancelBackupRestore(true);
                };
            Assert.False(dev.Backup(_dir, "pw"));
            Assert.Equal(eBackupRestoreSteps.eBackupCancelled, steps.Last());
            Assert.False(dev.BackupRestoreInProgress);
        }

        [Fact]
        public void ObjectListTooLongForUnsegmentedReplyIsReadByIndex()
        {
            // Only the instance number is set. Device 300 declares maxApdu 50 and segmentation 3,
            // yet the full list is still expected: the device object, then analog inputs 1 to 7.
            var dev = new BACnetDeviceInstance { InstNumber = 300 };
            int progress = 0;
            dev.ReadObjIdArrayProgress += (s, e) => progress++;
            var expected = new[] { dev.DeviceObjectId }.Concat(Enumerable.Range(1, 7).Select(i => new BACnetObjectId(eBACnetObjectType.AnalogInput, (uint) i)));
            Assert.Equal(expected, dev.ReadAllObjectIds());
            // Eight progress events are expected, as many as the list has entries.
            Assert.Equal(8, progress);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.CliBACnetWrapper;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.Tools;
using Xunit;
using static SyveTor.Tools.Enums;

namespace SyveTor.Tests.App
{
    /// <summary>
    /// The data, options and help jobs. Under Mono only the parts of their paths that touch no window and no Project
    /// run: the quick view's item and controller, the recipient-list and backup controllers, the
    /// updater, the support mail (006's resources), the licence dialogs and About do not load.
    /// </summary>
    [Collection("BACnetStack")]
    public class DataAndHelpJobsTests : IDisposable
    {
        private static readonly BACnetObjectId Flow = new BACnetObjectId(eBACnetObjectType.AnalogValue, 1);
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SyveTorJobs" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            BACnetObjectFactory.CloseClient();
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        private BACnetDeviceInstance Connect()
        {
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "net.xml"), "<network><device instance='100' mac='7F000001BAC0' vendor='7'><object type='2' instance='1'>"
                + "<property id='77' type='7'>\"Flow\"</property><property id='85' type='4'>21.5</property><property id='111' type='8'>{F,F,F,F}</property>"
                + "<property id='36' type='9'>0</property><property id='17' type='2'>5</property><property id='0' type='8'>{T,T,T}</property></object>"
                + "<object type='15' instance='5'><property id='1' type='8'>{T,F,F}</property><property id='86' type='2' array='true'>{40,60,200}</property></object></device></network>");
            File.WriteAllText(Path.Combine(_dir, "stack.ini"), "network_file=net.xml\n");
            Assert.True(BACnetObjectFactory.ConnectClient(4000, 7, "Test", Path.Combine(_dir, "stack.ini"), "", "", "SyveTor",
                                                          "", "", "", BACnetApduProperties.Default));
            return new BACnetDeviceInstance { InstNumber = 100, Addr = BACnetObjectFactory.CreateBACnetAddress(new IPEndPoint(IPAddress.Loopback, 47808), 0) };
        }

        // 21: a watch-list entry registers its present value as the model's RegisterDatapoint does
        // with COV (BACnetClient.RegisterClientDataPoint); a written value then reaches it.
        [Fact]
        public void WatchListSubscriptionDeliversChangedValue()
        {
            var av = Connect().CreateNewBaseObject(Flow);
            var values = new List<float>();
            av.ReceivedDatapointValueCallback += (s, e) =>
                {
                    if (e.Error == null && (eBACnetPropertyId)e.PropertyId == eBACnetPropertyId.PresentValue)
                        lock (values) values.Add(((BACnetProperty)av[eBACnetPropertyId.PresentValue]).DataToFloat);
                };
            Assert.True(av.RegisterDatapoint(eBACnetPropertyId.PresentValue, BACnetConstants.ArrayVoidIndex, true, 0, false, 0, 0,
                                             eBACnetClientSubscribeMode.SubscribeCov));
            Assert.True(av.WriteProperty(eBACnetPriorityLevel.ManualOperator, eBACnetPropertyId.PresentValue, 42.5f, 50));
            Assert.True(SpinWait.SpinUntil(() => { lock (values) return values.Contains(42.5f); }, 5000));
            Assert.True(av.UnregisterDatapoint(eBACnetPropertyId.PresentValue));
        }

        // 22: the list controller turns each factory notification into a BACnetEventNotification;
        // Save exports it and the details window, enabled as the object's notification class
        // requires an acknowledgement, acknowledges it as the model sends it.
        [Fact]
        public void EventNotificationIsExportedAndAcknowledged()
        {
            var dev = Connect();
            BACnetEventNotification n = null;
            EventHandler<BACnetReceivedEventNotificationEventArgs> onEvent = (s, e) => n = new BACnetEventNotification(e);
            BACnetObjectFactory.ReceivedEventNotification += onEvent;
            try
            {
                Assert.True(dev.CreateNewBaseObject(Flow).WriteProperty(eBACnetPriorityLevel.Undefined, eBACnetPropertyId.EventState, 3u, 50));
                Assert.True(SpinWait.SpinUntil(() => n != null, 5000));
            }
            finally
            {
                BACnetObjectFactory.ReceivedEventNotification -= onEvent;
            }
            var x = n.ExportToXml();
            Assert.Equal(new[] { "100", Flow.ToString(), "5", "HighLimit", "True", "40", "OutOfRange" },
                         new[] { x.Attribute("DeviceId").Value, x.Attribute("ObjectId").Value, x.Attribute("NotificationClass").Value, x.Attribute("ToState").Value,
                                 n.AckRequired.ToString(), n.Priority.ToString(), n.EventType.ToString() });
            var ack = new BACnetTimeStamp((int)n.Timestamp.Tag, n.Timestamp.SeqNumber, DateTime.Now);
            var av = dev.CreateNewBaseObject(Flow);
            Assert.True(av.ReadProperty((int)eBACnetPropertyId.AckedTransitions));
            Assert.False(((BACnetProperty)av[eBACnetPropertyId.AckedTransitions]).DataToBitArray[0]);
            Assert.True(BACnetObjectFactory.AcknowledgeAlarm(dev, n.ObjectId, (int)n.ToState, n.ProcessId, n.Timestamp, ack));
            Assert.True(av.ReadProperty((int)eBACnetPropertyId.AckedTransitions));
            Assert.True(((BACnetProperty)av[eBACnetPropertyId.AckedTransitions]).DataToBitArray[0]);
        }

        // 26: the View menu stores App.SendDialogMode in the settings; the send dialog reads it
        // there through its controller.
        [Fact]
        public void SendDialogReadsTheModeTheViewMenuSaved()
        {
            var saved = Properties.Settings.Default.SendDialogMode;
            try
            {
                Properties.Settings.Default.SendDialogMode = (uint)SendDialogMode.CloseDialogAfterSending;
                Assert.Equal(SendDialogMode.CloseDialogAfterSending, new SendDialogController(new DetailViewController()).SendDialogMode);
            }
            finally
            {
                Properties.Settings.Default.SendDialogMode = saved;
            }
        }

        // 29: Help>Licensing imports nothing that is missing or fails the checksum; the program
        // stays unlicensed and accepts every vendor.
        [Fact]
        public void LicenceImportRejectsCorruptFileAndStaysUnlicensed()
        {
            Directory.CreateDirectory(_dir);
            var lic = Path.Combine(_dir, "forged.lic");
            File.WriteAllText(lic, "<BACeye version=\"1\"><code>0</code><license number=\"1\" type=\"Standard\" valid=\"\" /><customer name=\"a\" company=\"b\" location=\"c\" /></BACeye>");
            Assert.Equal(Licensing.LicensingError.Corrupt, Licensing.ImportLicense(lic));
            Assert.Equal(Licensing.LicensingError.Corrupt, Licensing.ImportLicense(lic + ".missing"));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(Licensing).Assembly.Location), "BACeye.lic")));
            Assert.Null(Licensing.CurrentLicense);
            Assert.True(Licensing.IsVendorIdValid(7) && !Licensing.IsLicenseVendorSpecific());
        }
    }
}

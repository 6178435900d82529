/*
 * Runs the object models against a BACnet network described in an XML file that the stack loads
 * through stack.ini. Each test writes a one-device network whose object 1 carries a name, a
 * present value of the chosen type, status flags, property 600 and a priority array. It then
 * connects the factory's static client and wraps the library object in a model. The model
 * registers datapoints, and the tests wait on its PropertyChanged events or collections before
 * asserting. Because the client is static and shared, the class joins the BACnetStack collection,
 * which xUnit does not run in parallel, and closes the client on dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model.BACnet;
using Xunit;
using BACnetObject = SyveTor.Model.BACnet.BACnetObject;
using LibBACnetObject = SolreZo.BACnet.BACnetObjectLibrary.BACnetObject;

namespace SyveTor.Tests.App
{
    /// <summary>
    /// The object models on the stand-in's network. Their ReadProperties and WriteProperty take the
    /// wait turns from Project, and ItemsStore.CreateBACnetObject builds them by reflection, which
    /// loads Project: under Mono neither runs, so the models are built with their constructors and
    /// read through their datapoints.
    /// </summary>
    [Collection("BACnetStack")]
    public class ModelTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder under the
        /// temp path, and the files one test writes never reach another.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SyveTorModel" + Guid.NewGuid().ToString("N"));

        public ModelTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The client is closed first, ending the connection that loaded this folder's files;
            // then the folder and both files are deleted recursively.
            BACnetObjectFactory.CloseClient();
            Directory.Delete(_dir, true);
        }

        // Real and double values show with Settings.Resolution decimals (0 without a project).
        public static IEnumerable<object[]> Kinds()
        {
            // Each row gives the model's constructor, the object type number written to the
            // network file, the data type of the present value, the raw value as the file holds
            // it, and the text the model shows. With 0 decimals, 21.5 shows as 22 and 1.5 as 2.
            yield return Kind(o => new BACnetObjectAnalogInput(o, null, false), 0, 4, "21.5", "22");
            yield return Kind(o => new BACnetObjectAnalogOutput(o, null, false), 1, 4, "1.5", "2");
            yield return Kind(o => new BACnetObjectAnalogValue(o, null, false), 2, 4, "1.5", "2");
            // Binary, life-safety and load-control rows use data type 9 and show as a bracketed
            // pair of the number and a state name; the state name is empty for the binary kinds.
            yield return Kind(o => new BACnetObjectBinaryInput(o, null, false), 3, 9, "1", "[1, ]");
            yield return Kind(o => new BACnetObjectBinaryOutput(o, null, false), 4, 9, "1", "[1, ]");
            yield return Kind(o => new BACnetObjectBinaryValue(o, null, false), 5, 9, "1", "[1, ]");
            yield return Kind(o => new BACnetObjectCommand(o, null, false), 7, 2, "2", "2");
            yield return Kind(o => new BACnetObjectLoop(o, null, false), 12, 4, "1.5", "2");
            yield return Kind(o => new BACnetObjectMultistateInput(o, null, false), 13, 2, "3", "3");
            yield return Kind(o => new BACnetObjectMultistateOutput(o, null, false), 14, 2, "3", "3");
            yield return Kind(o => new BACnetObjectMultistateValue(o, null, false), 19, 2, "3", "3");
            yield return Kind(o => new BACnetObjectLifeSafetyPoint(o, null, false), 21, 9, "1", "[1, PreAlarm]");
            yield return Kind(o => new BACnetObjectLifeSafetyZone(o, null, false), 22, 9, "1", "[1, PreAlarm]");
            yield return Kind(o => new BACnetObjectAccumulator(o, null, false), 23, 2, "9", "9");
            yield return Kind(o => new BACnetObjectPulseConverter(o, null, false), 24, 4, "1.5", "2");
            yield return Kind(o => new BACnetObjectLoadControl(o, null, false), 28, 9, "1", "[1, ShedRequestPending]");
            yield return Kind(o => new BACnetObjectAccessDoor(o, null, false), 30, 9, "1", "1");
            // Bit strings, character strings and dates show without the braces, quotes or short
            // month of their raw form, and the date gains a leading weekday field.
            yield return Kind(o => new BACnetObjectBitStringValue(o, null, false), 39, 8, "{T,F}", "T,F");
            yield return Kind(o => new BACnetObjectCharacterStringValue(o, null, false), 40, 7, "\"Boiler\"", "Boiler");
            yield return Kind(o => new BACnetObjectDateValue(o, null, false), 42, 10, "14-Dec-2026", "*,14-December-2026");
            yield return Kind(o => new BACnetObjectIntegerValue(o, null, false), 45, 3, "-4", "-4");
            yield return Kind(o => new BACnetObjectLargeAnalogValue(o, null, false), 46, 5, "1.5", "2");
            yield return Kind(o => new BACnetObjectPositiveIntegerValue(o, null, false), 48, 2, "7", "7");
            yield return Kind(o => new BACnetObjectTimeValue(o, null, false), 50, 11, "08:05:00.00", "08:05:00.00");
        }

        /// <summary>
        /// Packs one row in the order of the theory's parameters; MemberData passes each array to
        /// the theory as its arguments.
        /// </summary>
        private static object[] Kind(Func<LibBACnetObject, BACnetObject> model, int type, int dataType, string value, string shown)
        {
            return new object[] { model, type, dataType, value, shown };
        }

        /// <summary>
        /// A model of each kind takes the values that its registered datapoints bring (the watch
        /// list's path) into its own properties.
        /// </summary>
        [Theory]
        [MemberData(nameof(Kinds))]
        public void DatapointValuesReachTheModel(Func<LibBACnetObject, BACnetObject> model, int type, int dataType, string value, string shown)
        {
            // Connect writes the network for this row's type and value before the library object
            // is made, so the model receives this row's present value.
            var obj = model(Connect(type, dataType, value).CreateNewBaseObject(new BACnetObjectId((eBACnetObjectType)type, 1)));
            // PresentValue is looked up by name on the runtime type, so the one theory covers
            // every model class listed in Kinds.
            var pv = (BACnetPropertyObject)obj.GetType().GetProperty("PresentValue").GetValue(obj);
            var changed = new List<string>();
            // The handler and the wait below share the list under the same lock, as the names
            // arrive while the test thread polls.
            obj.PropertyChanged += (s, e) => { lock (changed) changed.Add(e.PropertyName); };
            // The values come in after RegisterDatapoints returns, through the datapoint
            // callbacks, which is why the next line waits for all three property names for up to
            // 5000 ms.
            Assert.True(obj.RegisterDatapoints(new List<eBACnetPropertyId> { eBACnetPropertyId.ObjectName, eBACnetPropertyId.PresentValue, eBACnetPropertyId.StatusFlags }, true, 0, 0));
            Assert.True(SpinWait.SpinUntil(() => { lock (changed) return changed.Contains("ObjectName") && changed.Contains("PresentValue") && changed.Contains("StatusFlags"); }, 5000));
            // The name comes from the network file, shown from the row, and StatusFault is true
            // because the flags {F,T,F,F} set the second bit, the fault flag.
            Assert.Equal(new object[] { "Boiler", shown, true }, new object[] { obj.ObjectName.Value, pv.ValueAsString, obj.StatusFault });
        }

        /// <summary>
        /// A vendor's property goes to ProprietaryProperties; a property the device lacks shows
        /// in CovErrors.
        /// </summary>
        [Fact]
        public void DatapointErrorsAndVendorPropertiesAreKept()
        {
            // Description is left out of the network file, while 600, a number in the range BACnet
            // leaves to vendors, is defined there with the text "Vendor".
            var obj = new BACnetObjectAnalogValue(Connect(2, 4, "1").CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.AnalogValue, 1)), null, false);
            Assert.True(obj.RegisterDatapoints(new List<eBACnetPropertyId> { eBACnetPropertyId.Description, (eBACnetPropertyId)600 }, true, 0, 0));
            // Both collections fill from the answers, so the wait needs at least one entry in
            // each.
            Assert.True(SpinWait.SpinUntil(() => obj.CovErrors.Count > 0 && obj.ProprietaryProperties.Count > 0, 5000));
            // Single also proves that property 600 made no entry in CovErrors.
            Assert.Equal(eBACnetPropertyId.Description, obj.CovErrors.Single().Key);
            Assert.Equal("\"Vendor\"", obj.ProprietaryProperties[600].ValueAsString);
        }

        /// <summary>
        /// The priority array shows one row per level, keyed 1 to 16, and makes the present value
        /// commandable.
        /// </summary>
        [Fact]
        public void PriorityArrayShowsOneRowPerLevel()
        {
            var obj = new BACnetObjectAnalogOutput(Connect(1, 4, "1").CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.AnalogOutput, 1)), null, false);
            Assert.True(obj.RegisterDatapoint(eBACnetPropertyId.PriorityArray, true, 0, 0));
            Assert.True(SpinWait.SpinUntil(() => obj.PriorityArray.ItemsSource != null, 5000));
            // The file's array has 16 entries with only the eighth set to 5.5, so dropping the
            // empty rows leaves one row, keyed 8. The last key is 16 because keys start at 1.
            Assert.Equal(new[] { "8=5.5" }, obj.PriorityArray.ItemsSource.Where(r => r.Value != "").Select(r => r.Key + "=" + r.Value));
            Assert.Equal(16, obj.PriorityArray.ItemsSource.Last().Key);
            Assert.True(obj.PresentValue.IsCommandable);
        }

        /// <summary>
        /// The properties that a model handles and shows are marked as existing, so they are read.
        /// </summary>
        [Fact]
        public void ShownPropertiesAreRead()
        {
            // The network holds a life-safety point, yet a Loop model is also built on the same
            // device. No read is started here, so the test checks only what each model marks as
            // existing once constructed.
            var device = Connect(21, 9, "1");
            var point = new BACnetObjectLifeSafetyPoint(device.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.LifeSafetyPoint, 1)), null, false);
            var loop = new BACnetObjectLoop(device.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.Loop, 1)), null, false);
            Assert.True(point.IsExistingProperty(eBACnetPropertyId.Mode) && point.IsExistingProperty(eBACnetPropertyId.Setting));
            Assert.True(loop.IsExistingProperty(eBACnetPropertyId.OutputUnits));
        }

        private BACnetDeviceInstance Connect(int type, int dataType, string value)
        {
            // The doubled braces are literal braces under string.Format, while {0} to {2} take the
            // object type, data type and raw value.
            File.WriteAllText(Path.Combine(_dir, "net.xml"), string.Format(
                "<network><device instance='100' mac='7F000001BAC0' vendor='7'><object type='{0}' instance='1'>"
                + "<property id='77' type='7'>\"Boiler\"</property><property id='85' type='{1}'>{2}</property>"
                + "<property id='111' type='8'>{{F,T,F,F}}</property><property id='600' type='7'>\"Vendor\"</property>"
                + "<property id='87' type='4' array='true'>{{NULL,NULL,NULL,NULL,NULL,NULL,NULL,5.5,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL}}</property></object></device></network>", type, dataType, value));
            File.WriteAllText(Path.Combine(_dir, "stack.ini"), "network_file=net.xml\n");
            // Each test calls this once, and Dispose closes the client. The returned handle
            // addresses instance 100 at the loopback endpoint on port 47808.
            Assert.True(BACnetObjectFactory.ConnectClient(4000, 7, "Test", Path.Combine(_dir, "stack.ini"), "", "", "SyveTor",
                                                          "", "", "", BACnetApduProperties.Default));
            return new BACnetDeviceInstance { InstNumber = 100, Addr = BACnetObjectFactory.CreateBACnetAddress(new IPEndPoint(IPAddress.Loopback, 47808), 0) };
        }
    }
}

/*
 * Checks WriteEdeFile, which writes one delimited row per object of the given devices and returns
 * how many rows it wrote. Objects and their properties are built in memory through Set, so nothing
 * is read from a device.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Factory.Controller;
using Xunit;

namespace SyveTor.Tests.App
{
    /// <summary>
    /// Without a connection the export reads no properties (that would load Project): the tests
    /// of the stack, which connect, must not run beside these.
    /// </summary>
    [Collection("BACnetStack")]
    public class EDEExportControllerTests
    {
        [Fact]
        public void EdeFileHasOneRowPerObjectSortedByTypeAndInstance()
        {
            var device = new BACnetDeviceInstance { InstNumber = 7 };
            // BinaryValue is type 5 and AnalogInput is type 0, so the analog input, added second,
            // sorts first in the file.
            var pump = device.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.BinaryValue, 1));
            Set(pump, eBACnetPropertyId.ObjectName, eBACnetDataType.CharString, "Pump");
            Set(pump, eBACnetPropertyId.PresentValue, eBACnetDataType.Enumerated, 1);
            // The pump alone has a priority array, and only its row carries W rather than R.
            Set(pump, eBACnetPropertyId.PriorityArray, eBACnetDataType.Enumerated, Enumerable.Repeat<object>(null, 16).ToList());
            var temp = device.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.AnalogInput, 3));
            Set(temp, eBACnetPropertyId.ObjectName, eBACnetDataType.CharString, "Supply temp");
            Set(temp, eBACnetPropertyId.PresentValue, eBACnetDataType.Real, 21.5f);
            Set(temp, eBACnetPropertyId.Units, eBACnetDataType.Enumerated, 62);
            var file = Path.GetTempFileName();

            // The delimiter is set to a comma so that the rows can be compared as plain strings.
            var rows = new EDEExportController(null) { Delimiter = "," }.WriteEdeFile(file, new[] { device });

            var lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal(2, rows);
            Assert.Equal("PROJECT_NAME,", lines[1]);
            Assert.Equal(16, lines[7].Split(',').Length);
            Assert.Equal(new[] { "7_0_3,7,Supply temp,0,3,,21.5,,,R,,,,,62,", "7_5_1,7,Pump,5,1,,1,,,W,,,,,," }, lines.Skip(8));
        }

        [Fact]
        public void NoFileIsWrittenForDevicesWithoutObjects()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            // A device with no objects gives 0 rows and no file at all.
            Assert.Equal(0, new EDEExportController(null).WriteEdeFile(file, new[] { new BACnetDeviceInstance() }));
            Assert.False(File.Exists(file));
        }

        private static void Set(BACnetObject obj, eBACnetPropertyId id, eBACnetDataType type, object value)
        {
            var descr = new BACnetPropertyDescription { propertyId = id, dataType = type };
            obj[id] = new BACnetProperty(descr, value, obj.ObjectType, 1, -1, eBACnetStringType.Utf8, 0);
        }
    }
}

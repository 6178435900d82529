/*
 * Tests how object identifiers decode from bytes and print, where the proprietary ranges of object
 * types and property ids end, and how a device finds its objects and an object its properties by
 * identifier.
 */
using System;
using SolreZo.BACnet.BACnetBaseLibrary;
using Xunit;

namespace SyveTor.Tests.BaseLibrary
{
    public class IdentifierTests
    {
        [Fact]
        public void ObjectIdDecodesProprietaryTypesByNumber()
        {
            var id = new BACnetObjectId(eBACnetObjectType.AnalogInput, 3);
            Assert.Equal("{AnalogInput,3}", id.ToString());

            // The eight bytes hold type 600 and instance 7 as two 32-bit values.
            var arr = new byte[8];
            BitConverter.GetBytes(600u).CopyTo(arr, 0);
            BitConverter.GetBytes(7u).CopyTo(arr, 4);
            // Reading at offset 1 leaves the earlier identifier as it was; only the read at offset
            // 0 decodes the bytes.
            id.FromByteArray(arr, 1);
            Assert.Equal("{AnalogInput,3}", id.ToString());
            id.FromByteArray(arr, 0);
            // Type 600 has no name, so it prints as its number.
            Assert.Equal("{600,7}", id.ToString());
            Assert.True(id.type.IsProprietary);
        }

        [Fact]
        public void ProprietaryRangesEndAtTheirLimits()
        {
            // For object types, 127 is not proprietary, 1023 is, and 1024 lies past the range. For
            // property ids, 511 is not proprietary and 4194303 is.
            Assert.False(((BACnetObjectType)127).IsProprietary);
            Assert.True(((BACnetObjectType)1023).IsProprietary);
            Assert.False(((BACnetObjectType)1024).IsProprietary);
            Assert.False(((BACnetPropertyId)511).IsProprietary);
            Assert.True(((BACnetPropertyId)4194303).IsProprietary);
            Assert.False(BACnetPropertyId.Undefined.IsProprietary);
            Assert.True(BACnetPropertyDescription.Undefined.IsUndefined);
        }

        [Fact]
        public void ObjectsAndPropertiesAreFoundByIdentifier()
        {
            var device = new BACnetDeviceInstanceBase();
            var first = new BACnetObjectBase(new BACnetObjectId(eBACnetObjectType.Device, 5), "dev");
            var second = new BACnetObjectBase(new BACnetObjectId(eBACnetObjectType.Device, 5), "other");
            Assert.True(device.AddObject(first));
            // A second object with an identifier already present is refused, and the first one
            // stays in place.
            Assert.False(device.AddObject(second));
            Assert.Same(first, device[new BACnetObjectId(eBACnetObjectType.Device, 5)]);

            var prop = new BACnetPropertyBase(BACnetPropertyDescription.Undefined, 1, eBACnetObjectType.Device, null);
            // Storing a property through the indexer sets its Object to the owner. A property
            // never stored reads as null.
            first[(BACnetPropertyId)600] = prop;
            Assert.Same(prop, first[(BACnetPropertyId)600u]);
            Assert.Same(first, prop.Object);
            Assert.Null(first[eBACnetPropertyId.PresentValue]);
        }
    }
}

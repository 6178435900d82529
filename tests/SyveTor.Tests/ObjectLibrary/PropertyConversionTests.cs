/*
 * Checks how BACnetProperty turns a stored value into the type asked for, with no network
 * involved. Prop wraps each value in a present-value property of the given data type on analog
 * value 1, using UTF-8 strings, and each assertion reads it back through one DataTo accessor.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using Xunit;

namespace SyveTor.Tests.ObjectLibrary
{
    public class PropertyConversionTests
    {
        private static BACnetProperty Prop(eBACnetDataType type, object value)
        {
            var descr = new BACnetPropertyDescription { propertyId = eBACnetPropertyId.PresentValue, dataType = type };
            return new BACnetProperty(descr, value, eBACnetObjectType.AnalogValue, 1, -1, eBACnetStringType.Utf8, 0);
        }

        [Fact]
        public void NumbersAreReadByTheLengthOfTheirBytes()
        {
            Assert.Equal(21.5f, Prop(eBACnetDataType.Real, 21.5f).DataToFloat);
            Assert.Equal(21.5, Prop(eBACnetDataType.Real, 21.5f).DataToDouble);
            Assert.Equal(2.25f, Prop(eBACnetDataType.Double, 2.25).DataToFloat);
            Assert.Equal(-3, Prop(eBACnetDataType.Signed, -3).DataToInt);
            // 4000000000 is above int.MaxValue but fits in uint, so the string must be parsed into
            // the unsigned type without overflow.
            Assert.Equal(4000000000u, Prop(eBACnetDataType.Unsigned, "4000000000").DataToUint);
            Assert.Equal((ushort) 7, Prop(eBACnetDataType.Unsigned, 7u).DataToUShort);
            Assert.Equal(2, Prop(eBACnetDataType.Enumerated, "2").DataToEnumerated);
            Assert.True(Prop(eBACnetDataType.Boolean, "true").DataToBoolean);
            Assert.False(Prop(eBACnetDataType.Boolean, false).DataToBoolean);
            // A null value yields 0 rather than an exception.
            Assert.Equal(0u, Prop(eBACnetDataType.Unsigned, null).DataToUint);
        }

        [Fact]
        public void TextIsKeptAsUtf8AndStructuredValuesAsGiven()
        {
            Assert.Equal("Zähler 1", Prop(eBACnetDataType.CharString, "Zähler 1").DataToString);
            var date = new BACnetDate { Year = 2024, Month = 2, DayOfMonth = 29, DayOfWeek = 4 };
            // Assert.Same shows that structured values are handed back as the same instance, so
            // changing the returned object changes the property's value.
            Assert.Same(date, Prop(eBACnetDataType.Date, date).DataToBACnetDate);
            var bits = new BitArray(new[] { true, false, true, false });
            Assert.Same(bits, Prop(eBACnetDataType.BitString, bits).DataToBitArray);
            // A value of the wrong kind for the accessor gives null instead of throwing.
            Assert.Null(Prop(eBACnetDataType.Time, 5).DataToBACnetTime);
        }

        [Fact]
        public void ListsComeFromAListOrASingleValue()
        {
            var id = new BACnetObjectId(eBACnetObjectType.Device, 100);
            Assert.Equal(new[] { id }, Prop(eBACnetDataType.ObjectIdentifier, id).DataToObjectList);
            Assert.Equal(new[] { "a", "b" }, Prop(eBACnetDataType.ArrayCharString, new List<object> { "a", "b" }).DataToStringList);
            // Mixed int, uint and ulong elements are all converted to uint.
            Assert.Equal(new[] { 1u, 2u, 3u }, Prop(eBACnetDataType.Unsigned, new List<object> { 1u, 2, 3UL }).DataToUintList);

            var slots = Enumerable.Repeat<object>(null, 16).ToList();
            slots[7] = 42.0f;
            // Priority arrays keep all 16 slots, nulls included, at their positions, so the value
            // stays in slot 7.
            Assert.Equal(slots, Prop(eBACnetDataType.Real, slots).DataToPriorityArray);

            var days = Enumerable.Range(0, 7).Select(i => (object) new BACnetDailySchedule()).ToList();
            // The weekly schedule is built from a seven-element list even though the declared type
            // is Time.
            Assert.Equal(7, Prop(eBACnetDataType.Time, days).DataToWeeklySchedule.DailySchedules.Length);
            // A null value gives an empty array, not null.
            Assert.Empty(Prop(eBACnetDataType.ArrayTimeStamp, null).DataToTimeStampArray);
        }
    }
}

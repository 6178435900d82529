/*
 * Checks model and controller helpers that need no network and no window. It covers turning a
 * static binding's MAC into an IP address, sorting weekly schedule entries, removing from a
 * thread-safe list while enumerating it, copying and showing bit strings, and saving an edited
 * recipient address. Each test builds its objects directly and asserts on what they return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.Tools;
using SyveTor.Tools.ObservableCollectionMt;
using Xunit;

namespace SyveTor.Tests.App
{
    /// <summary>
    /// No state is shared between tests, so they may run in any order.
    /// </summary>
    public class ModelToolsTests
    {
        /// <summary>
        /// Only a 6-byte MAC address on the local network (0) holds an IP address and port.
        /// </summary>
        [Theory]
        [InlineData(0, "7F000001BAC0", "127.0.0.1:47808")]
        [InlineData(5, "7F000001BAC0", "")]
        public void StaticBindingIpAddressFromMac(ushort net, string mac, string expected)
        {
            // Net 0 with this six-byte MAC gives the address and port text; net 5 gives an empty
            // string instead.
            Assert.Equal(expected, new BacNetStaticDeviceAddressBinding().GetIpAddress(net, mac));
        }

        [Fact]
        public void StaticBindingIpAddressRejectsNonHexMac()
        {
            // The last byte "XX" is not hex, so parsing throws rather than returning an empty
            // string.
            Assert.Throws<FormatException>(() => new BacNetStaticDeviceAddressBinding().GetIpAddress(0, "7F000001BAXX"));
        }

        [Fact]
        public void WeeklyEntriesSortByDayThenTime()
        {
            // The entries are built out of order. Sorting puts the weekday first, so Monday 17
            // still comes before Tuesday 8, and the two Monday entries then order by hour, 9
            // before 17.
            var entries = new List<BacNetTimeValueObjectDisplay> { Entry(WeekDay.Tuesday, 8), Entry(WeekDay.Monday, 17), Entry(WeekDay.Monday, 9) };
            entries.Sort(Sorting.CompareBACnetDailyScheduleData);
            Assert.Equal(new[] { "Monday 9", "Monday 17", "Tuesday 8" }, entries.Select(e => e.Weekday + " " + e.Time.Hour));
        }

        /// <summary>
        /// Enumeration runs over a copy, so the list may change inside the loop.
        /// </summary>
        [Fact]
        public void ListMtMayChangeWhileEnumerated()
        {
            var list = new ListMt<int>(new[] { 1, 2, 3 });
            // Removing the current element inside foreach would throw on a plain List<T>; here all
            // three are removed and the list ends empty.
            foreach (int i in list)
                list.Remove(i);
            Assert.Empty(list);
        }

        /// <summary>
        /// A destination copied for editing keeps the lengths of its bit strings, and an empty bit
        /// string shows and exports as no text.
        /// </summary>
        [Fact]
        public void BitStringsKeepTheirLengthWhenCopiedShownOrExported()
        {
            var copy = BACnetDestinationDisplay.CopyDestination(new BACnetDestination
            {
                FromTime = new BACnetTime(), ToTime = new BACnetTime(), ValidDaysRaw = new BitArray(7, true), Transitions = new BitArray(new[] { true, false, true })
            });
            Assert.Equal(new[] { true, false, true }, copy.Transitions.Cast<bool>());
            Assert.Equal(7, copy.ValidDaysRaw.Length);

            // A zero-length BitArray gives empty text, while the log record holding one exports a
            // null datum rather than an empty string.
            Assert.Equal("", new BACnetPropertyObjectBitArray("Status_Flags").GetTextForValue(new BitArray(0)));
            var record = new BACnetLogRecordBitString { Value = new BitArray(0), TimeStamp = new BACnetDateTime { Date = new BACnetDate(), Time = new BACnetTime() } };
            Assert.Null(new LogRecordExportProperties(record).LogDatum);
        }

        /// <summary>
        /// An edited recipient address is stored only when it is whole hex bytes.
        /// </summary>
        [Fact]
        public void AnEditedDestinationAddressIsStoredOnlyAsWholeBytes()
        {
            var address = new BACnetAddress { net = 5, adr = new byte[] { 0x0A }, len = 1 };
            var edit = new DetailViewControllerEditBACnetDestination(new BACnetDestination
            {
                FromTime = new BACnetTime(), ToTime = new BACnetTime(), ValidDaysRaw = new BitArray(7, true), Transitions = new BitArray(3, true),
                RecipientType = eBACnetRecipientType.RecipientAddress, RecipientData = address
            }) { Address = "0A1" };
            // "0A1" has three hex digits, leaving half a byte, so Save returns false and the
            // stored address keeps its single byte 0x0A.
            Assert.False(edit.Save());
            Assert.Equal(new byte[] { 0x0A }, ((BACnetAddress)edit.Destination.RecipientData).adr);

            edit.Address = "0A1B";
            // Four digits make two whole bytes, 0x0A and 0x1B, which Save stores in place of the
            // old address.
            Assert.True(edit.Save());
            Assert.Equal(new byte[] { 0x0A, 0x1B }, ((BACnetAddress)edit.Destination.RecipientData).adr);
        }

        private static BacNetTimeValueObjectDisplay Entry(WeekDay day, int hour)
        {
            // Sorting uses only the weekday and hour, so the last two arguments are left null.
            return new BacNetTimeValueObjectDisplay(day, new BACnetTime { Hour = hour }, null, null);
        }
    }
}

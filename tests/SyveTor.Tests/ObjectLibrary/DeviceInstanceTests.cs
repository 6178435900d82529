/*
 * Tests how BACnetDeviceInstance and BACnetObjectFactory work together. It checks which class is
 * created for each object type, the six-byte IP address layout, and which statically bound devices
 * are reported as invalid or announced through ReceivedDevice. The test class is in the
 * BACnetStack collection with ObjectJobsTests, so xUnit runs them one after another and never at
 * once against the factory's static state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using Xunit;

namespace SyveTor.Tests.ObjectLibrary
{
    [Collection("BACnetStack")]
    public class DeviceInstanceTests
    {
        [Fact]
        public void ObjectsGetTheClassNamedAfterTheirType()
        {
            var dev = new BACnetDeviceInstance { InstNumber = 100 };
            Assert.IsType<BACnetDevice>(dev.CreateNewBaseObject(dev.DeviceObjectId));
            Assert.IsType<BACnetSchedule>(dev.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.Schedule, 1)));
            Assert.IsType<BACnetAnalogValue>(dev.CreateNewBaseObject(new BACnetObjectId(eBACnetObjectType.AnalogValue, 1)));
            // Type 600 is proprietary and gets the BACnetProperietary class.
            Assert.IsType<BACnetProperietary>(dev.CreateNewBaseObject(new BACnetObjectId((BACnetObjectType) 600, 1)));
            // Each CreateNewBaseObject call adds its object to the device, so four calls give four
            // objects.
            Assert.Equal(4, dev.Objects.Count);
        }

        [Fact]
        public void IpAddressesAreSixBytesWithThePortLast()
        {
            var endPoint = new IPEndPoint(IPAddress.Loopback, 47808);
            var dev = new BACnetDeviceInstance { Addr = BACnetObjectFactory.CreateBACnetAddress(endPoint, 5) };
            // Port 47808 is 0xBAC0, stored high byte first after the four address bytes.
            Assert.Equal(new byte[] { 127, 0, 0, 1, 0xBA, 0xC0 }, dev.Addr.adr);
            Assert.Equal(endPoint, dev.IpEndPoint);
            // A one-byte address is not an IP address, so the device has no end point.
            Assert.Null(new BACnetDeviceInstance { Addr = new BACnetAddress { len = 1, adr = new byte[] { 3 } } }.IpEndPoint);
        }
    

        [Fact]
        public void OnlyStaticBindingsWithAnAddressAreShown()
        {
            var bound = new BACnetDeviceInstance { InstNumber = 200, Addr = BACnetObjectFactory.CreateBACnetAddress(new IPEndPoint(IPAddress.Loopback, 47808), 0) };
            var invalid = new List<uint>();
            var shown = new List<uint>();
            EventHandler<BACnetReceivedDeviceEventArgs> onDevice = (s, e) => shown.Add(e.Device.InstNumber);
            BACnetObjectFactory.ReceivedDevice += onDevice;
            try
            {
                // Device 201 has no address, so it is passed to the invalid callback and not
                // bound.
                BACnetObjectFactory.SetStaticallyBoundDevices(new List<BACnetDeviceInstance> { bound, new BACnetDeviceInstance { InstNumber = 201 } }, invalid.Add);
                // Binding 200 again on its own with the same address still leads to only one
                // announcement for it.
                BACnetObjectFactory.SetSingleStaticallyBoundDevices(new BACnetDeviceInstance { InstNumber = 200, Addr = bound.Addr });
                BACnetObjectFactory.ShowStaticallyBoundDevices();
            }
            finally
            {
                BACnetObjectFactory.ReceivedDevice -= onDevice;
                // Clearing the bindings in finally keeps them from reaching later tests that share
                // the factory.
                BACnetObjectFactory.SetStaticallyBoundDevices(null);
            }
            // Only 201 is invalid and only 200 is announced, each exactly once.
            Assert.Equal(new uint[] { 201 }, invalid);
            Assert.Equal(new uint[] { 200 }, shown);
        }
    }
}

/*
 * Checks how DetailViewController stages property edits and how SendDialogController writes them
 * to a device. The first two tests use a bare controller: staging one property twice keeps a
 * single entry holding the latest value, flushing empties the staging, and each typed reader
 * returns only values staged as its own type. The send tests subclass the controller so that
 * WritableObject hands out a FakeDevice. They stage string edits through Stage and then compare
 * what the device recorded with what the controller and the send dialog kept.
 */
using System;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using Xunit;

namespace SyveTor.Tests.App
{
    public class DetailViewControllerTests
    {
        [Fact]
        public void AnEditIsStagedOncePerPropertyUntilFlushed()
        {
            var controller = new DetailViewController();
            var name = new BACnetPropertyObjectString("Object_Name");
            var events = new List<string>();
            // All three events go into one list so that the test can assert their order and their
            // count.
            controller.ChangedValuePropertyObjectAdded += (s, e) => events.Add("+" + e.PropertyName);
            controller.ChangedValuePropertyObjectRemoved += (s, e) => events.Add("-" + e.PropertyName);
            controller.PropertyChanged += (s, e) => events.Add(e.PropertyName);

            controller.AddChangedValue(name, "AHU 1");
            controller.AddChangedValue(name, "AHU 2");
            string value;
            Assert.True(controller.TryGetChangedValueString(name, out value));
            Assert.Equal("AHU 2", value);
            Assert.Equal(1, controller.ChangedValueCount);

            controller.FlushChangedValuesLists();
            Assert.False(controller.TryGetChangedValueString(name, out value));
            // The second AddChangedValue raises another ChangedValues notice but no second "+".
            // Each add and the flush raises one ChangedValues notice, and only the flush raises
            // "-".
            Assert.Equal(new[] { "+Object_Name", "ChangedValues", "ChangedValues", "-Object_Name", "ChangedValues" }, events);
        }

        /// <summary>
        /// A staged NULL (relinquish) shows as null for reference types; a value type falls back
        /// to the device's value, as does a value staged as another type.
        /// </summary>
        [Fact]
        public void AStagedValueIsReadOnlyAsItsOwnType()
        {
            var controller = new DetailViewController();
            var pv = new BACnetPropertyObjectInt("Present_Value");
            int number;
            string text;

            // A null is staged, so the int reader finds nothing of its type, while the string
            // reader succeeds and yields null.
            controller.AddChangedValue(pv, null);
            Assert.False(controller.TryGetChangedValueInt(pv, out number));
            Assert.True(controller.TryGetChangedValueString(pv, out text));
            Assert.Null(text);

            // 5u is a uint, not an int, so the int reader still fails.
            controller.AddChangedValue(pv, 5u);
            Assert.False(controller.TryGetChangedValueInt(pv, out number));
            // A property that was never staged also gives false.
            Assert.False(controller.TryGetChangedValueInt(new BACnetPropertyObjectInt("Other"), out number));
        }

        [Fact]
        public void SendWritesTheCheckedEditsAndKeepsTheFailedOnesStaged()
        {
            // Writes of Description fail with the default UnknownError status, and every other
            // property succeeds.
            var device = new FakeDevice { Failing = eBACnetPropertyId.Description };
            var controller = new WritableController(device);
            var name = Stage(controller, eBACnetPropertyId.ObjectName, "AHU 1", true);
            var description = Stage(controller, eBACnetPropertyId.Description, "Supply", true);
            // SendToNetwork is false here, so this edit stays staged and is never written.
            var location = Stage(controller, eBACnetPropertyId.Location, "Roof", false);

            using (var send = new SendDialogController(controller))
            {
                // Both checked edits are written in the order they were staged. The failed one is
                // recorded in SendErrors under its property object, and AbortError stays null for
                // this status.
                send.SendToNetwork(null);
                Assert.Equal(new[] { "ObjectName=AHU 1", "Description=Supply" }, device.Writes);
                Assert.Same(device.LastError, send.SendErrors[description]);
                Assert.True(send.ErrorsOccured);
                Assert.Null(send.AbortError);
            }
            // Only the successful write leaves the staging; the failed edit and the unchecked one
            // remain, in their staging order.
            Assert.False(controller.ChangedValues.ContainsKey(name));
            Assert.Equal(new[] { description, location }, controller.ChangedValues.Keys);
        }

        [Fact]
        public void SendStopsWhenTheDeviceDoesNotAnswer()
        {
            // The first write fails with Timeout; only that one write is recorded, and its error
            // becomes AbortError.
            var device = new FakeDevice { Failing = eBACnetPropertyId.ObjectName, Status = eBACnetStatus.Timeout };
            var controller = new WritableController(device);
            Stage(controller, eBACnetPropertyId.ObjectName, "AHU 1", true);
            Stage(controller, eBACnetPropertyId.Description, "Supply", true);

            var send = new SendDialogController(controller);
            send.SendToNetwork(null);

            Assert.Equal(new[] { "ObjectName=AHU 1" }, device.Writes);
            Assert.Same(device.LastError, send.AbortError);
        }

        /// <summary>
        /// The property is named after its id, so ObjectName is staged under the name "ObjectName".
        /// </summary>
        private static BACnetPropertyObject Stage(DetailViewController controller, eBACnetPropertyId id, string value, bool send)
        {
            var prop = new BACnetPropertyObjectString(id.ToString()) { PropertyId = id, SendToNetwork = send };
            controller.AddChangedValue(prop, value);
            return prop;
        }

        /// <summary>
        /// Overriding WritableObject routes the send dialog's writes to the supplied fake.
        /// </summary>
        private class WritableController : DetailViewController
        {
            private readonly IBacNetWritable _writable;

            public WritableController(IBacNetWritable writable)
            {
                _writable = writable;
            }

            public override IBacNetWritable WritableObject
            {
                get { return _writable; }
            }
        }

        /// <summary>
        /// Stands in for a device that refuses writes of one property.
        /// </summary>
        private class FakeDevice : IBacNetWritable
        {
            /// <summary>
            /// Id whose writes fail; Status is the status of the error reply those writes get.
            /// </summary>
            public eBACnetPropertyId Failing;
            public eBACnetStatus Status = eBACnetStatus.UnknownError;
            /// <summary>
            /// Each write is recorded as "Id=value", in call order.
            /// </summary>
            public readonly List<string> Writes = new List<string>();

            public BACnetErrorReply LastError { get; private set; }

            public BACnetObjectId ObjectId { get; set; }

            public Project CurrentProject { get; set; }

            public event EventHandler<BACnetWritePropertyAnswerEventArgs> ReceivedWritePropertyAnswer;

            /// <summary>
            /// The other overloads throw, so the send tests pass only if sending goes through this
            /// one. It returns false exactly when an error reply was set.
            /// </summary>
            public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal)
            {
                Writes.Add(id.EnumValue + "=" + newVal);
                LastError = id.EnumValue == Failing ? new BACnetErrorReply("WriteProperty", Status) : null;
                return LastError == null;
            }

            public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal, string epicsString)
            {
                throw new NotSupportedException();
            }

            public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal, int arrayIndex, string epicsString,
                int numberOfElements, eBACnetStringType encoding = eBACnetStringType.Utf8, int codepage = 0)
            {
                throw new NotSupportedException();
            }
        }
    }
}

/*
 * Sends BACnet client service requests through the native stack and turns its asynchronous
 * completions back into calls on IBACnetClientCaller objects. The services covered are COV
 * subscriptions, alarm and event services, device management, file transfer, and backup and
 * restore. Each request goes through Send with an invoke id and a caller; the native completion
 * gets that id back as its transaction handle, recovers the caller with GetCaller or TakeCaller,
 * and reports the outcome. COV subscriptions are remembered in _subscriptions so notifications can
 * be routed and unsubscribes can reuse the original id, while client data points keep their
 * callbacks in a table keyed by the native data point's address. File reads and writes run as
 * chains of requests: each completion advances the position kept in the InvokeHelper that the
 * invoke id points to and sends the next step, until the file ends or a step fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.CliBACnetWrapper
{
    public unsafe partial class BACnetClient
    {
        #region ### COV ###
        /// <summary>
        /// Subscribes to (or cancels) the COV notifications of the object. A subscription keeps
        /// its invoke id, which the unsubscribe reuses (GetUnsubscribeInvokeId).
        /// </summary>
        public static IntPtr SubscribeCOV(IntPtr invokeId, IBACnetClientCaller caller, [MarshalAs(UnmanagedType.U1)] bool subscribe, BACnetObjectBase obj, [MarshalAs(UnmanagedType.U1)] bool issueConfirmed, uint lifetime)
        {
            // The whole object is subscribed, so the table key uses BACnetPropertyId.Undefined and
            // -1, the same key GetUnsubscribeInvokeId looks up. The native cancel flag is 0 to
            // subscribe and 1 to cancel, while issueConfirmed maps straight to 1 or 0. The ack is
            // routed to ReceiveSimpleAckCovComplete with the subscribe flag the request was sent
            // with.
            return Subscribe(invokeId, caller, subscribe, obj, BACnetPropertyId.Undefined, -1, "SubscribeCOV", id => Module1.BACnetSubscribeCOV(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(obj.Device), NativeId(obj.ObjectId), _covProcessId, (byte)(subscribe ? 0 : 1), (byte)(issueConfirmed ? 1 : 0), lifetime,
                SimpleAck("SubscribeCOV", (c, i, status, err) => c.ReceiveSimpleAckCovComplete(i, subscribe, status, err))));
        }

        /// <summary>
        /// Works like SubscribeCOV for a single property and array index, which both become part of
        /// the subscription key, so GetUnsubscribePropertyInvokeId must be given the same propId
        /// and arrayIndex to find the id again.
        /// </summary>
        public static IntPtr SubscribeCOVProperty(IntPtr invokeId, IBACnetClientCaller caller, [MarshalAs(UnmanagedType.U1)] bool subscribe, BACnetObjectBase obj, [MarshalAs(UnmanagedType.U1)] bool issueConfirmed, uint lifetime, BACnetPropertyId propId, int arrayIndex, double? increment)
        {
            // A missing increment is sent as 0 with its presence flag set to 0, so the native side
            // can tell "no increment" from an increment of 0; a given increment is narrowed from
            // double to float.
            return Subscribe(invokeId, caller, subscribe, obj, propId, arrayIndex, "SubscribeCOVProperty", id => Module1.BACnetSubscribeCOVProperty(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(obj.Device), NativeId(obj.ObjectId), _covProcessId, (byte)(subscribe ? 0 : 1), (byte)(issueConfirmed ? 1 : 0), lifetime, (tagBACNET_PROPERTY_ID)(int)propId, arrayIndex, (float)increment.GetValueOrDefault(), (byte)(increment.HasValue ? 1 : 0),
                SimpleAck("SubscribeCOVProperty", (c, i, status, err) => c.ReceiveSimpleAckCovPropertyComplete(i, subscribe, status, err))));
        }

        /// <summary>
        /// Sends the request and then updates the subscription table. A successful subscribe
        /// records the returned id under (caller, object id, property, array index), and any
        /// unsubscribe removes that key whether or not its request went out.
        /// </summary>
        static IntPtr Subscribe(IntPtr invokeId, IBACnetClientCaller caller, bool subscribe, BACnetObjectBase obj, BACnetPropertyId propId, int arrayIndex, string function, Func<IntPtr, tagBACNET_STATUS> send)
        {
            // The request is sent before the lock is taken, so sending never holds up the
            // notification callback that also locks _subscriptions.
            IntPtr ret = Send(invokeId, caller, function, send);
            // Two subscriptions by the same caller to the same object, property and index share a
            // key, so the later id replaces the earlier one.
            var key = Tuple.Create(caller, obj.ObjectId, propId, arrayIndex);
            lock (_subscriptions)
            {
                // A failed subscribe (-1) leaves the table as it was, so an older id under the
                // same key stays in place.
                if (ret.ToInt64() != -1 && subscribe)
                    _subscriptions[key] = ret;
                else if (!subscribe)
                    _subscriptions.Remove(key);
            }
            return ret;
        }

        /// <summary>
        /// Maps (caller, object id, property id, array index) to the invoke id of the subscription.
        /// Every reader and writer in this class locks the dictionary itself, since the native
        /// notification thread reads it too.
        /// </summary>
        static readonly Dictionary<Tuple<IBACnetClientCaller, BACnetObjectId, BACnetPropertyId, int>, IntPtr> _subscriptions = new Dictionary<Tuple<IBACnetClientCaller, BACnetObjectId, BACnetPropertyId, int>, IntPtr>();

        /// <summary>
        /// The invoke id of the caller's COV subscription of the object, or -1.
        /// </summary>
        public static IntPtr GetUnsubscribeInvokeId(IBACnetClientCaller caller, BACnetObjectBase obj)
        {
            // Object-level subscriptions are stored with Undefined and -1, so this finds only what
            // SubscribeCOV recorded and never a property subscription.
            return GetUnsubscribePropertyInvokeId(caller, obj, BACnetPropertyId.Undefined, -1);
        }

        public static IntPtr GetUnsubscribePropertyInvokeId(IBACnetClientCaller caller, BACnetObjectBase obj, BACnetPropertyId propId, int arrayIndex)
        {
            IntPtr ret;
            lock (_subscriptions)
                if (_subscriptions.TryGetValue(Tuple.Create(caller, obj.ObjectId, propId, arrayIndex), out ret))
                    return ret;
            // No recorded subscription gives -1, the same value the senders here treat as "no id".
            return new IntPtr(-1);
        }

        /// <summary>
        /// Native callback for a COV notification: the callers subscribed to the object get the
        /// notified values.
        /// </summary>
        unsafe internal tagBACNET_CB_STATUS ProcHookCOVNotification(void* pTr, tagBACNET_ADDRESS* pSrcAddr, tagBACNET_ADDRESS* pDestAddr, tagBACNET_COV_NOTIF_INFO* pInfo)
        {
            // The notified object's id is rebuilt from the native type and instance so it can be
            // compared with the object ids in the subscription keys.
            var objId = new BACnetObjectId((BACnetObjectType)(int)pInfo->monitoredObject.type, pInfo->monitoredObject.instance);
            var props = new List<BACnetPropertyBase>();
            for (int i = 0; i < pInfo->valueCount; i++)
            {
                // The values form a contiguous native array, so entry i sits i struct sizes past
                // pValues; for example, the third value (i = 2) starts two struct sizes in.
                var value = (tagBACNET_PROPERTY_VALUE*)((byte*)pInfo->pValues + i * sizeof(tagBACNET_PROPERTY_VALUE));
                // Each value is converted with the object's type and its own property id and array
                // index, so one notification can carry several properties.
                props.Add(BACnetConverter.InitializeBACnetPropertyBase(objId.type, (BACnetPropertyId)(int)value->propertyID, &value->contents, value->arrayIndex));
            }
            List<IBACnetClientCaller> callers;
            // The callers are copied under the lock and called outside it. Distinct makes a caller
            // with several subscriptions on the object, such as the whole object plus some
            // properties, get the notification only once.
            lock (_subscriptions)
                callers = _subscriptions.Keys.Where(k => k.Item2 == objId).Select(k => k.Item1).Distinct().ToList();
            foreach (IBACnetClientCaller aTarget in callers)
            {
                // An exception from one caller is swallowed, so it neither stops delivery to the
                // remaining callers nor escapes into the native stack.
                try
                {
                    // Every caller subscribed to the object gets all notified values, whatever
                    // property its own subscription named.
                    aTarget.ReceiveUnconfirmedCOV(objId, props, pInfo->timeRemaining);
                }
                catch (System.Exception)
                {
                }
            }
            // Always returns BACNET_CB_NEXT, whatever the callers did.
            return tagBACNET_CB_STATUS.BACNET_CB_NEXT;
        }
        #endregion

        #region ### EVENTS ###
        /// <summary>
        /// Native callback for an event notification: every registered caller gets it.
        /// </summary>
        unsafe internal tagBACNET_CB_STATUS ProcHookEventNotification(void* phTransaction, tagBACNET_ADDRESS* sourceAddress, tagBACNET_ADDRESS* destinationAddress, tagBACNET_EVENT_NOTIF_INFO* pServiceInfo)
        {
            List<IBACnetClientCaller> targetsCopy;
            try
            {
                // The target list is copied under the lock so that the lock is held only for the
                // copy and not while targets are called. A null list yields an empty copy and no
                // calls.
                Monitor.Enter(_lockObjectRegisteredTargets);
                targetsCopy = _registeredTargets == null ? new List<IBACnetClientCaller>() : new List<IBACnetClientCaller>(_registeredTargets);
            }
            finally
            {
                Monitor.Exit(_lockObjectRegisteredTargets);
            }
            tagBACNET_TIME_STAMP ts = pServiceInfo->timeStamp;
            // The event's time stamp is converted once, before the loop, so every target receives
            // the same BACnetTimeStamp instance.
            BACnetDateTime dt = DateTimeOf(ts.dateTime);
            var timeStamp = new BACnetTimeStamp(ts.tag, (int)ts.seqNumber, dt.Time.Hour, dt.Time.Minute, dt.Time.Second, dt.Time.Hundredths,
                                                dt.Date.DayOfMonth, dt.Date.DayOfWeek, dt.Date.Month, dt.Date.Year,
                                                dt.Time.Hour, dt.Time.Minute, dt.Time.Second, dt.Time.Hundredths);
            // The message text is decoded once for all targets.
            string message = BACnetConverter.PrintBACnetString(pServiceInfo->messageText);
            foreach (IBACnetClientCaller aTarget in targetsCopy)
            {
                try
                {
                    // DateTime.Now is evaluated separately for each target, so each gets the local
                    // time at which it was called. The last argument is always an empty string.
                    aTarget.ReceiveEventNotification(DateTime.Now, timeStamp, (int)pServiceInfo->processId, (int)pServiceInfo->initiatingDevice,
                                                     (int)pServiceInfo->eventObject.instance, (BACnetObjectType)(int)pServiceInfo->eventObject.type,
                                                     pServiceInfo->notificationClass, pServiceInfo->notifyType, pServiceInfo->eventType,
                                                     pServiceInfo->ackRequired != 0, pServiceInfo->fromState, pServiceInfo->toState,
                                                     pServiceInfo->priority, message, string.Empty);
                }
                catch (System.Exception)
                {
                }
            }
            return tagBACNET_CB_STATUS.BACNET_CB_NEXT;
        }

        /// <summary>
        /// Acknowledges an alarm and waits for the device's answer; true when it acknowledged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool AcknowledgeAlarm(BACnetDeviceInstanceBase device, BACnetObjectId objId, int toState, int procId,
                                            int tsEventTag, int tsEventSeqNo, int tsEventDayOfMonth, int tsEventDayOfWeek, int tsEventMonth, int tsEventYear,
                                            int tsEventHour, int tsEventMin, int tsEventSec, int tsEventHundredths,
                                            int tsAckTag, int tsAckSeqNo, int tsAckDayOfMonth, int tsAckDayOfWeek, int tsAckMonth, int tsAckYear,
                                            int tsAckHour, int tsAckMin, int tsAckSec, int tsAckHundredths)
        {
            // Both stamps are packed into native structs before the request is built, so the send
            // lambda only copies finished values.
            tagBACNET_TIME_STAMP eventTs = TimeStampOf(tsEventTag, tsEventSeqNo, tsEventDayOfMonth, tsEventDayOfWeek, tsEventMonth, tsEventYear, tsEventHour, tsEventMin, tsEventSec, tsEventHundredths);
            tagBACNET_TIME_STAMP ackTs = TimeStampOf(tsAckTag, tsAckSeqNo, tsAckDayOfMonth, tsAckDayOfWeek, tsAckMonth, tsAckYear, tsAckHour, tsAckMin, tsAckSec, tsAckHundredths);
            // The completion runs on another thread; the event lets this method block until the
            // completion has set acknowledged.
            var done = new ManualResetEvent(false);
            bool acknowledged = false;
            // The completion takes the caller entry for the handle and records the outcome, plus
            // any error, in LastDirectError. It signals done last, so the waiting thread reads the
            // final values.
            BACnetSimpleAckComplete complete = (h, status, pError) =>
            {
                TakeCaller(new IntPtr(h));
                acknowledged = status == tagBACNET_STATUS.BACNET_STATUS_OK;
                if (!acknowledged)
                    LastDirectError = ErrorReply("AcknowledgeAlarm", status, pError);
                done.Set();
            };
            // No caller is given, since the answer is returned directly instead of through an
            // IBACnetClientCaller.
            IntPtr id = Send(new IntPtr(-1), null, "AcknowledgeAlarm", i =>
            {
                // Captured variables live in the closure object, and C# does not allow their
                // address to be taken. They are therefore copied into locals of the lambda, whose
                // addresses can be passed to native code.
                tagBACNET_TIME_STAMP eventStamp = eventTs, ackStamp = ackTs;
                return Module1.BACnetAcknowledgeAlarm(TheClient._customerHandle.ToPointer(), i.ToPointer(), Bound(device), (uint)procId, NativeId(objId), toState, &eventStamp, &ackStamp, complete);
            });
            // A -1 means the request was not sent, so the method returns false without waiting.
            if (id.ToInt64() == -1)
                return false;
            // Waits with no time limit; the method returns only after the completion has
            // signalled.
            done.WaitOne();
            // The id is released only after the completion ran, so it is not handed out again
            // while that request is still pending.
            ReleaseInvokeId(id);
            return acknowledged;
        }

        /// <summary>
        /// Builds a native time stamp from separate fields. Every field is cast to its native
        /// width, so out-of-range values wrap instead of raising an error.
        /// </summary>
        static tagBACNET_TIME_STAMP TimeStampOf(int tag, int seqNo, int dayOfMonth, int dayOfWeek, int month, int year, int hour, int min, int sec, int hundredths)
        {
            tagBACNET_TIME_STAMP ts = new tagBACNET_TIME_STAMP();
            ts.tag = tag;
            ts.seqNumber = (uint)seqNo;
            ts.dateTime.date.day = (byte)dayOfMonth;
            ts.dateTime.date.dayOfWeek = (byte)dayOfWeek;
            ts.dateTime.date.month = (byte)month;
            // The native year counts from 1900, so a year value of 2000 becomes 100, and the
            // unspecified-year marker becomes 255.
            ts.dateTime.date.year = year == BACnetConstants.UnspecifiedYear ? (byte)255 : (byte)(year - 1900);
            ts.dateTime.time.hour = (byte)hour;
            ts.dateTime.time.minute = (byte)min;
            ts.dateTime.time.second = (byte)sec;
            ts.dateTime.time.hundredths = (byte)hundredths;
            return ts;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetAlarmSummary(IBACnetClientCaller caller, BACnetDeviceInstanceBase device)
        {
            // Returns true when the request was sent, not when the device answered. The completion
            // takes the caller and releases the id itself; on success it only tells the caller
            // that a summary arrived, without passing on the reply's contents.
            return Send(new IntPtr(-1), caller, "GetAlarmSummary", id => Module1.BACnetGetAlarmSummary(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), (h, status, pInfo, pError) =>
            {
                // TakeCaller and ReleaseInvokeId run before the status check, so the id is freed
                // on a failed reply as well.
                IBACnetClientCaller c = TakeCaller(new IntPtr(h));
                ReleaseInvokeId(new IntPtr(h));
                if (c != null && status == tagBACNET_STATUS.BACNET_STATUS_OK)
                    c.ReceiveAlarmSummaryList();
            })).ToInt64() != -1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetEnrollmentSummary(IBACnetClientCaller caller, BACnetDeviceInstanceBase device)
        {
            // Follows the same pattern as GetAlarmSummary: true means the request was sent, and on
            // success the caller learns only that an enrollment summary arrived.
            return Send(new IntPtr(-1), caller, "GetEnrollmentSummary", id => Module1.BACnetGetEnrollmentSummary(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), (h, status, pInfo, pError) =>
            {
                IBACnetClientCaller c = TakeCaller(new IntPtr(h));
                ReleaseInvokeId(new IntPtr(h));
                if (c != null && status == tagBACNET_STATUS.BACNET_STATUS_OK)
                    c.ReceiveEnrollmentSummaryList();
            })).ToInt64() != -1;
        }

        /// <summary>
        /// Asks the device for its objects in an event state other than normal; the caller gets
        /// their ids and time stamps.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetEventInfo(IBACnetClientCaller caller, BACnetDeviceInstanceBase device)
        {
            // The device address is formatted up front as hex bytes joined by dashes and captured
            // for the completion; for example, bytes 0x0A and 0x01 give "0A-01". A null address
            // gives an empty string.
            string address = device.Addr.adr == null ? string.Empty : BitConverter.ToString(device.Addr.adr, 0, device.Addr.len);
            // The request goes out through BACnetGetAlarmSummary. Its reply is a linked list of
            // alarm entries, whose object ids and time stamps are passed to the caller.
            return Send(new IntPtr(-1), caller, "GetEventInfo", id => Module1.BACnetGetAlarmSummary(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), (h, status, pInfo, pError) =>
            {
                IBACnetClientCaller c = TakeCaller(new IntPtr(h));
                ReleaseInvokeId(new IntPtr(h));
                // On a missing caller or a failed status nothing is reported; the id has already
                // been released above.
                if (c == null || status != tagBACNET_STATUS.BACNET_STATUS_OK)
                    return;
                var stamps = new List<BACnetDateTime>();
                var objIds = new List<BACnetObjectId>();
                // Walks the native list through pNext until it reaches null. A null pInfo gives
                // empty lists, which are still reported to the caller.
                for (tagBACNET_ALARM_INFO* p = pInfo; p != null; p = (tagBACNET_ALARM_INFO*)p->pNext)
                {
                    stamps.Add(DateTimeOf(p->timeStamp));
                    objIds.Add(new BACnetObjectId((BACnetObjectType)(int)p->objectId.type, p->objectId.instance));
                }
                // The time stamps are split into parallel lists, one per field, so index i of
                // every list and of objIds describes the same entry.
                c.ReceiveEventInfoList(address, stamps.Select(s => s.Date.DayOfWeek).ToList(), stamps.Select(s => s.Date.DayOfMonth).ToList(),
                                       stamps.Select(s => s.Date.Month).ToList(), stamps.Select(s => s.Date.Year).ToList(), stamps.Select(s => s.Time.Hour).ToList(),
                                       stamps.Select(s => s.Time.Minute).ToList(), stamps.Select(s => s.Time.Second).ToList(), stamps.Select(s => s.Time.Hundredths).ToList(), objIds);
            })).ToInt64() != -1;
        }
        #endregion

        #region ### DATA POINTS ###
        /// <summary>
        /// Has the stack watch a property; each value comes to valueCallback. Returns the data
        /// point's handle, or -1 (LastDirectError).
        /// </summary>
        public static IntPtr RegisterClientDataPoint(uint deviceInstance, BACnetObjectId objId, BACnetPropertyId propId, int arrayIndex, [MarshalAs(UnmanagedType.U1)] bool subscribe, uint resubscribe, [MarshalAs(UnmanagedType.U1)] bool poll, uint pollInterval, uint pollClockAlignedIntervalOffset, eBACnetClientSubscribeMode subscribeMode, ClientDataPointValueCallback valueCallback, ClientDeviceConnectionStateCallback stateCallback)
        {
            // Clears the previous error, so a caller checking LastDirectError after a success sees
            // null.
            LastDirectError = null;
            if (TheClient == null)
            {
                LastDirectError = new BACnetErrorReply("RegisterClientDataPoint", eBACnetStatus.NotInitialized);
                return new IntPtr(-1);
            }
            // The data point lives in native memory. Its address is both the handle returned to
            // the caller and the key ProcDataPointValue uses to find the callbacks, so it must
            // stay allocated while registered.
            RegisteredDataPoint* dp = (RegisteredDataPoint*)Module1.OperatorNew((uint)sizeof(RegisteredDataPoint));
            dp->deviceInstance = deviceInstance;
            dp->objectId = NativeId(objId);
            dp->propertyId = (tagBACNET_PROPERTY_ID)(int)propId;
            dp->arrayIndex = arrayIndex;
            IntPtr handle = new IntPtr(dp);
            try
            {
                Monitor.Enter(TheClient._lockObjectRegisteredDatapoints);
                // Callbacks are stored before the native registration, so a value the stack
                // delivers straight away already finds them.
                TheClient._registeredDataPoints[handle] = Tuple.Create(valueCallback, stateCallback);
            }
            finally
            {
                Monitor.Exit(TheClient._lockObjectRegisteredDatapoints);
            }
            // Values for every data point come back through the single static _procDataPointValue
            // delegate; the per-point callbacks are then found by handle.
            tagBACNET_STATUS status = Module1.BACnetRegisterClientDataPoint(TheClient._customerHandle.ToPointer(), dp, (byte)(subscribe ? 1 : 0), resubscribe, (byte)(poll ? 1 : 0), pollInterval, _procDataPointValue);
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                // On failure the handle is handed to CleanUpDataPoint and the caller gets -1
                // instead of the handle.
                TheClient.CleanUpDataPoint(handle);
                LastDirectError = new BACnetErrorReply("RegisterClientDataPoint", (eBACnetStatus)status);
                return new IntPtr(-1);
            }
            return handle;
        }

        /// <summary>
        /// Stops watching the data point; with releaseDataPoint its handle is freed too.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool UnregisterDataPoint(IntPtr handle, [MarshalAs(UnmanagedType.U1)] bool releaseDataPoint)
        {
            LastDirectError = null;
            // Without a client the native call is skipped and the status is NOT_INITIALIZED, which
            // becomes LastDirectError like any native failure.
            tagBACNET_STATUS status = TheClient == null ? tagBACNET_STATUS.BACNET_STATUS_NOT_INITIALIZED : Module1.BACnetUnregisterClientDataPoint(TheClient._customerHandle.ToPointer(), (RegisteredDataPoint*)handle.ToPointer());
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                LastDirectError = new BACnetErrorReply("UnregisterDataPoint", (eBACnetStatus)status);
                return false;
            }
            // Without releaseDataPoint the handle's memory and callbacks are left in place. With
            // it, CleanUpDataPoint runs only after the stack has accepted the unregister.
            if (releaseDataPoint)
                TheClient.CleanUpDataPoint(handle);
            return true;
        }

        /// <summary>
        /// Holding the delegate in a static readonly field keeps it from being garbage-collected
        /// while the native stack keeps the function pointer made from it; the other _proc fields
        /// here serve the same purpose.
        /// </summary>
        static readonly BACnetDataPointValueCallback _procDataPointValue = ProcDataPointValue;

        static void ProcDataPointValue(RegisteredDataPoint* pDataPoint, tagBACNET_STATUS status, tagBACNET_PROPERTY_CONTENTS* pContents, tagBACNET_ERROR* pError, byte bPolled)
        {
            // TheClient is read once into a local, so a concurrent change cannot make it null
            // between the check and its uses below.
            BACnetClient client = TheClient;
            Tuple<ClientDataPointValueCallback, ClientDeviceConnectionStateCallback> callbacks = null;
            if (client == null)
                return;
            try
            {
                Monitor.Enter(client._lockObjectRegisteredDatapoints);
                // The native pointer is the key, as RegisterClientDataPoint stored it. A point
                // unknown to the table finds nothing and is ignored.
                client._registeredDataPoints.TryGetValue(new IntPtr(pDataPoint), out callbacks);
            }
            finally
            {
                Monitor.Exit(client._lockObjectRegisteredDatapoints);
            }
            if (callbacks == null)
                return;
            // A device that does not answer is reported as disconnected, an answer as connected.
            if (callbacks.Item2 != null)
                callbacks.Item2(pDataPoint->deviceInstance, status != tagBACNET_STATUS.BACNET_STATUS_TIMEOUT);
            // A data point registered with only a state callback stops here.
            if (callbacks.Item1 == null)
                return;
            var propId = (BACnetPropertyId)(int)pDataPoint->propertyId;
            var objType = (BACnetObjectType)(int)pDataPoint->objectId.type;
            // A failed update still names its property, so the object reports the error with it.
            BACnetPropertyBase prop = status != tagBACNET_STATUS.BACNET_STATUS_OK ? new BACnetPropertyBase(BACnetConverter.GetPropertyDescription(objType, propId), null, objType, null) :
                BACnetConverter.InitializeBACnetPropertyBase(objType, propId, pContents, pDataPoint->arrayIndex);
            // The error reply goes with every failed update, and a nonzero bPolled is passed on as
            // true.
            callbacks.Item1(prop, prop == null || status != tagBACNET_STATUS.BACNET_STATUS_OK ? ErrorReply("ClientDataPointValueCallback", status, pError) : null, bPolled != 0);
        }
        #endregion

        #region ### DEVICE MANAGEMENT ###
        public static IntPtr DeviceCommunicationControl(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, eBACnetDeviceCommControlType devcommctrl, byte[] password, int lengthOfPassword, eBACnetStringType stringtype, int codePage, uint timeout)
        {
            // The password is converted by PasswordOf with the given string type and code page.
            // The ack passes only the id and error on to the caller, not the status.
            return Send(invokeId, caller, "DeviceCommunicationControl", id => Module1.BACnetDeviceCommunicationControl(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), timeout, (int)devcommctrl, PasswordOf(password, lengthOfPassword, stringtype, codePage),
                SimpleAck("DeviceCommunicationControl", (c, i, status, err) => c.ReceiveSimpleAckDeviceCommControlComplete(i, err))));
        }

        public static IntPtr ReinitializeDevice(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, eBACnetReinitType reinit, byte[] password, int lengthOfPassword, eBACnetStringType stringtype, int codePage)
        {
            // Has the same shape as DeviceCommunicationControl, but without a timeout.
            return Send(invokeId, caller, "ReinitializeDevice", id => Module1.BACnetReinitializeDevice(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), (int)reinit, PasswordOf(password, lengthOfPassword, stringtype, codePage),
                SimpleAck("ReinitializeDevice", (c, i, status, err) => c.ReceiveSimpleAckReinitDeviceComplete(i, err))));
        }

        /// <summary>
        /// A life safety operation on the object, or on the whole device when obj is null.
        /// </summary>
        public static IntPtr SetLifeSafetyOperation(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectBase obj, eBACnetLifeSafetyOperation requestedLifeSafetyOperation)
        {
            // The object id is worked out before sending so the ack can name it; with no object it
            // is BACnetObjectId.Undefined.
            BACnetObjectId objId = obj == null ? BACnetObjectId.Undefined : obj.ObjectId;
            return Send(invokeId, caller, "SetLifeSafetyOperation", id =>
            {
                // The native id is a local of the lambda so its address can be taken. A null
                // pointer is sent instead when no object was given.
                tagBACNET_OBJECT_ID nativeId = NativeId(objId);
                // _covProcessId is also used as the requesting process id, and the requesting
                // source is an empty string.
                return Module1.BACnetLifeSafetyOperation(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), _covProcessId, string.Empty, (int)requestedLifeSafetyOperation, obj == null ? null : &nativeId,
                    SimpleAck("SetLifeSafetyOperation", (c, i, status, err) => c.ReceiveSimpleAckLifeSafetyOperationComplete(i, requestedLifeSafetyOperation, objId, status, err)));
            });
        }

        /// <summary>
        /// Reads a file of the device into outFile: by stream in chunks, or record by record, each
        /// record as a line of hex digits. The caller gets ReceiveReadFileAnswer after each step,
        /// the last one complete, and frees the id with ReleaseFileIOInvokeId.
        /// </summary>
        public static IntPtr ReadFile(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId fileId, uint fileSize, string outFile, eBACnetFileAccessMethod accessMethod)
        {
            // The invoke id doubles as a pointer to its InvokeHelper, which carries the file
            // handle, position and access mode across the chain of completions.
            InvokeHelper* hlp = FileHelper(ref invokeId, device, fileId, accessMethod);
            // Opening with "w" creates the output file or truncates an existing one.
            hlp->hFile = Module1.fopen(outFile, "w");
            if (hlp->hFile == null)
            {
                LastDirectError = new BACnetErrorReply("ReadFile", eBACnetStatus.InvalidParam);
                return new IntPtr(-1);
            }
            // Only the first chunk or record is requested here; ProcReadFileComplete requests the
            // rest.
            IntPtr ret = Send(invokeId, caller, "ReadFile", id => ContinueReadFile(hlp));
            // Any return value other than the prepared id means the transfer did not start, so the
            // file opened above is closed and its handle cleared.
            if (ret != invokeId)
            {
                Module1.fclose(hlp->hFile);
                hlp->hFile = null;
            }
            return ret;
        }

        /// <summary>
        /// Writes a local file into a file of the device: by stream in chunks, or record by record
        /// from lines of hex digits. The caller gets ReceiveWriteFileAnswer after each step, the
        /// last one complete, and frees the id with ReleaseFileIOInvokeId.
        /// </summary>
        public static IntPtr WriteFile(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId fileId, string file, eBACnetFileAccessMethod accessMethod)
        {
            // Sets up the helper as ReadFile does. The input is opened for reading, and all of its
            // content is loaded before the first request.
            InvokeHelper* hlp = FileHelper(ref invokeId, device, fileId, accessMethod);
            hlp->hFile = Module1.fopen(file, "r");
            if (hlp->hFile == null)
            {
                LastDirectError = new BACnetErrorReply("WriteFile", eBACnetStatus.InvalidParam);
                return new IntPtr(-1);
            }
            // Stream access (mode 0) loads the whole file into one malloc'd buffer whose length is
            // the file size; chunks are later sent from that buffer.
            if (hlp->fileAccessMode == 0)
            {
                hlp->bufferLength = (int)new System.IO.FileInfo(file).Length;
                hlp->pReadFileBuffer = Module1.malloc((uint)hlp->bufferLength);
                Module1.fread(hlp->pReadFileBuffer, 1, (uint)hlp->bufferLength, hlp->hFile);
            }
            else
            {
                // Record access reads the file as text lines, each line one record of hex digits;
                // a file with no lines is refused.
                string[] lines = System.IO.File.ReadAllLines(file);
                if (lines.Length == 0)
                {
                    LastDirectError = new BACnetErrorReply("WriteFile", eBACnetStatus.InvalidParam);
                    return new IntPtr(-1);
                }
                // Allocates an array of record pointers, one per line, kept in the helper for
                // ContinueWriteRecordFile to index by position.
                tagBACNET_OCTET_STRING** records = (tagBACNET_OCTET_STRING**)Module1.malloc((uint)(lines.Length * sizeof(tagBACNET_OCTET_STRING*)));
                for (int i = 0; i < lines.Length; i++)
                {
                    byte[] hex = Encoding.ASCII.GetBytes(lines[i].Trim());
                    // Each record is one allocation: the octet string header followed directly by
                    // its data. A line of n characters gives n/2 bytes, so "01AB" gives 2 bytes
                    // and an odd trailing digit is dropped.
                    records[i] = (tagBACNET_OCTET_STRING*)Module1.malloc((uint)(sizeof(tagBACNET_OCTET_STRING) + hex.Length / 2));
                    records[i]->length = hex.Length / 2;
                    // records[i] + 1 is the first byte after the header; pData holds that address
                    // as an int.
                    records[i]->pData = (int)(records[i] + 1);
                    fixed (byte* pHex = hex)
                        for (int j = 0; j < records[i]->length; j++)
                            ((byte*)records[i]->pData)[j] = ReadRecordFileByte((sbyte*)pHex + 2 * j);
                }
                hlp->ppRecData = records;
                hlp->numberOfRecords = lines.Length;
            }
            // The first chunk or record goes out inside the Send lambda. If that fails, the status
            // SentFileData stored in LastDirectError is returned to Send.
            return Send(invokeId, caller, "WriteFile", id => ContinueWriteFile(hlp) ? tagBACNET_STATUS.BACNET_STATUS_OK : (tagBACNET_STATUS)LastDirectError.Status);
        }

        /// <summary>
        /// This many bytes are requested or written per stream step, so a 1000-byte file takes
        /// three steps of 480, 480 and 40.
        /// </summary>
        const int FileChunkSize = 480;

        /// <summary>
        /// The invoke id's helper (a new id for -1), set up for a transfer of the file.
        /// </summary>
        static InvokeHelper* FileHelper(ref IntPtr invokeId, BACnetDeviceInstanceBase device, BACnetObjectId fileId, eBACnetFileAccessMethod accessMethod)
        {
            // -1 asks for a fresh invoke id; a given id is reused and its helper is reset.
            if (invokeId.ToInt64() == -1)
                invokeId = GetInvokeId();
            InvokeHelper* hlp = (InvokeHelper*)invokeId.ToPointer();
            // Mode 0 is stream access and mode 1 is record access. The position starts at 0 in
            // both modes and counts bytes or records respectively.
            hlp->fileAccessMode = accessMethod == eBACnetFileAccessMethod.StreamAccess ? 0 : 1;
            hlp->deviceInstance = Bound(device);
            hlp->fileId = NativeId(fileId);
            hlp->filePosition = 0;
            return hlp;
        }

        static tagBACNET_STATUS ContinueReadFile(InvokeHelper* hlp)
        {
            // Stream reads ask for FileChunkSize bytes from the current byte offset, record reads
            // for one record at the current record number. The helper itself is the transaction
            // handle.
            return Module1.BACnetAtomicReadFile(TheClient._customerHandle.ToPointer(), hlp, hlp->deviceInstance, hlp->fileId, (byte)hlp->fileAccessMode, hlp->filePosition, hlp->fileAccessMode == 0 ? (uint)FileChunkSize : 1u, _procReadFileComplete);
        }

        static readonly BACnetAtomicReadFileComplete _procReadFileComplete = ProcReadFileComplete;

        static void ProcReadFileComplete(void* hTransaction, tagBACNET_STATUS status, byte bEndOfFile, int start, tagBACNET_OCTET_STRING* pData, tagBACNET_ERROR* pError)
        {
            IntPtr invokeId = new IntPtr(hTransaction);
            InvokeHelper* hlp = (InvokeHelper*)hTransaction;
            // A missing client or caller ends the chain silently.
            IBACnetClientCaller caller = TheClient == null ? null : TheClient.GetCaller(invokeId);
            if (caller == null)
                return;
            BACnetErrorReply err = null;
            if (status == tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                // Stream data is written as received and the position advances by its length: 480,
                // then 960, then 1000 after a final 40-byte chunk.
                if (hlp->fileAccessMode == 0)
                {
                    Module1.fwrite((void*)pData->pData, 1, (uint)pData->length, hlp->hFile);
                    hlp->filePosition += pData->length;
                }
                else
                {
                    // A record becomes one line of uppercase hex digits with no separators,
                    // followed by the platform newline; for example, bytes 0x01 and 0xAB give
                    // "01AB".
                    byte[] line = Encoding.ASCII.GetBytes(BitConverter.ToString(Enumerable.Range(0, pData->length).Select(i => ((byte*)pData->pData)[i]).ToArray()).Replace("-", "") + Environment.NewLine);
                    fixed (byte* pLine = line)
                        Module1.fwrite(pLine, 1, (uint)line.Length, hlp->hFile);
                    hlp->filePosition++;
                }
                // Before the end of file, the caller gets a progress answer with the new position
                // and the next step is requested. When that request goes out, the chain continues
                // in the next completion.
                if (bEndOfFile == 0)
                {
                    caller.ReceiveReadFileAnswer(invokeId, false, (uint)hlp->filePosition, null);
                    status = ContinueReadFile(hlp);
                    if (status == tagBACNET_STATUS.BACNET_STATUS_OK)
                        return;
                }
            }
            // A failed reply, or a failed follow-up request, becomes the error of the final
            // answer.
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
                err = ErrorReply("ReadFile", status, pError);
            // The caller is taken before the final answer, which is sent with finished set; the id
            // itself is freed later with ReleaseFileIOInvokeId.
            TakeCaller(invokeId);
            caller.ReceiveReadFileAnswer(invokeId, true, (uint)hlp->filePosition, err);
        }

        static readonly BACnetSimpleAckComplete _procWriteFileComplete = ProcWriteFileComplete;

        static void ProcWriteFileComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_ERROR* pError)
        {
            IntPtr invokeId = new IntPtr(hTransaction);
            InvokeHelper* hlp = (InvokeHelper*)hTransaction;
            IBACnetClientCaller caller = TheClient == null ? null : TheClient.GetCaller(invokeId);
            if (caller == null)
                return;
            BACnetErrorReply err = null;
            if (status == tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                // The stream position advances by one chunk but never past the buffer length, so a
                // 1000-byte buffer goes 480, 960, 1000. The record position advances by one.
                hlp->filePosition = hlp->fileAccessMode == 0 ? Math.Min(hlp->filePosition + FileChunkSize, hlp->bufferLength) : hlp->filePosition + 1;
                // While data remains, progress is reported and the next chunk or record is sent.
                // Reaching the end falls through to the final answer with no error.
                if (hlp->filePosition < (hlp->fileAccessMode == 0 ? hlp->bufferLength : hlp->numberOfRecords))
                {
                    caller.ReceiveWriteFileAnswer(invokeId, false, (uint)hlp->filePosition, null);
                    if (ContinueWriteFile(hlp))
                        return;
                    // When the next send fails, the error SentFileData stored becomes the final
                    // answer's error.
                    err = LastDirectError;
                }
            }
            else
                err = ErrorReply("WriteFile", status, pError);
            // Ends as the read does: the caller is taken and gets the final answer with finished
            // set.
            TakeCaller(invokeId);
            caller.ReceiveWriteFileAnswer(invokeId, true, (uint)hlp->filePosition, err);
        }

        /// <summary>
        /// Backs the device's configuration files up into backupPath; the caller gets the progress
        /// of each file and a last call with finished set (with the error, if one ended it).
        /// </summary>
        public static IntPtr BackupDevice(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, string password, string backupPath)
        {
            // Progress for every file, and the final call, both arrive through
            // _procBackupRestoreProgress with this id.
            return Send(invokeId, caller, "BackupDevice", id => Module1.BACnetBackupDevice(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), password, backupPath, _procBackupRestoreProgress));
        }

        public static IntPtr RestoreDevice(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, string password, string backupPath)
        {
            return Send(invokeId, caller, "RestoreDevice", id => Module1.BACnetRestoreDevice(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), password, backupPath, _procBackupRestoreProgress));
        }

        static readonly BACnetBackupRestoreProgress _procBackupRestoreProgress = ProcBackupRestoreProgress;

        /// <summary>
        /// Returns 0 to stop the procedure, when the caller answers false or is gone.
        /// </summary>
        static byte ProcBackupRestoreProgress(void* hTransaction, uint deviceInstance, tagBACNET_STRING* pFileObjectName, tagBACNET_STRING* pFileObjectDescription, uint fileInstance, uint totalFileCount, uint actualFileNumber, uint totalFileSize, uint actualFileSize, tagBACNET_STATUS status, tagBACNET_ERROR* pError, byte bProcedureFinished)
        {
            IntPtr invokeId = new IntPtr(hTransaction);
            // On the finished call the caller is taken; during the procedure it is only looked up,
            // so it stays available for later progress calls.
            IBACnetClientCaller caller = bProcedureFinished != 0 ? TakeCaller(invokeId) : (TheClient == null ? null : TheClient.GetCaller(invokeId));
            // A caller that is gone also stops the procedure.
            if (caller == null)
                return 0;
            BACnetErrorReply err = status == tagBACNET_STATUS.BACNET_STATUS_OK ? null : ErrorReply("BackupRestore", status, pError);
            try
            {
                // The caller's answer decides whether the procedure goes on: true gives 1 and
                // false gives 0. Names or descriptions the stack leaves null are passed on as
                // null.
                return (byte)(caller.ReceiveBackupRestoreProgress(invokeId, new BACnetObjectId(eBACnetObjectType.Device, deviceInstance),
                                                                   pFileObjectName == null ? null : BACnetConverter.PrintBACnetString(*pFileObjectName),
                                                                   pFileObjectDescription == null ? null : BACnetConverter.PrintBACnetString(*pFileObjectDescription),
                                                                   new BACnetObjectId(eBACnetObjectType.File, fileInstance), totalFileCount, actualFileNumber,
                                                                   totalFileSize, actualFileSize, err, bProcedureFinished != 0) ? 1 : 0);
            }
            catch (System.Exception)
            {
                // An exception thrown by the caller also stops the procedure instead of reaching
                // native code.
                return 0;
            }
        }

        /// <summary>
        /// Sends the next chunk of the buffer, from the helper's position.
        /// </summary>
        static bool ContinueWriteStreamFile(InvokeHelper* hlp)
        {
            tagBACNET_OCTET_STRING chunk;
            // The last chunk is whatever remains, such as 40 bytes of a 1000-byte buffer at
            // position 960.
            chunk.length = Math.Min(FileChunkSize, hlp->bufferLength - hlp->filePosition);
            // The chunk header is on the stack, but its data points into the buffer loaded by
            // WriteFile, at the current offset.
            chunk.pData = (int)((byte*)hlp->pReadFileBuffer + hlp->filePosition);
            return SentFileData(Module1.BACnetAtomicWriteFile(TheClient._customerHandle.ToPointer(), hlp, hlp->deviceInstance, hlp->fileId, 0, hlp->filePosition, &chunk, _procWriteFileComplete));
        }

        /// <summary>
        /// Sends the record at the helper's position.
        /// </summary>
        static bool ContinueWriteRecordFile(InvokeHelper* hlp)
        {
            tagBACNET_OCTET_STRING** records = (tagBACNET_OCTET_STRING**)hlp->ppRecData;
            // The record array is indexed by position, which ProcWriteFileComplete only advances
            // while it stays below numberOfRecords.
            return SentFileData(Module1.BACnetAtomicWriteFile(TheClient._customerHandle.ToPointer(), hlp, hlp->deviceInstance, hlp->fileId, 1, hlp->filePosition, records[hlp->filePosition], _procWriteFileComplete));
        }

        static bool SentFileData(tagBACNET_STATUS status)
        {
            // A failed send leaves its status in LastDirectError, where WriteFile and
            // ProcWriteFileComplete pick it up.
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
                LastDirectError = new BACnetErrorReply("WriteFile", (eBACnetStatus)status);
            return status == tagBACNET_STATUS.BACNET_STATUS_OK;
        }
        #endregion

        #region ### STRUCTURED PROPERTIES ###
        /// <summary>
        /// The time values of a daily schedule or a special event (16 bytes each), as the
        /// schedule's views and editor hold them: Tag the data type, Buffer the value (a number or
        /// boolean as itself, a date, time or object identifier as its EPICS text, NULL as null),
        /// Elemnts 1 (0 for NULL) and RawBuffer its bytes.
        /// </summary>
        internal static List<BACnetTimeValueObject> GetBACnetTimeValue(int pTimeValues, uint count)
        {
            var ret = new List<BACnetTimeValueObject>();
            for (int n = 0; n < count; n++)
            {
                // Each time value occupies 16 bytes in the native array, so entry n starts n*16
                // bytes after pTimeValues; for example, n = 3 starts at byte 48.
                var tv = (tagBACNET_TIME_VALUE*)((byte*)pTimeValues + n * 16);
                // The value's bytes are read from where doubleValue sits and interpreted by
                // dataType; a NULL entry gives null.
                object value = tv->dataType == (int)tagBACNET_DATA_TYPE.BACNET_NULL ? null : BACnetConverter.ElementOf(tv->dataType, (byte*)&tv->doubleValue);
                // Dates, times and object ids are kept as their EPICS text rather than as objects.
                if (value is BACnetDate || value is BACnetTime || value is BACnetObjectId)
                    value = BACnetConverter.ElementEpics(value);
                // RawBuffer holds ElementBytes of the value, or, when that yields null, the UTF-8
                // bytes of the value read as a string. A NULL value gets an empty array and
                // Elemnts 0.
                ret.Add(new BACnetTimeValueObject
                {
                    Time = new BACnetTime { Hour = tv->time.hour, Minute = tv->time.minute, Second = tv->time.second, Hundredths = tv->time.hundredths },
                    Value = new BACnetPropertyContents { Tag = (BACnetDataType)tv->dataType, Elemnts = value == null ? 0 : 1, Buffer = value,
                                                         RawBuffer = value == null ? new byte[0] : BACnetConverter.ElementBytes(value) ?? Encoding.UTF8.GetBytes((string)value) }
                });
            }
            return ret;
        }

        /// <summary>
        /// The 16 slots of a priority array; a NULL slot is null.
        /// </summary>
        internal List<object> BuildPrioArray(tagBACNET_PROPERTY_CONTENTS* pContents)
        {
            // ElementsOf does all the conversion; this method and the others up to
            // BuildBacNetDestinationList return its list unchanged.
            return BACnetConverter.ElementsOf(pContents);
        }

        internal List<object> BuildExceptionSchedule(tagBACNET_PROPERTY_CONTENTS* pContents)
        {
            return BACnetConverter.ElementsOf(pContents);
        }

        internal List<object> BuildDeviceAddressBindingList(tagBACNET_PROPERTY_CONTENTS* pContents)
        {
            return BACnetConverter.ElementsOf(pContents);
        }

        internal List<object> BuildBacNetDestinationList(tagBACNET_PROPERTY_CONTENTS* pContents)
        {
            return BACnetConverter.ElementsOf(pContents);
        }

        /// <summary>
        /// Object identifiers become references to objects of the device itself.
        /// </summary>
        internal List<object> BuildDevObjReferenceList(tagBACNET_PROPERTY_CONTENTS* pContents)
        {
            // Only BACnetObjectId elements are wrapped, with just ObjectId set. All other elements
            // pass through unchanged, in their original order.
            return BACnetConverter.ElementsOf(pContents).Select(e => e is BACnetObjectId ? new BACnetDevObjReference { ObjectId = (BACnetObjectId)e } : e).ToList();
        }

        internal List<object> BuildDevObjPropReferenceList(tagBACNET_PROPERTY_CONTENTS* pContents)
        {
            // Works like BuildDevObjReferenceList, but wraps object ids into property references
            // with only ObjectId set.
            return BACnetConverter.ElementsOf(pContents).Select(e => e is BACnetObjectId ? new BACnetDevObjPropReference { ObjectId = (BACnetObjectId)e } : e).ToList();
        }
        #endregion
    }
}

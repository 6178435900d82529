// Stand-in for the native BACnet stack: COV subscriptions, the data points the stack watches for
// the client, alarms and events, and the device management services of the simulated devices.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

public static unsafe partial class Module1
{
    #region COV
    /// <summary>
    /// Subscribes to (or cancels) the COV notifications of an object; the device acknowledges
    /// and sends the current present value and status flags at once.
    /// </summary>
    public static tagBACNET_STATUS BACnetSubscribeCOV(void* customer, void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID objectId, uint processId, byte bCancel, byte bConfirmed, uint lifetime, BACnetSimpleAckComplete callback)
    {
        return Subscribe(customer, hTransaction, deviceInstance, objectId, processId, bCancel != 0, -1, callback);
    }

    /// <summary>
    /// As BACnetSubscribeCOV, for one property; a cancel is also reported to the callback
    /// registered with BACnetRegisterSubscribeCOVPropComplete.
    /// </summary>
    public static tagBACNET_STATUS BACnetSubscribeCOVProperty(void* customer, void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID objectId, uint processId, byte bCancel, byte bConfirmed, uint lifetime, tagBACNET_PROPERTY_ID propertyId, int arrayIndex, float increment, byte bHasIncrement, BACnetSimpleAckComplete callback)
    {
        return Subscribe(customer, hTransaction, deviceInstance, objectId, processId, bCancel != 0, (int)propertyId, callback);
    }

    static tagBACNET_STATUS Subscribe(void* customer, void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID objectId, uint processId, bool cancel, int propertyId, BACnetSimpleAckComplete callback)
    {
        Customer c = CustomerOf(customer);
        if (c == null)
            return tagBACNET_STATUS.BACNET_STATUS_NOT_INITIALIZED;
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            SimObject obj = dev.Find((int)objectId.type, objectId.instance);
            if (obj == null || (propertyId >= 0 && SimNetwork.Read(dev, obj, propertyId) == null))
            {
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, obj == null ? Error(m, 2, SimNetwork.ErrorClassObject, SimNetwork.ErrorUnknownObject) : Error(m, 2, SimNetwork.ErrorClassProperty, SimNetwork.ErrorUnknownProperty));
                return;
            }
            var key = Tuple.Create(deviceInstance, objectId, propertyId, processId);
            lock (c.Subscriptions)
            {
                c.Subscriptions.Remove(key);
                if (!cancel)
                    c.Subscriptions.Add(key);
            }
            callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, null);
            if (!cancel)
                NotifyCov(c, dev, obj, propertyId, processId);
            tagBACNET_OBJECT_ID id = objectId;
            if (cancel && propertyId >= 0 && c.CovPropComplete != null)
                c.CovPropComplete(deviceInstance, &id, 0, (tagBACNET_PROPERTY_ID)propertyId, uint.MaxValue, tagBACNET_STATUS.BACNET_STATUS_OK, null);
        }, status => callback(hTransaction, status, null));
    }

    /// <summary>
    /// Sends a COV notification with the subscribed property, or with the present value and the
    /// status flags.
    /// </summary>
    static void NotifyCov(Customer c, SimDevice dev, SimObject obj, int propertyId, uint processId)
    {
        if (c.Cov == null)
            return;
        var ids = (propertyId >= 0 ? new[] { propertyId } : new[] { (int)tagBACNET_PROPERTY_ID.PROP_PRESENT_VALUE, (int)tagBACNET_PROPERTY_ID.PROP_STATUS_FLAGS })
                  .Where(id => SimNetwork.Read(dev, obj, id) != null).ToList();
        Answer(null, m =>
        {
            var info = (tagBACNET_COV_NOTIF_INFO*)StackAlloc(m, (uint)sizeof(tagBACNET_COV_NOTIF_INFO));
            var values = (tagBACNET_PROPERTY_VALUE*)StackAlloc(m, (uint)(Math.Max(1, ids.Count) * sizeof(tagBACNET_PROPERTY_VALUE)));
            info->processId = processId;
            info->initiatingDevice = dev.Instance;
            info->monitoredObject.type = (tagBACNET_OBJECT_TYPE)obj.Type;
            info->monitoredObject.instance = obj.Instance;
            info->valueCount = ids.Count;
            info->pValues = (int)values;
            for (int i = 0; i < ids.Count; i++)
            {
                int errorClass;
                values[i].propertyID = (tagBACNET_PROPERTY_ID)ids[i];
                values[i].arrayIndex = -1;
                ReadValue(dev, info->monitoredObject, ids[i], -1, &values[i].contents, m, out errorClass);
            }
            c.Cov(null, AddressOf(dev, m), null, info);
        });
    }
    #endregion

    #region Data points
    /// <summary>
    /// Watches a property for the client: its value is sent at once, then after every change
    /// (subscribe) and every pollInterval milliseconds (poll).
    /// </summary>
    public static tagBACNET_STATUS BACnetRegisterClientDataPoint(void* customer, RegisteredDataPoint* pDataPoint, byte bSubscribe, uint resubscribeInterval, byte bPoll, uint pollInterval, BACnetDataPointValueCallback callback)
    {
        Customer c = CustomerOf(customer);
        if (c == null || _network == null)
            return tagBACNET_STATUS.BACNET_STATUS_NOT_INITIALIZED;
        Timer timer = bPoll != 0 && pollInterval > 0
            ? new Timer(_ => Post(() => SendDataPoint(c, pDataPoint, true)), null, pollInterval, pollInterval)
            : null;
        lock (c.DataPoints)
            c.DataPoints[(IntPtr)pDataPoint] = Tuple.Create(callback, timer);
        Post(() => SendDataPoint(c, pDataPoint, bPoll != 0));
        return tagBACNET_STATUS.BACNET_STATUS_OK;
    }

    public static tagBACNET_STATUS BACnetUnregisterClientDataPoint(void* customer, RegisteredDataPoint* pDataPoint)
    {
        Customer c = CustomerOf(customer);
        Tuple<BACnetDataPointValueCallback, Timer> point;
        if (c == null)
            return tagBACNET_STATUS.BACNET_STATUS_NOT_INITIALIZED;
        lock (c.DataPoints)
        {
            if (!c.DataPoints.TryGetValue((IntPtr)pDataPoint, out point))
                return tagBACNET_STATUS.BACNET_STATUS_INVALID_PARAM;
            c.DataPoints.Remove((IntPtr)pDataPoint);
        }
        if (point.Item2 != null)
            point.Item2.Dispose();
        return tagBACNET_STATUS.BACNET_STATUS_OK;
    }

    static void SendDataPoint(Customer c, RegisteredDataPoint* dp, bool polled)
    {
        Tuple<BACnetDataPointValueCallback, Timer> point;
        lock (c.DataPoints)
            if (!c.DataPoints.TryGetValue((IntPtr)dp, out point))
                return;
        SimDevice dev = Route(dp->deviceInstance);
        Answer(null, m =>
        {
            if (dev == null || dev.IsSilent)
            {
                point.Item1(dp, tagBACNET_STATUS.BACNET_STATUS_TIMEOUT, null, null, (byte)(polled ? 1 : 0));
                return;
            }
            var contents = (tagBACNET_PROPERTY_CONTENTS*)StackAlloc(m, (uint)sizeof(tagBACNET_PROPERTY_CONTENTS));
            int errorClass;
            int code = ReadValue(dev, dp->objectId, (int)dp->propertyId, dp->arrayIndex, contents, m, out errorClass);
            point.Item1(dp, code == 0 ? tagBACNET_STATUS.BACNET_STATUS_OK : tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR,
                        code == 0 ? contents : null, code == 0 ? null : Error(m, 2, errorClass, code), (byte)(polled ? 1 : 0));
        });
    }
    #endregion

    #region Alarms and events
    /// <summary>
    /// Acknowledges an alarm of an object that has an event state: the object's Acked_Transitions
    /// then holds the transition to toState as acknowledged.
    /// </summary>
    public static tagBACNET_STATUS BACnetAcknowledgeAlarm(void* customer, void* hTransaction, uint deviceInstance, uint processId, tagBACNET_OBJECT_ID objectId, int toState, tagBACNET_TIME_STAMP* pEventTimeStamp, tagBACNET_TIME_STAMP* pAckTimeStamp, BACnetSimpleAckComplete callback)
    {
        return ObjectService(hTransaction, deviceInstance, &objectId, (int)tagBACNET_PROPERTY_ID.PROP_EVENT_STATE, callback, obj => SetAckedTransition(obj, toState, true));
    }

    /// <summary>
    /// Bit of the transition to an event state in Acked_Transitions and Ack_Required, index in
    /// Priority: to-offnormal 0, to-fault 1 (state fault), to-normal 2 (state normal).
    /// </summary>
    static int TransitionOf(int toState)
    {
        return toState == 0 ? 2 : toState == 1 ? 1 : 0;
    }

    static void SetAckedTransition(SimObject obj, int toState, bool acked)
    {
        SimProperty p;
        if (!obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_ACKED_TRANSITIONS, out p))
            return;
        List<string> bits = SimNetwork.SplitList(p.Elements[0]);
        bits[TransitionOf(toState)] = acked ? "T" : "F";
        p.Elements[0] = "{" + string.Join(",", bits) + "}";
    }

    /// <summary>
    /// Fills in what a notification of the object's transition to toState takes from the
    /// notification class that the object names (its Ack_Required and Priority for the
    /// transition) and its event type. A transition that needs an acknowledgement is not
    /// acknowledged until AcknowledgeAlarm.
    /// </summary>
    static void Enrollment(SimDevice dev, SimObject obj, tagBACNET_EVENT_NOTIF_INFO* info)
    {
        int transition = TransitionOf(info->toState);
        SimObject nc = dev.Find((int)tagBACNET_OBJECT_TYPE.OBJECT_NOTIFICATION_CLASS, info->notificationClass);
        SimProperty ackRequired, priority;
        if (nc != null && nc.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_ACK_REQUIRED, out ackRequired))
            info->ackRequired = SimNetwork.SplitList(ackRequired.Elements[0])[transition] == "T" ? 1 : 0;
        if (nc != null && nc.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_PRIORITY, out priority))
            info->priority = int.Parse(priority.Elements[transition], CultureInfo.InvariantCulture);
        info->eventType = EventTypeOf(obj);
        if (info->ackRequired != 0)
            SetAckedTransition(obj, info->toState, false);
    }

    /// <summary>
    /// The object's Event_Type (an event enrollment), else the algorithm of its type's intrinsic
    /// reporting: out-of-range (analog objects, pulse converter), change-of-state (binary and
    /// multistate inputs and values), command-failure (their outputs), floating-limit (loop),
    /// change-of-life-safety, unsigned-range (accumulator), buffer-ready (logs); none (20) else.
    /// </summary>
    static int EventTypeOf(SimObject obj)
    {
        SimProperty p;
        if (obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_EVENT_TYPE, out p))
            return int.Parse(p.Elements[0], CultureInfo.InvariantCulture);
        switch (obj.Type)
        {
            case 0: case 1: case 2: case 24: return 5;
            case 3: case 5: case 13: case 19: return 1;
            case 4: case 14: return 3;
            case 12: return 4;
            case 21: case 22: return 8;
            case 23: return 11;
            case 20: case 25: case 27: return 10;
        }
        return 20;
    }

    /// <summary>
    /// Answers a simple ack when the object exists (and has the property, if one is named), else
    /// the error a device gives; a null object means the whole device. The service's effect on
    /// the object, if any, comes before the ack.
    /// </summary>
    static tagBACNET_STATUS ObjectService(void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID* pObjectId, int propertyId, BACnetSimpleAckComplete callback, Action<SimObject> service = null)
    {
        bool whole = pObjectId == null;
        tagBACNET_OBJECT_ID objectId = whole ? new tagBACNET_OBJECT_ID() : *pObjectId;
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            SimObject obj = whole ? null : dev.Find((int)objectId.type, objectId.instance);
            if (!whole && (obj == null || (propertyId >= 0 && !obj.Properties.ContainsKey(propertyId))))
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, obj == null ? Error(m, 2, SimNetwork.ErrorClassObject, SimNetwork.ErrorUnknownObject) : Error(m, 2, SimNetwork.ErrorClassProperty, SimNetwork.ErrorUnknownProperty));
            else
            {
                if (service != null)
                    service(obj);
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, null);
            }
        }, status => callback(hTransaction, status, null));
    }

    /// <summary>
    /// Lists the objects whose event state is not normal (alarm summary, event information).
    /// </summary>
    public static tagBACNET_STATUS BACnetGetAlarmSummary(void* customer, void* hTransaction, uint deviceInstance, BACnetAlarmSummaryComplete callback)
    {
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            tagBACNET_ALARM_INFO* head = null;
            foreach (SimObject obj in Enumerable.Reverse(dev.Objects))
            {
                SimProperty state;
                if (!obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_EVENT_STATE, out state) || state.Elements[0] == "0")
                    continue;
                var info = (tagBACNET_ALARM_INFO*)StackAlloc(m, (uint)sizeof(tagBACNET_ALARM_INFO));
                info->objectId.type = (tagBACNET_OBJECT_TYPE)obj.Type;
                info->objectId.instance = obj.Instance;
                info->alarmState = int.Parse(state.Elements[0], CultureInfo.InvariantCulture);
                info->timeStamp = DateTimeOf(DateTime.Now);
                info->pNext = (int)head;
                head = info;
            }
            callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, head, null);
        }, status => callback(hTransaction, status, null, null));
    }

    /// <summary>
    /// Lists the objects that have an event state (enrollment summary).
    /// </summary>
    public static tagBACNET_STATUS BACnetGetEnrollmentSummary(void* customer, void* hTransaction, uint deviceInstance, BACnetEnrollmentSummaryComplete callback)
    {
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            tagBACNET_ENROLLMENT_INFO* head = null;
            foreach (SimObject obj in Enumerable.Reverse(dev.Objects))
            {
                SimProperty state, nc;
                if (!obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_EVENT_STATE, out state))
                    continue;
                var info = (tagBACNET_ENROLLMENT_INFO*)StackAlloc(m, (uint)sizeof(tagBACNET_ENROLLMENT_INFO));
                info->objectId.type = (tagBACNET_OBJECT_TYPE)obj.Type;
                info->objectId.instance = obj.Instance;
                info->eventState = int.Parse(state.Elements[0], CultureInfo.InvariantCulture);
                info->notificationClass = obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_NOTIFICATION_CLASS, out nc) ? uint.Parse(nc.Elements[0], CultureInfo.InvariantCulture) : 0;
                info->pNext = (int)head;
                head = info;
            }
            callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, head, null);
        }, status => callback(hTransaction, status, null, null));
    }
    #endregion

    #region Device management
    /// <summary>
    /// Enables (0) or disables (1, 2) the device's communication for timeDuration minutes (0: until
    /// enabled again); a disabled device answers nothing. The device's password must match.
    /// </summary>
    public static tagBACNET_STATUS BACnetDeviceCommunicationControl(void* customer, void* hTransaction, uint deviceInstance, uint timeDuration, int enableDisable, string password, BACnetSimpleAckComplete callback)
    {
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            if (!PasswordMatches(dev, password, hTransaction, callback, m))
                return;
            callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, null);
            dev.SilentUntil = enableDisable != 1 ? DateTime.MinValue : timeDuration == 0 ? DateTime.MaxValue : DateTime.UtcNow.AddMinutes(timeDuration);
        }, status => callback(hTransaction, status, null));
    }

    /// <summary>
    /// Restarts the device: it acknowledges when the password matches, and answers again.
    /// </summary>
    public static tagBACNET_STATUS BACnetReinitializeDevice(void* customer, void* hTransaction, uint deviceInstance, int reinitializedState, string password, BACnetSimpleAckComplete callback)
    {
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            if (!PasswordMatches(dev, password, hTransaction, callback, m))
                return;
            callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, null);
            dev.SilentUntil = DateTime.MinValue;
        }, status => callback(hTransaction, status, null));
    }

    static bool PasswordMatches(SimDevice dev, string password, void* hTransaction, BACnetSimpleAckComplete callback, List<IntPtr> m)
    {
        if (string.IsNullOrEmpty(dev.Password) || dev.Password == password)
            return true;
        callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, Error(m, 2, SimNetwork.ErrorClassSecurity, SimNetwork.ErrorPasswordFailure));
        return false;
    }

    /// <summary>
    /// A life safety operation on an object, or on the whole device when pObjectId is null.
    /// </summary>
    public static tagBACNET_STATUS BACnetLifeSafetyOperation(void* customer, void* hTransaction, uint deviceInstance, uint processId, string requestingSource, int operation, tagBACNET_OBJECT_ID* pObjectId, BACnetSimpleAckComplete callback)
    {
        return ObjectService(hTransaction, deviceInstance, pObjectId, -1, callback);
    }
    #endregion
}

// Stand-in for the native BACnet stack: the client services. A request is queued to the stack's
// own thread, which asks the simulated device and answers through the callback the wrapper
// passed, as the native stack does when the reply arrives. A device that is absent or silenced
// does not answer: the request times out after the client's timeout and retries.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;

public static unsafe partial class Module1
{
    class Customer
    {
        public BACnetIAmHook IAm;
        public BACnetEventNotificationHook UnconfirmedEvent;
        public BACnetCOVNotificationHook Cov;
        public BACnetSubscribeCOVPropComplete CovPropComplete;
        public readonly List<Tuple<uint, tagBACNET_OBJECT_ID, int, uint>> Subscriptions = new List<Tuple<uint, tagBACNET_OBJECT_ID, int, uint>>();
        public readonly Dictionary<IntPtr, Tuple<BACnetDataPointValueCallback, Timer>> DataPoints = new Dictionary<IntPtr, Tuple<BACnetDataPointValueCallback, Timer>>();
    }

    static SimNetwork _network;
    static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
    static Thread _thread;
    static readonly Dictionary<IntPtr, Customer> _customers = new Dictionary<IntPtr, Customer>();
    static readonly HashSet<IntPtr> _pending = new HashSet<IntPtr>();
    static readonly HashSet<IntPtr> _stackBlocks = new HashSet<IntPtr>();
    static uint _timeout = 3000, _retries = 3;
    static readonly Dictionary<uint, Tuple<ushort, byte[]>> _bindings = new Dictionary<uint, Tuple<ushort, byte[]>>();

    #region Stack and customers
    /// <summary>
    /// Starts the stack with its configuration file. The network is read from the file that the
    /// ini's "network_file" key names, else from BACnetNetwork.xml beside the ini file, else from
    /// the sample beside this assembly.
    /// </summary>
    public static tagBACNET_STATUS BACnetInitClient(string configFile, uint deviceInstance, uint vendorId)
    {
        string dir = Path.GetDirectoryName(Path.GetFullPath(configFile ?? "."));
        string file = null;
        if (File.Exists(configFile))
            file = File.ReadAllLines(configFile).Select(l => l.Split(new[] { '=' }, 2))
                       .Where(kv => kv.Length == 2 && kv[0].Trim() == "network_file").Select(kv => kv[1].Trim()).FirstOrDefault();
        file = Path.Combine(dir, file ?? "BACnetNetwork.xml");
        if (!File.Exists(file))
            file = Path.Combine(Path.GetDirectoryName(typeof(Module1).Assembly.Location), "SampleNetwork.xml");
        try
        {
            _network = SimNetwork.Load(file);
        }
        catch (Exception)
        {
            _network = null;
            return tagBACNET_STATUS.BACNET_STATUS_BAD_CONFIG;
        }
        lock (_descriptions)
            _descriptions.Clear();
        lock (_bindings)
            _bindings.Clear();
        return tagBACNET_STATUS.BACNET_STATUS_OK;
    }

    public static void* BACnetOpenClientCustomer(int flags)
    {
        void* handle = LowMemory.Alloc(4);
        lock (_customers)
            _customers[(IntPtr)handle] = new Customer();
        return handle;
    }

    public static void BACnetCloseClientCustomer(void* customer)
    {
        Customer c = CustomerOf(customer);
        if (c == null)
            return;
        lock (_customers)
            _customers.Remove((IntPtr)customer);
        foreach (var dp in c.DataPoints.Values)
            if (dp.Item2 != null)
                dp.Item2.Dispose();
        LowMemory.Free(customer);
    }

    static Customer CustomerOf(void* customer)
    {
        Customer c;
        lock (_customers)
            _customers.TryGetValue((IntPtr)customer, out c);
        return c;
    }

    public static void BACnetRegisterClientHooks(void* customer, BACnetIAmHook iAm, BACnetIHaveHook iHave, BACnetEventNotificationHook confirmedEvent, BACnetEventNotificationHook unconfirmedEvent, BACnetCOVNotificationHook cov)
    {
        Customer c = CustomerOf(customer);
        if (c != null)
        {
            c.IAm = iAm;
            c.UnconfirmedEvent = unconfirmedEvent;
            c.Cov = cov;
        }
    }

    public static void BACnetRegisterClientCommunicationStateCallback(void* customer, int callback, int userArg)
    {
        // The simulated devices never change their communication state, so the callback is not kept.
    }

    public static void BACnetRegisterSubscribeCOVPropComplete(void* customer, BACnetSubscribeCOVPropComplete callback)
    {
        Customer c = CustomerOf(customer);
        if (c != null)
            c.CovPropComplete = callback;
    }

    /// <summary>
    /// Timeout and retries of confirmed requests; uint.MaxValue keeps the stack's default.
    /// </summary>
    public static void BACnetSetClientGlobalCommTimingParameters(uint timeout, uint segmentTimeout, uint retryCount, uint aliveCheckInterval, uint aliveCheckInterval2, byte reportErrors, byte extendedDeviceInfo)
    {
        _timeout = timeout == uint.MaxValue ? 3000 : timeout;
        _retries = retryCount == uint.MaxValue ? 3 : retryCount;
    }

    public static tagBACNET_STATUS BACnetCancelPendingConfirmedRequest(void* hTransaction)
    {
        lock (_pending)
            return _pending.Remove((IntPtr)hTransaction) ? tagBACNET_STATUS.BACNET_STATUS_OK : tagBACNET_STATUS.BACNET_STATUS_INVALID_PARAM;
    }

    /// <summary>
    /// Ends the handling of a confirmed service request from a device. The simulated devices send
    /// their event notifications unconfirmed, so no request waits for this.
    /// </summary>
    public static void BACnetSrvcResponseCbCompletion(void* hTransaction)
    {
    }

    /// <summary>
    /// Gives back a buffer of a reply before the stack would free it after the callback.
    /// </summary>
    public static void BACnetFreeStackAllocatedMemory(int p)
    {
        lock (_stackBlocks)
            if (!_stackBlocks.Remove((IntPtr)p))
                return;
        LowMemory.Free((void*)p);
    }

    static void* StackAlloc(List<IntPtr> owner, uint size)
    {
        void* p = LowMemory.Alloc(size);
        lock (_stackBlocks)
            _stackBlocks.Add((IntPtr)p);
        if (owner != null)
            owner.Add((IntPtr)p);
        return p;
    }

    static void Post(Action action)
    {
        lock (_queue)
            if (_thread == null)
            {
                _thread = new Thread(() => { foreach (Action a in _queue.GetConsumingEnumerable()) a(); }) { IsBackground = true, Name = "BACnet stack" };
                _thread.Start();
            }
        _queue.Add(action);
    }

    /// <summary>
    /// Runs an answer on the stack's thread and then frees the reply's memory that the wrapper
    /// has not given back; a cancelled request is not answered.
    /// </summary>
    static void Answer(void* hTransaction, Action<List<IntPtr>> answer)
    {
        if (hTransaction != null)
            lock (_pending)
                if (!_pending.Remove((IntPtr)hTransaction))
                    return;
        var memory = new List<IntPtr>();
        try
        {
            answer(memory);
        }
        finally
        {
            foreach (IntPtr p in memory)
                BACnetFreeStackAllocatedMemory((int)p);
        }
    }

    /// <summary>
    /// Sends a confirmed request to a device: the device answers, or, absent or silenced, the
    /// request times out.
    /// </summary>
    static tagBACNET_STATUS Request(void* hTransaction, uint deviceInstance, Action<SimDevice, List<IntPtr>> answer, Action<tagBACNET_STATUS> fail)
    {
        if (_network == null)
            return tagBACNET_STATUS.BACNET_STATUS_NOT_INITIALIZED;
        lock (_pending)
            _pending.Add((IntPtr)hTransaction);
        SimDevice dev = Route(deviceInstance);
        Post(() =>
        {
            if (dev != null && !dev.IsSilent)
                Answer(hTransaction, m => answer(dev, m));
            else
            {
                Timer timer = null;
                timer = new Timer(_ => { timer.Dispose(); Post(() => Answer(hTransaction, m => fail(tagBACNET_STATUS.BACNET_STATUS_TIMEOUT))); },
                                  null, (int)Math.Min(int.MaxValue, (long)_timeout * (_retries + 1)), Timeout.Infinite);
            }
        });
        return tagBACNET_STATUS.BACNET_STATUS_OK;
    }

    /// <summary>
    /// Binds a device instance to an address (a static binding): requests to the instance then go
    /// to that address, and the device there answers them.
    /// </summary>
    public static tagBACNET_STATUS BACnetAddStaticDeviceAddressBinding(uint deviceInstance, tagBACNET_ADDRESS* address)
    {
        var mac = new byte[Math.Min((int)address->len, 8)];
        for (int i = 0; i < mac.Length; i++)
            mac[i] = address->adr[i];
        lock (_bindings)
            _bindings[deviceInstance] = Tuple.Create(address->net, mac);
        return tagBACNET_STATUS.BACNET_STATUS_OK;
    }

    /// <summary>
    /// The device that a request to the instance reaches: the one at the instance's bound address,
    /// else the one of that instance.
    /// </summary>
    static SimDevice Route(uint deviceInstance)
    {
        Tuple<ushort, byte[]> address;
        lock (_bindings)
            if (!_bindings.TryGetValue(deviceInstance, out address))
                return _network.Find(deviceInstance);
        return _network.Devices.Find(d => d.Net == address.Item1 && d.Mac.SequenceEqual(address.Item2));
    }

    static tagBACNET_ERROR* Error(List<IntPtr> memory, int errorType, int errorClass, int errorCode)
    {
        var err = (tagBACNET_ERROR*)StackAlloc(memory, (uint)sizeof(tagBACNET_ERROR));
        err->errorType = errorType;
        err->errorClass = errorClass;
        err->errorCode = errorCode;
        return err;
    }

    static tagBACNET_ADDRESS* AddressOf(SimDevice dev, List<IntPtr> memory)
    {
        var addr = (tagBACNET_ADDRESS*)StackAlloc(memory, (uint)sizeof(tagBACNET_ADDRESS));
        addr->net = dev.Net;
        addr->len = (byte)Math.Min(dev.Mac.Length, 8);
        for (int i = 0; i < addr->len; i++)
            addr->adr[i] = dev.Mac[i];
        return addr;
    }
    #endregion

    #region Who-Is
    /// <summary>
    /// Every device whose instance lies in the range answers with an I-Am.
    /// </summary>
    public static tagBACNET_STATUS BACnetWhoIs(void* customer, uint lowLimit, uint highLimit)
    {
        Customer c = CustomerOf(customer);
        if (_network == null || c == null)
            return tagBACNET_STATUS.BACNET_STATUS_NOT_INITIALIZED;
        foreach (SimDevice dev in _network.Devices.Where(d => d.Instance >= lowLimit && d.Instance <= highLimit))
        {
            SimDevice device = dev;
            Post(() =>
            {
                if (device.IsSilent || c.IAm == null)
                    return;
                Answer(null, m =>
                {
                    var iAm = (tagBACNET_I_AM_INFO*)StackAlloc(m, (uint)sizeof(tagBACNET_I_AM_INFO));
                    iAm->deviceIdentifier = device.Instance;
                    iAm->maxAPDULengthAccepted = device.MaxApdu;
                    iAm->segmentationSupported = device.Segmentation;
                    iAm->vendorId = device.VendorId;
                    c.IAm(null, AddressOf(device, m), null, iAm);
                });
            });
        }
        return tagBACNET_STATUS.BACNET_STATUS_OK;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Reads a property: arrayIndex -1 reads it whole, 0 an array's size, n its n-th element.
    /// Fills the contents, or returns the error code (class in errorClass).
    /// </summary>
    static int ReadValue(SimDevice dev, tagBACNET_OBJECT_ID objectId, int propertyId, int arrayIndex, tagBACNET_PROPERTY_CONTENTS* contents, List<IntPtr> memory, out int errorClass)
    {
        errorClass = SimNetwork.ErrorClassObject;
        SimObject obj = dev.Find((int)objectId.type, objectId.instance);
        if (obj == null)
            return SimNetwork.ErrorUnknownObject;
        errorClass = SimNetwork.ErrorClassProperty;
        SimProperty p = SimNetwork.Read(dev, obj, propertyId);
        if (p == null)
            return SimNetwork.ErrorUnknownProperty;
        if (arrayIndex >= 0 && !p.IsArray)
            return SimNetwork.ErrorPropertyIsNotAnArray;
        if (arrayIndex > p.Elements.Count)
            return SimNetwork.ErrorInvalidArrayIndex;
        if (arrayIndex == 0)
            Encode(contents, (int)tagBACNET_DATA_TYPE.BACNET_UNSIGNED, new List<string> { p.Elements.Count.ToString(CultureInfo.InvariantCulture) }, memory);
        else
            Encode(contents, p.DataType, arrayIndex > 0 ? new List<string> { p.Elements[arrayIndex - 1] } : p.Elements, memory);
        return 0;
    }

    /// <summary>
    /// BACnet abort reason of a reply that needs segments the device cannot send.
    /// </summary>
    const int AbortSegmentationNotSupported = 4;

    /// <summary>
    /// True when a device that cannot segment (segmentation 3, none) would have to send a reply
    /// longer than its max APDU: it then aborts with segmentation-not-supported. A ReadProperty
    /// reply's header takes 15 bytes; a ReadPropertyMultiple's 3, 7 per object and 4 per result.
    /// </summary>
    static bool TooLong(SimDevice dev, int replySize)
    {
        return dev.Segmentation == 3 && replySize > dev.MaxApdu;
    }

    /// <summary>
    /// Encoded size of the elements: a string its bytes and 3, a double 10, NULL 1, any other
    /// element (an object identifier, a real, an unsigned...) 5.
    /// </summary>
    static int EncodedSize(tagBACNET_PROPERTY_CONTENTS* contents)
    {
        int dataType = contents->dataType;
        return PrintElements(contents).Sum(e => e == "NULL" ? 1
            : dataType == (int)tagBACNET_DATA_TYPE.BACNET_CHARACTER_STRING ? 3 + System.Text.Encoding.UTF8.GetByteCount(Unquote(e))
            : dataType == (int)tagBACNET_DATA_TYPE.BACNET_DOUBLE ? 10 : 5);
    }

    public static tagBACNET_STATUS BACnetReadProperty(void* customer, void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID objectId, tagBACNET_PROPERTY_ID propertyId, int arrayIndex, BACnetReadPropertyComplete callback)
    {
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            var contents = (tagBACNET_PROPERTY_CONTENTS*)StackAlloc(m, (uint)sizeof(tagBACNET_PROPERTY_CONTENTS));
            int errorClass;
            int code = ReadValue(dev, objectId, (int)propertyId, arrayIndex, contents, m, out errorClass);
            tagBACNET_OBJECT_ID id = objectId;
            if (code == 0 && TooLong(dev, 15 + EncodedSize(contents)))
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_BACNET_ABORT, &id, propertyId, arrayIndex, null, Error(m, 0, AbortSegmentationNotSupported, 0));
            else
                callback(hTransaction, code == 0 ? tagBACNET_STATUS.BACNET_STATUS_OK : tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, &id, propertyId, arrayIndex,
                         code == 0 ? contents : null, code == 0 ? null : Error(m, 2, errorClass, code));
        }, status =>
        {
            tagBACNET_OBJECT_ID id = objectId;
            callback(hTransaction, status, &id, propertyId, arrayIndex, null, null);
        });
    }

    /// <summary>
    /// Reads several properties of several objects; 'all' (and 'required', 'optional': the
    /// simulation does not tell them apart) reads every property of an object.
    /// The result holds one result list per object, in the order the objects are first named.
    /// </summary>
    public static tagBACNET_STATUS BACnetReadPropertyMultiple(void* customer, void* hTransaction, uint deviceInstance, int count, tagBACNET_OBJECT_ID* objectIds, tagBACNET_PROPERTY_ID* propertyIds, int* arrayIndexes, BACnetReadPropertyMultipleComplete callback)
    {
        var requests = new List<Tuple<tagBACNET_OBJECT_ID, int, int>>();
        for (int i = 0; i < count; i++)
            requests.Add(Tuple.Create(objectIds[i], (int)propertyIds[i], arrayIndexes[i]));
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            var objects = requests.Select(r => r.Item1).Distinct().ToList();
            var result = (tagBACNET_READ_RAW_RESULT_LIST*)StackAlloc(m, (uint)sizeof(tagBACNET_READ_RAW_RESULT_LIST));
            var lists = (tagBACNET_READ_RESULT_LIST*)StackAlloc(m, (uint)(objects.Count * sizeof(tagBACNET_READ_RESULT_LIST)));
            result->iNumObjects = objects.Count;
            result->pElements = (int)lists;
            int size = 3 + 7 * objects.Count;
            for (int k = 0; k < objects.Count; k++)
            {
                SimObject obj = dev.Find((int)objects[k].type, objects[k].instance);
                var items = new List<Tuple<int, int>>();
                foreach (var r in requests.Where(r => r.Item1.Equals(objects[k])))
                    if ((r.Item2 == (int)tagBACNET_PROPERTY_ID.PROP_ALL || r.Item2 == (int)tagBACNET_PROPERTY_ID.PROP_REQUIRED || r.Item2 == (int)tagBACNET_PROPERTY_ID.PROP_OPTIONAL) && obj != null)
                        items.AddRange(SimNetwork.PropertyIds(obj).Select(id => Tuple.Create(id, -1)));
                    else
                        items.Add(Tuple.Create(r.Item2, r.Item3));
                var results = (tagBACNET_READ_RESULT_ITEM*)StackAlloc(m, (uint)(Math.Max(1, items.Count) * sizeof(tagBACNET_READ_RESULT_ITEM)));
                lists[k].objectID = objects[k];
                lists[k].listCount = items.Count;
                lists[k].pResults = (int)results;
                for (int y = 0; y < items.Count; y++)
                {
                    int errorClass;
                    results[y].propertyID = (tagBACNET_PROPERTY_ID)items[y].Item1;
                    results[y].arrayIndex = items[y].Item2;
                    int code = ReadValue(dev, objects[k], items[y].Item1, items[y].Item2, &results[y].contents, m, out errorClass);
                    results[y].bOk = code == 0 ? 1 : 0;
                    if (code != 0)
                        results[y].error = new tagBACNET_ERROR { errorType = 2, errorClass = errorClass, errorCode = code };
                    size += 4 + (code == 0 ? EncodedSize(&results[y].contents) : 6);
                }
            }
            if (TooLong(dev, size))
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_BACNET_ABORT, null, Error(m, 0, AbortSegmentationNotSupported, 0));
            else
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, result, null);
        }, status => callback(hTransaction, status, null, null));
    }

    /// <summary>
    /// Writes a property with a priority. The device then notifies its COV subscribers and the
    /// watched data points, and sends an event notification when the event state changed.
    /// </summary>
    public static tagBACNET_STATUS BACnetWriteProperty(void* customer, void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID objectId, tagBACNET_PROPERTY_ID propertyId, int arrayIndex, uint priority, tagBACNET_PROPERTY_CONTENTS* pValue, BACnetSimpleAckComplete callback)
    {
        int dataType = pValue->dataType;
        List<string> elements = PrintElements(pValue);
        Customer c = CustomerOf(customer);
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            int errorClass = SimNetwork.ErrorClassObject;
            SimObject obj = dev.Find((int)objectId.type, objectId.instance);
            SimProperty state;
            string oldState = obj != null && obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_EVENT_STATE, out state) ? state.Elements[0] : null;
            int code = obj == null ? SimNetwork.ErrorUnknownObject : SimNetwork.Write(obj, (int)propertyId, arrayIndex, dataType, elements, priority, out errorClass);
            callback(hTransaction, code == 0 ? tagBACNET_STATUS.BACNET_STATUS_OK : tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, code == 0 ? null : Error(m, 2, errorClass, code));
            if (code == 0 && c != null)
                Changed(c, dev, obj, oldState);
        }, status => callback(hTransaction, status, null));
    }

    /// <summary>
    /// What a device sends after one of its objects changed.
    /// </summary>
    static void Changed(Customer c, SimDevice dev, SimObject obj, string oldState)
    {
        var id = new tagBACNET_OBJECT_ID { type = (tagBACNET_OBJECT_TYPE)obj.Type, instance = obj.Instance };
        List<Tuple<uint, tagBACNET_OBJECT_ID, int, uint>> subscriptions;
        lock (c.Subscriptions)
            subscriptions = c.Subscriptions.Where(s => s.Item1 == dev.Instance && s.Item2.Equals(id)).ToList();
        foreach (var s in subscriptions)
            NotifyCov(c, dev, obj, s.Item3, s.Item4);
        List<IntPtr> points;
        lock (c.DataPoints)
            points = c.DataPoints.Keys.Where(k => ((RegisteredDataPoint*)k)->deviceInstance == dev.Instance && ((RegisteredDataPoint*)k)->objectId.Equals(id)).ToList();
        foreach (IntPtr p in points)
            SendDataPoint(c, (RegisteredDataPoint*)p, false);
        SimProperty state;
        if (oldState != null && obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_EVENT_STATE, out state) && state.Elements[0] != oldState && c.UnconfirmedEvent != null)
            Answer(null, m =>
            {
                var info = (tagBACNET_EVENT_NOTIF_INFO*)StackAlloc(m, (uint)sizeof(tagBACNET_EVENT_NOTIF_INFO));
                SimProperty nc;
                info->initiatingDevice = dev.Instance;
                info->eventObject = id;
                info->timeStamp.tag = 2;
                info->timeStamp.dateTime = DateTimeOf(DateTime.Now);
                info->notificationClass = obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_NOTIFICATION_CLASS, out nc) ? uint.Parse(nc.Elements[0], CultureInfo.InvariantCulture) : 0;
                info->fromState = int.Parse(oldState, CultureInfo.InvariantCulture);
                info->toState = int.Parse(state.Elements[0], CultureInfo.InvariantCulture);
                info->notifyType = 0;
                Enrollment(dev, obj, info);
                c.UnconfirmedEvent(null, AddressOf(dev, m), null, info);
            });
    }
    #endregion

    #region Logs
    /// <summary>
    /// Reads log records of a trend log, an event log or a trend log multiple: rangeType as
    /// 003's eBACnetRangeType (1 by position, 2 by time, 3 by time range, 4 by sequence number;
    /// else all); reference is the position or sequence number, referenceTime and endTime (OLE
    /// dates) the times; count &lt; 0 reads backwards.
    /// </summary>
    public static tagBACNET_STATUS BACnetReadRange(void* customer, void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID objectId, tagBACNET_PROPERTY_ID propertyId, int arrayIndex, int rangeType, uint reference, double referenceTime, double endTime, int count, BACnetReadRangeComplete callback)
    {
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            SimObject obj = dev.Find((int)objectId.type, objectId.instance);
            bool isEventLog = objectId.type == tagBACNET_OBJECT_TYPE.OBJECT_EVENT_LOG, isMultiple = objectId.type == tagBACNET_OBJECT_TYPE.OBJECT_TRENDLOG_MULTIPLE;
            if (obj == null || propertyId != tagBACNET_PROPERTY_ID.PROP_LOG_BUFFER || !(isEventLog || isMultiple || objectId.type == tagBACNET_OBJECT_TYPE.OBJECT_TRENDLOG))
            {
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, null,
                         obj == null ? Error(m, 2, SimNetwork.ErrorClassObject, SimNetwork.ErrorUnknownObject) : Error(m, 2, SimNetwork.ErrorClassProperty, SimNetwork.ErrorUnknownProperty));
                return;
            }
            var records = obj.Records;
            int first = 0, n = records.Count;
            if (rangeType == 3)
            {
                DateTime begin = DateTime.FromOADate(referenceTime), end = DateTime.FromOADate(endTime);
                first = records.FindIndex(r => (DateTime)r.Attribute("time") >= begin);
                n = first < 0 ? 0 : records.Skip(first).TakeWhile(r => (DateTime)r.Attribute("time") <= end).Count();
            }
            else if (rangeType == 1 || rangeType == 4)
                first = rangeType == 1 ? (int)reference - 1 : records.FindIndex(r => (uint)r.Attribute("seq") == reference);
            else if (rangeType == 2)
            {
                DateTime t = DateTime.FromOADate(referenceTime);
                first = count >= 0 ? records.FindIndex(r => (DateTime)r.Attribute("time") > t) : records.FindLastIndex(r => (DateTime)r.Attribute("time") < t);
            }
            if (rangeType == 1 || rangeType == 2 || rangeType == 4)
            {
                if (first < 0 || first >= records.Count)
                    n = 0;
                else if (count >= 0)
                    n = Math.Min(count, records.Count - first);
                else
                {
                    n = Math.Min(-count, first + 1);
                    first = first - n + 1;
                }
            }
            int size = isEventLog ? sizeof(tagBACNET_EVENT_LOG_RECORD) : isMultiple ? sizeof(tagBACNET_LOG_MULTIPLE_RECORD) : sizeof(tagBACNET_LOG_RECORD);
            var result = (tagBACNET_READ_RANGE_RESULT*)StackAlloc(m, (uint)sizeof(tagBACNET_READ_RANGE_RESULT));
            byte* elements = (byte*)StackAlloc(m, (uint)(Math.Max(1, n) * size));
            result->objectID = objectId;
            result->propertyID = propertyId;
            result->arrayIndex = arrayIndex;
            result->resultElementCount = n;
            result->pElements = (int)elements;
            for (int i = 0; i < n; i++)
            {
                XElement r = records[first + i];
                if (i == 0)
                    result->firstSequenceNumber = (uint)r.Attribute("seq");
                if (isEventLog)
                    EventLogRecord((tagBACNET_EVENT_LOG_RECORD*)(elements + i * size), r, m);
                else if (isMultiple)
                    LogMultipleRecord((tagBACNET_LOG_MULTIPLE_RECORD*)(elements + i * size), r, m);
                else
                    LogRecord((tagBACNET_LOG_RECORD*)(elements + i * size), r);
            }
            callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, result, null);
        }, status => callback(hTransaction, status, null, null));
    }

    /// <summary>
    /// &lt;record seq time type="eBACnetLogRecordType value" statusFlags&gt;value&lt;/record&gt;
    /// </summary>
    static void LogRecord(tagBACNET_LOG_RECORD* rec, XElement r)
    {
        var inv = CultureInfo.InvariantCulture;
        rec->sequenceNumber = (uint)r.Attribute("seq");
        rec->timeStamp = DateTimeOf((DateTime)r.Attribute("time"));
        rec->logDatumType = (int)r.Attribute("type");
        rec->statusFlags = (uint?)r.Attribute("statusFlags") ?? 0;
        switch (rec->logDatumType)
        {
            case 2:
            case 9:
                rec->realValue = float.Parse(r.Value, inv);
                break;
            case 5:
                rec->signedValue = int.Parse(r.Value, inv);
                break;
            case 1:
                rec->unsignedValue = r.Value.Trim() == "TRUE" || r.Value.Trim() == "1" ? 1u : 0u;
                break;
            default:
                rec->unsignedValue = uint.Parse("0" + r.Value.Trim(), inv);
                break;
        }
    }

    /// <summary>
    /// &lt;record seq time status="bits"/&gt;, &lt;record seq time timeChange="seconds"/&gt; or
    /// &lt;record seq time&gt; with one &lt;datum type&gt;EPICS text&lt;/datum&gt; per logged
    /// property (type as in &lt;property&gt;)
    /// </summary>
    static void LogMultipleRecord(tagBACNET_LOG_MULTIPLE_RECORD* rec, XElement r, List<IntPtr> memory)
    {
        var data = r.Elements("datum").ToList();
        var contents = (tagBACNET_PROPERTY_CONTENTS*)StackAlloc(memory, (uint)(Math.Max(1, data.Count) * sizeof(tagBACNET_PROPERTY_CONTENTS)));
        rec->sequenceNumber = (uint)r.Attribute("seq");
        rec->timeStamp = DateTimeOf((DateTime)r.Attribute("time"));
        rec->logDatumType = r.Attribute("status") != null ? 0 : r.Attribute("timeChange") != null ? 2 : 1;
        rec->logStatus = (uint?)r.Attribute("status") ?? 0;
        rec->timeChange = (float?)r.Attribute("timeChange") ?? 0;
        rec->logDataCount = data.Count;
        rec->pLogData = (int)contents;
        for (int i = 0; i < data.Count; i++)
            Encode(contents + i, (int)data[i].Attribute("type"), new List<string> { data[i].Value.Trim() }, memory);
    }

    /// <summary>
    /// &lt;record seq time status="bits"/&gt; or &lt;record seq time objectType objectInstance from
    /// to notifyType eventType priority notificationClass&gt;message&lt;/record&gt;
    /// </summary>
    static void EventLogRecord(tagBACNET_EVENT_LOG_RECORD* rec, XElement r, List<IntPtr> memory)
    {
        rec->sequenceNumber = (uint)r.Attribute("seq");
        rec->timeStamp = DateTimeOf((DateTime)r.Attribute("time"));
        rec->logDatumType = r.Attribute("status") != null ? 0 : 1;
        rec->logStatus = (uint?)r.Attribute("status") ?? 0;
        rec->eventObject.type = (tagBACNET_OBJECT_TYPE)((int?)r.Attribute("objectType") ?? 0);
        rec->eventObject.instance = (uint?)r.Attribute("objectInstance") ?? 0;
        rec->fromState = (int?)r.Attribute("from") ?? 0;
        rec->toState = (int?)r.Attribute("to") ?? 0;
        rec->notifyType = (int?)r.Attribute("notifyType") ?? 0;
        rec->eventType = (int?)r.Attribute("eventType") ?? 0;
        rec->priority = (int?)r.Attribute("priority") ?? 0;
        rec->notificationClass = (uint?)r.Attribute("notificationClass") ?? 0;
        rec->message = StringOf(r.Value, memory);
    }

    static tagBACNET_STRING StringOf(string text, List<IntPtr> memory)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        byte* p = (byte*)StackAlloc(memory, (uint)bytes.Length + 1);
        Marshal.Copy(bytes, 0, (IntPtr)p, bytes.Length);
        return new tagBACNET_STRING { length = bytes.Length, pData = (int)p };
    }

    static tagBACNET_DATE_TIME DateTimeOf(DateTime t)
    {
        var dt = new tagBACNET_DATE_TIME();
        dt.date.year = (byte)(t.Year - 1900);
        dt.date.month = (byte)t.Month;
        dt.date.day = (byte)t.Day;
        dt.date.dayOfWeek = (byte)(t.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)t.DayOfWeek);
        dt.time.hour = (byte)t.Hour;
        dt.time.minute = (byte)t.Minute;
        dt.time.second = (byte)t.Second;
        dt.time.hundredths = (byte)(t.Millisecond / 10);
        return dt;
    }
    #endregion
}

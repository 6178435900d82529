/*
 * Wraps a native BACnet client stack behind static methods. InitializeClient starts the stack,
 * creates the one TheClient and registers its hook delegates. Each request maps an invoke id to an
 * IBACnetClientCaller through Send, then passes a static completion delegate to the native call.
 * When the reply arrives, the completion takes the caller back out of the map, turns native
 * results into managed properties, errors or log records, and hands them over, swallowing any
 * exception the caller throws. InitializeClient has to succeed first; until then Send and WhoIs
 * report NOT_INITIALIZED. ReadPropertyMultiple keeps its requested calls in a static dictionary
 * from sending until completion.
 */
using System;
using System.Collections;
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
        #region ### INITIALIZATION ###
        /// <summary>
        /// Starts the stack with the configuration (ini) file, makes the client and registers its
        /// hooks. On failure LastDirectError tells why and there is no client.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool InitializeClient(uint deviceInstance, uint vendorId, string vendorName, string configFile, string location, string description, string objectName, string modelName, string applicationName, string applicationVersion, BACnetApduProperties apduProperties)
        {
            BACnetConverter.InitializeApi();
            // Cleared first, so that after a success it holds null rather than an error left by an
            // earlier call.
            LastDirectError = null;
            tagBACNET_STATUS status = Module1.BACnetInitClient(configFile, deviceInstance, vendorId);
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                // The native status is cast numerically to eBACnetStatus. TheClient is not
                // assigned on this path.
                LastDirectError = new BACnetErrorReply("InitializeClient", (eBACnetStatus)status);
                return false;
            }
            // The client is created only after the stack has started, because its handle and hook
            // delegates are registered just below.
            TheClient = new BACnetClient();
            // The start's APDU timeout, retries and segment timeout govern the client's requests.
            BACnetClientGlobalCommTimingParameters timing = ClientGlobalTimingParameters;
            timing.Timeout = (int)apduProperties.nTimeout;
            timing.RetryCount = (int)apduProperties.nRetryCount;
            timing.SegmentTimeout = (int)apduProperties.nSegmentTimeout;
            ClientGlobalTimingParameters = timing;
            // The same handle goes to every request call in this class, which ties each request to
            // this client's registrations.
            void* handle = TheClient._customerHandle.ToPointer();
            Module1.BACnetRegisterClientHooks(handle, TheClient.ProcHookIamReply, TheClient.ProcHookIHaveReply, TheClient.ProcHookConfEventNotification, TheClient.ProcHookUnconfEventNotification, TheClient.ProcHookCOVNotification);
            Module1.BACnetRegisterSubscribeCOVPropComplete(handle, TheClient.ProcClientUnsubscribeComplete);
            // Set only after both hook registrations have been made.
            isInit = true;
            return true;
        }

        /// <summary>
        /// Sends a Who-Is for the instance range; each I-Am comes back through ProcHookIamReply.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool WhoIs(uint lowLimit, uint highLimit)
        {
            LastDirectError = null;
            // Without a client the native call is skipped and NOT_INITIALIZED is reported exactly
            // like a failed send. For example, WhoIs(0, 100) before InitializeClient returns false
            // with LastDirectError set.
            tagBACNET_STATUS status = TheClient == null ? tagBACNET_STATUS.BACNET_STATUS_NOT_INITIALIZED : Module1.BACnetWhoIs(TheClient._customerHandle.ToPointer(), lowLimit, highLimit);
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
                LastDirectError = new BACnetErrorReply("WhoIs", (eBACnetStatus)status);
            return status == tagBACNET_STATUS.BACNET_STATUS_OK;
        }
        #endregion

        #region ### INVOKES ###
        /// <summary>
        /// A new invoke id: the address of a zeroed InvokeHelper in native memory.
        /// </summary>
        public static IntPtr GetInvokeId()
        {
            // The id is the address of this allocation, so ids differ as long as each block stays
            // allocated. This method never frees it.
            InvokeHelper* hlp = (InvokeHelper*)Module1.malloc((uint)sizeof(InvokeHelper));
            // Zeroed so that the helper starts with no leftover content from earlier use of the
            // memory.
            Module1.memset(hlp, 0, (uint)sizeof(InvokeHelper));
            return new IntPtr(hlp);
        }

        /// <summary>
        /// A copy of the pending invokes, safe to enumerate while replies remove entries.
        /// </summary>
        internal Dictionary<IntPtr, IBACnetClientCaller> GetInvokeDict()
        {
            try
            {
                // The copy is made while holding _lockObjectInvokeDict, and callers enumerate the
                // copy after the lock is released.
                Monitor.Enter(_lockObjectInvokeDict);
                return new Dictionary<IntPtr, IBACnetClientCaller>(_invokeDict);
            }
            finally
            {
                Monitor.Exit(_lockObjectInvokeDict);
            }
        }

        /// <summary>
        /// Cancels every pending request in the stack and forgets it; the ids stay with their
        /// callers, who release them.
        /// </summary>
        void CleanupInvokes()
        {
            // Iterating a snapshot lets RemoveInvoke change the live map while the loop runs.
            foreach (IntPtr key in GetInvokeDict().Keys)
            {
                // The stack cancels the request before its mapping is dropped.
                Module1.BACnetCancelPendingConfirmedRequest(key.ToPointer());
                RemoveInvoke(key);
            }
        }

        /// <summary>
        /// Maps the id to the caller and sends the request. An id of -1 gets a new one. If the
        /// request is not sent, the mapping is dropped, LastDirectError is set and -1 is returned.
        /// </summary>
        static IntPtr Send(IntPtr invokeId, IBACnetClientCaller caller, string function, Func<IntPtr, tagBACNET_STATUS> send)
        {
            LastDirectError = null;
            // -1 is the sentinel for "allocate for me". An id allocated here is released here if
            // sending fails; a caller-supplied id is never released by Send.
            bool ownId = invokeId.ToInt64() == -1;
            if (ownId)
                invokeId = GetInvokeId();
            // This stays the result when there is no client, or when SetInvoke gives back a
            // different id; in both cases nothing is sent.
            tagBACNET_STATUS status = tagBACNET_STATUS.BACNET_STATUS_NOT_INITIALIZED;
            if (TheClient != null && TheClient.SetInvoke(invokeId, caller) == invokeId)
            {
                // The mapping exists before sending, because the completion handlers look the
                // caller up by this id.
                status = send(invokeId);
                // A failed send leaves no mapping behind, so no later completion can reach this
                // caller.
                if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
                    TheClient.RemoveInvoke(invokeId);
            }
            if (status == tagBACNET_STATUS.BACNET_STATUS_OK)
                return invokeId;
            if (ownId)
                ReleaseInvokeId(invokeId);
            LastDirectError = new BACnetErrorReply(function, (eBACnetStatus)status);
            // Callers test for -1 and then read LastDirectError.
            return new IntPtr(-1);
        }

        /// <summary>
        /// The caller of an answered request; its mapping is removed.
        /// </summary>
        static IBACnetClientCaller TakeCaller(IntPtr invokeId)
        {
            // Read into a local once, so the null check and both calls use the same client.
            BACnetClient client = TheClient;
            if (client == null)
                return null;
            IBACnetClientCaller caller = client.GetCaller(invokeId);
            // After removal the id no longer maps to this caller.
            client.RemoveInvoke(invokeId);
            return caller;
        }

        static BACnetErrorReply ErrorReply(string function, tagBACNET_STATUS status, tagBACNET_ERROR* pError)
        {
            // CreateBACnetErrorReply takes an sbyte* name, so the name is copied into unmanaged
            // ANSI memory; the finally frees it even when the conversion throws.
            IntPtr name = Marshal.StringToHGlobalAnsi(function);
            try
            {
                return BACnetConverter.CreateBACnetErrorReply((sbyte*)name.ToPointer(), status, pError);
            }
            finally
            {
                Marshal.FreeHGlobal(name);
            }
        }

        /// <summary>
        /// Completion of a request answered by a simple ack: hands the caller its reply.
        /// </summary>
        static BACnetSimpleAckComplete SimpleAck(string function, Action<IBACnetClientCaller, IntPtr, eBACnetStatus, BACnetErrorReply> receive)
        {
            // The lambda captures function and receive, so one completion delegate serves every
            // request of that kind.
            return (hTransaction, status, pError) =>
            {
                IntPtr invokeId = new IntPtr(hTransaction);
                IBACnetClientCaller caller = TakeCaller(invokeId);
                // A reply whose id has no mapping (cancelled, or the client is gone) is dropped
                // without converting its error.
                if (caller == null)
                    return;
                BACnetErrorReply err = status == tagBACNET_STATUS.BACNET_STATUS_OK ? null : ErrorReply(function, status, pError);
                try
                {
                    // Exceptions from the caller are swallowed so that none propagates into the
                    // stack's callback.
                    receive(caller, invokeId, (eBACnetStatus)status, err);
                }
                catch (System.Exception)
                {
                }
            };
        }

        /// <summary>
        /// The device's instance, once the stack has bound it to the device's address where it
        /// has one (a static binding), so that the request goes to that address.
        /// </summary>
        static uint Bound(BACnetDeviceInstanceBase device)
        {
            // A static binding is added only when the device carries a non-empty address.
            if (device.Addr.len > 0 && device.Addr.adr != null)
            {
                // The length is clamped to the smallest of len, the array length and 8. For
                // example, len 12 with a 6-byte array copies 6 bytes, and len 10 with a 10-byte
                // array copies 8.
                tagBACNET_ADDRESS addr = new tagBACNET_ADDRESS { net = device.Addr.net, len = (byte)Math.Min(Math.Min((int)device.Addr.len, device.Addr.adr.Length), 8) };
                for (int i = 0; i < addr.len; i++)
                    addr.adr[i] = device.Addr.adr[i];
                // This runs on every request to an addressed device, before the instance number is
                // returned.
                Module1.BACnetAddStaticDeviceAddressBinding(device.InstNumber, &addr);
            }
            return device.InstNumber;
        }

        static tagBACNET_OBJECT_ID NativeId(BACnetObjectId objId)
        {
            tagBACNET_OBJECT_ID id;
            // The managed type's numeric Value is cast straight to the native object type.
            id.type = (tagBACNET_OBJECT_TYPE)objId.type.Value;
            id.instance = objId.instNumber;
            return id;
        }

        static string PasswordOf(byte[] password, int lengthOfPassword, eBACnetStringType stringtype, int codePage)
        {
            if (password == null)
                return null;
            // UTF-8 is used for Utf8 strings or code page 0; otherwise the code page's encoding is
            // used, for example 1252 for a non-UTF-8 string with codePage 1252.
            Encoding enc = stringtype == eBACnetStringType.Utf8 || codePage == 0 ? Encoding.UTF8 : Encoding.GetEncoding(codePage);
            // The length is clamped to the array. For example, lengthOfPassword 10 with 6 bytes
            // decodes 6 bytes.
            return enc.GetString(password, 0, Math.Min(lengthOfPassword, password.Length));
        }
        #endregion

        #region ### PROPERTIES ###
        public static IntPtr ReadProperty(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId objId, int propId, int arrayIndex)
        {
            // Bound(device) runs inside the send lambda, so the static binding is added only after
            // the client check and the mapping have succeeded.
            return Send(invokeId, caller, "ReadProperty", id => Module1.BACnetReadProperty(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), NativeId(objId), (tagBACNET_PROPERTY_ID)propId, arrayIndex, _procReadPropertyComplete));
        }

        /// <summary>
        /// Kept in a static readonly field, so the delegate handed to the stack stays reachable
        /// while the type is loaded.
        /// </summary>
        static readonly BACnetReadPropertyComplete _procReadPropertyComplete = ProcReadPropertyComplete;

        static void ProcReadPropertyComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_OBJECT_ID* pObjectId, tagBACNET_PROPERTY_ID propertyId, int arrayIndex, tagBACNET_PROPERTY_CONTENTS* pContents, tagBACNET_ERROR* pError)
        {
            IntPtr invokeId = new IntPtr(hTransaction);
            IBACnetClientCaller caller = TakeCaller(invokeId);
            if (caller == null)
                return;
            BACnetPropertyBase prop = null;
            BACnetErrorReply err = null;
            if (status == tagBACNET_STATUS.BACNET_STATUS_OK)
                prop = BACnetConverter.InitializeBACnetPropertyBase((BACnetObjectType)(int)pObjectId->type, (BACnetPropertyId)(int)propertyId, pContents, arrayIndex);
            else
                err = ErrorReply("ReadProperty", status, pError);
            try
            {
                // Exactly one of prop and err is non-null.
                caller.ReceiveReadPropertyAnswer(invokeId, prop, err);
            }
            catch (System.Exception)
            {
            }
        }

        public static IntPtr ReadPropertyMultiple(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, List<ReadPropertyCall> readProps)
        {
            int count = readProps.Count;
            var objectIds = new tagBACNET_OBJECT_ID[count];
            var propertyIds = new tagBACNET_PROPERTY_ID[count];
            var indexes = new int[count];
            // The three arrays run in parallel: index i in each describes readProps[i]. Every
            // entry is sent with ArrayVoidIndex.
            for (int i = 0; i < count; i++)
            {
                objectIds[i] = NativeId(readProps[i].ObjectId);
                propertyIds[i] = (tagBACNET_PROPERTY_ID)(int)readProps[i].PropertyId;
                indexes[i] = BACnetConstants.ArrayVoidIndex;
            }
            return Send(invokeId, caller, "ReadPropertyMultiple", id =>
            {
                // Stored before the native call so that the completion can find the requested
                // calls by id.
                lock (_readPropertyMultipleCalls)
                    _readPropertyMultipleCalls[id] = readProps;
                // The arrays are pinned only while the native call runs.
                fixed (tagBACNET_OBJECT_ID* pObjectIds = objectIds)
                fixed (tagBACNET_PROPERTY_ID* pPropertyIds = propertyIds)
                fixed (int* pIndexes = indexes)
                    return Module1.BACnetReadPropertyMultiple(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), count, pObjectIds, pPropertyIds, pIndexes, _procReadPropertyMultipleComplete);
            });
        }

        static readonly Dictionary<IntPtr, List<ReadPropertyCall>> _readPropertyMultipleCalls = new Dictionary<IntPtr, List<ReadPropertyCall>>();
        static readonly BACnetReadPropertyMultipleComplete _procReadPropertyMultipleComplete = ProcReadPropertyMultipleComplete;

        /// <summary>
        /// Fills each requested call with its result or error; a call for 'all' is replaced by
        /// one call per property the device returned.
        /// </summary>
        static void ProcReadPropertyMultipleComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_READ_RAW_RESULT_LIST* pResult, tagBACNET_ERROR* pError)
        {
            IntPtr invokeId = new IntPtr(hTransaction);
            List<ReadPropertyCall> calls;
            lock (_readPropertyMultipleCalls)
            {
                // Taken and removed under the same lock that guards the store in
                // ReadPropertyMultiple.
                _readPropertyMultipleCalls.TryGetValue(invokeId, out calls);
                _readPropertyMultipleCalls.Remove(invokeId);
            }
            IBACnetClientCaller caller = TakeCaller(invokeId);
            // calls is null when nothing was stored for this id.
            if (caller == null || calls == null)
                return;
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                // On failure the caller gets its own calls unchanged, together with the error.
                caller.ReceiveReadPropertyMultipleComplete(invokeId, calls, ErrorReply("ReadPropertyMultiple", status, pError));
                return;
            }
            var results = new List<ReadPropertyCall>();
            for (int k = 0; k < pResult->iNumObjects; k++)
            {
                var list = (tagBACNET_READ_RESULT_LIST*)((byte*)pResult->pElements + k * 20);
                var objId = new BACnetObjectId((BACnetObjectType)(int)list->objectID.type, list->objectID.instance);
                for (int y = 0; y < list->listCount; y++)
                {
                    var item = (tagBACNET_READ_RESULT_ITEM*)((byte*)list->pResults + y * 36);
                    var propId = (BACnetPropertyId)(int)item->propertyID;
                    // A call already used in results is skipped, so repeated requests for the same
                    // property each get one result in order. For example, two calls for one
                    // object's Present_Value and two result items give the first item to the first
                    // call and the second item to the second.
                    ReadPropertyCall call = calls.FirstOrDefault(c => c.ObjectId == objId && c.PropertyId == propId && !results.Contains(c));
                    if (call == null)
                    {
                        ReadPropertyCall all = calls.FirstOrDefault(c => c.ObjectId == objId);
                        // Device is taken from any call for the same object, or is null when no
                        // call names that object.
                        call = new ReadPropertyCall(all == null ? null : all.Device, objId, propId);
                    }
                    // Each item carries its own success flag, so items fail one by one while the
                    // overall status stays OK.
                    if (item->bOk == 1)
                        call.Result = BACnetConverter.InitializeBACnetPropertyBase(objId.type, propId, &item->contents, item->arrayIndex);
                    else
                        call.Error = ErrorReply("ReadPropertyMultiple", tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, &item->error);
                    results.Add(call);
                }
            }
            // The results are handed to the client before the caller sees them.
            TheClient.SetReadPropertyCallsData(results, pResult);
            try
            {
                // The error is null here even when single items hold errors.
                caller.ReceiveReadPropertyMultipleComplete(invokeId, results, null);
            }
            catch (System.Exception)
            {
            }
        }

        public static IntPtr WriteProperty(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId objId, BACnetPropertyBase prop, int index, eBACnetPriorityLevel writePrio)
        {
            // The value is first printed as EPICS text and then goes through the text path with
            // writeNull false.
            return WritePropertyEpicsString(invokeId, caller, device, objId, prop, index, writePrio, BACnetConverter.ToEpics(prop), false);
        }

        /// <summary>
        /// Writes the value given as EPICS text (NULL when writeNull); text the stack cannot read
        /// as the property's data type is not sent.
        /// </summary>
        public static IntPtr WritePropertyEpicsString(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId objId, BACnetPropertyBase prop, int index, eBACnetPriorityLevel writePrio, string epicsString, [MarshalAs(UnmanagedType.U1)] bool writeNull)
        {
            tagBACNET_PROPERTY_CONTENTS cont;
            // A dataType of -1 after this lookup means no type was found for the object and
            // property, so the property's own DataType is used.
            BACnetConverter.BuildUpPropertyContents(objId.type, (int)prop.PropertyId, &cont);
            if (cont.dataType == -1)
                cont.dataType = (int)prop.DataType;
            // With writeNull the text "NULL" is scanned instead of epicsString.
            tagBACNET_STATUS status = Module1.BACnetSScanPropertyContents(&cont, writeNull ? "NULL" : epicsString);
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                LastDirectError = new BACnetErrorReply("WriteProperty", (eBACnetStatus)status);
                // Returns before Send, so no mapping is made and a caller-supplied id is left as
                // it was.
                return new IntPtr(-1);
            }
            // The address is taken outside the lambda, because writing &cont inside it would
            // capture cont.
            tagBACNET_PROPERTY_CONTENTS* pCont = &cont;
            IntPtr ret = Send(invokeId, caller, "WriteProperty", id => Module1.BACnetWriteProperty(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), NativeId(objId), (tagBACNET_PROPERTY_ID)(int)prop.PropertyId, index, (uint)writePrio, pCont, _procWritePropertyComplete));
            // The contents are cleared once Send returns, whether or not the request was sent.
            BACnetConverter.ClearPropertyContents(&cont);
            return ret;
        }

        /// <summary>
        /// Only the error reaches the caller; the status and the id's own value are not used beyond
        /// that.
        /// </summary>
        static readonly BACnetSimpleAckComplete _procWritePropertyComplete = SimpleAck("WriteProperty", (c, id, status, err) => c.ReceiveWritePropertyAnswer(id, err));

        /// <summary>
        /// Has the stack print the property's value; the caller gets the EPICS text within this
        /// call.
        /// </summary>
        public static void CreateEpicString(IBACnetClientCaller caller, BACnetPropertyBase prop, uint bufferLength)
        {
            tagBACNET_PROPERTY_CONTENTS cont;
            // The contents are prepared for ConvertingObjectType, not for a requesting object.
            BACnetConverter.BuildUpPropertyContents(prop.ConvertingObjectType, (int)prop.PropertyId, &cont);
            if (cont.dataType == -1)
                cont.dataType = (int)prop.DataType;
            string epics = null;
            // If scanning fails, epics stays null and the caller is still called with it.
            if (Module1.BACnetSScanPropertyContents(&cont, BACnetConverter.ToEpics(prop)) == tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                // The buffer holds bufferLength bytes and is read as ANSI text up to its first
                // zero byte, then freed.
                sbyte* buffer = (sbyte*)Module1.malloc(bufferLength);
                Module1.BACnetSPrintPropertyContents(buffer, (int)bufferLength, &cont);
                epics = Marshal.PtrToStringAnsi(new IntPtr(buffer));
                Module1.free(buffer);
                BACnetConverter.ClearPropertyContents(&cont);
            }
            caller.ReceiveEpicsStringConversionAnswer(prop, epics);
        }
        #endregion

        #region ### LOGS ###
        /// <summary>
        /// Reads log records; the answer holds the records as 003's log record classes (trend log),
        /// as 003's log multiple records (trend log multiple) or as printed event log records
        /// (event log).
        /// </summary>
        public static IntPtr ReadRange(IntPtr invokeId, IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId objId, BACnetPropertyId propId, int arrayIndex, BACnetReadRangeRange range)
        {
            // Fields that a range kind does not set keep these zero defaults; a range of any other
            // class sends all zeros.
            int count = 0;
            uint reference = 0;
            double referenceTime = 0, endTime = 0;
            if (range is BACnetReadRangeByPosition)
            {
                count = ((BACnetReadRangeByPosition)range).Count;
                reference = ((BACnetReadRangeByPosition)range).RefIndex;
            }
            else if (range is BACnetReadRangeBySequenceNum)
            {
                count = ((BACnetReadRangeBySequenceNum)range).Count;
                reference = ((BACnetReadRangeBySequenceNum)range).RefSequenceNum;
            }
            else if (range is BACnetReadRangeByTime)
            {
                count = ((BACnetReadRangeByTime)range).Count;
                referenceTime = OADateOf(((BACnetReadRangeByTime)range).Time, DateTime.MinValue);
            }
            else if (range is BACnetReadRangeByTimeRange)
            {
                // Unspecified bounds widen the span to DateTime.MinValue at the start and
                // DateTime.MaxValue at the end.
                referenceTime = OADateOf(((BACnetReadRangeByTimeRange)range).BeginTime, DateTime.MinValue);
                endTime = OADateOf(((BACnetReadRangeByTimeRange)range).EndTime, DateTime.MaxValue);
            }
            // RangeType is sent as an int, and the stack interprets reference, times and count
            // according to it.
            return Send(invokeId, caller, "ReadRange", id => Module1.BACnetReadRange(TheClient._customerHandle.ToPointer(), id.ToPointer(), Bound(device), NativeId(objId), (tagBACNET_PROPERTY_ID)(int)propId, arrayIndex, (int)range.RangeType, reference, referenceTime, endTime, count, _procReadRangeComplete));
        }

        /// <summary>
        /// The time as an OLE date; a time with unspecified parts is taken as the given bound.
        /// </summary>
        static double OADateOf(BACnetDateTime t, DateTime unspecified)
        {
            try
            {
                // Hundredths times 10 gives milliseconds: 12:30:05.25 becomes 250 ms. Field values
                // that DateTime rejects raise ArgumentOutOfRangeException and fall back to the
                // bound.
                return new DateTime(t.Date.Year, t.Date.Month, t.Date.DayOfMonth, t.Time.Hour, t.Time.Minute, t.Time.Second, t.Time.Hundredths * 10).ToOADate();
            }
            catch (ArgumentOutOfRangeException)
            {
                return unspecified.ToOADate();
            }
        }

        static readonly BACnetReadRangeComplete _procReadRangeComplete = ProcReadRangeComplete;

        static void ProcReadRangeComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_READ_RANGE_RESULT* pResult, tagBACNET_ERROR* pError)
        {
            IntPtr invokeId = new IntPtr(hTransaction);
            IBACnetClientCaller caller = TakeCaller(invokeId);
            if (caller == null)
                return;
            if (status != tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                // On error the caller gets Undefined, null property and records, first sequence
                // number 0, and the error.
                caller.ReceiveReadRangeComplete(invokeId, BACnetPropertyId.Undefined, null, null, 0, ErrorReply("ReadRange", status, pError));
                return;
            }
            var objType = (BACnetObjectType)(int)pResult->objectID.type;
            var propId = (BACnetPropertyId)(int)pResult->propertyID;
            // Event logs are built by an instance method of TheClient, trend log multiples by
            // BuildLogMultipleRecords; any other object type is read as trend log records.
            List<object> records = objType.EnumValue == eBACnetObjectType.Eventlog ? TheClient.BuildEventLogRecords(pResult)
                                 : objType.EnumValue == eBACnetObjectType.TrendlogMultiple ? BuildLogMultipleRecords(pResult) : BuildLogRecords(pResult);
            // The element count is records.Count, and the records list doubles as the property's
            // value.
            var prop = new BACnetPropertyBase(BACnetConverter.GetPropertyDescription(objType, propId), null, objType, records.Count, pResult->arrayIndex, records);
            try
            {
                caller.ReceiveReadRangeComplete(invokeId, propId, prop, records, (int)pResult->firstSequenceNumber, null);
            }
            catch (System.Exception)
            {
            }
        }

        static List<object> BuildLogRecords(tagBACNET_READ_RANGE_RESULT* pResult)
        {
            var ret = new List<object>();
            for (int n = 0; n < pResult->resultElementCount; n++)
            {
                // Elements are stepped by the size of the native record struct.
                var rec = (tagBACNET_LOG_RECORD*)((byte*)pResult->pElements + n * sizeof(tagBACNET_LOG_RECORD));
                BACnetLogRecord record;
                switch ((eBACnetLogRecordType)rec->logDatumType)
                {
                    case eBACnetLogRecordType.Real: record = new BACnetLogRecordReal { Value = rec->realValue }; break;
                    // Time changes are read from realValue, like Real.
                    case eBACnetLogRecordType.TimeChange: record = new BACnetLogRecordTimeChange { Value = rec->realValue }; break;
                    case eBACnetLogRecordType.Bool: record = new BACnetLogRecordBool { Value = rec->unsignedValue != 0 }; break;
                    case eBACnetLogRecordType.Enum: record = new BACnetLogRecordEnum { Value = rec->unsignedValue }; break;
                    case eBACnetLogRecordType.Unsigned: record = new BACnetLogRecordUnsigned { Value = rec->unsignedValue }; break;
                    case eBACnetLogRecordType.Signed: record = new BACnetLogRecordSigned { Value = rec->signedValue }; break;
                    // Any other datum type becomes a status record holding the low 3 bits of
                    // unsignedValue: 5 gives bits 0 and 2.
                    default: record = new BACnetLogRecordStatus { Value = new BitArray(new[] { (int)rec->unsignedValue }) { Length = 3 } }; break;
                }
                record.TimeStamp = DateTimeOf(rec->timeStamp);
                // Only the low 4 bits of statusFlags are kept.
                record.StatusFlags = new BitArray(new[] { (int)rec->statusFlags }) { Length = 4 };
                ret.Add(record);
            }
            return ret;
        }

        /// <summary>
        /// The records of a trend log multiple: a log status, a time change, or log data with one
        /// BACnetLogMultipleRecordAny per logged property, its value as that class shows it
        /// (unsigned as ulong, signed as long) and its bytes.
        /// </summary>
        static List<object> BuildLogMultipleRecords(tagBACNET_READ_RANGE_RESULT* pResult)
        {
            var ret = new List<object>();
            for (int n = 0; n < pResult->resultElementCount; n++)
            {
                var rec = (tagBACNET_LOG_MULTIPLE_RECORD*)((byte*)pResult->pElements + n * sizeof(tagBACNET_LOG_MULTIPLE_RECORD));
                var data = new List<BACnetLogMultipleRecordLogDataEntry>();
                for (int i = 0; i < rec->logDataCount; i++)
                {
                    // Log data entries are adjacent native contents structs, reached by pointer
                    // arithmetic.
                    var contents = (tagBACNET_PROPERTY_CONTENTS*)rec->pLogData + i;
                    List<object> values = BACnetConverter.ElementsOf(contents);
                    // Only the first element becomes Value; Elements records how many there were.
                    object value = values.FirstOrDefault();
                    // A type that ValueToString has no case for (boolean, enumerated, bit string) is
                    // shown by its bytes, taken before the conversion below.
                    Byte[] bytes = BACnetConverter.ElementBytes(value);
                    // Widened so that unsigned values appear as ulong and signed ones as long.
                    if (value is uint)
                        value = (ulong)(uint)value;
                    else if (value is int)
                        value = (long)(int)value;
                    if (value is BitArray)
                        ((BitArray)value).CopyTo(bytes = new Byte[(((BitArray)value).Length + 7) / 8], 0);
                    data.Add(new BACnetLogMultipleRecordAny { DataType = (BACnetDataType)contents->dataType, Value = value, Elements = values.Count, UnknownValue = bytes });
                }
                // The log status keeps its low 3 bits.
                ret.Add(new BACnetLogMultipleRecord
                {
                    RecordType = (eBACnetLogMultipleRecordType)rec->logDatumType,
                    TimeStamp = DateTimeOf(rec->timeStamp),
                    Status = new BitArray(new[] { (int)rec->logStatus }) { Length = 3 },
                    LogData = data,
                    TimeChange = rec->timeChange
                });
            }
            return ret;
        }

        static BACnetDateTime DateTimeOf(tagBACNET_DATE_TIME dt)
        {
            return new BACnetDateTime
            {
                Date = new BACnetDate { Year = dt.date.year == 255 ? BACnetConstants.UnspecifiedYear : 1900 + dt.date.year, Month = dt.date.month, DayOfMonth = dt.date.day, DayOfWeek = dt.date.dayOfWeek },
                Time = new BACnetTime { Hour = dt.time.hour, Minute = dt.time.minute, Second = dt.time.second, Hundredths = dt.time.hundredths }
            };
        }
        #endregion
    }
}

/*
 * Gives a remote BACnet object a client-side face: it sends reads, writes, range reads,
 * life-safety operations and COV subscriptions through BACnetClient and keeps returned values in
 * the inherited indexer. Most requests follow one pattern. Take an invoke id, fill a nested
 * BACnetInvoke record, register it, send, then Wait on the record while holding its monitor.
 * Replies enter through the Receive overrides, which hand each one to a thread-pool task. The
 * matching Do handler removes the record, enters its monitor, updates the cache, signals the
 * waiter, raises an event and releases the id. Datapoint handles and a reflection-built type table
 * are kept alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.CliBACnetWrapper;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// Property values live in the base indexer this[...]. Request methods return only a bool, so
    /// after a true result the value must be fetched from the indexer, where the reply handlers
    /// stored it.
    /// </summary>
    public abstract class BACnetObject : BACnetObjectBase
    {
        
        /// <summary>
        /// These events are raised from thread-pool tasks started by the Receive overrides and by
        /// DatapointValueCallback. Handlers can therefore run concurrently with each other and with
        /// the thread that sent the request.
        /// </summary>
        public event EventHandler<BACnetReceivedCovEventArgs> ReceivedUnconfirmedCov;
        public event EventHandler<BACnetReceiveReadPropertyAnswerEventArgs> ReceivedReadPropertyAnswer;
        public event EventHandler<BACnetReadPropertyMultipleCompleteEventArgs> ReceivedReadPropertyMultipleComplete;
        public event EventHandler<BACnetReceiveReadRangeCompleteEventArgs> ReceivedReadRangeComplete;
        public event EventHandler<BACnetWritePropertyAnswerEventArgs> ReceivedWritePropertyAnswer;
        public event EventHandler<BACnetReceivedDatapointValueEventArgs> ReceivedDatapointValueCallback;

        /// <summary>
        /// Called only by the instance-number constructor, to replace the Undefined placeholder
        /// type. It runs before the derived constructor body, so an override must not depend on
        /// state set there.
        /// </summary>
        protected abstract void SetObjectType();

        #region Constructors 

        /// <summary>
        /// Copies only the id and name of the given object; nothing else is taken over.
        /// </summary>
        internal BACnetObject(BACnetObjectBase obj) : this(obj.ObjectId, obj.ObjectName) { }

        internal BACnetObject(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// The object type starts as Undefined and is filled in by the derived class through
        /// SetObjectType.
        /// </summary>
        internal BACnetObject(uint inst, string name)
            : base(new BACnetObjectId(BACnetObjectType.Undefined, inst), name)
        {
            SetObjectType();
        }
        #endregion

        #region ReadProperty 

        /// <summary>
        /// Same path as ReadProperty but with zero wait turns; what Wait does with zero is up to
        /// BACnetInvoke.
        /// </summary>
        public bool ReadPropertyAsync(int propId)
        {
            return ReadProperty(propId, 0);
        }

        /// <summary>
        /// Uses the factory's default wait turns.
        /// </summary>
        public bool ReadProperty(int propId)
        {
            return ReadProperty(propId, BACnetObjectFactory.WaitTurns);
        }

        /// <summary>
        /// Reads one whole property and waits for the reply. It returns true only if the reply
        /// arrived without error and left a value in the cache. If the reply carries an error and
        /// the property is an array, it may retry element by element. On return, LastError holds
        /// the reply error or the send error.
        /// </summary>
        public bool ReadProperty(int propId, int waitTurns)
        {
            // Not being connected returns false without throwing. An Undefined property or a
            // missing device throws instead.
            if (!BACnetObjectFactory.IsConnected) return false;

            if ((BACnetPropertyId) propId == BACnetPropertyId.Undefined)
                throw new ArgumentException("PropId: Undefined not valid for this operation!", "propId");

            if (Device == null) throw new BACnetObjectLibraryException("Object's Device not found");

            // The record carries the invoke id, the start time and the wait turns for Wait, and
            // identifies the device, object and property so the reply can be matched.
            var invokeInfo =
                new BACnetInvokeReadProperty
                    {
                        InvokeId=BACnetClient.GetInvokeId(),
                        Timestamp=DateTime.UtcNow,
                        WaitTurns=waitTurns,
                        DeviceInstNumber=Device.InstNumber,
                        ObjectType=(eBACnetObjectType) ObjectType,
                        ObjectInstNumber=InstanceNumber,
                        PropertyId=(eBACnetPropertyId) propId
                    };

            bool success = false;
            BACnetErrorReply error;
            // The requester holds this monitor from registration through Wait, and the reply
            // handler enters the same monitor. A reply that arrives before the send call returns
            // therefore cannot run its body until the requester releases the monitor.
            lock (invokeInfo)
            {
                // AddInvoke refuses an id that already has a pending record, and that case throws.
                // Two pending requests thus never share one record.
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                // BACnetConstants.ArrayVoidIndex asks for the whole property rather than one
                // element.
                IntPtr curInvokeId = BACnetClient.ReadProperty(invokeInfo.InvokeId, this, Device, ObjectId,
                                                               propId, BACnetConstants.ArrayVoidIndex);

                // The client returns the invoke id it actually used. Any other value is treated as
                // a failed send: the record is unregistered, the id is returned to the pool, and
                // the factory's direct error is stored and reported.
                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReadProperty({0})", propId),
                                                    BACnetObjectFactory.LastDirectError);
                    return false;
                }

                bool bOk = invokeInfo.Wait();
                error = invokeInfo.Error;
                // Success needs three things: Wait reporting true, no error on the record, and a
                // cached value. The handler stores that value only for non-array reads without
                // error.
                success = bOk && this[(BACnetPropertyId) propId] != null && error==null;
                LastError = error;
            }

            // Runs after the lock is released. TryReadPropertyArrayOnError returns false for most
            // errors, so success stays false. For array properties that hit size or segmentation
            // limits, the element-by-element result replaces it.
            if (error != null)
            {
                success = TryReadPropertyArrayOnError(propId, error, waitTurns);
            }

            return success;
        }


        /// <summary>
        /// Handles a ReadProperty reply on a pool thread, for both whole-property and
        /// single-element requests. The invoke id is released after the finally block, whether or
        /// not a matching record was found.
        /// </summary>
        public void DoReceiveReadPropertyAnswer(IntPtr invokeId, BACnetPropertyBase prop, BACnetErrorReply err)
        {
            BACnetInvoke invokeInfo;
            // Removing the record means a second reply for the same id finds nothing. In that case
            // invokeInfo stays null, no monitor is entered and nothing is signalled, but the cache
            // and the event are still updated.
            if (BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) Monitor.Enter(invokeInfo);
            try
            {
                LastError = err;
                if (prop != null)
                {
                    // Plain reads report index -1 and size 0 in the event; element reads take both
                    // values from their record.
                    int arrayIdx = -1;
                    int arraySize = 0;
                    if (err==null)
                    {
                        var invokeInfoArr = invokeInfo as BACnetInvokeReadPropertyArray;
                        if (invokeInfoArr != null)
                        {
                            arrayIdx = invokeInfoArr.ArrayIndex;
                            // Element 0 of a BACnet array holds its length. A one-element reply is
                            // decoded as a 32-bit integer and kept on the record. For example, a
                            // length of 3 makes ReadPropertyArray then ask for elements 1, 2 and
                            // 3.
                            if (arrayIdx == 0)
                            {
                                var sizeProp = new BACnetProperty(prop);
                                if (sizeProp.Elements == 1)
                                    invokeInfoArr.SizeOfArray = BitConverter.ToInt32(sizeProp.DataToByteArray, 0);
                            }
                            // Element replies after index 0 report the size that was copied into
                            // their record when it was created.
                            arraySize = invokeInfoArr.SizeOfArray;
                        }
                        else
                        {
                            // Only whole-property replies replace the cached value. Element
                            // replies reach callers solely through ReceivedReadPropertyAnswer.
                            this[prop.PropertyId] = new BACnetProperty(prop);
                        }
                    }
                    else
                    {
                        BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReceiveReadPropertyAnswer - {0}",
                                                                            prop.PropertyId), err);
                    }
                    // Any matched record is signalled, with the error if there is one, so the
                    // waiting method can read it from invokeInfo.Error.
                    if (invokeInfo != null) invokeInfo.SignalReply(err);
                    if (ReceivedReadPropertyAnswer != null)
                        ReceivedReadPropertyAnswer(this,
                                                   new BACnetReceiveReadPropertyAnswerEventArgs(prop, err,
                                                                                                arrayIdx, arraySize));
                }
                else if (err != null)
                {
                    // With no property but an error, only a synchronous record is signalled; the
                    // error is reported in either case.
                    if (invokeInfo != null && invokeInfo.IsSync) invokeInfo.SignalReply(err);
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReceiveReadPropertyAnswer"), err);
                }
            }
            finally
            {
                if (invokeInfo != null) Monitor.Exit(invokeInfo);
            }
            BACnetClient.ReleaseInvokeId(invokeId);
        }
        #endregion 

        #region ReadPropertyArray 

        /// <summary>
        /// Uses the factory's default wait turns.
        /// </summary>
        public bool ReadPropertyArray(int propId)
        {
            return ReadPropertyArray(propId, BACnetObjectFactory.WaitTurns);
        }

        /// <summary>
        /// Reads element 0 to learn the length, then asks for elements 1 through that length one
        /// request at a time, stopping at the first failure. Elements are not cached by the
        /// handler, so their values reach callers only through ReceivedReadPropertyAnswer. A length
        /// of 0 succeeds after the single size read.
        /// </summary>
        public bool ReadPropertyArray(int propId, int waitTurns)
        {
            if (!BACnetObjectFactory.IsConnected)
                return false;

            if ((BACnetPropertyId) propId == BACnetPropertyId.Undefined)
                throw new ArgumentException("PropId: Undefined not valid for this operation!", "propId");

            if (Device == null) throw new BACnetObjectLibraryException("Object's Device not found");

            // read array size first
            int arraySize = 0;
            var success = ReadPropertyArrayIndex(propId, 0, waitTurns, ref arraySize);

            if (success)
            {
                // arraySize is passed by ref on every call but changes only on the index-0 read,
                // so the loop bound is fixed before the loop starts.
                for (var i = 1; i <= arraySize; i++)
                {
                    if (!ReadPropertyArrayIndex(propId, i, waitTurns, ref arraySize))
                    {
                        success = false;
                        break;
                    }
                }
            }

            return success;
        }
        
        /// <summary>
        /// Sends one indexed read and waits. With index 0, a successful reply writes the decoded
        /// length into sizeOfArray. For other indices, sizeOfArray is only copied into the record
        /// so that the element event can carry it.
        /// </summary>
        public bool ReadPropertyArrayIndex(int propId, int arrayIndex, int waitTurns, ref int sizeOfArray)
        {
            if (!BACnetObjectFactory.IsConnected)
                return false;

            var success = false;
            // Unlike ReadProperty, this record is a BACnetInvokeReadPropertyArray, which tells the
            // handler to treat the reply as an element and not cache it.
            var invokeInfo =
                new BACnetInvokeReadPropertyArray
                    {
                        InvokeId=BACnetClient.GetInvokeId(),
                        Timestamp=DateTime.UtcNow,
                        WaitTurns=waitTurns,
                        DeviceInstNumber=Device.InstNumber,
                        ObjectType=(eBACnetObjectType) ObjectType,
                        ObjectInstNumber=InstanceNumber,
                        PropertyId=(eBACnetPropertyId) propId,
                        SizeOfArray = sizeOfArray,
                        ArrayIndex = arrayIndex
                    };

            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                IntPtr curInvokeId = BACnetClient.ReadProperty(invokeInfo.InvokeId, this, Device, ObjectId,
                                                               propId, arrayIndex);

                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReadPropertyArrayIndex({0})", propId),
                                                    BACnetObjectFactory.LastDirectError);
                    return false;
                }

                // LastError is set from the record whether or not the wait succeeded.
                if (invokeInfo.Wait() && invokeInfo.Error == null)
                {
                    success = true;
                    if (arrayIndex == 0) sizeOfArray = invokeInfo.SizeOfArray;
                }
                LastError = invokeInfo.Error;
            }
            return success;
        }

        /// <summary>
        /// Fallback after an error reply. It returns false at once for ObjectList, for
        /// ConfigurationFiles, and for properties the factory does not list as arrays. For other
        /// properties it retries with ReadPropertyArray only on a reject for buffer overflow, or on
        /// an abort for buffer overflow, segmentation not supported, APDU too long or out of
        /// resources. Every other error returns false.
        /// </summary>
        private bool TryReadPropertyArrayOnError(int propId, BACnetErrorReply error, int waitTurns)
        {
            // if no property arrays, no further clue...
            if (propId == (int) eBACnetPropertyId.ObjectList || propId == (int) eBACnetPropertyId.ConfigurationFiles ||
                !BACnetObjectFactory.IsPropertyArray(ObjectId, (BACnetPropertyId) propId)) return false;

            var doRetry = false;
            var abortErr = error as BACnetAbortError;
            var rejectErr = error as BACnetRejectError;

            // read via array once if segmentation is not supported or segmentation buffer exceeded
            if ((rejectErr != null && rejectErr.RejectReason == eBACnetRejectReason.BufferOverflow) 
                || (abortErr != null &&
                    (abortErr.AbortReason == eBACnetAbortReason.BufferOverflow ||
                     abortErr.AbortReason == eBACnetAbortReason.SegmentationNotSupported ||
                     abortErr.AbortReason == eBACnetAbortReason.ApduTooLong ||
                     abortErr.AbortReason == eBACnetAbortReason.OutOfResources)))
            {
                // The full element-by-element read runs with the caller's wait turns, and its
                // result becomes the return value.
                doRetry = ReadPropertyArray(propId, waitTurns);
            }
            return doRetry;
        }
        #endregion

        #region ReadPropertyMultiple 

        /// <summary>
        /// Sends all calls in one request and waits. True means the request as a whole was answered
        /// without error; failures of single properties do not change that. Returned values are
        /// cached by the handler, and calls that failed are collected on the record.
        /// </summary>
        public bool ReadPropertyMultiple(List<ReadPropertyCall> propertyCalls, int waitTurns)
        {
            if (!BACnetObjectFactory.IsConnected) return false;

            if (Device == null) throw new BACnetObjectLibraryException("Object's Device not found");

            var invokeInfo = new BACnetInvokeReadPropertyMultiple
            {
                InvokeId = BACnetClient.GetInvokeId(),
                Timestamp = DateTime.UtcNow,
                WaitTurns = waitTurns,
                DeviceInstNumber = Device.InstNumber,
                ObjectType = (eBACnetObjectType) ObjectType,
                ObjectInstNumber = InstanceNumber,
                PropertyCalls=propertyCalls
            };

            bool success = false;
            BACnetErrorReply error;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                IntPtr curInvokeId = BACnetClient.ReadPropertyMultiple(invokeInfo.InvokeId, this, Device, propertyCalls);

                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, "BACnetObject.ReadPropertyMultiple()",
                                                    BACnetObjectFactory.LastDirectError);
                    return false;
                }

                bool bOk = invokeInfo.Wait();
                error = invokeInfo.Error;
                success = bOk && error == null;
                LastError = error;
            }

            // After the lock, each failed call is retried through the array fallback. The retries
            // do not affect the return value, and their elements appear only in
            // ReceivedReadPropertyAnswer events and in LastError.
            if (error == null && invokeInfo.AnyPropertyCallFailed)
            {
                foreach (ReadPropertyCall it in invokeInfo.FailedPropertyCalls)
                    TryReadPropertyArrayOnError((int) it.PropertyId.Value,  it.Error, waitTurns);
            }

            return success;
        }

        /// <summary>
        /// A single call for the All property, which BACnet defines as every property of the
        /// object.
        /// </summary>
        public bool ReadPropertyMultipleAll(int waitTurns)
        {
            return ReadPropertyMultiple(new List<ReadPropertyCall>
                                            {
                                                new ReadPropertyCall(this, (BACnetPropertyId)(eBACnetPropertyId.All))
                                            }, waitTurns);
        }

        /// <summary>
        /// Handles a ReadPropertyMultiple reply. Each result is cached under its property id,
        /// failed calls are noted on the record for the sender's fallback, and the completion event
        /// is raised even when no record matched.
        /// </summary>
        public void DoReceiveReadPropertyMultipleComplete(IntPtr invokeId, List<ReadPropertyCall> readProps,
                                                          BACnetErrorReply err)
        {
            BACnetInvoke invokeInfo;
            if (BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) Monitor.Enter(invokeInfo);
            try
            {
                LastError = err;
                if (readProps != null)
                {
                    if (err == null)
                    {
                        var invokeRPMultiple = invokeInfo as BACnetInvokeReadPropertyMultiple;
                        foreach (ReadPropertyCall t in readProps)
                        {
                            // A call with no result is added to the failed list only if it has an
                            // error and the record is a ReadPropertyMultiple one. The copy keeps
                            // just the property id and the error.
                            if (t.Result == null)
                            {
                                if (t.Error != null && invokeRPMultiple != null)
                                {
                                    invokeRPMultiple.FailedPropertyCalls.Add(
                                        new ReadPropertyCall(this, t.PropertyId) { Error = t.Error });
                                }
                                // Aborted calls are also reported, but only when their error is a
                                // BACnetError.
                                if (t.Error != null && t.Error.Failure == eBACnetFailureType.Abort )
                                {
                                    var err4 = t.Error as BACnetError;
                                    if (err4 != null)
                                        BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReceiveReadPropertyMultipleComplete"), err4);
                                }
                            }
                            else
                                this[t.PropertyId] = new BACnetProperty(t.Result);
                        }
                    }
                    else
                    {
                        BACnetObjectFactory.ReportError(this,
                                                        string.Format("BACnetObject.ReceiveReadPropertyMultipleComplete"),
                                                        err);
                    }
                    // Any matched record is signalled when a result list arrived, with or without
                    // an overall error.
                    if (invokeInfo != null) invokeInfo.SignalReply(err);
                }
                else if (err != null)
                {
                    if (invokeInfo != null && invokeInfo.IsSync) invokeInfo.SignalReply(err);
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReceiveReadPropertyMultipleComplete"), err);
                }
                // The event fires in every case, including a null result list, and passes the raw
                // calls with their results and errors.
                if (ReceivedReadPropertyMultipleComplete != null)
                {
                    ReceivedReadPropertyMultipleComplete(this, 
                                                         new BACnetReadPropertyMultipleCompleteEventArgs
                                                             {
                                                                 Results = readProps,
                                                                 Error = err
                                                             });
                }
            }
            finally
            {
                if (invokeInfo != null) Monitor.Exit(invokeInfo);
            }
            // Cleared once the reply has been handled, whether or not a record matched.
            BACnetTag = null;
            BACnetClient.ReleaseInvokeId(invokeId);
        }

        #endregion

        #region WriteProperty

        /// <summary>
        /// Core write. It builds the property to send from the description, value, element count,
        /// array index and string encoding, registers the record and waits. The value goes out
        /// either as EPICS text or as a typed value. True means the device acknowledged without
        /// error; the cached value is updated by the handler, not here.
        /// </summary>
        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyDescription descr, 
                                  object newVal, int arrayIndex, string epicsString, 
                                  int numberOfElements, int waitTurns, 
                                  eBACnetStringType encoding=eBACnetStringType.Utf8, int codepage=0)
        {
            if (!BACnetObjectFactory.IsConnected) return false;

            if (Device == null) throw new BACnetObjectLibraryException("Object's Device not found");

            var invokeInfo =
                new BACnetInvokeWriteProperty
                    {

                        InvokeId = BACnetClient.GetInvokeId(),
                        Timestamp = DateTime.UtcNow,
                        WaitTurns = waitTurns,
                        DeviceInstNumber=Device.InstNumber,
                        ObjectType=(eBACnetObjectType) ObjectType,
                        ObjectInstNumber= InstanceNumber,
                        Priority=priority,
                        Property=new BACnetProperty(descr, newVal, ObjectType, numberOfElements, arrayIndex, 
                                                    encoding, codepage)
                    };

            bool success = false;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                IntPtr curInvokeId;
                // The EPICS path is taken whenever text is given or the value is null.
                if ((!string.IsNullOrEmpty(epicsString) || newVal == null))
                {
                    // epicsNull asks for a BACnet NULL. For example, newVal null with epicsString
                    // "" or "NULL" gives true, while newVal null with "12" sends the text "12"
                    // with epicsNull false.
                    var epicsNull = (newVal == null && (string.IsNullOrEmpty(epicsString) || epicsString == "NULL"));
                    curInvokeId = BACnetClient.WritePropertyEpicsString(invokeInfo.InvokeId, this, Device, ObjectId,
                                                                        invokeInfo.Property, arrayIndex, priority,
                                                                        epicsString, epicsNull);
                }
                else
                {
                    curInvokeId = BACnetClient.WriteProperty(invokeInfo.InvokeId, this, Device,
                                                             ObjectId, invokeInfo.Property, arrayIndex, priority);
                }
                

                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    // If the factory has no direct error, the report falls back to the text
                    // "Unknown Error".
                    string lastError = "Unknown Error";
                    LastError = BACnetObjectFactory.LastDirectError;
                    if (LastError != null) lastError = string.Format("{0}", LastError);

                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.WriteProperty - {0}", descr.propertyId), lastError);
                    return false;
                }

                // Wait and the record's error together decide the result; LastError becomes the
                // reply error, null on success.
                success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
            }

            return success;
        }

        /// <summary>
        /// The overloads below fill in defaults and lead to one of the two core methods. No EPICS
        /// text means string.Empty, no array index means BACnetConstants.ArrayVoidIndex, and the
        /// element count defaults to 1.
        /// </summary>
        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyDescription descr,
                                  object newVal, int arrayIndex, int waitTurns)
        {
            return WriteProperty(priority, descr, newVal, arrayIndex, string.Empty, waitTurns);
        }

        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyDescription descr,
                                  object newVal, int arrayIndex, string epicsString, int waitTurns)
        {
            return WriteProperty(priority, descr, newVal, arrayIndex, epicsString, 1, 
                                 waitTurns);
        }

        /// <summary>
        /// Writes the whole property with the value as given and no EPICS text.
        /// </summary>
        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id,
                                  object newVal, int waitTurns)
        {
            return WriteProperty(priority, id, newVal, BACnetConstants.ArrayVoidIndex, waitTurns);
        }

        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id,
                                  object newVal, string epicsString, int waitTurns)
        {
            return WriteProperty(priority, id, newVal, BACnetConstants.ArrayVoidIndex, epicsString, waitTurns);
        }

        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id,
                                  object newVal, int arrayIndex, int waitTurns)
        {
            return WriteProperty(priority, id, newVal, arrayIndex, string.Empty, waitTurns);
        }
        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id,
                                  object newVal, int arrayIndex, string epicsString, int waitTurns) 
        {
            return WriteProperty(priority, id, newVal, arrayIndex, epicsString, 1, waitTurns);
        }

        /// <summary>
        /// Looks up the property description for this object's type and id through the factory,
        /// then calls the description-based core.
        /// </summary>
        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id,
                                  object newVal, int arrayIndex, string epicsString,
                                  int numberOfElements, int waitTurns,
                                  eBACnetStringType encoding = eBACnetStringType.Utf8, int codepage = 0)
        {
            // Undefined is refused unless the id is flagged as proprietary.
            if (id == BACnetPropertyId.Undefined && !id.IsProprietary) 
                throw new ArgumentException("id: Undefined not valid for this operation", "id");
            return WriteProperty(priority, BACnetObjectFactory.GetPropertyDescription(ObjectType, id),
                                 newVal, arrayIndex, epicsString, numberOfElements, waitTurns, encoding, codepage);
        }

        

        /// <summary>
        /// Handles a WriteProperty acknowledgement. On success it brings the cache in line with
        /// what was sent, then signals the waiter and raises ReceivedWritePropertyAnswer with the
        /// priority and property from the record.
        /// </summary>
        public void DoReceiveWritePropertyAnswer(IntPtr invokeId, BACnetErrorReply err)
        {
            BACnetInvoke invokeInfo;
            if (BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) Monitor.Enter(invokeInfo);
            // If the matched record is not a write record, or no record matched, nothing happens
            // except LastError being set and the id being released.
            var invokeInfoWp = invokeInfo as BACnetInvokeWriteProperty;
            try
            {
                LastError = err;
                if (invokeInfoWp != null)
                {
                    BACnetProperty prop = invokeInfoWp.Property;
                    if (err == null)
                    {
                        // Only whole-property writes touch the cache. An existing entry takes the
                        // written bytes in place and keeps its object; otherwise the sent property
                        // itself becomes the entry. Indexed writes leave the cache as it was.
                        if (!prop.IsIndexed)
                        {
                            if (this[prop.PropertyId] != null)
                                this[prop.PropertyId].SetData(prop.DataToByteArray);
                            else
                                this[prop.PropertyId] = prop;
                        }
                    }
                    else
                    {
                        BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReceiveWritePropertyAnswer - {0}",
                                                                            prop.PropertyId), err);
                    }
                    // Only synchronous records are signalled here.
                    if (invokeInfo.IsSync) invokeInfo.SignalReply(err);
                    if (ReceivedWritePropertyAnswer != null)
                        ReceivedWritePropertyAnswer(this,
                                                    new BACnetWritePropertyAnswerEventArgs(invokeInfoWp.Priority,
                                                                                           prop, err));
                    // The record drops its property once the event has been raised.
                    invokeInfoWp.Property = null;
                }
            }
            finally
            {
                if (invokeInfo != null) Monitor.Exit(invokeInfo);
            }

            BACnetClient.ReleaseInvokeId(invokeId);
        }

        /// <summary>
        /// Hands this object, the property and a buffer length (8192 by default) to the client.
        /// </summary>
        public void CreateEpicString(BACnetObjectId objId, BACnetPropertyBase prop, uint bufferLength=8192)
        {
            BACnetClient.CreateEpicString(this, prop, bufferLength);
           
        }
        #endregion 

        #region ReadRange 

        /// <summary>
        /// Uses the factory's default wait turns.
        /// </summary>
        public bool ReadRange(BACnetPropertyId propId, int arrayIndex, BACnetReadRangeRange range)
        {
            return ReadRange(propId, arrayIndex, range, BACnetObjectFactory.WaitTurns);
        }

        /// <summary>
        /// Asks for part of a list property, selected by range, and waits. A null range throws. The
        /// returned records are cached by the handler under the property id the records carry.
        /// </summary>
        public bool ReadRange(BACnetPropertyId propId, int arrayIndex, BACnetReadRangeRange range, int waitTurns)
        {
            if (!BACnetObjectFactory.IsConnected) return false;

            if ((BACnetPropertyId) propId == BACnetPropertyId.Undefined)
                throw new ArgumentException("PropId: Undefined not valid for this operation", "propId");

            if (range == null)
                throw new ArgumentException("Range must not be null", "range");

            if (Device == null) throw new BACnetObjectLibraryException("Object's Device not found");

            var invokeInfo = new BACnetInvokeReadRange
                {
                    InvokeId = BACnetClient.GetInvokeId(),
                    Timestamp = DateTime.UtcNow,
                    WaitTurns = waitTurns,
                    DeviceInstNumber=Device.InstNumber,
                    ObjectType=(eBACnetObjectType) ObjectType,
                    ObjectInstNumber=InstanceNumber,
                    PropertyId=(eBACnetPropertyId) propId,
                    ArrayIndex=arrayIndex,
                    Range=range
                };

            bool success = false;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                // arrayIndex and range are passed to the client as given;
                // BACnetConstants.ArrayVoidIndex selects the whole property.
                IntPtr curInvokeId = BACnetClient.ReadRange(invokeInfo.InvokeId, this, Device, ObjectId, 
                                                            propId, arrayIndex, range);


                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReadProperty({0})", propId), BACnetObjectFactory.LastDirectError);
                    return false;
                }

                success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
            }

            return success;
        }
        /// <summary>
        /// Same as ReadRange with zero wait turns.
        /// </summary>
        public bool ReadRangeAsync(BACnetPropertyId propId, int arrayIndex, BACnetReadRangeRange range)
        {
            return ReadRange(propId, arrayIndex, range, 0);
        }

        /// <summary>
        /// Handles a ReadRange reply. Records are cached only without error and when present.
        /// recordList is not cached and reaches callers only through ReceivedReadRangeComplete.
        /// </summary>
        public void DoReceiveReadRangeComplete(IntPtr invokeId, BACnetPropertyId id, BACnetPropertyBase records, List<object> recordList, int firstSequenceNum, BACnetErrorReply err)
        {
            BACnetInvoke invokeInfo;

            if (BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) Monitor.Enter(invokeInfo);
            try
            {
                LastError = err;
                if (err == null && records != null)
                {
                    var prop = new BACnetProperty(records);
                    // The key comes from the returned records, not from the id argument.
                    this[prop.PropertyId] = prop;
                }
                if (err != null)
                {
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ReceiveReadRangeComplete - {0}", id), err);
                }
                // Any matched record is signalled, whether the reply succeeded or failed.
                if (invokeInfo != null) invokeInfo.SignalReply(err);
                if (ReceivedReadRangeComplete != null)
                    ReceivedReadRangeComplete(this,
                                                new BACnetReceiveReadRangeCompleteEventArgs(records, err, recordList));
            }
            finally
            {
                if (invokeInfo != null) Monitor.Exit(invokeInfo);
            }
            BACnetClient.ReleaseInvokeId(invokeId);
        }
        #endregion 

        #region LifeSafety

        /// <summary>
        /// Uses the factory's default wait turns.
        /// </summary>
        public bool SetLifeSafetyOperation(eBACnetLifeSafetyOperation requestedOperation, bool broadcast)
        {
            return SetLifeSafetyOperation(requestedOperation, broadcast, BACnetObjectFactory.WaitTurns);
        }

        /// <summary>
        /// Sends a life-safety operation request to this object, or as a broadcast, and waits for
        /// the simple acknowledgement.
        /// </summary>
        public bool SetLifeSafetyOperation(eBACnetLifeSafetyOperation requestedOperation, bool broadcast, int waitTurns)
        {
            // Cleared first, so a false return for a missing connection leaves LastError null.
            LastError = null;

            if (!BACnetObjectFactory.IsConnected) return false;

            if (Device == null) throw new BACnetObjectLibraryException("Object's device not found");

            var invokeInfo = 
                new BACnetInvokeSetLifeSafetyOperation
                    {
                        InvokeId = BACnetClient.GetInvokeId(),
                        Timestamp = DateTime.UtcNow,
                        WaitTurns = waitTurns,
                        DeviceInstNumber=Device.InstNumber,
                        ObjectType=(eBACnetObjectType) ObjectType,
                        ObjectInstNumber=InstanceNumber,
                        RequestedOperation=requestedOperation,
                        Broadcast=broadcast
                    };

            var success = false;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("BACnetObject.SetLifeSafetyOperation: Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                // A broadcast passes null in place of this object as the target.
                IntPtr curInvokeId = BACnetClient.SetLifeSafetyOperation(invokeInfo.InvokeId, this, Device,
                                                                         broadcast ? null : this, requestedOperation);
                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, 
                        string.Format("BACnetObject.SetLifeSafetyOperation({0}, {1})", requestedOperation, broadcast), 
                        BACnetObjectFactory.LastDirectError);
                    return false;
                }
                success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
            }
            return success;
        }

        /// <summary>
        /// Handles the acknowledgement of a life-safety operation. A status other than Ok is
        /// reported with its error, or with the status text when there is none, and any matched
        /// record is signalled in either case.
        /// </summary>
        private void DoReceiveSimpleAckLifeSafetyOperationComplete(IntPtr invokeId, 
            eBACnetStatus status, BACnetErrorReply err)
        {
            BACnetInvoke invokeInfo;
            if (BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) Monitor.Enter(invokeInfo);
            try
            {
                LastError = err;
                if (status != eBACnetStatus.Ok)
                {
                    if (err != null)
                    {
                        BACnetObjectFactory.ReportError(this, "BACnetObject.ReceiveSimpleAckLifeSafetyOperationComplete",
                                                        err);
                    }
                    else
                    {
                        BACnetObjectFactory.ReportError(this, "BACnetObject.ReceiveSimpleAckLifeSafetyOperationComplete",
                                                        string.Format("Status: {0}, err <null>", status));
                    }
                }

                if (invokeInfo != null) invokeInfo.SignalReply(err);
            }
            finally
            {
                if (invokeInfo != null) Monitor.Exit(invokeInfo);
            }
            BACnetClient.ReleaseInvokeId(invokeId);
        }

        /// <summary>
        /// Splits both timestamps into tag, sequence number, date and time fields and returns the
        /// client's result directly. No invoke record, wait or connection check is involved, and no
        /// value is cached.
        /// </summary>
        public bool AcknowledgeAlarm(int toState, int procId,
                                     BACnetTimeStamp eventTimeStamp,
                                     BACnetTimeStamp ackTimeStamp)
        {
            if (Device == null) 
                throw new BACnetObjectLibraryException("Object's Device not found");
            return BACnetClient.AcknowledgeAlarm(Device, ObjectId, toState, procId,
                                                (int) eventTimeStamp.Tag, eventTimeStamp.SeqNumber,
                                                eventTimeStamp.Date.DayOfMonth,
                                                eventTimeStamp.Date.DayOfWeek, eventTimeStamp.Date.Month,
                                                eventTimeStamp.Date.Year,
                                                eventTimeStamp.Time.Hour, eventTimeStamp.Time.Minute,
                                                eventTimeStamp.Time.Second, eventTimeStamp.Time.Hundredths,
                                                (int) ackTimeStamp.Tag,
                                                ackTimeStamp.SeqNumber,
                                                ackTimeStamp.Date.DayOfMonth, ackTimeStamp.Date.DayOfWeek,
                                                ackTimeStamp.Date.Month,
                                                ackTimeStamp.Date.Year,
                                                ackTimeStamp.Time.Hour, ackTimeStamp.Time.Minute,
                                                ackTimeStamp.Time.Second, ackTimeStamp.Time.Hundredths);
 
        }

        /// <summary>
        /// Same as the timestamp overload, but the caller supplies every timestamp field.
        /// </summary>
        public bool AcknowledgeAlarm(int toState, int procId,
                                     int tsEventTag, int tsEventSeqNo, int tsEventDayOfMonth, int tsEventDayOfWeek,
                                     int tsEventMonth, int tsEventYear, int tsEventHour, int tsEventMin, int tsEventSec,
                                     int tsEventHundredths, int tsAckTag, int tsAckSeqNo, int tsAckTimeDayOfMonth,
                                     int tsAckTimeDayOfWeek, int tsAckTimeMonth, int tsAckTimeYear, int tsAckTimeHour,
                                     int tsAckTimeMin, int tsAckTimeSec, int tsAckTimeHundredths)
        {
            if (Device == null)
                throw new BACnetObjectLibraryException("Object's Device not found");
            return BACnetClient.AcknowledgeAlarm(Device, ObjectId, toState, procId,
                                                tsEventTag, tsEventSeqNo, tsEventDayOfMonth,
                                                tsEventDayOfWeek, tsEventMonth, tsEventYear, tsEventHour, tsEventMin,
                                                tsEventSec, tsEventHundredths, tsAckTag, tsAckSeqNo, tsAckTimeDayOfMonth,
                                                tsAckTimeDayOfWeek, tsAckTimeMonth, tsAckTimeYear, tsAckTimeHour,
                                                tsAckTimeMin, tsAckTimeSec, tsAckTimeHundredths);
 
        }

        /// <summary>
        /// Chooses the client call by summary type; any other value returns false. No invoke record
        /// is registered and nothing is cached here.
        /// </summary>
        public bool GetPendingAlarms(eBACnetAlarmSummaryType bacnetAlarmSummaryType)
        {
            switch (bacnetAlarmSummaryType)
            {
                case eBACnetAlarmSummaryType.BACNET_GET_EVENT_INFORMATION:
                    return BACnetClient.GetEventInfo(this, Device); 
                case eBACnetAlarmSummaryType.BACNET_GET_ENROLLMENT:
                    return BACnetClient.GetEnrollmentSummary(this, Device);
                case eBACnetAlarmSummaryType.BACNET_GET_LIFESAFETY:
                    return BACnetClient.GetAlarmSummary(this, Device);
            }
            return false;
        }
        #endregion

        #region COV 

        /// <summary>
        /// The public subscribe overloads fix the confirmed flag and fill in the factory's default
        /// wait turns where none is given.
        /// </summary>
        public bool SubscribeConfirmedCov(uint lifetime, int waitTurns)
        {
            return SubscribeCov(true, lifetime, waitTurns);
        }

        public bool SubscribeConfirmedCov(uint lifetime)
        {
            return SubscribeCov(true, lifetime, BACnetObjectFactory.WaitTurns);
        }

        public bool SubscribeUnconfirmedCov(uint lifetime, int waitTurns)
        {
            return SubscribeCov(false, lifetime, waitTurns);
        } 

        public bool SubscribeUnconfirmedCov(uint lifetime)
        {
            return SubscribeCov(false, lifetime, BACnetObjectFactory.WaitTurns);
        }

        /// <summary>
        /// Sends a COV subscription for the whole object and waits for the acknowledgement. On
        /// success the invoke id stays reserved, because the handler keeps it for the later
        /// UnsubscribeCov.
        /// </summary>
        protected bool SubscribeCov(bool confirmed, uint lifetime, int waitTurns)
        {
            LastError = null;

            if (!BACnetObjectFactory.IsConnected) return false;

            // Device is checked here, so the null case in the initializer below is not reached.
            if (Device == null) throw new BACnetObjectLibraryException("Object's device not found");

            var invokeInfo = new BACnetInvokeSubscribeCOV
                {
                    InvokeId = BACnetClient.GetInvokeId(),
                    Timestamp = DateTime.UtcNow,
                    WaitTurns = waitTurns,
                    DeviceInstNumber = Device == null ? (uint?) null : Device.InstNumber,
                    ObjectType = (eBACnetObjectType) ObjectType,
                    ObjectInstNumber = InstanceNumber,
                    Subscribe = true,
                    Confirmed = confirmed,
                    Lifetime=lifetime
                };

            bool success = false;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("BACnetObject.SubscribeCov: Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                IntPtr curInvokeId = BACnetClient.SubscribeCOV(invokeInfo.InvokeId, this, true,
                                                               this, confirmed, lifetime);
                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.SubscribeCov({0}, {1})", confirmed, lifetime),
                                                    BACnetObjectFactory.LastDirectError);
                    return false;
                }

                success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
            }
            return success;
        }

        /// <summary>
        /// Uses the factory's default wait turns.
        /// </summary>
        public bool UnsubscribeCov()
        {
            return UnsubscribeCov(BACnetObjectFactory.WaitTurns);
        }

        /// <summary>
        /// Cancels the object's COV subscription with the same invoke id the subscription used, so
        /// the client can match the two.
        /// </summary>
        public bool UnsubscribeCov(int waitTurns)
        {
            LastError = null;

            if (!BACnetObjectFactory.IsConnected) return false;

            if (Device == null) throw new BACnetObjectLibraryException("Object's device not found");

            var invokeInfo = new BACnetInvokeSubscribeCOV
                {
                    // Note: Unsubscribe has to use the same invoke id as the subscription.
                    InvokeId=BACnetClient.GetUnsubscribeInvokeId(this, this),
                    Timestamp=DateTime.UtcNow,
                    WaitTurns=waitTurns,
                    DeviceInstNumber=Device==null ? (uint?) null : Device.InstNumber,
                    ObjectType=(eBACnetObjectType) ObjectType,
                    ObjectInstNumber=InstanceNumber,
                    Subscribe=false
                };

            // A value of -1 from that lookup is replaced by a fresh id, so the cancel request can
            // still be sent.
            if (invokeInfo.InvokeId.ToInt32() == -1)
            {
                invokeInfo.InvokeId = BACnetClient.GetInvokeId();
            }
            var success = false;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("BACnetObject.UnsubscribeCov: Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                // Sent with the subscribe flag false, unconfirmed and lifetime 0.
                IntPtr curInvokeId = BACnetClient.SubscribeCOV(invokeInfo.InvokeId, this, false,
                                                               this, false, 0);

                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.SubscribeCov()"),
                                                    BACnetObjectFactory.LastDirectError);
                    return false;
                }

                success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
            }
            return success;
        }

        /// <summary>
        /// Handles the acknowledgement of a subscribe or unsubscribe. A status other than Ok is
        /// reported, and any matched record is signalled.
        /// </summary>
        private void DoReceiveSimpleAckCovComplete(IntPtr invokeId, bool subscribe, 
            eBACnetStatus status, BACnetErrorReply err)
        {
            BACnetInvoke invokeInfo;
            if (BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) Monitor.Enter(invokeInfo);
            try
            {
                LastError = err;

                if (status != eBACnetStatus.Ok)
                {
                    if (err != null)
                    {
                        BACnetObjectFactory.ReportError(this, "BACnetObject.ReceiveProcSimpleAckCovComplete",
                                                        err);
                    }
                    else
                    {
                        BACnetObjectFactory.ReportError(this, "BACnetObject.ReceiveProcSimpleAckCovComplete",
                                                        string.Format("Status: {0}, err <null>", status));
                    }
                }

                if (invokeInfo != null) invokeInfo.SignalReply(err);
            }
            finally
            {
                if (invokeInfo != null) Monitor.Exit(invokeInfo);
            }
            // A successful subscribe keeps its id reserved for UnsubscribeCov to reuse. The id is
            // released after an unsubscribe, or after any error reply.
            if (!subscribe || err != null) BACnetClient.ReleaseInvokeId(invokeId);
        }

        /// <summary>
        /// Handles an unconfirmed COV notification, which has no invoke record.
        /// </summary>
        private void DoReceiveUnconfirmedCOV(BACnetObjectId objId, List<BACnetPropertyBase> props, ulong timeRemaining)
        {
            // Notifications for other object ids, and notifications without properties, are
            // dropped.
            if (objId != ObjectId || props==null) return;

            var updatedProps = new List<BACnetPropertyId>(props.Count);

            // Each reported property replaces its cached value. Its id is collected for the event,
            // which also carries the remaining subscription time.
            foreach (var prop in props)
            {
                this[prop.PropertyId] = new BACnetProperty(prop);
                updatedProps.Add(prop.PropertyId);
            }

            if (ReceivedUnconfirmedCov != null)
                ReceivedUnconfirmedCov(this, new BACnetReceivedCovEventArgs(updatedProps, timeRemaining));
        }
        #endregion COV

        #region COV-Property

        /// <summary>
        /// The public property-subscribe overloads fix the confirmed flag and fill in the factory's
        /// default wait turns where none is given.
        /// </summary>
        public bool SubscribeUnconfirmedCovProperty(uint lifetime, BACnetPropertyId propId, int arrayIndex, double? increment, 
            int waitTurns)
        {
            return SubscribeCovProperty(false, lifetime, propId, arrayIndex, increment, waitTurns);
        }

        public bool SubscribeUnconfirmedCovProperty(uint lifetime, BACnetPropertyId propId, int arrayIndex, double? increment)
        {
            return SubscribeCovProperty(false, lifetime, propId, arrayIndex, increment, BACnetObjectFactory.WaitTurns);
        }

        public bool SubscribeConfirmedCovProperty(uint lifetime, BACnetPropertyId propId, int arrayIndex, double? increment, 
            int waitTurns)
        {
            return SubscribeCovProperty(true, lifetime, propId, arrayIndex, increment, waitTurns);
        }

        public bool SubscribeConfirmedCovProperty(uint lifetime, BACnetPropertyId propId, int arrayIndex, double? increment)
        {
            return SubscribeCovProperty(true, lifetime, propId, arrayIndex, increment, BACnetObjectFactory.WaitTurns);
        }

        /// <summary>
        /// Like SubscribeCov but for one property and array index. increment is passed to the
        /// client as given. As with SubscribeCov, the id stays reserved after success for
        /// UnsubscribeCovProperty.
        /// </summary>
        protected bool SubscribeCovProperty(bool confirmed, uint lifetime, BACnetPropertyId propId, int arrayIndex, double? increment, int waitTurns)
        {
            LastError = null;

            if (!BACnetObjectFactory.IsConnected) return false;

            if (Device == null) throw new BACnetObjectLibraryException("Object's device not found");

            var invokeInfo = new BACnetInvokeSubscribeCOVProperty
                {
                    InvokeId=BACnetClient.GetInvokeId(),
                    Timestamp=DateTime.UtcNow,
                    WaitTurns=waitTurns,
                    DeviceInstNumber=Device==null ? (uint?) null : Device.InstNumber,
                    ObjectType=(eBACnetObjectType) ObjectType,
                    ObjectInstNumber=InstanceNumber,
                    PropertyId=propId,
                    ArrayIndex=arrayIndex,
                    Subscribe=true,
                    Confirmed=confirmed,
                    Lifetime=lifetime
                };

            bool success = false;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("BACnetObject.SubscribeCovProperty: Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                IntPtr curInvokeId = BACnetClient.SubscribeCOVProperty(
                    invokeInfo.InvokeId, this, true, this, confirmed, lifetime,
                    propId, arrayIndex, increment);
                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.SubscribeCovProperty({0}, {1}, {2}, ...)", confirmed, lifetime, propId),
                                                    BACnetObjectFactory.LastDirectError);
                    return false;
                }
                success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
            }
            return success;
        }


        /// <summary>
        /// Cancels a property subscription, reusing its invoke id when the client finds one for
        /// this property and index.
        /// </summary>
        public bool UnsubscribeCovProperty(BACnetPropertyId propId, int arrayIndex, int waitTurns)
        {
            LastError = null;

            if (!BACnetObjectFactory.IsConnected) return false;

            if (Device == null) throw new BACnetObjectLibraryException("Object's device not found");

            var invokeInfo = new BACnetInvokeSubscribeCOVProperty
            {
                // Note: Unsubscribe has to use the same invoke id as the subscription
                InvokeId=BACnetClient.GetUnsubscribePropertyInvokeId(this, this, propId, arrayIndex),
                Timestamp=DateTime.UtcNow,
                WaitTurns=waitTurns,
                DeviceInstNumber=Device==null ? (uint?) null : Device.InstNumber,
                ObjectType=(eBACnetObjectType) ObjectType,
                ObjectInstNumber=InstanceNumber,
                PropertyId=propId,
                ArrayIndex=arrayIndex,
                Subscribe=false,
            };
            // A value of -1 from the lookup is replaced by a fresh id.
            if (invokeInfo.InvokeId.ToInt32() == -1)
            {
                invokeInfo.InvokeId = BACnetClient.GetInvokeId();
            }
            var success = false;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                {
                    throw new BACnetObjectLibraryException(string.Format("BACnetObject.UnsubscribeCovProperty: Duplicate Invoke-Id {0}.",
                                                                         invokeInfo.InvokeId));
                }
                // Sent with the subscribe flag false, lifetime 1 and no increment.
                IntPtr curInvokeId = BACnetClient.SubscribeCOVProperty(invokeInfo.InvokeId, this, 
                                                                       false, this, false, 1, propId, 
                                                                       arrayIndex, null);
                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.UnsubscribeCovProperty()"),
                                                    BACnetObjectFactory.LastDirectError);
                    return false;
                }

                success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
            }
            return success;
        }

        /// <summary>
        /// Handles the acknowledgement of a property subscription change, in the same way as
        /// DoReceiveSimpleAckCovComplete.
        /// </summary>
        private void DoReceiveSimpleAckCovPropertyComplete(IntPtr invokeId, bool subscribe, 
            eBACnetStatus status, BACnetErrorReply err)
        {
            BACnetInvoke invokeInfo;
            if (BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) Monitor.Enter(invokeInfo);
            try
            {
                LastError = err;
                if (status != eBACnetStatus.Ok)
                {
                    if (err != null)
                    {
                        BACnetObjectFactory.ReportError(this, "BACnetObject.ReceiveSimpleAckCovPropertyComplete",
                                                        err);
                    }
                    else
                    {
                        BACnetObjectFactory.ReportError(this, "BACnetObject.ReceiveSimpleAckCovPropertyComplete",
                                                        string.Format("Status: {0}, err <null>", status));
                    }
                }

                if (invokeInfo != null) invokeInfo.SignalReply(err);
            }
            finally
            {
                if (invokeInfo != null) Monitor.Exit(invokeInfo);
            }
            // Keeps the id of a successful subscribe for UnsubscribeCovProperty; releases it after
            // an unsubscribe or an error.
            if (!subscribe || err != null) BACnetClient.ReleaseInvokeId(invokeId);
        }
        #endregion COV

        #region Datapoint 

        /// <summary>
        /// Maps each property id to the client handle of its registration and is created on first
        /// use. The instance itself serves as the lock for all access. Only one entry per property
        /// id is possible, so two array indices of one property cannot both be registered.
        /// </summary>
        public Dictionary<BACnetPropertyId, IntPtr> RegisteredDatapoints
        {
            get { return _registeredDatapoints ?? (_registeredDatapoints = new Dictionary<BACnetPropertyId, IntPtr>());}
        }
        private Dictionary<BACnetPropertyId, IntPtr> _registeredDatapoints;

        /// <summary>
        /// Registers the property with the client under the given subscribe and poll settings, and
        /// later values arrive through DatapointValueCallback. It returns false without contacting
        /// the client when the property already has an entry.
        /// </summary>
        public bool RegisterDatapoint(BACnetPropertyId propertyId, int arrayIndex, 
             bool subscribe, uint resubscribe,
            bool poll, uint pollIntervall, uint pollClockAlignedIntervalOffset, eBACnetClientSubscribeMode subscribeMode )
        {
            LastError = null;

            if (!BACnetObjectFactory.IsConnected) return false;

            lock (RegisteredDatapoints)
            {
                if (RegisteredDatapoints.ContainsKey(propertyId)) return false;
            }

            if (Device == null) throw new BACnetObjectLibraryException("Object's device not found");

            bool success = false;
            IntPtr handle =
                BACnetClient.RegisterClientDataPoint(Device.InstNumber,
                                                     ObjectId, propertyId, arrayIndex, subscribe,
                                                     resubscribe, poll, pollIntervall, pollClockAlignedIntervalOffset,
                                                     subscribeMode,
                                                     DatapointValueCallback, null);
            // -1 is the client's failure handle. Only a valid handle is stored.
            if (handle != new IntPtr(-1))
            {
                lock (RegisteredDatapoints)
                {
                    RegisteredDatapoints.Add(propertyId, handle);
                }
                success = true;
            }
            else
            {
                // Here LastError comes from the client's LastDirectError, not the factory's.
                LastError = BACnetClient.LastDirectError;
            }
            return success;
        }

        /// <summary>
        /// Returns false when the property has no handle. The entry is removed only after the
        /// client confirms the unregistration.
        /// </summary>
        public bool UnregisterDatapoint(BACnetPropertyId propertyId)
        {
            LastError = null;

            if (!BACnetObjectFactory.IsConnected) return false;

            IntPtr handle;
            lock (RegisteredDatapoints)
            {
                if (!RegisteredDatapoints.TryGetValue(propertyId, out handle)) return false;
            }

            if (Device == null) throw new BACnetObjectLibraryException("Object's device not found");

            var success = BACnetClient.UnregisterDataPoint(handle, true);
            if (success)
            {
                lock (RegisteredDatapoints)
                {
                    RegisteredDatapoints.Remove(propertyId);
                }
            }
            else
            {
                LastError = BACnetClient.LastDirectError;
            }
            return success;
        }

        /// <summary>
        /// Works on a snapshot, so the client calls run without holding the lock. Each success
        /// removes its entry, while failures stay registered. The result is true only if every
        /// unregistration succeeded, and true when there were none; LastError keeps the last
        /// failure.
        /// </summary>
        public bool UnregisterAllDatapoints()
        {
            LastError = null;

            if (!BACnetObjectFactory.IsConnected) return false;

            if (Device == null) throw new BACnetObjectLibraryException("Object's device not found");

            var success = true;
            List<KeyValuePair<BACnetPropertyId, IntPtr>> regDatapoints;
            lock (RegisteredDatapoints) 
            { 
                regDatapoints = RegisteredDatapoints.ToList();
            }

            foreach (var pair in regDatapoints)
            {
                var res = BACnetClient.UnregisterDataPoint(pair.Value, true);
                if (res)
                {
                    lock (RegisteredDatapoints)
                    {
                        RegisteredDatapoints.Remove(pair.Key);
                    }
                }
                else
                {
                    LastError = BACnetClient.LastDirectError;
                }
                success &= res;
            }
            return success;
        }
        
        /// <summary>
        /// Called by the client. The work moves to a pool task, so the client's thread does not run
        /// the cache update or the event handlers.
        /// </summary>
        private void DatapointValueCallback(BACnetPropertyBase property, BACnetErrorReply error, bool valuePolled)
        {
            Task.Factory.StartNew(() => DoDatapointValueCallback(property, error, valuePolled));
        }
        /// <summary>
        /// Errors are reported even when a property comes with them. A null property ends here with
        /// no event. Without an error the value is cached, and the event fires whether or not there
        /// was an error.
        /// </summary>
        private void DoDatapointValueCallback(BACnetPropertyBase property, BACnetErrorReply error, bool valuePolled)
        {
            if (error != null)
            {
                BACnetObjectFactory.ReportError(this, string.Format("BACnetObject.ClientDatapointValueCallback"), error);
            }
            if (property == null) return;
            if (error == null)
            {
                var prop = new BACnetProperty(property);
                this[property.PropertyId] = prop;
            }
            if (ReceivedDatapointValueCallback != null)
                ReceivedDatapointValueCallback(this,
                                                new BACnetReceivedDatapointValueEventArgs(property.PropertyId, 
                                                                                          error, valuePolled));
        }
        #endregion Datapoint

        #region Base Handler 

        /// <summary>
        /// Cuts the text at the first NUL: for example "21.5\0\0" becomes "21.5". If no cache entry
        /// exists, one is created from prop, and the text is then set on both the cached entry and
        /// the incoming prop.
        /// </summary>
        public override void ReceiveEpicsStringConversionAnswer(BACnetPropertyBase prop, string epicsString)
        {
            if (!string.IsNullOrEmpty(epicsString) && epicsString.Contains("\0"))
                epicsString = epicsString.Substring(0, epicsString.IndexOf("\0", StringComparison.Ordinal));
            if (this[prop.PropertyId] == null)
            {
                this[prop.PropertyId] = new BACnetProperty(prop);
            }
            if (this[prop.PropertyId] != null)
            {
                this[prop.PropertyId].EpicsString = epicsString;
                prop.EpicsString = epicsString;
            }
        }
        /// <summary>
        /// Each Receive override only starts a pool task for its Do handler. Replies can therefore
        /// be handled concurrently and in any order, and they are ordered per request only through
        /// the invoke record's monitor.
        /// </summary>
        public override void ReceiveReadPropertyAnswer(IntPtr invokeId, BACnetPropertyBase prop, BACnetErrorReply err)
        {
            Task.Factory.StartNew(() => DoReceiveReadPropertyAnswer(invokeId, prop, err));
        }

        public override void ReceiveReadPropertyMultipleComplete(IntPtr invokeId, List<ReadPropertyCall> readProps, BACnetErrorReply err)
        {
            Task.Factory.StartNew(() =>DoReceiveReadPropertyMultipleComplete(invokeId, readProps, err));
        }

        public override void ReceiveReadRangeComplete(IntPtr invokeId, BACnetPropertyId id, BACnetPropertyBase records,
            List<object> recordList, int firstSequenceNum, BACnetErrorReply err)
        {
            Task.Factory.StartNew(() =>DoReceiveReadRangeComplete(invokeId, id, records, recordList, firstSequenceNum, err));
        }

        public override void ReceiveWritePropertyAnswer(IntPtr invokeId, BACnetErrorReply err)
        {
            Task.Factory.StartNew(() =>DoReceiveWritePropertyAnswer(invokeId, err));
        }

        public override void ReceiveSimpleAckCovComplete(IntPtr invokeId, bool subscribe, eBACnetStatus status, BACnetErrorReply err)
        {
            Task.Factory.StartNew(() =>DoReceiveSimpleAckCovComplete(invokeId, subscribe, status, err));
        }

        public override void ReceiveSimpleAckCovPropertyComplete(IntPtr invokeId, bool subscribe, eBACnetStatus status,
                                                                 BACnetErrorReply err)
        {
            Task.Factory.StartNew(() =>DoReceiveSimpleAckCovPropertyComplete(invokeId, subscribe, status, err));
        }

        /// <summary>
        /// Unconfirmed notifications are handled on a pool task like the other replies.
        /// </summary>
        public override void ReceiveUnconfirmedCOV(BACnetObjectId objId, List<BACnetPropertyBase> props, ulong timeRemaining)
        {
            Task.Factory.StartNew(() =>DoReceiveUnconfirmedCOV(objId, props, timeRemaining));
        }

        public override void ReceiveSimpleAckLifeSafetyOperationComplete(IntPtr invokeId,
            eBACnetLifeSafetyOperation lifeSafetyOperation, BACnetObjectId objId,
                                                                         eBACnetStatus status, BACnetErrorReply err)
        {
            Task.Factory.StartNew(() =>DoReceiveSimpleAckLifeSafetyOperationComplete(invokeId, status, err));
        }

        #endregion Base Handler

        /// <summary>
        /// Null when the device is missing or is not a BACnetDeviceInstance.
        /// </summary>
        protected BACnetDeviceInstance DeviceInstance
        {
            get { return Device as BACnetDeviceInstance; }
        }

        /// <summary>
        /// Types missing from the table fall back to BACnetProperietary.
        /// </summary>
        internal static Type GetInstanceType(BACnetObjectType typ)
        {
            Type instType;
            if (!ObjTypeToInstTypeDict.TryGetValue(typ, out instType))
            {
                instType = typeof (BACnetProperietary);
            }
            return instType;
        }
        
        /// <summary>
        /// Built once, when the class is first initialized.
        /// </summary>
        private static readonly Dictionary<BACnetObjectType, Type> ObjTypeToInstTypeDict = CreateTypeToObjTypeDict();

        /// <summary>
        /// Builds the table by reflection. For each eBACnetObjectType name that does not start with
        /// an underscore, it looks for a class named BACnet plus that name in this namespace, so a
        /// member X maps to BACnetX when such a type exists. Type.GetType with a name that is not
        /// assembly-qualified searches only the calling assembly and the core library.
        /// </summary>
        private static Dictionary<BACnetObjectType, Type> CreateTypeToObjTypeDict()
        {
            var retVal = new Dictionary<BACnetObjectType, Type>();

            foreach (var it in Enum.GetValues(typeof(eBACnetObjectType)))
            {
                var bacnetObjectType = (eBACnetObjectType)it;
                var bacnetObjectTypeString = bacnetObjectType.ToString();
                if (!bacnetObjectTypeString.StartsWith("_"))
                {
                    string fullClassName = string.Format("SolreZo.BACnet.BACnetObjectLibrary.BACnet{0}", bacnetObjectTypeString);
                    var t = Type.GetType(fullClassName);
                    if (t != null)
                    {
                        retVal[(BACnetObjectType) bacnetObjectType] = t;
                    }
                }
            }

            return retVal;
        }
        

        /// <summary>
        /// Record for a whole-property read. It holds the object and property together with the
        /// base record's id, timestamp and wait turns.
        /// </summary>
        internal class BACnetInvokeReadProperty : BACnetInvoke
        {
            public eBACnetObjectType ObjectType { get; set; }
            public uint ObjectInstNumber { get; set; }
            public eBACnetPropertyId PropertyId { get; set; }
        }

        /// <summary>
        /// ArrayIndex picks the element. SizeOfArray carries the length: the handler sets it from
        /// the index-0 reply, and each later element record is created with it.
        /// </summary>
        internal class BACnetInvokeReadPropertyArray : BACnetInvokeReadProperty
        {
            public int ArrayIndex { get; set; }
            public int SizeOfArray { get; set; }
        }

        /// <summary>
        /// Record for ReadPropertyMultiple. The handler adds failed calls to it, and the sender
        /// reads them after Wait.
        /// </summary>
        internal class BACnetInvokeReadPropertyMultiple : BACnetInvoke
        {
            public eBACnetObjectType ObjectType { get; set; }
            public uint ObjectInstNumber { get; set; }

            public List<ReadPropertyCall> PropertyCalls { get; set; }

            private List<ReadPropertyCall> _failedPropertyCalls;
            public List<ReadPropertyCall> FailedPropertyCalls
            {
                // Created on first access, when the handler adds a failed call.
                get { return _failedPropertyCalls ?? (_failedPropertyCalls = new List<ReadPropertyCall>()); }
            }

            /// <summary>
            /// Does not create the list, so a request with no failures never allocates it.
            /// </summary>
            public bool AnyPropertyCallFailed
            {
                get { return _failedPropertyCalls!=null && _failedPropertyCalls.Count>0; }
            }
        }

        /// <summary>
        /// Property keeps the sent value so the handler can cache it after the acknowledgement; the
        /// handler clears it afterwards.
        /// </summary>
        internal class BACnetInvokeWriteProperty : BACnetInvoke
        {
            public eBACnetObjectType ObjectType { get; set; }
            public uint ObjectInstNumber { get; set; }
            public eBACnetPriorityLevel Priority { get; set; } 
            public BACnetProperty Property { get; set;}
        }

        /// <summary>
        /// Record for ReadRange. It holds the property, the array index and the range that was
        /// requested.
        /// </summary>
        internal class BACnetInvokeReadRange : BACnetInvoke
        {
            public eBACnetObjectType ObjectType { get; set; }
            public uint ObjectInstNumber { get; set; }
            public eBACnetPropertyId PropertyId { get; set; }
            public int ArrayIndex { get; set; }
            public BACnetReadRangeRange Range { get; set; }
        }


        /// <summary>
        /// Record for a life-safety operation. Broadcast marks a request sent without a target
        /// object.
        /// </summary>
        internal class BACnetInvokeSetLifeSafetyOperation : BACnetInvoke
        {
            public eBACnetObjectType ObjectType { get; set; }
            public uint ObjectInstNumber { get; set; }
            public eBACnetLifeSafetyOperation RequestedOperation { get; set; }
            public bool Broadcast { get; set; }
        }

        /// <summary>
        /// Record for a whole-object COV request. Subscribe false marks a cancellation, which
        /// leaves Confirmed and Lifetime at their defaults.
        /// </summary>
        internal class BACnetInvokeSubscribeCOV : BACnetInvoke
        {
            public eBACnetObjectType ObjectType { get; set; }
            public uint ObjectInstNumber { get; set; }
            public bool Subscribe { get; set; }
            public bool Confirmed { get; set; }
            public uint Lifetime { get; set; }
        }

        /// <summary>
        /// Record for a property COV request, with the same flags as BACnetInvokeSubscribeCOV plus
        /// the property and array index.
        /// </summary>
        internal class BACnetInvokeSubscribeCOVProperty : BACnetInvoke
        {
            public eBACnetObjectType ObjectType { get; set; }
            public uint ObjectInstNumber { get; set; }
            public BACnetPropertyId PropertyId { get; set; }
            public int ArrayIndex { get; set; }
            public bool Subscribe { get; set; }
            public bool Confirmed { get; set; }
            public uint Lifetime { get; set; }
        }
    }
}

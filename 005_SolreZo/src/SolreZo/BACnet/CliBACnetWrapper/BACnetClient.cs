/*
 * Instance side of the BACnet client. Native callback hooks turn I-Am, I-Have and event
 * notifications into managed objects and hand them to a snapshot of the registered callers. For
 * read-property-multiple results, the property calls are matched against the raw native result,
 * and a fixed set of structured properties is converted into ProperyData lists. Registered
 * targets, the invoke dictionary and the data points each have their own lock, taken with Monitor.
 * Further helpers continue or tear down native file-transfer state held in InvokeHelper, and parse
 * hex digit pairs.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.CliBACnetWrapper
{
    public unsafe partial class BACnetClient
    {
        /// <summary>
        /// Every collection and lock is created up front, so hooks and SetInvoke work before any
        /// registration. The native handle is assigned later by the TheClient setter.
        /// </summary>
        internal BACnetClient()
        {
            _registeredTargets = new List<BACnetBaseLibrary.IBACnetClientCaller>();
            _lockObjectRegisteredTargets = new object();
            _lockObjectRegisteredDatapoints = new object();
            _lockObjectInvokeDict = new object();
            _invokeDict = new Dictionary<IntPtr, BACnetBaseLibrary.IBACnetClientCaller>();
            _registeredDataPoints = new Dictionary<IntPtr, Tuple<ClientDataPointValueCallback, ClientDeviceConnectionStateCallback>>();
        }

        #region ### HOOKS FOR CALLBACK FUNCTIONS ###
        /// <summary>
        /// Nothing is converted when no targets are registered. The hook returns BACNET_CB_NEXT in
        /// all cases.
        /// </summary>
        unsafe internal tagBACNET_CB_STATUS ProcHookIamReply(void *pTr, tagBACNET_ADDRESS *pSrcAddr, tagBACNET_ADDRESS *pDestAddr, tagBACNET_I_AM_INFO *pIam)
        {
            //Convert the params to something readable
            BACnetDeviceInstanceBase aDevInfo = null;
            List<BACnetBaseLibrary.IBACnetClientCaller> targetsCopy = null;

            if ((_registeredTargets != null) && (_registeredTargets.Count > 0))
            {
                //Convert I Am data to a readable and easy manageable object
                aDevInfo = new BACnetDeviceInstanceBase();
                aDevInfo.InstNumber = (uint)pIam->deviceIdentifier;
                aDevInfo.MaxAPDULengthAccepted = (uint)pIam->maxAPDULengthAccepted;
                aDevInfo.VendorId = (ulong)pIam->vendorId;
                uint tempEnumVal = (uint)pIam->segmentationSupported;
                // Segmentation is set only when the numeric value matches a defined enum member;
                // otherwise the property keeps its default.
                if (Enum.IsDefined(typeof(BACnetBaseLibrary.eBACnetSegmentation), (int)tempEnumVal))
                    aDevInfo.SegmentationSupported = (BACnetBaseLibrary.eBACnetSegmentation)tempEnumVal;

                BACnetBaseLibrary.BACnetAddress aAddress = new BACnetBaseLibrary.BACnetAddress();
                aAddress.net = pSrcAddr->net;
                aAddress.len = pSrcAddr->len;
                // The array always has _bytesMax bytes. With len 0 it stays all zero. With len 6,
                // bytes 0 to 5 are copied and the rest are zeroed.
                aAddress.adr = new byte[CliBACnetWrapper.BACnetClient._bytesMax];
                if (pSrcAddr->len > 0)
                    for(uint i=0;i < CliBACnetWrapper.BACnetClient._bytesMax;i++)
                    {
                        if (i < pSrcAddr->len)
                            aAddress.adr[i] = pSrcAddr->adr[i];
                        else
                            aAddress.adr[i] = (byte)0;
                    }
                aDevInfo.Addr = aAddress;

                //Make a copy of the target list to allow new subscriptions during callback
                try
                {
                    // The lock is held only while copying, so other threads can register or
                    // unregister while slow targets are being called.
                    Monitor.Enter(_lockObjectRegisteredTargets);
                    targetsCopy = new List<BACnetBaseLibrary.IBACnetClientCaller>(_registeredTargets);
                }
                finally
                {
                    Monitor.Exit(_lockObjectRegisteredTargets);
                }

                //Callback attached objects
                if (targetsCopy != null)
                {
                    foreach (IBACnetClientCaller aTarget in targetsCopy)
                    {
                        // A throwing target is ignored, so the remaining targets still receive the
                        // notification and no exception reaches the native caller.
                        try
                        {
                            aTarget.ReceiveIam(aDevInfo);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }
            return tagBACNET_CB_STATUS.BACNET_CB_NEXT;
        }

        /// <summary>
        /// Native callback for an I-Have reply. Like the I-Am hook, it copies the target list
        /// while holding _lockObjectRegisteredTargets.
        /// </summary>
        unsafe internal tagBACNET_CB_STATUS ProcHookIHaveReply(void* pTr, tagBACNET_ADDRESS* pSrcAddr, tagBACNET_ADDRESS* pDestAddr, tagBACNET_I_HAVE_INFO* pIhave)
        {
            List<BACnetBaseLibrary.IBACnetClientCaller> targetsCopy = null;
            string anObjName = null;
            BACnetObjectBase aBACnetObject = null;

            if ((_registeredTargets != null) && (_registeredTargets.Count > 0))
            {
                try
                {
                    Monitor.Enter(_lockObjectRegisteredTargets);
                    targetsCopy = new List<BACnetBaseLibrary.IBACnetClientCaller>(_registeredTargets);
                }
                finally
                {
                    Monitor.Exit(_lockObjectRegisteredTargets);
                }

                // The object id comes from the instance number and type in the native info.
                BACnetObjectId anObjId = new BACnetObjectId();
                anObjId.instNumber = pIhave->objectIdentifier;
                BACnetObjectType aBACnetObjectType = (BACnetBaseLibrary.BACnetObjectType)pIhave->objectType;
                anObjId.type = aBACnetObjectType;

                //Convert object name to a managed string
                anObjName = BACnetConverter.PrintBACnetString(pIhave->objectName);

                //Free memory
                Module1.BACnetFreeStackAllocatedMemory(pIhave->pServiceData);
                // The object name has already been copied into a managed string before the service
                // data is freed. The pointer is then zeroed so it no longer refers to released
                // memory.
                pIhave->pServiceData = 0;

                // A single object instance is shared by every target.
                aBACnetObject = new BACnetBaseLibrary.BACnetObjectBase(anObjId, anObjName);
                foreach(IBACnetClientCaller aTarget1 in targetsCopy)
                {
                    try
                    {
                        aTarget1.ReceiveIHave(aBACnetObject);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            return tagBACNET_CB_STATUS.BACNET_CB_NEXT;
        }

        unsafe internal tagBACNET_CB_STATUS ProcHookUnconfEventNotification(void* phTransaction, tagBACNET_ADDRESS* sourceAddress, tagBACNET_ADDRESS* destinationAddress, tagBACNET_EVENT_NOTIF_INFO* pServiceInfo)
        {
            return ProcHookEventNotification(phTransaction, sourceAddress, destinationAddress, pServiceInfo);
        }

        /// <summary>
        /// Completion is signalled to the native stack only after every target has been notified;
        /// the processing result is returned afterwards.
        /// </summary>
        unsafe internal tagBACNET_CB_STATUS ProcHookConfEventNotification(void* phTransaction, tagBACNET_ADDRESS* sourceAddress, tagBACNET_ADDRESS* destinationAddress, tagBACNET_EVENT_NOTIF_INFO* pServiceInfo)
        {
            tagBACNET_CB_STATUS retVal = ProcHookEventNotification(phTransaction, sourceAddress, destinationAddress, pServiceInfo);
            Module1.BACnetSrvcResponseCbCompletion(phTransaction);
            return retVal;
        }

       
        /// <summary>
        /// One zeroed 10 KiB scratch buffer is reused for every record and freed at the end. With
        /// zero elements the result is an empty list, and the buffer is still allocated and freed.
        /// </summary>
        internal List<object> BuildEventLogRecords(tagBACNET_READ_RANGE_RESULT* pResult)
        {
            sbyte* tempPtr;
            tagBACNET_EVENT_LOG_RECORD* aEvntLogRecord;
            List<object> retVal = null;
            BACnetEventLogRecord aLogRecord = null;
            int tempSend;
            sbyte* tempBuff;
            uint bufferSize;
            int tempLength;

            retVal = new List<object>();
            aEvntLogRecord = null;
            bufferSize = 10 * 1024;
            tempBuff = (sbyte*) Module1.malloc(bufferSize);
            Module1.memset(tempBuff, 0, bufferSize);
            tempSend = 0;

            tempLength = pResult->resultElementCount;
            for (int n = 0; n < tempLength; n++)
            {
                aLogRecord = new BACnetEventLogRecord();
                // Records are read from pElements at a fixed stride of 68 bytes per element.
                aEvntLogRecord = (tagBACNET_EVENT_LOG_RECORD*)((byte*)pResult->pElements + (n) * 68);
                tempSend = Module1.BACnetSPrintEventLogRecord(tempBuff, (int)bufferSize, aEvntLogRecord, 1);
                tempPtr = tempBuff;
                IntPtr aPtr = new IntPtr(tempPtr);
                // Reads the printed text up to its first zero byte. The initial memset guarantees
                // a terminator even if nothing was printed.
                aLogRecord.EPICString = Marshal.PtrToStringAnsi(aPtr);
                retVal.Add(aLogRecord);
            }
            if (tempBuff != null)
            {
                Module1.free(tempBuff);
                tempBuff = null;
            }
            return retVal;
        }

        /// <summary>
        /// Returns an empty list unless the contents have the BACNET_DAILY_SCHEDULE data type.
        /// Otherwise it returns one daily schedule per content entry, normally seven, one for each
        /// weekday.
        /// </summary>
        internal List<object> BuildWeeklySchedule(tagBACNET_PROPERTY_CONTENTS* pContents)
        {
            List<object> retVal = null;
            BACnetDailySchedule tempWeekDaySchedule = null;
            int n;

            retVal = new List<object>();
            if (pContents->dataType == (int)tagBACNET_DATA_TYPE.BACNET_DAILY_SCHEDULE)
            {
                tagBACNET_DATA_TYPE aTagBACNetDataType = (tagBACNET_DATA_TYPE)pContents->dataType;
                for (n = 0; n < pContents->contentsCount; n++)
                {
                    tempWeekDaySchedule = new BACnetDailySchedule();
                    // Daily schedules are read from pData at a fixed stride of 8 bytes; each
                    // yields valueCount time-value entries through GetBACnetTimeValue.
                    tagBACNET_DAILY_SCHEDULE* aDailySchedule = (tagBACNET_DAILY_SCHEDULE*)((byte*)pContents->pData + (n) * 8);
                    tempWeekDaySchedule.EntryCount = aDailySchedule->valueCount;
                    tempWeekDaySchedule.Entries = GetBACnetTimeValue(aDailySchedule->time, aDailySchedule->valueCount);
                    retVal.Add(tempWeekDaySchedule);
                }
                return retVal;
            }
            else
                return retVal;
        }

        /// <summary>
        /// Seven properties are checked in a fixed order. Each is converted only if it was
        /// requested and a successful result for it exists, and the data is written into the
        /// matching call's Result.
        /// </summary>
        internal void SetReadPropertyCallsData(List<BACnetBaseLibrary.ReadPropertyCall> readPropertyCalls, tagBACNET_READ_RAW_RESULT_LIST *pRequestInfo)
        {
            ReadPropertyCall aCall;
            tagBACNET_PROPERTY_CONTENTS* aPropertyContent;

            //Subordinate list
            aCall = FindReadPropertyCall(tagBACNET_PROPERTY_ID.PROP_SUBORDINATE_LIST, readPropertyCalls);
            if (aCall != null)
            {
                aPropertyContent = GetPropertyContent(tagBACNET_PROPERTY_ID.PROP_SUBORDINATE_LIST, pRequestInfo);
                if (aPropertyContent != null)
                    this.SetPropertyData(tagBACNET_PROPERTY_ID.PROP_SUBORDINATE_LIST, aPropertyContent, aCall.Result);
            }
            //List of object property references
            aCall = FindReadPropertyCall(tagBACNET_PROPERTY_ID.PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES, readPropertyCalls);
            if (aCall != null)
            {
                aPropertyContent = GetPropertyContent(tagBACNET_PROPERTY_ID.PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES, pRequestInfo);
                if (aPropertyContent != null)
                    this.SetPropertyData(tagBACNET_PROPERTY_ID.PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES, aPropertyContent, aCall.Result);
            }
            //Weekly schedule
            aCall = FindReadPropertyCall(tagBACNET_PROPERTY_ID.PROP_WEEKLY_SCHEDULE, readPropertyCalls);
            if (aCall != null)
            {
                aPropertyContent = GetPropertyContent(tagBACNET_PROPERTY_ID.PROP_WEEKLY_SCHEDULE, pRequestInfo);
                if (aPropertyContent != null)
                    this.SetPropertyData(tagBACNET_PROPERTY_ID.PROP_WEEKLY_SCHEDULE, aPropertyContent, aCall.Result);
            }
            //Exception schedule
            aCall = FindReadPropertyCall(tagBACNET_PROPERTY_ID.PROP_EXCEPTION_SCHEDULE, readPropertyCalls);
            if (aCall != null)
            {
                aPropertyContent = GetPropertyContent(tagBACNET_PROPERTY_ID.PROP_EXCEPTION_SCHEDULE, pRequestInfo);
                if (aPropertyContent != null)
                    this.SetPropertyData(tagBACNET_PROPERTY_ID.PROP_EXCEPTION_SCHEDULE, aPropertyContent, aCall.Result);
            }
            //Device address binding
            aCall = FindReadPropertyCall(tagBACNET_PROPERTY_ID.PROP_DEVICE_ADDRESS_BINDING, readPropertyCalls);
            if (aCall != null)
            {
                aPropertyContent = GetPropertyContent(tagBACNET_PROPERTY_ID.PROP_DEVICE_ADDRESS_BINDING, pRequestInfo);
                if (aPropertyContent != null)
                    this.SetPropertyData(tagBACNET_PROPERTY_ID.PROP_DEVICE_ADDRESS_BINDING, aPropertyContent, aCall.Result);
            }
            //Recipient list
            aCall = FindReadPropertyCall(tagBACNET_PROPERTY_ID.PROP_RECIPIENT_LIST, readPropertyCalls);
            if (aCall != null)
            {
                aPropertyContent = GetPropertyContent(tagBACNET_PROPERTY_ID.PROP_RECIPIENT_LIST, pRequestInfo);
                if (aPropertyContent != null)
                    this.SetPropertyData(tagBACNET_PROPERTY_ID.PROP_RECIPIENT_LIST, aPropertyContent, aCall.Result);
            }
            //Priority array
            aCall = FindReadPropertyCall(tagBACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY, readPropertyCalls);
            if (aCall != null)
            {
                aPropertyContent = GetPropertyContent(tagBACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY, pRequestInfo);
                if (aPropertyContent != null)
                    this.SetPropertyData(tagBACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY, aPropertyContent, aCall.Result);
            }
        }

        /// <summary>
        /// A linear search that returns the first call with the id, so a property requested twice
        /// gets data only in its first call. readProps must not be null.
        /// </summary>
        internal BACnetBaseLibrary.ReadPropertyCall FindReadPropertyCall(tagBACNET_PROPERTY_ID propertyID, List<BACnetBaseLibrary.ReadPropertyCall> readProps)
        {
            ReadPropertyCall aRead = null;
            for (int i = 0; i < readProps.Count; i++)
            {
                aRead = readProps[i];
                BACnetPropertyId aPropId = aRead.PropertyId;
                if ((int)aPropId.EnumValue == (int)propertyID)
                    return aRead;
            }
            return null;
        }

        /// <summary>
        /// Property ids outside these seven cases leave ProperyData unchanged.
        /// </summary>
        internal void SetPropertyData(tagBACNET_PROPERTY_ID propertyID, tagBACNET_PROPERTY_CONTENTS* pPropertyContent, BACnetBaseLibrary.BACnetPropertyBase pProperty)
        {
            List<object> DeviceAddressBindingList = null;
            List<object> ExceptionSchedule = null;
            List<object> DevObjPropReferenceList = null;
            List<object> PriorityArray = null;
            List<object> BacNetDestinationList = null;
            List<object> WeeklySchedule = null;
            List<object> DevObjReferenceList = null;

            switch (propertyID)
            {
                case tagBACNET_PROPERTY_ID.PROP_DEVICE_ADDRESS_BINDING:
				{
				    DeviceAddressBindingList = BuildDeviceAddressBindingList(pPropertyContent);
				    pProperty.ProperyData = DeviceAddressBindingList;
				}
				break;
                case tagBACNET_PROPERTY_ID.PROP_EXCEPTION_SCHEDULE:
                {
                    ExceptionSchedule = BuildExceptionSchedule(pPropertyContent);
                    pProperty.ProperyData = ExceptionSchedule;
                }
                break;
                case tagBACNET_PROPERTY_ID.PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES:
                {
                    DevObjPropReferenceList = BuildDevObjPropReferenceList(pPropertyContent);
                    pProperty.ProperyData = DevObjPropReferenceList;
                }
                break;
                case tagBACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY:
                {
                    PriorityArray = BuildPrioArray(pPropertyContent);
                    pProperty.ProperyData = PriorityArray;
                }
                break;
                case tagBACNET_PROPERTY_ID.PROP_RECIPIENT_LIST:
                {
                    BacNetDestinationList = BuildBacNetDestinationList(pPropertyContent);
                    pProperty.ProperyData = BacNetDestinationList;
                }
                break;
                case tagBACNET_PROPERTY_ID.PROP_WEEKLY_SCHEDULE:
                {
                    WeeklySchedule = BuildWeeklySchedule(pPropertyContent);
                    pProperty.ProperyData = WeeklySchedule;
                }
                break;
                case tagBACNET_PROPERTY_ID.PROP_SUBORDINATE_LIST:
                {
                    DevObjReferenceList = BuildDevObjReferenceList(pPropertyContent);
                    pProperty.ProperyData = DevObjReferenceList;
                }
                break;
            }
        }

        /// <summary>
        /// Objects are read at a 20-byte stride and their items at a 36-byte stride. Items whose
        /// bOk is not 1 are skipped. The object is ignored when matching, so if two objects both
        /// report the id, the first object's contents win. The returned pointer addresses memory
        /// inside pRequestInfo and is usable only while that memory is.
        /// </summary>
        internal tagBACNET_PROPERTY_CONTENTS* GetPropertyContent(tagBACNET_PROPERTY_ID propertyID, tagBACNET_READ_RAW_RESULT_LIST *pRequestInfo)
        {
            tagBACNET_READ_RESULT_LIST* readResult;
            tagBACNET_READ_RESULT_ITEM* readResultItem;
            tagBACNET_PROPERTY_CONTENTS *retContent = null;
            bool foundProp = false;
            for (int k=0; k < pRequestInfo->iNumObjects; k++)
            {
                readResult = (tagBACNET_READ_RESULT_LIST*)((byte*)pRequestInfo->pElements + (k) * 20);
                if (readResult != null)
                {
                    for (int y= 0; y < readResult->listCount; y++)
                    {
                        readResultItem = (tagBACNET_READ_RESULT_ITEM*)((byte*)readResult->pResults + (y) * 36);
                        if ((readResultItem != null) && (readResultItem->propertyID == propertyID) && (readResultItem->bOk == 1))
                        {
                            retContent = (tagBACNET_PROPERTY_CONTENTS*) (&readResultItem->contents);
                            foundProp = true;
                            break;
                        }
                        else
                            continue;
                    }
                }
                if (foundProp)
                    break;
                else
                    continue;
            }
            return retContent;
        }

        #endregion

        internal void ProcClientUnsubscribeComplete(uint devId, tagBACNET_OBJECT_ID* pObjId, byte bIsUnsubscribeFromEventNotif, tagBACNET_PROPERTY_ID propId, uint index, tagBACNET_STATUS status, void* pUserArg)
        {
        }

        #region ### CLEANUP ###
        /// <summary>
        /// Nulling the list turns later registrations into no-ops. Because CleanupInvokes sits
        /// inside the null check, a second Cleanup skips it but still clears the
        /// SubscribeCOVPropComplete callback.
        /// </summary>
        void Cleanup()
        {
            if (_registeredTargets != null)
            {
                _registeredTargets.Clear();
                _registeredTargets = null;
                CleanupInvokes();
            }
            Module1.BACnetRegisterSubscribeCOVPropComplete(_customerHandle.ToPointer(), null);
        }

        /// <summary>
        /// Duplicates are not added, so each caller appears at most once.
        /// </summary>
        void RegisterTarget(BACnetBaseLibrary.IBACnetClientCaller caller)
        {
            if ((_registeredTargets != null) && (caller != null))
            {
                try
                {
                    Monitor.Enter(_lockObjectRegisteredTargets);
                    if (! _registeredTargets.Contains(caller))
                        _registeredTargets.Add(caller);
                }
                finally
                {
                    Monitor.Exit(_lockObjectRegisteredTargets);
                }
            }
        }

        void UnregisterTarget(BACnetBaseLibrary.IBACnetClientCaller caller)
        {
            if ((_registeredTargets != null) && (caller != null))
            {
                try
                {
                    try
                    {
                        Monitor.Enter(_lockObjectRegisteredTargets);
                        if (_registeredTargets.Contains(caller))
                            _registeredTargets.Remove(caller);
                    }
                    catch (System.Exception)
                    {
                    }
                }
                finally
                {
                    Monitor.Exit(_lockObjectRegisteredTargets);
                }
            }
        }

        /// <summary>
        /// Returns -1 while closing or without a dictionary. If the id is already present, the
        /// existing caller is kept but the id is still returned.
        /// </summary>
        IntPtr SetInvoke(IntPtr invokeId, BACnetBaseLibrary.IBACnetClientCaller caller)
        {
            IntPtr retVal = new IntPtr(-1);
            if (!_isClosing && _invokeDict != null)
            {
                try
                {
                    Monitor.Enter(_lockObjectInvokeDict);
                    retVal = invokeId;
                    if (!_invokeDict.ContainsKey(retVal))
                        _invokeDict[retVal] = caller;
                }
                finally
                {
                    Monitor.Exit(_lockObjectInvokeDict);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets a fresh id from GetInvokeId under the dictionary lock, with the same -1 and
        /// keep-existing rules as the overload above.
        /// </summary>
        IntPtr SetInvoke(BACnetBaseLibrary.IBACnetClientCaller caller)
        {
            IntPtr retVal = new IntPtr(-1);
            if (! _isClosing && _invokeDict != null)
            {
                try
                {
                    Monitor.Enter(_lockObjectInvokeDict);
                    retVal = GetInvokeId();
                    if (!_invokeDict.ContainsKey(retVal))
                        _invokeDict[retVal] = caller;
                }
                finally
                {
                    Monitor.Exit(_lockObjectInvokeDict);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Removing a key that isn't present does nothing.
        /// </summary>
        void RemoveInvoke(IntPtr key)
        {
            if (_invokeDict != null)
            {
                try
                {
                    Monitor.Enter(_lockObjectInvokeDict);
                    if (_invokeDict.ContainsKey(key))
                        _invokeDict.Remove(key);
                }
                finally
                {
                    Monitor.Exit(_lockObjectInvokeDict);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown key or a missing dictionary.
        /// </summary>
        BACnetBaseLibrary.IBACnetClientCaller GetCaller(IntPtr key)
        {
            BACnetBaseLibrary.IBACnetClientCaller retVal = null;
            retVal = null;
            if (_invokeDict != null)
            {
                try
                {
                    Monitor.Enter(_lockObjectInvokeDict);
                    if (_invokeDict.ContainsKey(key))
                        retVal = _invokeDict[key];
                }
                finally
                {
                    Monitor.Exit(_lockObjectInvokeDict);
                }
            }
            return retVal;
        }

        /// <summary>
        /// The native RegisteredDataPoint is deleted only if its key was registered, so an unknown
        /// pointer is never deleted and a second call does nothing.
        /// </summary>
        void CleanUpDataPoint(IntPtr dataPointPointer)
        {
            try
            {
                Monitor.Enter(_lockObjectRegisteredDatapoints);
                if ((_registeredDataPoints != null) && (_registeredDataPoints.ContainsKey(dataPointPointer)))
                {
                    _registeredDataPoints.Remove(dataPointPointer);
                    RegisteredDataPoint* dataPointPtr;
                    dataPointPtr = (RegisteredDataPoint*)dataPointPointer.ToPointer();
                    Module1.delete((void*)dataPointPtr);
                    dataPointPtr = null;
                }
            }
            finally
            {
                Monitor.Exit(_lockObjectRegisteredDatapoints);
            }
        }

        /// <summary>
        /// Mode 0 continues a stream-based transfer and mode 1 a record-based one. A null helper or
        /// any other mode returns false without sending.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        static bool ContinueWriteFile(InvokeHelper* hlp)
        {
            bool retVal = false;
            LastDirectError = null;
            if (hlp != null)
            {
                // write file in stream based or record based mode	
                switch (hlp->fileAccessMode)
                {
                    case 0:
                        retVal = ContinueWriteStreamFile(hlp);
                        break;
                    case 1:
                        retVal = ContinueWriteRecordFile(hlp);
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Requires the shared client to be set, since it is dereferenced to drop the helper's
        /// dictionary entry. The helper's own fields are read before the helper is freed last.
        /// </summary>
        static void FreeFileWriteHelper(InvokeHelper* hlp)
        {
            if (hlp != null)
            {
                BACnetClient.TheClient.RemoveInvoke(new IntPtr(hlp));

                switch (hlp->fileAccessMode)
                {
                    case 0:
                        if (hlp->pReadFileBuffer != null)
                        {
                            Module1.free(hlp->pReadFileBuffer);
                            hlp->pReadFileBuffer = null;
                        }
                        break;
                    case 1:
                        // In record mode, each of numberOfRecords octet strings is freed, then the
                        // pointer array itself.
                        if (hlp->ppRecData != null)
                        {
                            tagBACNET_OCTET_STRING** pStringArr = (tagBACNET_OCTET_STRING**)hlp->ppRecData;
                            for (int i = 0; i < hlp->numberOfRecords; i++)
                                if (pStringArr[i] != null)
                                {
                                    Module1.free(pStringArr[i]);
                                    pStringArr[i] = null;
                                }
                            Module1.free(pStringArr);
                            hlp->ppRecData = null;
                        }
                        break;
                }
                if (hlp->hFile != null)
                {
                    Module1.fclose(hlp->hFile);
                    hlp->hFile = null;
                }
                Module1.free(hlp);
            }
        }

        /// <summary>
        /// Same teardown sequence as FreeFileWriteHelper: dictionary entry, mode-specific buffers,
        /// open file, then the helper.
        /// </summary>
        static void FreeFileReadHelper(InvokeHelper* hlp)
        {
            if (hlp != null)
            {
                BACnetClient.TheClient.RemoveInvoke(new IntPtr(hlp));

                switch (hlp->fileAccessMode)
                {
                    case 0:
                        if (hlp->pReadFileBuffer != null)
                        {
                            Module1.free(hlp->pReadFileBuffer);
                            hlp->pReadFileBuffer = null;
                        }
                        break;
                    case 1:
                        if (hlp->ppRecData != null)
                        {
                            tagBACNET_OCTET_STRING** pStringArr = (tagBACNET_OCTET_STRING**)hlp->ppRecData;
                            for (int i = 0; i < hlp->numberOfRecords; i++)
                                if (pStringArr[i] != null)
                                {
                                    Module1.free(pStringArr[i]);
                                    pStringArr[i] = null;
                                }
                            Module1.free(pStringArr);
                            hlp->ppRecData = null;
                        }
                        break;
                }
                if (hlp->hFile != null)
                {
                    Module1.fclose(hlp->hFile);
                    hlp->hFile = null;
                }
                Module1.free(hlp);
            }
        }
        #endregion

        #region ### HELPERS ###

        //---------------------------------------------------------------------------
        // Converts two hex digits into a byte
        static byte ReadRecordFileByte(sbyte* octet)
        {
            // octet[1] is the low nibble with weight 1 and octet[0] the high nibble with weight
            // 16. For "4F": 15 + 4 * 16 = 79. Any character other than 1-9 or A-F in either case,
            // '0' included, counts as 0.
            byte retVal = 0;
            int j;
            byte aMult = 1;
            for (j = 1; j >= 0; j--)
            {
                byte tempVal = 0;
                switch ((char)octet[j])
                {
                    case '1': tempVal = 1; break;
                    case '2': tempVal = 2; break;
                    case '3': tempVal = 3; break;
                    case '4': tempVal = 4; break;
                    case '5': tempVal = 5; break;
                    case '6': tempVal = 6; break;
                    case '7': tempVal = 7; break;
                    case '8': tempVal = 8; break;
                    case '9': tempVal = 9; break;
                    case 'A': case 'a': tempVal = 10; break;
                    case 'B': case 'b': tempVal = 11; break;
                    case 'C': case 'c': tempVal = 12; break;
                    case 'D': case 'd': tempVal = 13; break;
                    case 'E': case 'e': tempVal = 14; break;
                    case 'F': case 'f': tempVal = 15; break;
                }
                retVal += (byte)(tempVal * aMult);
                aMult *= 16;
            }
            return retVal;
        }

        static object _lockString = new object();

        #endregion // Helper functions

    }
}

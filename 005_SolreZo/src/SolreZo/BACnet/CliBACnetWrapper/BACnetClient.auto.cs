/*
 * Static front end of the BACnet client: it holds one shared client instance, opens and closes
 * that instance's native customer handle through Module1, and forwards requests, registrations and
 * cancellations to it. Assigning TheClient tears down the previous instance and prepares the new
 * one. Preparing it means opening a handle, pushing timing parameters to the native stack and
 * registering a communication-state callback, in an order the other members rely on. Most request
 * methods are short overloads that pass an invoke handle of -1 to the overload taking an explicit
 * handle. Cancel and release methods treat an invoke handle as a pointer to a native InvokeHelper,
 * free it and drop it from the shared invoke dictionary.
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
        /// Process-wide rather than per call, so concurrent requests overwrite each other's value;
        /// ContinueWriteFile resets it to null before each continuation.
        /// </summary>
        public static BACnetErrorReply LastDirectError
        {
            get { return _lastDirectError; }
            internal set { _lastDirectError = value; }
        }

        public static unsafe BACnetClient TheClient
        {
            get
            {
                return _theClient;
            }
            // Teardown runs in a fixed order. _isClosing goes up first so SetInvoke stops handing
            // out invokes. The callback is deregistered with zero arguments before the handle is
            // closed. Cleanup runs last. Assigning null only performs this teardown.
            set
            {
                if (_theClient != null)
                {
                    _theClient._isClosing = true;
                    Module1.BACnetRegisterClientCommunicationStateCallback(_theClient._customerHandle.ToPointer(), 0, 0);
                    Module1.BACnetCloseClientCustomer(_theClient._customerHandle.ToPointer());
                    _theClient.Cleanup();
                }
                _theClient = value;
                if (_theClient != null)
                {
                    // The new handle must be stored before the timing parameters are applied,
                    // because the ClientGlobalTimingParameters setter does nothing while
                    // _theClient is null.
                    IntPtr retPtr = new IntPtr(Module1.BACnetOpenClientCustomer(1));
                    _theClient._customerHandle = retPtr;
                    ClientGlobalTimingParameters = BACnetClientGlobalCommTimingParameters.Default;
                    // Passes a value read from offset 12 of Module1.NativeEntryPoints as the
                    // callback; _isClosing is cleared only afterwards, so invokes are accepted
                    // only once setup is complete.
                    Module1.BACnetRegisterClientCommunicationStateCallback(_theClient._customerHandle.ToPointer(), *(int*)((uint)Module1.NativeEntryPoints + 12u), 0);
                    _theClient._isClosing = false;
                }
            }
        }
        public static BACnetClientGlobalCommTimingParameters ClientGlobalTimingParameters
        {
            // Without a shared client this reports the default parameters, even if different
            // values were assigned earlier, because the setter stores nothing in that case.
            get
            {
                if (_theClient != null)
                {
                    return _theClient._globalTimingParameters;
                }
                return BACnetClientGlobalCommTimingParameters.Default;
            }
            set
            {
                if (_theClient != null)
                {
                    _theClient._globalTimingParameters = value;
                    // If any one of Timeout, SegmentTimeout or RetryCount is -1, all three are
                    // sent as -1: Timeout 3000, SegmentTimeout -1, RetryCount 3 is sent as -1, -1,
                    // -1.
                    bool aCheck = value.Timeout == -1 || value.SegmentTimeout == -1 || value.RetryCount == -1;
                    // The alive-check interval is raised to at least 1000: 500 becomes 1000, while
                    // 2500 is kept.
                    int anAliveCheckInterval = value.AliveCheckInterval < 1000 ? 1000 : value.AliveCheckInterval;
                    int anAliveCheckInterval2 = value.AliveCheckInterval < 1000 ? 1000 : value.AliveCheckInterval;
                    int tempRetryCount = aCheck ? -1 : value.RetryCount;
                    int tempSegmentTimeout = aCheck ? -1 : value.SegmentTimeout;
                    int tempTimeout = aCheck ? -1 : value.Timeout;
                    // The -1 values become 0xFFFFFFFF when cast to uint; the two flags are sent as
                    // bytes 1 or 0.
                    Module1.BACnetSetClientGlobalCommTimingParameters((uint)tempTimeout, (uint)tempSegmentTimeout, (uint)tempRetryCount, (uint)anAliveCheckInterval2, (uint)anAliveCheckInterval, (byte)((value.ReportErrors) ? 1 : 0), (byte)((value.ExtendedDeviceInfo) ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Uses the default APDU properties and empty strings for the three further string
        /// arguments of the full overload.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool InitializeClient(uint deviceInstance, uint vendorId, string vendorName, string configFile, string location, string description, string objectName)
        {
            BACnetApduProperties apduProperties = BACnetApduProperties.Default;
            bool retVal;
            uint deviceInstance2 = deviceInstance;
            uint vendorId2 = vendorId;
            string vendorName2 = vendorName;
            string configFile2 = configFile;
            string location2 = location;
            string description2 = description;
            string objectName2 = objectName;
            string empty = string.Empty;
            retVal = InitializeClient(deviceInstance2, vendorId2, vendorName2, configFile2, location2, description2, objectName2, empty, empty, string.Empty, apduProperties);
            return retVal;
        }

        /// <summary>
        /// Passes the same instance as both limits, so only that one device is asked to answer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool WhoIs(uint deviceInst)
        {
            return WhoIs(deviceInst, deviceInst);
        }

        /// <summary>
        /// Like the request methods below, it supplies -1 as the invoke handle and returns whatever
        /// handle the explicit-handle overload produces.
        /// </summary>
        public static IntPtr ReadProperty(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId objId, int propId, int arrayIndex)
        {
            IntPtr handle = new IntPtr(-1);
            return ReadProperty(handle, caller, device, objId, propId, arrayIndex);
        }

        public static IntPtr ReadPropertyMultiple(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, List<ReadPropertyCall> readProps)
        {
            IntPtr handle = new IntPtr(-1);
            return ReadPropertyMultiple(handle, caller, device, readProps);
        }

        public static IntPtr WriteProperty(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId objId, BACnetPropertyBase prop, int index, eBACnetPriorityLevel writePrio)
        {
            IntPtr handle = new IntPtr(-1);
            return WriteProperty(handle, caller, device, objId, prop, index, writePrio);
        }

        public static void CleanupProperty(BACnetPropertyBase prop)
        {
            BACnetConverter.CleanupBACnetPropertyBase(prop);
        }

        public static IntPtr WritePropertyEpicsString(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId objId, BACnetPropertyBase prop, int index, eBACnetPriorityLevel writePrio, string epicsString, [MarshalAs(UnmanagedType.U1)] bool writeNull)
        {
            IntPtr handle = new IntPtr(-1);
            return WritePropertyEpicsString(handle, caller, device, objId, prop, index, writePrio, epicsString, writeNull);
        }

        public static IntPtr WriteFile(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId fileId, string file, eBACnetFileAccessMethod accessMethod)
        {
            IntPtr handle = new IntPtr(-1);
            return WriteFile(handle, caller, device, fileId, file, accessMethod);
        }

        public static IntPtr ReadFile(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId fileId, uint fileSize, string outFile, eBACnetFileAccessMethod accessMethod)
        {
            IntPtr handle = new IntPtr(-1);
            return ReadFile(handle, caller, device, fileId, fileSize, outFile, accessMethod);
        }

        public static IntPtr SubscribeCOV(IBACnetClientCaller caller, [MarshalAs(UnmanagedType.U1)] bool subscribe, BACnetObjectBase obj, [MarshalAs(UnmanagedType.U1)] bool issueConfirmed, uint lifetime)
        {
            IntPtr handle = new IntPtr(-1);
            return SubscribeCOV(handle, caller, subscribe, obj, issueConfirmed, lifetime);
        }

        public static IntPtr SetLifeSafetyOperation(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectBase obj, eBACnetLifeSafetyOperation requestedLifeSafetyOperation)
        {
            IntPtr handle = new IntPtr(-1);
            return SetLifeSafetyOperation(handle, caller, device, obj, requestedLifeSafetyOperation);
        }

        public static IntPtr SubscribeCOVProperty(IBACnetClientCaller caller, [MarshalAs(UnmanagedType.U1)] bool subscribe, BACnetObjectBase obj, [MarshalAs(UnmanagedType.U1)] bool issueConfirmed, uint lifetime, BACnetPropertyId propId, int arrayIndex, double? increment)
        {
            IntPtr handle = new IntPtr(-1);
            return SubscribeCOVProperty(handle, caller, subscribe, obj, issueConfirmed, lifetime, propId, arrayIndex, increment);
        }

        public static IntPtr ReinitializeDevice(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, eBACnetReinitType reinit, byte[] password, int lengthOfPassword, eBACnetStringType stringtype, int codePage)
        {
            IntPtr handle = new IntPtr(-1);
            return ReinitializeDevice(handle, caller, device, reinit, password, lengthOfPassword, stringtype, codePage);
        }

        public static IntPtr DeviceCommunicationControl(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, eBACnetDeviceCommControlType devcommctrl, byte[] password, int lengthOfPassword, eBACnetStringType stringtype, int codePage, uint timeout)
        {
            // Same pattern as the other request methods, with the -1 handle created inline.
            return DeviceCommunicationControl(new IntPtr(-1), caller, device, devcommctrl, password, lengthOfPassword, stringtype, codePage, timeout);
        }

        public static IntPtr ReadRange(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, BACnetObjectId objId, BACnetPropertyId propId, int arrayIndex, BACnetReadRangeRange range)
        {
            IntPtr handle = new IntPtr(-1);
            return ReadRange(handle, caller, device, objId, propId, arrayIndex, range);
        }

        public static IntPtr BackupDevice(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, string password, string backupPath)
        {
            IntPtr handle = new IntPtr(-1);
            return BackupDevice(handle, caller, device, password, backupPath);
        }

        public static IntPtr RestoreDevice(IBACnetClientCaller caller, BACnetDeviceInstanceBase device, string password, string backupPath)
        {
            IntPtr handle = new IntPtr(-1);
            return RestoreDevice(handle, caller, device, password, backupPath);
        }

        /// <summary>
        /// Returns false when caller is null or no shared client exists; registering the same
        /// caller twice still returns true but adds it only once.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Register(IBACnetClientCaller caller)
        {
            bool retVal = false;
            if (caller != null && TheClient != null)
            {
                TheClient.RegisterTarget(caller);
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns true whenever a caller and a client exist, even if that caller was never
        /// registered.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Unregister(IBACnetClientCaller caller)
        {
            bool retVal = false;
            if (caller != null && TheClient != null)
            {
                TheClient.UnregisterTarget(caller);
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// The native request is cancelled first. Only a BACNET_STATUS_OK result leads to the
        /// managed bookkeeping, and only that result makes the method return true. The helper
        /// memory is freed only if the handle was found in the invoke dictionary and
        /// releaseInvokeId is set. A handle the dictionary doesn't know still returns true but is
        /// not freed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool CancelInvoke(IntPtr invoke, [MarshalAs(UnmanagedType.U1)] bool releaseInvokeId)
        {
            IBACnetClientCaller aCaller = null;
            bool retVal = false;
            void* tempPtr = invoke.ToPointer();
            tagBACNET_STATUS status = Module1.BACnetCancelPendingConfirmedRequest(tempPtr);
            if (status == tagBACNET_STATUS.BACNET_STATUS_OK)
            {
                if (TheClient != null)
                {
                    aCaller = TheClient.GetCaller(invoke);
                    if (aCaller != null)
                    {
                        TheClient.RemoveInvoke(invoke);
                        if (releaseInvokeId)
                        {
                            // The invoke handle is the address of the native InvokeHelper, so the
                            // same pointer is both dictionary key and memory to free.
                            InvokeHelper* tempHlp = (InvokeHelper*)tempPtr;
                            if (tempHlp != null)
                            {
                                Module1.free((void*)tempHlp);
                            }
                            tempHlp = null;
                        }
                    }
                }
                retVal = true;
            }
            return retVal;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CancelInvoke(IntPtr invoke)
        {
            // Defaults to also freeing the native helper.
            return CancelInvoke(invoke, true);
        }

        /// <summary>
        /// Matches callers by reference identity, not Equals. With no client or dictionary it does
        /// nothing.
        /// </summary>
        public static void CancelInvokes(IBACnetClientCaller caller)
        {
            List<IntPtr> invokeKeys = null;
            if (TheClient != null && TheClient._invokeDict != null)
            {
                invokeKeys = new List<IntPtr>();
                foreach (KeyValuePair<IntPtr, IBACnetClientCaller> invokes in TheClient.GetInvokeDict())
                {
                    if (object.ReferenceEquals(invokes.Value, caller))
                    {
                        IntPtr key = invokes.Key;
                        invokeKeys.Add(key);
                    }
                }
                // Keys are gathered first and cancelled afterwards, because CancelInvoke removes
                // entries and would otherwise change the dictionary during enumeration.
                foreach (IntPtr invoke in invokeKeys)
                {
                    CancelInvoke(invoke);
                }
            }
        }

        /// <summary>
        /// Frees the helper memory only and leaves the invoke dictionary unchanged; a zero handle
        /// is ignored.
        /// </summary>
        public static void ReleaseInvokeId(IntPtr invokeId)
        {
            InvokeHelper* tempHlp = (InvokeHelper*)invokeId.ToPointer();
            if (tempHlp != null)
            {
                Module1.free(tempHlp);
            }
            tempHlp = null;
        }

        /// <summary>
        /// Both branches remove the helper from the invoke dictionary, free its mode-specific
        /// buffers, close its file and free the helper itself.
        /// </summary>
        public static unsafe void ReleaseFileIOInvokeId(IntPtr invokeId, [MarshalAs(UnmanagedType.U1)] bool readFile)
        {
            InvokeHelper* tempHlp = (InvokeHelper*)invokeId.ToPointer();
            if (readFile)
            {
                FreeFileReadHelper(tempHlp);
            }
            else
            {
                FreeFileWriteHelper(tempHlp);
            }
        }

        #region ### MEMBERS ###

        /// <summary>
        /// Sets the length of the managed address array filled in ProcHookIamReply.
        /// </summary>
        internal static uint _bytesMax = (uint)BACnetConstants.BACnet_MAX_MAC_ADDRESS;
        /// <summary>
        /// Set to null by Cleanup; afterwards RegisterTarget and UnregisterTarget become no-ops.
        /// Guarded by _lockObjectRegisteredTargets.
        /// </summary>
        List<IBACnetClientCaller> _registeredTargets;
        object _lockObjectRegisteredTargets;
        object _lockObjectRegisteredDatapoints;
        object _lockObjectInvokeDict;
        /// <summary>
        /// Maps an invoke handle (a native helper address) to the caller awaiting its result;
        /// guarded by _lockObjectInvokeDict.
        /// </summary>
        Dictionary<IntPtr, IBACnetClientCaller> _invokeDict;
        IntPtr _customerHandle;
        BACnetClientGlobalCommTimingParameters _globalTimingParameters;
        /// <summary>
        /// Keyed by the address of a native RegisteredDataPoint, which CleanUpDataPoint deletes;
        /// guarded by _lockObjectRegisteredDatapoints.
        /// </summary>
        Dictionary<IntPtr, Tuple<ClientDataPointValueCallback, ClientDeviceConnectionStateCallback>> _registeredDataPoints;
        /// <summary>
        /// While true, both SetInvoke overloads return -1 and register nothing.
        /// </summary>
        bool _isClosing;

        #endregion ### MEMBERS ###

        #region ### STATICS ###

        /// <summary>
        /// The one instance all static members act on; replaced only through the TheClient setter.
        /// </summary>
        static BACnetClient _theClient = null;
        static bool isInit = false;
        static BACnetErrorReply _lastDirectError = null;
        static uint _covProcessId = 0;

        #endregion ### STATICS ###
    }
}

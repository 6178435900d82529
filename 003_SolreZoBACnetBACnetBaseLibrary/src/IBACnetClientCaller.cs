/*
 * Callback contract through which the client delivers answers, progress reports and notifications
 * from the network. Twelve of its members carry an IntPtr invokeId together with a
 * BACnetErrorReply. The rest report unconfirmed traffic, such as I-Am, I-Have, COV and events,
 * without an invokeId. ReceiveBackupRestoreProgress is the only member that returns a value.
 */
using System;
using System.Collections.Generic;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// What the client calls back with the answers and notifications of the network; BACnetBase
    /// implements each method as an empty virtual.
    /// </summary>
    public interface IBACnetClientCaller
    {
        void ReceiveIam(BACnetDeviceInstanceBase device);
        void ReceiveIHave(BACnetObjectBase obj);
        void ReceiveReadPropertyAnswer(IntPtr invokeId, BACnetPropertyBase prop, BACnetErrorReply err);
        void ReceiveEpicsStringConversionAnswer(BACnetPropertyBase prop, string epicsString);
        /// <summary>
        /// Takes the file counters (total and actual file number) and the size counters (total and
        /// actual size), plus a finished flag. The bool that the implementer returns goes back to
        /// the client on each report.
        /// </summary>
        bool ReceiveBackupRestoreProgress(IntPtr invokeId, BACnetObjectId devId, string fileObj, string fileObjDescription, BACnetObjectId fileId, UInt32 totalFileNumber, UInt32 actualFileNumber, UInt32 totalFileSize, UInt32 actualFileSize, BACnetErrorReply err, bool finished);
        void ReceiveWritePropertyAnswer(IntPtr invokeId, BACnetErrorReply err);
        void ReceiveWriteFileAnswer(IntPtr invokeId, bool complete, UInt32 pos, BACnetErrorReply err);
        void ReceiveReadFileAnswer(IntPtr invokeId, bool complete, UInt32 pos, BACnetErrorReply err);
        /// <summary>
        /// Takes the subscribe flag, so one callback serves both subscribing and cancelling.
        /// </summary>
        void ReceiveSimpleAckCovComplete(IntPtr invokeId, bool subscribe, eBACnetStatus status, BACnetErrorReply err);
        void ReceiveSimpleAckCovPropertyComplete(IntPtr invokeId, bool subscribe, eBACnetStatus status, BACnetErrorReply err);
        void ReceiveSimpleAckReinitDeviceComplete(IntPtr invokeId, BACnetErrorReply err);
        void ReceiveSimpleAckDeviceCommControlComplete(IntPtr invokeId, BACnetErrorReply err);
        /// <summary>
        /// timeRemaining is UInt64, while the other counters in this interface are UInt32.
        /// </summary>
        void ReceiveUnconfirmedCOV(BACnetObjectId objId, List<BACnetPropertyBase> props, UInt64 timeRemaining);
        void ReceiveSimpleAckLifeSafetyOperationComplete(IntPtr invokeId, eBACnetLifeSafetyOperation lifeSafetyOperation, BACnetObjectId objId, eBACnetStatus status, BACnetErrorReply err);
        /// <summary>
        /// Each ReadPropertyCall in readProps carries its own Result or Error. err covers the
        /// request as a whole.
        /// </summary>
        void ReceiveReadPropertyMultipleComplete(IntPtr invokeId, List<ReadPropertyCall> readProps, BACnetErrorReply err);
        void ReceiveReadRangeComplete(IntPtr invokeId, BACnetPropertyId id, BACnetPropertyBase records, List<object> recordList, int firstSequenceNum, BACnetErrorReply err);
        void ReceiveDeviceEvent(int devId, string deviceAddress, int objInstNo, BACnetObjectType objInstType, int toState, int procId, BACnetTimeStamp timeStamp);
        /// <summary>
        /// Takes no arguments; the summary data does not come through this call.
        /// </summary>
        void ReceiveAlarmSummaryList();
        void ReceiveEnrollmentSummaryList();
        /// <summary>
        /// Each time stamp field comes split into its own list of ints, next to objIdList.
        /// </summary>
        void ReceiveEventInfoList(string deviceAddress, List<int> dayOfWeek, List<int> dayOfMonth, List<int> month, List<int> year, List<int> tsHour, List<int> tsMin, List<int> tsSec, List<int> tsHundredths, List<BACnetObjectId> objIdList);
        /// <summary>
        /// notifyType, eventType, fromState and toState arrive as plain ints, not as enums.
        /// </summary>
        void ReceiveEventNotification(DateTime dtReceived, BACnetTimeStamp timeStamp, int procId, int devId, int objInstNo, BACnetObjectType objType, UInt32 notificationClass, int notifyType, int eventType, bool ackRequired, int fromState, int toState, int prority, string message, string eventValues);
    }
}

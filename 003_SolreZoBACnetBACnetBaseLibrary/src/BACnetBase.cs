using System;
using System.ComponentModel;
using System.Collections; // IDictionaryEnumerator
using System.Collections.Generic;
using System.Linq;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// This class is the base class for all BACnet classes with INotifyPropertyChanged.
    /// </summary>
    public class BACnetBase : INotifyPropertyChanged, IBACnetClientCaller
    {
        #region private
        /// <summary>
        /// Event INotifyPropertyChanged
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEventHandler;
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChangedEventHandler for INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The handler lives in a private field with explicit add and remove so
            // NotifyPropertyChanged can invoke it; subscribers attach through PropertyChanged.
            add { PropertyChangedEventHandler += value; }
            remove { PropertyChangedEventHandler -= value; }
        }

        /// <summary>
        /// This method call the INotifyPropertyChanged delegate.
        /// </summary>
        /// <param name="prop">name of the changed property</param>
        protected virtual void NotifyPropertyChanged(string prop)
        {
            // With no subscribers the field is null, so nothing is raised.
            if (PropertyChangedEventHandler != null)
            {
                // Handlers run synchronously on the thread that changed the property, before the
                // setter returns.
                PropertyChangedEventHandler(this, new PropertyChangedEventArgs(prop));
            }
        }
        
        #endregion


        /// <summary>
        /// Nothing in this library reads or writes this field; it only carries what the application
        /// stores here.
        /// </summary>
        private object _bacnetTag;
        /// <summary>
        /// Assigned user data. User can attach here a reference to application internal data.
        /// </summary>
        public object BACnetTag
        {
            // Stored and returned as given; Reset does not clear it.
            get { return this._bacnetTag; }
            set { this._bacnetTag = value; }
        }

        private BACnetErrorReply _LastError;
        /// <summary>
        /// The last error message.
        /// </summary>
        public BACnetErrorReply LastError
        {
            // Only derived classes can set this; the base reply callbacks never change it.
            get { return this._LastError; }
            protected set 
            {
                // Notifies only when the stored reply changes, so assigning the same reply again
                // raises no event.
                if( this._LastError != value )
                {
                    this._LastError = value;
                    // Raised after the field is updated, so handlers that read LastError see the
                    // new reply.
                    NotifyPropertyChanged("LastError");
                }
            }
        }

        /// <summary>
        /// Reset data to default.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// ReceiveIam
        /// </summary>
        /// <param name="device"></param>
        public virtual void ReceiveIam(BACnetDeviceInstanceBase device)
        {
        }

        /// <summary>
        /// ReceiveIHave
        /// </summary>
        /// <param name="obj"></param>
        public virtual void ReceiveIHave(BACnetObjectBase obj)
        {
        }

        /// <summary>
        /// ReceiveReadPropertyAnswer
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="prop"></param>
        /// <param name="err"></param>
        public virtual void ReceiveReadPropertyAnswer(IntPtr invokeId, BACnetPropertyBase prop, BACnetErrorReply err)
        {
        }

        /// <summary>
        /// Receive the response from EPICS string conversion.
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="epicsString"></param>
        public virtual void ReceiveEpicsStringConversionAnswer(BACnetPropertyBase prop, string epicsString)
        {
        }

        /// <summary>
        /// ReceiveBackupRestoreProgress
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="devId"></param>
        /// <param name="fileObj"></param>
        /// <param name="fileObjDescription"></param>
        /// <param name="fileId"></param>
        /// <param name="totalFileNumber"></param>
        /// <param name="actualFileNumber"></param>
        /// <param name="totalFileSize"></param>
        /// <param name="actualFileSize"></param>
        /// <param name="err"></param>
        /// <param name="finished"></param>
        /// <returns></returns>
        public virtual bool ReceiveBackupRestoreProgress(IntPtr invokeId, BACnetObjectId devId, string fileObj, string fileObjDescription, BACnetObjectId fileId, UInt32 totalFileNumber, UInt32 actualFileNumber, UInt32 totalFileSize, UInt32 actualFileSize, BACnetErrorReply err, bool finished)
        {
            // The base implementation returns true and does nothing else; overrides supply their
            // own result.
            return true;
        }

        /// <summary>
        /// ReceiveWritePropertyAnswer
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="err"></param>
        public virtual void ReceiveWritePropertyAnswer(IntPtr invokeId, BACnetErrorReply err)
        {
        }

        /// <summary>
        /// ReceiveWriteFileAnswer
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="complete"></param>
        /// <param name="pos"></param>
        /// <param name="err"></param>
        public virtual void ReceiveWriteFileAnswer(IntPtr invokeId, bool complete, UInt32 pos, BACnetErrorReply err)
        {
        }

        /// <summary>
        /// ReceiveReadFileAnswer
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="complete"></param>
        /// <param name="pos"></param>
        /// <param name="err"></param>
        public virtual void ReceiveReadFileAnswer(IntPtr invokeId, bool complete, UInt32 pos, BACnetErrorReply err)
        {
        }

        /// <summary>
        /// ReceiveSimpleAckCovComplete
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="subscribe"></param>
        /// <param name="status"></param>
        /// <param name="err"></param>
        public virtual void ReceiveSimpleAckCovComplete(IntPtr invokeId, bool subscribe, eBACnetStatus status, BACnetErrorReply err)
        {
        }

        /// <summary>
        /// ReceiveSimpleAckCovPropertyComplete
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="subscribe"></param>
        /// <param name="status"></param>
        /// <param name="err"></param>
        public virtual void ReceiveSimpleAckCovPropertyComplete(IntPtr invokeId, bool subscribe, eBACnetStatus status, BACnetErrorReply err)
        {
        }

        /// <summary>
        /// ReceiveSimpleAckReinitDeviceComplete
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="err"></param>
        public virtual void ReceiveSimpleAckReinitDeviceComplete(IntPtr invokeId, BACnetErrorReply err)
        {
        }

        /// <summary>
        /// ReceiveSimpleAckDeviceCommControlComplete
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="err"></param>
        public virtual void ReceiveSimpleAckDeviceCommControlComplete(IntPtr invokeId, BACnetErrorReply err)
        {
        }

        /// <summary>
        /// ReceiveUnconfirmedCOV
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="props"></param>
        /// <param name="timeRemaining"></param>
        public virtual void ReceiveUnconfirmedCOV(BACnetObjectId objId, List<BACnetPropertyBase> props, UInt64 timeRemaining)
        {
        }

        /// <summary>
        /// ReceiveSimpleAckLifeSafetyOperationComplete
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="lifeSafetyOperation"></param>
        /// <param name="objId"></param>
        /// <param name="status"></param>
        /// <param name="err"></param>
        public virtual void ReceiveSimpleAckLifeSafetyOperationComplete(IntPtr invokeId, eBACnetLifeSafetyOperation lifeSafetyOperation, BACnetObjectId objId, eBACnetStatus status, BACnetErrorReply err)
        {
        }
        
        /// <summary>
        /// Receive the response from ReadPropertyMultiple service.
        /// </summary>
        /// <param name="invokeId">InvokeId</param>
        /// <param name="readProps">The list of properties.</param>
        /// <param name="err">Error message.</param>
        public virtual void ReceiveReadPropertyMultipleComplete(IntPtr invokeId, List<ReadPropertyCall> readProps, BACnetErrorReply err)
        {
        }
        
        /// <summary>
        /// Receive the response from ReadRange service.
        /// </summary>
        /// <param name="invokeId">InvokeId</param>
        /// <param name="id">Property id.</param>
        /// <param name="records">The list of returned values.</param>
        /// <param name="err">Error message.</param>
        public virtual void ReceiveReadRangeComplete(IntPtr invokeId, BACnetPropertyId id, BACnetPropertyBase records, List<object> recordList, int firstSequenceNum, BACnetErrorReply err)
        {           
        }

        /// <summary>
        /// Receive device event.
        /// </summary>
        /// <param name="devId"></param>
        /// <param name="deviceAddress"></param>
        /// <param name="objInstNo"></param>
        /// <param name="objInstType"></param>
        /// <param name="toState"></param>
        /// <param name="procId"></param>
        /// <param name="timeStamp"></param>
        public virtual void ReceiveDeviceEvent(int devId, string deviceAddress, int objInstNo, BACnetObjectType objInstType, int toState, int procId, BACnetTimeStamp timeStamp)
        {
        }

        /// <summary>
        /// Receive alarm summary list.
        /// </summary>
        public virtual void ReceiveAlarmSummaryList()
        {
        }

        /// <summary>
        /// Receive enrollment summary list.
        /// </summary>
        public virtual void ReceiveEnrollmentSummaryList()
        {
        }

        /// <summary>
        /// Receive list of event object id's (GetEnrollmentSummary).
        /// </summary>
        /// <param name="deviceAddress"></param>
        /// <param name="dayOfWeek"></param>
        /// <param name="dayOfMonth"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <param name="tsHour"></param>
        /// <param name="tsMin"></param>
        /// <param name="tsSec"></param>
        /// <param name="tsHundredths"></param>
        /// <param name="objIdList"></param>
        public virtual void ReceiveEventInfoList(string deviceAddress, List<int> dayOfWeek, List<int> dayOfMonth, List<int> month, List<int> year, List<int> tsHour, List<int> tsMin, List<int> tsSec, List<int> tsHundredths, List<BACnetObjectId> objIdList)
        {
        }

        /// <summary>
        /// Receive event notification (GetEvent,EventNotify,AcknowledgeAlarm)
        /// </summary>
        /// <param name="dtReceived"></param>
        /// <param name="timeStamp"></param>
        /// <param name="procId"></param>
        /// <param name="devId"></param>
        /// <param name="objInstNo"></param>
        /// <param name="objType"></param>
        /// <param name="notificationClass"></param>
        /// <param name="notifyType"></param>
        /// <param name="eventType"></param>
        /// <param name="ackRequired"></param>
        /// <param name="fromState"></param>
        /// <param name="toState"></param>
        /// <param name="prority"></param>
        /// <param name="message"></param>
        /// <param name="eventValues"></param>
        public virtual void ReceiveEventNotification(DateTime dtReceived, BACnetTimeStamp timeStamp, int procId, int devId, int objInstNo, BACnetObjectType objType, UInt32 notificationClass, int notifyType, int eventType, bool ackRequired, int fromState, int toState, int prority, string message, string eventValues)
        {
        }

    }
}

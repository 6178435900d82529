using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Model of a BACnet trend log object built on the library object passed to the constructor.
    /// Each property the device reports arrives through HandlePropCall and is copied into one of
    /// the wrapper fields below, which the public getters expose. The log buffer is filled
    /// separately through ReadTrendLog and its completion handler. The suppression covers the
    /// explicit name strings passed to NotifyPropertyChanged throughout the class.
    /// </summary>
    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public class BACnetObjectTrendLog : BACnetObject
    {
        #region Variables

        /// <summary>
        /// Labelled from Resources rather than PropertyLabel. Neither PropertyIds nor
        /// HandlePropCall touches this field or _rangeEndTime, so their values change only through
        /// RangeBeginTime and RangeEndTime.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetDateTime _rangeBeginTime = new BACnetPropertyObjectBACnetDateTime(Resources.ByTimeBeginReferenceTime);
        
        private readonly BACnetPropertyObjectBACnetDateTime _rangeEndTime =
            new BACnetPropertyObjectBACnetDateTime(Resources.ByTimeEndReferenceTime);
        /// <summary>
        /// This field and the ones below each wrap one trend log property and are created once with
        /// a display label. HandlePropCall fills the matching wrapper when a value arrives. Because
        /// the references are readonly, the getters always hand out the same instance and only its
        /// contents change.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetDateTime _startTime =
            new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Start_Time);

        private readonly BACnetPropertyObjectBACnetDateTime _stopTime =
            new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Stop_Time);

        private readonly BACnetPropertyObjectUInt _bufferSize =
            new BACnetPropertyObjectUInt(PropertyLabel.Buffer_Size);

        /// <summary>
        /// Kept as a signed int; HandlePropCall fills it through HandleEventStateIntProperty rather
        /// than setting it directly.
        /// </summary>
        private readonly BACnetPropertyObjectInt _eventState =
            new BACnetPropertyObjectInt(PropertyLabel.Event_State);

        private readonly BACnetPropertyObjectBool _enable =
            new BACnetPropertyObjectBool(PropertyLabel.Enable);

        private readonly BACnetPropertyObjectBool _stopWhenFull =
            new BACnetPropertyObjectBool(PropertyLabel.Stop_When_Full);

        /// <summary>
        /// Filled through HandleAckedTransitionsProperty. _eventEnable is instead filled directly
        /// from prop.DataToBitArray.
        /// </summary>
        private readonly BACnetPropertyObjectBitArray _ackedTransitions =
            new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);

        private readonly BACnetPropertyObjectBitArray _eventEnable =
            new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);

        /// <summary>
        /// The EventMessageTextTo* getters read entries of this list by position: 0 for
        /// to-offnormal, 1 for to-fault and 2 for to-normal.
        /// </summary>
        private readonly BACnetPropertyObjectListString _eventMessageText =
            new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);

        /// <summary>
        /// Read by the three *TimeStamp getters, which return text only when it holds exactly three
        /// stamps.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps =
            new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);

        private readonly BACnetPropertyObjectUInt _recordCount =
            new BACnetPropertyObjectUInt(PropertyLabel.Record_Count);

        private readonly BACnetPropertyObjectUInt _totalRecordCount =
            new BACnetPropertyObjectUInt(PropertyLabel.Total_Record_Count);

        private readonly BACnetPropertyObjectUInt _recordsSinceNotification =
            new BACnetPropertyObjectUInt(PropertyLabel.Records_Since_Notification);

        private readonly BACnetPropertyObjectUInt _lastNotifyRecord =
            new BACnetPropertyObjectUInt(PropertyLabel.Last_Notify_Record);

        private readonly BACnetPropertyObjectUInt _notificationThreshold =
            new BACnetPropertyObjectUInt(PropertyLabel.Notification_Threshold);

        private readonly BACnetPropertyObjectUInt _notificationClass =
            new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);

        private readonly BACnetPropertyObjectInt _notifyType =
            new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);

        private readonly BACnetPropertyObjectUInt _intervalOffset =
            new BACnetPropertyObjectUInt(PropertyLabel.Interval_Offset);

        private readonly BACnetPropertyObjectBool _alignIntervals =
            new BACnetPropertyObjectBool(PropertyLabel.Align_Intervals);

        private readonly BACnetPropertyObjectBool _trigger =
            new BACnetPropertyObjectBool(PropertyLabel.Trigger);

        /// <summary>
        /// Holds the text that Obj.CreateEpicString produces, not a decoded value.
        /// _clientCovIncrement is handled the same way.
        /// </summary>
        private readonly BACnetPropertyObjectString _logDeviceObjectProperty =
            new BACnetPropertyObjectString(PropertyLabel.Log_DeviceObjectProperty);

        private readonly BACnetPropertyObjectUInt _logInterval =
            new BACnetPropertyObjectUInt(PropertyLabel.Log_Interval);

        private readonly BACnetPropertyObjectUInt _covResubscriptionInterval =
            new BACnetPropertyObjectUInt(PropertyLabel.COV_Resubscription_Interval);

        private readonly BACnetPropertyObjectUInt _loggingType =
            new BACnetPropertyObjectUInt(PropertyLabel.Logging_Type);

        private readonly BACnetPropertyObjectString _clientCovIncrement =
            new BACnetPropertyObjectString(PropertyLabel.Client_COV_Increment);

        /// <summary>
        /// Not part of PropertyIds and has no case in HandlePropCall. It is replaced only by
        /// Obj_ReceivedReadRangeComplete after a ReadTrendLog request.
        /// </summary>
        private readonly BACnetPropertyObjectListBACnetLogRecord _logBuffer =
            new BACnetPropertyObjectListBACnetLogRecord(PropertyLabel.Log_Buffer);

        #endregion Variables

        #region Constructor

        /// <summary>
        /// All state lives in the field initializers, which C# runs before the base constructor. If
        /// the base constructor calls the overridden InitExistingPropertiesDictionary or
        /// HandlePropCall, the wrappers already exist at that point.
        /// </summary>
        public BACnetObjectTrendLog(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple) {}

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Lists the 25 trend log ids that InitExistingPropertiesDictionary registers, and each has
        /// a case in HandlePropCall. LogBuffer is left out because it is read with ReadTrendLog
        /// instead.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                // A new list is built on every access. The only caller here walks it once.
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.StartTime,
                    eBACnetPropertyId.StopTime,
                    eBACnetPropertyId.BufferSize,
                    eBACnetPropertyId.EventState,
                    eBACnetPropertyId.Enable,
                    eBACnetPropertyId.StopWhenFull,
                    eBACnetPropertyId.EventEnable,
                    eBACnetPropertyId.AckedTransitions,
                    eBACnetPropertyId.EventMessageText,
                    eBACnetPropertyId.EventTimeStamps,
                    eBACnetPropertyId.RecordCount,
                    eBACnetPropertyId.RecordsSinceNotification,
                    eBACnetPropertyId.TotalRecordCount,
                    eBACnetPropertyId.NotificationThreshold,
                    eBACnetPropertyId.NotificationClass,
                    eBACnetPropertyId.NotifyType,
                    eBACnetPropertyId.IntervalOffset,
                    eBACnetPropertyId.AlignIntervals,
                    eBACnetPropertyId.Trigger,
                    eBACnetPropertyId.LogDeviceObjProp,
                    eBACnetPropertyId.LogInterval,
                    eBACnetPropertyId.CovResubscribeInterval,
                    eBACnetPropertyId.ClientCovIncrement,
                    eBACnetPropertyId.LastNotifyRecord,
                    eBACnetPropertyId.LoggingType
                };
            }
        }

        public BACnetPropertyObjectBACnetDateTime RangeBeginTime => _rangeBeginTime;

        public BACnetPropertyObjectBACnetDateTime RangeEndTime => _rangeEndTime;

        public BACnetPropertyObjectBACnetDateTime StartTime => _startTime;

        public BACnetPropertyObjectBACnetDateTime StopTime => _stopTime;

        public BACnetPropertyObjectUInt BufferSize => _bufferSize;

        public BACnetPropertyObjectInt EventState => _eventState;

        public BACnetPropertyObjectBool Enable => _enable;

        public BACnetPropertyObjectBool StopWhenFull => _stopWhenFull;

        public BACnetPropertyObjectBitArray AckedTransitions => _ackedTransitions;

        public BACnetPropertyObjectBitArray EventEnable => _eventEnable;

        public BACnetPropertyObjectListString EventMessageText => _eventMessageText;

        /// <summary>
        /// Reads EventTimeStamps, not EventMessageText. The result is empty unless the value is
        /// non-null and holds exactly three entries; with two entries it is string.Empty, and with
        /// three it is the OffNormal text.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var result = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.OffNormal;
                }
                return result;
            }
        }

        /// <summary>
        /// Same three-entry rule as above, returning the Fault text.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var result = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.Fault;
                }
                return result;
            }
        }

        /// <summary>
        /// Same three-entry rule, returning the Normal text.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var result = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    result = EventTimeStamps.Normal;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the first message text, or string.Empty when the list is null or empty. ToArray
        /// copies the list on every call.
        /// </summary>
        public string EventMessageTextToOffNormal => EventMessageText.Value != null && EventMessageText.Value.Any() ? EventMessageText.Value.ToArray()[0] : string.Empty;

        /// <summary>
        /// Needs at least two entries. For example, with ["a", "b"] this returns "b" while
        /// EventMessageTextToNormal returns string.Empty.
        /// </summary>
        public string EventMessageTextToFault => EventMessageText.Value != null && EventMessageText.Value.Count >= 2 ? EventMessageText.Value.ToArray()[1] : string.Empty;

        /// <summary>
        /// Needs at least three entries and returns the third.
        /// </summary>
        public string EventMessageTextToNormal => EventMessageText.Value != null && EventMessageText.Value.Count >= 3 ? EventMessageText.Value.ToArray()[2] : string.Empty;

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps => _eventTimeStamps;

        public BACnetPropertyObjectUInt RecordCount => _recordCount;

        public BACnetPropertyObjectUInt TotalRecordCount => _totalRecordCount;

        public BACnetPropertyObjectUInt RecordsSinceNotification => _recordsSinceNotification;

        public BACnetPropertyObjectUInt LastNotifyRecord => _lastNotifyRecord;

        public BACnetPropertyObjectUInt NotificationThreshold => _notificationThreshold;

        public BACnetPropertyObjectUInt NotificationClass => _notificationClass;

        public BACnetPropertyObjectInt NotifyType => _notifyType;

        public BACnetPropertyObjectUInt IntervalOffset => _intervalOffset;

        public BACnetPropertyObjectBool AlignIntervals => _alignIntervals;

        public BACnetPropertyObjectBool Trigger => _trigger;

        public BACnetPropertyObjectString LogDeviceObjectProperty => _logDeviceObjectProperty;

        public BACnetPropertyObjectUInt LogInterval => _logInterval;

        public BACnetPropertyObjectUInt CovResubscriptionInterval => _covResubscriptionInterval;

        public BACnetPropertyObjectUInt LoggingType => _loggingType;

        public BACnetPropertyObjectString ClientCovIncrement => _clientCovIncrement;

        public BACnetPropertyObjectListBACnetLogRecord LogBuffer => _logBuffer;

        #endregion Properties

        #region Methods

        /// <summary>
        /// The base entries are registered first, then each of the 25 ids is added as true. There
        /// is no check for keys that are already present, so the base call must not have registered
        /// any of these ids.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            foreach (var i in PropertyIds)
            {
                ExistingProperties.Add(i, true);
            }
            // Raised once after all the adds, not once per id.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Starts an asynchronous read of the log buffer. It returns whether the request was sent,
        /// not whether records arrived; the records arrive later in Obj_ReceivedReadRangeComplete.
        /// </summary>
        public bool ReadTrendLog(BACnetReadRangeRange rangeFilter)
        {
            // The handler is attached before the request so that a completion raised during or
            // right after ReadRangeAsync is not missed.
            Obj.ReceivedReadRangeComplete += Obj_ReceivedReadRangeComplete;

            // The -1 and the range filter (all data when no filter is chosen) ask the device for
            // the records of the log buffer in one request.
            var success = Obj.ReadRangeAsync(eBACnetPropertyId.LogBuffer, -1, rangeFilter);
            // On failure no completion event will come for this request. The handler is detached
            // and LogBufferCompleted is raised here, so a caller waiting for that notification
            // still gets it.
            if (!success)
            {
                Obj.ReceivedReadRangeComplete -= Obj_ReceivedReadRangeComplete;
                NotifyPropertyChanged("LogBufferCompleted");
            }
            return success;
        }

        /// <summary>
        /// Runs once per ReadTrendLog request. It swaps the received records into _logBuffer and
        /// then signals LogBufferCompleted.
        /// </summary>
        private void Obj_ReceivedReadRangeComplete(object sender, BACnetReceiveReadRangeCompleteEventArgs e)
        {
            // Detached first, so a later completion from another request does not run this handler
            // twice.
            Obj.ReceivedReadRangeComplete -= Obj_ReceivedReadRangeComplete;

            // A null or empty record list leaves the previous buffer untouched. LogBufferCompleted
            // is still raised, so listeners see the old records.
            if (e.RecordList != null && e.RecordList.Count > 0)
            {
                if (_logBuffer.Value != null)
                {
                    // Empties the old list object itself, so anything still holding that list sees
                    // it become empty before the new list is assigned.
                    _logBuffer.Value.Clear();
                }
                // Cast throws InvalidCastException if any record is not a BACnetLogRecord. In that
                // case the buffer has already been cleared and the notification below is not
                // reached.
                _logBuffer.Value = e.RecordList.Cast<BACnetLogRecord>().ToList();
            }
            NotifyPropertyChanged("LogBufferCompleted");
        }

        /// <summary>
        /// The base handles the shared properties first. Then the switch on id.EnumValue handles
        /// the trend log ids; any id without a case here, such as LogBuffer, is left to the base.
        /// Most cases follow the same order: SetProperties with the received property, then the
        /// typed value from prop, then a change notification for the getter name.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);

            var id = prop.PropertyId;

            switch (id.EnumValue)
            {
                #region acked_transitions
                // Decoding and notification for this property are done by the helper, which
                // receives the wrapper and Obj.
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                #endregion acked_Transitions

                #region event_state
                // Handled by the helper that stores the state as a signed int in EventState.
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                #endregion event_state

                #region event_enable
                // Besides EventEnable, three further names are raised that are not declared in
                // this class, so whatever depends on the separate transition flags refreshes too.
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj);
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    break;
                #endregion event_enable

                #region notification_class
                // The class number is stored as an unsigned value taken from prop.DataToUint.
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                #endregion notification_class
                #region event_message_texts
                // The helper fills the list that the EventMessageTextTo* getters read by index.
                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                #endregion event_message_texts

                #region event_time_stamps
                // The helper fills the stamp array. The *TimeStamp getters return text only once
                // it holds exactly three entries.
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                #endregion event_time_stamps

                #region notify_type
                // The column layout is assigned before SetProperties, which receives the drop-down
                // list type and the choices from GetAllNotifyTypes. Both columns are read-only,
                // showing Key as the id and Value as the description.
                case eBACnetPropertyId.NotifyType:
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true }
                    };
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    // NotifyType is read as a signed int, while the similar LoggingType below uses
                    // DataToUint.
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;

                #endregion notify_type

                #region record_count
                // The count properties below all follow the same pattern, each decoded with
                // prop.DataToUint into its own wrapper.
                case eBACnetPropertyId.RecordCount:
                    RecordCount.SetProperties(prop, PropertyLabel.Record_Count, Obj);
                    RecordCount.Value = prop.DataToUint;
                    NotifyPropertyChanged("RecordCount");
                    break;
                #endregion record_count

                #region total_record_count
                case eBACnetPropertyId.TotalRecordCount:
                    TotalRecordCount.SetProperties(prop, PropertyLabel.Total_Record_Count, Obj);
                    TotalRecordCount.Value = prop.DataToUint;
                    NotifyPropertyChanged("TotalRecordCount");
                    break;
                #endregion total_record_count

                #region records_since_notification
                case eBACnetPropertyId.RecordsSinceNotification:
                    RecordsSinceNotification.SetProperties(prop, PropertyLabel.Records_Since_Notification, Obj);
                    RecordsSinceNotification.Value = prop.DataToUint;
                    NotifyPropertyChanged("RecordsSinceNotification");
                    break;
                #endregion records_since_notification

                #region last_notify_record
                case eBACnetPropertyId.LastNotifyRecord:
                    LastNotifyRecord.SetProperties(prop, PropertyLabel.Last_Notify_Record, Obj);
                    LastNotifyRecord.Value = prop.DataToUint;
                    NotifyPropertyChanged("LastNotifyRecord");
                    break;
                #endregion last_notify_record

                #region notification_threshold
                case eBACnetPropertyId.NotificationThreshold:
                    NotificationThreshold.SetProperties(prop, PropertyLabel.Notification_Threshold, Obj);
                    NotificationThreshold.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationThreshold");
                    break;
                #endregion notification_threshold

                #region interval_offset
                case eBACnetPropertyId.IntervalOffset:
                    IntervalOffset.SetProperties(prop, PropertyLabel.Interval_Offset, Obj);
                    IntervalOffset.Value = prop.DataToUint;
                    NotifyPropertyChanged("IntervalOffset");
                    break;
                #endregion interval_offset

                #region align_intervals
                // Boolean properties such as this one, Trigger, Enable and StopWhenFull are
                // decoded with prop.DataToBoolean.
                case eBACnetPropertyId.AlignIntervals:
                    AlignIntervals.SetProperties(prop, PropertyLabel.Align_Intervals, Obj);
                    AlignIntervals.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("AlignIntervals");
                    break;
                #endregion align_intervals

                #region trigger
                case eBACnetPropertyId.Trigger:
                    Trigger.SetProperties(prop, PropertyLabel.Trigger, Obj);
                    Trigger.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("Trigger");
                    break;
                #endregion trigger

                #region log_device_object_property
                // This property is not decoded into a typed value. SetProperties runs first, then
                // Obj.CreateEpicString fills prop.EpicsString, which must happen before the next
                // line reads it. The wrapper then keeps that text and has WriteEpicsString set to
                // true.
                case eBACnetPropertyId.LogDeviceObjProp:
                    LogDeviceObjectProperty.SetProperties(prop, PropertyLabel.Log_DeviceObjectProperty, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    LogDeviceObjectProperty.Value = prop.EpicsString;
                    LogDeviceObjectProperty.WriteEpicsString = true;
                    NotifyPropertyChanged("LogDeviceObjectProperty");
                    break;
                #endregion log_device_object_property

                #region log_interval
                // Stored unchanged as the unsigned value from the device, with no unit conversion
                // here.
                case eBACnetPropertyId.LogInterval:
                    LogInterval.SetProperties(prop, PropertyLabel.Log_Interval, Obj);
                    LogInterval.Value = prop.DataToUint;
                    NotifyPropertyChanged("LogInterval");
                    break;
                #endregion log_interval

                #region cov_resubcription_interval
                // Same unsigned pattern as LogInterval, with its own label and notification name.
                case eBACnetPropertyId.CovResubscribeInterval:
                    CovResubscriptionInterval.SetProperties(prop, PropertyLabel.COV_Resubscription_Interval, Obj);
                    CovResubscriptionInterval.Value = prop.DataToUint;
                    NotifyPropertyChanged("CovResubscriptionInterval");
                    break;
                #endregion cov_resubcription_interval

                #region logging_type
                // Same drop-down setup as NotifyType, with choices from GetAllLoggingTypes, but
                // the selected value is decoded as an unsigned int.
                case eBACnetPropertyId.LoggingType:
                    LoggingType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true }
                    };
                    LoggingType.SetProperties(prop, PropertyLabel.Logging_Type, Obj, eListType.DropDownBox, GetAllLoggingTypes());
                    LoggingType.Value = prop.DataToUint;
                    NotifyPropertyChanged("LoggingType");
                    break;
                #endregion logging_type

                #region client_cov_increment
                // Handled like LogDeviceObjProp. The increment is kept as the text from
                // CreateEpicString, so any numeric form is not available from this wrapper.
                case eBACnetPropertyId.ClientCovIncrement:
                    ClientCovIncrement.SetProperties(prop, PropertyLabel.Client_COV_Increment, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    ClientCovIncrement.Value = prop.EpicsString;
                    ClientCovIncrement.WriteEpicsString = true;
                    NotifyPropertyChanged("ClientCovIncrement");
                    break;
                #endregion client_cov_increment

                #region start_time
                // StartTime and StopTime are decoded with prop.DataToBACnetDateTime.
                // RangeBeginTime and RangeEndTime are never set here.
                case eBACnetPropertyId.StartTime:
                    StartTime.SetProperties(prop, PropertyLabel.Start_Time, Obj);
                    StartTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("StartTime");
                    break;
                #endregion start_time

                #region stop_time
                case eBACnetPropertyId.StopTime:
                    StopTime.SetProperties(prop, PropertyLabel.Stop_Time, Obj);
                    StopTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("StopTime");
                    break;
                #endregion stop_time

                #region buffer_size

                // The capacity reported by the device. It is separate from RecordCount, which
                // HandlePropCall stores from its own property.
                case eBACnetPropertyId.BufferSize:
                    BufferSize.SetProperties(prop, PropertyLabel.Buffer_Size, Obj);
                    BufferSize.Value = prop.DataToUint;
                    NotifyPropertyChanged("BufferSize");
                    break;

                #endregion buffer_size

                #region enable
                // Enable is stored as received; nothing in this class acts on its value.
                case eBACnetPropertyId.Enable:
                    Enable.SetProperties(prop, PropertyLabel.Enable, Obj);
                    Enable.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("Enable");
                    break;
                #endregion enable

                #region stop_when_full
                // Stored like Enable. This class does not use its value when reading or replacing
                // the log buffer.
                case eBACnetPropertyId.StopWhenFull:
                    StopWhenFull.SetProperties(prop, PropertyLabel.Stop_When_Full, Obj);
                    StopWhenFull.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("StopWhenFull");
                    break;
                    #endregion stop_when_full
            }
        }

        #endregion Methods
    }
}

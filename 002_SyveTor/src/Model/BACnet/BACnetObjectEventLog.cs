/*
 * Presents a BACnet event-log object as a set of bindable property objects, one field per
 * property. HandlePropCall takes each property value read from the device, routes it by property
 * id to the matching field, stores the decoded value and raises a change notice.
 * InitExistingPropertiesDictionary marks every id in PropertyIds as present after the base
 * entries. The log buffer is not filled by HandlePropCall but by ReadLogBuffer, whose asynchronous
 * read-range completion replaces the record list and raises "LogBufferCompleted". The string
 * properties pick single entries out of the message-text list and the time-stamp array by
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectEventLog : BACnetObject
    {
        #region Member variables

        /// <summary>
        /// The two range fields take their labels from Resources rather than PropertyLabel, are
        /// absent from PropertyIds and are never assigned in HandlePropCall, so the device never
        /// fills them.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetDateTime _rangeBeginTime = new BACnetPropertyObjectBACnetDateTime(Resources.ByTimeBeginReferenceTime);
        private readonly BACnetPropertyObjectBACnetDateTime _rangeEndTime = new BACnetPropertyObjectBACnetDateTime(Resources.ByTimeEndReferenceTime);

        /// <summary>
        /// C# runs these field initializers before the base constructor, so every property object
        /// exists and is non-null from construction on.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetDateTime _startTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Start_Time);
        private readonly BACnetPropertyObjectBACnetDateTime _stopTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Stop_Time);
        private readonly BACnetPropertyObjectUInt _bufferSize = new BACnetPropertyObjectUInt(PropertyLabel.Buffer_Size);
        /// <summary>
        /// Event state is held as a plain int and filled by the shared HandleEventStateIntProperty
        /// helper rather than a case of its own.
        /// </summary>
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectBool _isEnabled = new BACnetPropertyObjectBool(PropertyLabel.Enable);
        private readonly BACnetPropertyObjectBool _stopWhenFull = new BACnetPropertyObjectBool(PropertyLabel.Stop_When_Full);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectUInt _recordCount = new BACnetPropertyObjectUInt(PropertyLabel.Record_Count);
        private readonly BACnetPropertyObjectUInt _totalRecordCount = new BACnetPropertyObjectUInt(PropertyLabel.Total_Record_Count);
        private readonly BACnetPropertyObjectUInt _recordsSinceNotification = new BACnetPropertyObjectUInt(PropertyLabel.Records_Since_Notification);
        private readonly BACnetPropertyObjectUInt _lastNotifyRecord = new BACnetPropertyObjectUInt(PropertyLabel.Last_Notify_Record);
        private readonly BACnetPropertyObjectUInt _notificationThreshold = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Threshold);
        private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        /// <summary>
        /// Filled only by Obj_ReceivedReadRangeComplete, never by HandlePropCall, even though
        /// LogBuffer appears in PropertyIds.
        /// </summary>
        private readonly BACnetPropertyObjectListBACnetEventLogRecord _logBuffer = new BACnetPropertyObjectListBACnetEventLogRecord(PropertyLabel.Log_Buffer);

        #endregion

        #region Constructor

        /// <summary>
        /// All arguments go straight to the base class; this class adds no setup beyond its field
        /// initializers.
        /// </summary>
        public BACnetObjectEventLog(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds a new list on each access, so callers cannot change the set seen by later calls.
        /// The order has no effect beyond the order in which InitExistingPropertiesDictionary adds
        /// the entries.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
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
                        eBACnetPropertyId.TotalRecordCount,
                        eBACnetPropertyId.RecordsSinceNotification,
                        eBACnetPropertyId.LastNotifyRecord,
                        eBACnetPropertyId.NotificationThreshold,
                        eBACnetPropertyId.NotificationClass,
                        eBACnetPropertyId.NotifyType,
                        eBACnetPropertyId.LogBuffer
                    };
            }
        }

        public BACnetPropertyObjectBACnetDateTime RangeBeginTime
        {
            get { return _rangeBeginTime; }
        }

        public BACnetPropertyObjectBACnetDateTime RangeEndTime
        {
            get { return _rangeEndTime; }
        }

        public BACnetPropertyObjectBACnetDateTime StartTime
        {
            get
            {
                return _startTime;
            }
        }

        public BACnetPropertyObjectBACnetDateTime StopTime
        {
            get
            {
                return _stopTime;
            }
        }

        public BACnetPropertyObjectUInt BufferSize
        {
            get
            {
                return _bufferSize;
            }
        }

        public BACnetPropertyObjectInt EventState
        {
            get
            {
                return _eventState;
            }
        }

        public BACnetPropertyObjectBool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
        }

        public BACnetPropertyObjectBool StopWhenFull
        {
            get
            {
                return _stopWhenFull;
            }
        }

        public BACnetPropertyObjectBitArray AckedTransitions
        {
            get
            {
                return _ackedTransitions;
            }
        }

        public BACnetPropertyObjectBitArray EventEnable
        {
            get
            {
                return _eventEnable;
            }
            set
            {
                // Writes the new bit array to the device at the project's write priority and waits
                // up to the project's APDU turn count. The backing field is not assigned here; its
                // Value changes when HandlePropCall's EventEnable case processes data read back
                // from the device.
                if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.EventEnable, value, CurrentProject.ApduWaitTurns))
                {
                    ReportWritePropertyValueUserError("EventEnable");
                }
                
                // Raised whether or not the write succeeded, so bindings re-read the getter, which
                // still returns the last value read from the device.
                NotifyPropertyChanged("EventEnable");
            }
        }

        public BACnetPropertyObjectListString EventMessageText
        {
            get
            {
                return _eventMessageText;
            }
        }

        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var timeStampInString = string.Empty;

                // Requires exactly three time stamps, the three event transitions. For example, an
                // array of two entries gives an empty string, not a partial result.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    timeStampInString = EventTimeStamps.OffNormal;
                }

                return timeStampInString;
            }
        }

        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var timeStampInString = string.Empty;

                // Same three-entry check as the off-normal time stamp. Any other count, including
                // zero, yields the empty string.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    timeStampInString = EventTimeStamps.Fault;
                }

                return timeStampInString;
            }
        }

        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var timeStampInString = string.Empty;

                // Same three-entry check again, so all three time-stamp strings are either all
                // available or all empty.
                if (_eventTimeStamps.Value != null && _eventTimeStamps.Value.Count() == 3)
                {
                    timeStampInString = EventTimeStamps.Normal;
                }

                return timeStampInString;
            }
        }

        public string EventMessageTextToOffNormal
        {
            get
            {
                // Positional lookup: entry 0 is the to-off-normal text. An empty or null list
                // gives the empty string instead of an index error.
                return _eventMessageText.Value == null || !_eventMessageText.Value.Any()
                    ? string.Empty : _eventMessageText.Value.ToArray()[0];
            }
        }

        public string EventMessageTextToFault
        {
            get
            {
                // Entry 1 is the to-fault text and needs at least two entries. For example, a list
                // of two strings returns the second here, while EventMessageTextToNormal still
                // returns empty.
                return _eventMessageText.Value == null || _eventMessageText.Value.Count < 2
                    ? string.Empty : _eventMessageText.Value.ToArray()[1];
            }
        }

        public string EventMessageTextToNormal
        {
            get
            {
                // Entry 2 is the to-normal text and needs at least three entries. Each access
                // copies the list with ToArray before indexing.
                return _eventMessageText.Value == null || _eventMessageText.Value.Count < 3
                    ? string.Empty : _eventMessageText.Value.ToArray()[2];
            }
        }

        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
        {
            get { return _eventTimeStamps; }
        }

        public BACnetPropertyObjectUInt RecordCount
        {
            get
            {
                return _recordCount;
            }
        }

        public BACnetPropertyObjectUInt TotalRecordCount
        {
            get
            {
                return _totalRecordCount;
            }
        }

        public BACnetPropertyObjectUInt RecordsSinceNotification
        {
            get
            {
                return _recordsSinceNotification;
            }
        }

        public BACnetPropertyObjectUInt LastNotifyRecord
        {
            get
            {
                return _lastNotifyRecord;
            }
        }

        public BACnetPropertyObjectUInt NotificationThreshold
        {
            get
            {
                return _notificationThreshold;
            }
        }

        public BACnetPropertyObjectUInt NotificationClass
        {
            get
            {
                return _notificationClass;
            }
        }

        public BACnetPropertyObjectInt NotifyType
        {
            get
            {
                return _notifyType;
            }
        }

        public BACnetPropertyObjectListBACnetEventLogRecord LogBuffer
        {
            get
            {
                return _logBuffer;
            }
        }

        #endregion

        public override void InitExistingPropertiesDictionary()
        {
            // The base entries are added first, and then each id in PropertyIds is added with the
            // value true.
            base.InitExistingPropertiesDictionary();
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }

            // A single notice is raised after all the adds, so a bound view refreshes once rather
            // than once for each id.
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base class sees every property first, so the switch below only adds handling for
            // the ids specific to this object. Ids without a case, LogBuffer among them, are left
            // to the base alone.
            base.HandlePropCall(prop);
            var propId = prop.PropertyId.EnumValue;
            switch (propId)
            {
                // Time stamps, event state, acked transitions and message texts are handed to
                // shared helpers that take the property object and Obj, rather than being decoded
                // inline.
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;

                case eBACnetPropertyId.RecordCount:
                    // Each simple case follows the same three steps: SetProperties binds the
                    // property object to the raw property, its label and Obj; Value then takes the
                    // decoded data; and a change notice is raised for the property name.
                    RecordCount.SetProperties(prop, PropertyLabel.Record_Count, Obj);
                    RecordCount.Value = prop.DataToUint;
                    NotifyPropertyChanged("RecordCount");
                    break;

                case eBACnetPropertyId.TotalRecordCount:
                    TotalRecordCount.SetProperties(prop, PropertyLabel.Total_Record_Count, Obj);
                    TotalRecordCount.Value = prop.DataToUint;
                    NotifyPropertyChanged("TotalRecordCount");
                    break;

                case eBACnetPropertyId.RecordsSinceNotification:
                    RecordsSinceNotification.SetProperties(prop, PropertyLabel.Records_Since_Notification, Obj);
                    RecordsSinceNotification.Value = prop.DataToUint;
                    NotifyPropertyChanged("RecordsSinceNotification");
                    break;

                case eBACnetPropertyId.NotificationThreshold:
                    NotificationThreshold.SetProperties(prop, PropertyLabel.Notification_Threshold, Obj);
                    NotificationThreshold.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationThreshold");
                    break;

                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;

                case eBACnetPropertyId.NotifyType:
                    // The column layout is set before SetProperties, so the drop-down defined on
                    // the next call has its Key and Value columns, both read-only, with headers
                    // from Resources.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                        {
                            new DataGridColumInfo
                                {
                                    PropertyName = "Key",
                                    Header = Resources.ID,
                                    IsReadOnly = true
                                },
                            new DataGridColumInfo
                                {
                                    PropertyName = "Value",
                                    Header = Resources.Description1,
                                    IsReadOnly = true
                                }
                        };

                    // The drop-down choices come from GetAllNotifyTypes, and the selected value is
                    // the decoded integer.
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;

                case eBACnetPropertyId.LastNotifyRecord:
                    LastNotifyRecord.SetProperties(prop, PropertyLabel.Last_Notify_Record, Obj);
                    LastNotifyRecord.Value = prop.DataToUint;
                    NotifyPropertyChanged("LastNotifyRecord");
                    break;

                case eBACnetPropertyId.StartTime:
                    StartTime.SetProperties(prop, PropertyLabel.Start_Time, Obj);
                    StartTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("StartTime");
                    break;

                case eBACnetPropertyId.StopTime:
                    StopTime.SetProperties(prop, PropertyLabel.Stop_Time, Obj);
                    StopTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("StopTime");
                    break;

                case eBACnetPropertyId.BufferSize:
                    BufferSize.SetProperties(prop, PropertyLabel.Buffer_Size, Obj);
                    BufferSize.Value = prop.DataToUint;
                    NotifyPropertyChanged("BufferSize");
                    break;

                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;

                case eBACnetPropertyId.Enable:
                    // The notice below is raised under the name "Enable", the BACnet property
                    // name, not under IsEnabled.
                    IsEnabled.SetProperties(prop, PropertyLabel.Enable, Obj);
                    IsEnabled.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("Enable");
                    break;

                case eBACnetPropertyId.StopWhenFull:
                    StopWhenFull.SetProperties(prop, PropertyLabel.Stop_When_Full, Obj);
                    StopWhenFull.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("StopWhenFull");
                    break;

                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj);
                    // The value arrives as a bit array, so the notices that follow also name the
                    // three per-transition EventEnable bindings, letting each of them re-read
                    // after the array changes.
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    break;

                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;

                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;

            }
        }

        /// <summary>
        /// Starts an asynchronous read of the log buffer's records in the range filter. Returns
        /// false if the request could not be issued. "LogBufferCompleted" is raised exactly once,
        /// either immediately on failure or later from the completion handler.
        /// </summary>
        public bool ReadLogBuffer(BACnetReadRangeRange rangeFilter)
        {
            // The subscription is made before the asynchronous read starts, so a completion that
            // fires before ReadRangeAsync returns is still handled.
            Obj.ReceivedReadRangeComplete += Obj_ReceivedReadRangeComplete;
            // The filter passed in limits which records the device returns. The handler removes
            // the subscription when the completion arrives.
            var success = Obj.ReadRangeAsync(eBACnetPropertyId.LogBuffer, -1, rangeFilter);

            if (!success)
            {
                // On a failed start no completion will come, so the handler is detached here,
                // which stops it from running on a later read.
                Obj.ReceivedReadRangeComplete -= Obj_ReceivedReadRangeComplete;
                NotifyPropertyChanged("LogBufferCompleted");
            }

            return success;
        }

        private void Obj_ReceivedReadRangeComplete(object sender, BACnetReceiveReadRangeCompleteEventArgs e)
        {
            // The handler detaches itself first, so each subscription made by ReadLogBuffer
            // handles exactly one completion.
            Obj.ReceivedReadRangeComplete -= Obj_ReceivedReadRangeComplete;
            // A null or empty record list leaves the existing buffer unchanged, so the previous
            // records stay visible.
            if (e.RecordList != null && e.RecordList.Count > 0)
            {
                if (_logBuffer.Value !=null)
                {
                    // The old list instance is emptied in place before being replaced, so any code
                    // still holding that instance sees it empty rather than stale.
                    _logBuffer.Value.Clear();
                }

                // Cast throws InvalidCastException, raised when ToList enumerates, if any returned
                // record is not a BACnetEventLogRecord. In that case the clear above has already
                // happened and the notice below is not raised.
                _logBuffer.Value = e.RecordList.Cast<BACnetEventLogRecord>().ToList();
            }

            // Raised after every completion, whether or not records arrived, so a listener learns
            // that the read finished even when the buffer did not change.
            NotifyPropertyChanged("LogBufferCompleted");
        }
    }
}

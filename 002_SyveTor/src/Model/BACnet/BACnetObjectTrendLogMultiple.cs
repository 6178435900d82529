/*
 * Keeps a local model of one BACnet trend-log-multiple object and keeps it in step with the
 * device. Each device property has a typed wrapper field. HandlePropCall routes each incoming
 * property response to its wrapper by property id, fills in that wrapper's metadata and value, and
 * raises a change notification with the matching name. The methods that edit the list of logged
 * references change the local list first, then write the whole list back through Obj, report a
 * failed write, and notify. Log records arrive differently: ReadLogBuffer starts an asynchronous
 * ReadRange, and a one-shot event handler replaces the buffer and raises LogBufferCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Builds on BACnetObject, which supplies what every member here relies on: Obj, the
    /// device-side object used for reads and writes; CurrentProject, which holds the write priority
    /// and APDU wait turns; NotifyPropertyChanged; and the shared Handle… helpers.
    /// </summary>
    public class BACnetObjectTrendLogMultiple : BACnetObject
    {
        /// <summary>
        /// The range begin and end times are not in PropertyIds and HandlePropCall never sets them,
        /// so nothing in this class gives them a value. They carry Resources labels rather than
        /// PropertyLabel names.
        /// </summary>
        readonly BACnetPropertyObjectBACnetDateTime _rangeBeginTime = new BACnetPropertyObjectBACnetDateTime(Resources.ByTimeBeginReferenceTime);
        readonly BACnetPropertyObjectBACnetDateTime _rangeEndTime = new BACnetPropertyObjectBACnetDateTime(Resources.ByTimeEndReferenceTime);
        readonly BACnetPropertyObjectBACnetDateTime _startTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Start_Time);
        readonly BACnetPropertyObjectBACnetDateTime _stopTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Stop_Time);
        /// <summary>
        /// Like most wrappers here, this one is built only with a label; its value and metadata are
        /// set later, when HandlePropCall handles the matching property id.
        /// </summary>
        readonly BACnetPropertyObjectUInt _bufferSize = new BACnetPropertyObjectUInt(PropertyLabel.Buffer_Size);
        readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        readonly BACnetPropertyObjectBool _enable = new BACnetPropertyObjectBool(PropertyLabel.Enable);
        readonly BACnetPropertyObjectBool _stopWhenFull = new BACnetPropertyObjectBool(PropertyLabel.Stop_When_Full);
        readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
        readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
        readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
        readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
        readonly BACnetPropertyObjectUInt _recordCount = new BACnetPropertyObjectUInt(PropertyLabel.Record_Count);
        readonly BACnetPropertyObjectUInt _totalRecordCount = new BACnetPropertyObjectUInt(PropertyLabel.Total_Record_Count);
        readonly BACnetPropertyObjectUInt _recordsSinceNotification = new BACnetPropertyObjectUInt(PropertyLabel.Records_Since_Notification);
        readonly BACnetPropertyObjectUInt _lastNotifyRecord = new BACnetPropertyObjectUInt(PropertyLabel.Last_Notify_Record);
        readonly BACnetPropertyObjectUInt _notificationThreshold = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Threshold);
        readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
        readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
        readonly BACnetPropertyObjectUInt _intervalOffset = new BACnetPropertyObjectUInt(PropertyLabel.Interval_Offset);
        readonly BACnetPropertyObjectBool _alignIntervals = new BACnetPropertyObjectBool(PropertyLabel.Align_Intervals);
        readonly BACnetPropertyObjectBool _trigger = new BACnetPropertyObjectBool(PropertyLabel.Trigger);
        /// <summary>
        /// This field and _logDeviceObjectProperty share the same label. This one holds the
        /// structured reference list that the add, delete and save methods edit and write back.
        /// HandlePropCall never fills it, so it can be null until AddNewDevObjPropReference creates
        /// it.
        /// </summary>
        readonly BACnetPropertyObjectListBACnetDevObjPropReference _logDeviceObjectPropertyReferences = new BACnetPropertyObjectListBACnetDevObjPropReference(PropertyLabel.Log_DeviceObjectProperty);
        /// <summary>
        /// Holds the text form of the logged references; HandlePropCall fills it from the EPICS
        /// string it builds for each LogDeviceObjProp response.
        /// </summary>
        readonly BACnetPropertyObjectString _logDeviceObjectProperty = new BACnetPropertyObjectString(PropertyLabel.Log_DeviceObjectProperty);
        readonly BACnetPropertyObjectUInt _logInterval = new BACnetPropertyObjectUInt(PropertyLabel.Log_Interval);
        readonly BACnetPropertyObjectUInt _loggingType = new BACnetPropertyObjectUInt(PropertyLabel.Logging_Type);
        /// <summary>
        /// Filled only by Obj_ReceivedReadRangeComplete after ReadLogBuffer. The LogBuffer case in
        /// HandlePropCall deliberately ignores responses.
        /// </summary>
        readonly BACnetPropertyObjectListBACnetLogMultipleRecord _logBuffer = new BACnetPropertyObjectListBACnetLogMultipleRecord(PropertyLabel.Log_Buffer);

        /// <summary>
        /// Passes all arguments to the base; this class adds no construction-time state beyond its
        /// field initializers.
        /// </summary>
        public BACnetObjectTrendLogMultiple(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        { }

        /// <summary>
        /// Builds a new list of 24 property ids on every access. InitExistingPropertiesDictionary
        /// enumerates it to mark each id as present on this object type. Adding an id here without
        /// a matching case in HandlePropCall marks the property as existing but leaves its value
        /// unset.
        /// </summary>
        IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>()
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
                    eBACnetPropertyId.IntervalOffset,
                    eBACnetPropertyId.AlignIntervals,
                    eBACnetPropertyId.Trigger,
                    eBACnetPropertyId.LogDeviceObjProp,
                    eBACnetPropertyId.LogInterval,
                    eBACnetPropertyId.LoggingType,
                    eBACnetPropertyId.LogBuffer,
                };
            }
        }

        /// <summary>
        /// Get BACnet property value - Time-to-read reference as absolute time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime RangeBeginTime { get { return _rangeBeginTime; } }

        /// <summary>
        /// Get BACnet property value - Time-to-read reference as absolute time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime RangeEndTime { get { return _rangeEndTime; } }

        /// <summary>
        /// Get BACnet property value - Start_Time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime StartTime { get { return _startTime; } }

        /// <summary>
        /// Get BACnet property value - Stop_Time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime StopTime { get { return _stopTime; } }

        /// <summary>
        /// Get BACnet property value - Buffer_Size
        /// </summary>
        public BACnetPropertyObjectUInt BufferSize { get { return _bufferSize; } }

        /// <summary>
        /// Get BACnet property value - Event_State
        /// </summary>
        public BACnetPropertyObjectInt EventState { get { return _eventState; } }

        /// <summary>
        /// Get BACnet property value - Enable
        /// </summary>
        public BACnetPropertyObjectBool Enable { get { return _enable; } }

        /// <summary>
        /// Get BACnet property value - Stop_When_Full
        /// </summary>
        public BACnetPropertyObjectBool StopWhenFull { get { return _stopWhenFull; } }

        /// <summary>
        /// Get BACnet property value - Acked_Transitions
        /// </summary>
        public BACnetPropertyObjectBitArray AckedTransitions { get { return _ackedTransitions; } }

        /// <summary>
        /// Get BACnet property value - Event_Enable
        /// </summary>
        public BACnetPropertyObjectBitArray EventEnable
        {
            // Returns the cached wrapper, which holds whatever HandlePropCall last stored.
            get { return _eventEnable; }
            // Sends the value straight to the device at the project's write priority. The cached
            // _eventEnable is not assigned here; it only changes when a later response passes
            // through HandlePropCall.
            set
            {
                // WriteProperty returns false when the write fails. The user is then told which
                // property failed, but the notification below is still raised.
                if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.EventEnable, value, CurrentProject.ApduWaitTurns))
                {
                    ReportWritePropertyValueUserError("EventEnable");
                }
                // Raised whether or not the write succeeded, so bound views read the getter again
                // and show the cached value.
                NotifyPropertyChanged("EventEnable");
            }
        }

        /// <summary>
        /// Get BACnet property value - Event_Message_Texts
        /// </summary>
        public BACnetPropertyObjectListString EventMessageText { get { return _eventMessageText; } }

        /// <summary>
        /// Returns the off-normal time stamp only when exactly three time stamps are held, one per
        /// transition. For example, with two entries, or with a null Value, the result is an empty
        /// string rather than a partial value.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                var resultTimeStamp = string.Empty;
                // Count() is checked for exactly 3 before reading OffNormal, so the wrapper's
                // per-transition accessor is read only when all three positions exist.
                if ((EventTimeStamps.Value != null) && (EventTimeStamps.Value.Count() == 3))
                {
                    resultTimeStamp = EventTimeStamps.OffNormal;
                }
                return resultTimeStamp;
            }
        }

        /// <summary>
        /// Same rule as the off-normal variant, but returns the Fault entry. Any count other than 3
        /// gives an empty string.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                var resultTimeStamp = string.Empty;
                if ((EventTimeStamps.Value != null) && (EventTimeStamps.Value.Count() == 3))
                {
                    resultTimeStamp = EventTimeStamps.Fault;
                }
                return resultTimeStamp;
            }
        }

        /// <summary>
        /// Same rule again for the Normal entry: exactly three time stamps are required, otherwise
        /// the result is empty.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                var resultTimeStamp = string.Empty;
                if ((EventTimeStamps.Value != null) && (EventTimeStamps.Value.Count() == 3))
                {
                    resultTimeStamp = EventTimeStamps.Normal;
                }
                return resultTimeStamp;
            }
        }

        /// <summary>
        /// Returns the first message text, at position 0. This is the off-normal slot, which needs
        /// at least one entry; a null or empty list gives an empty string.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                if (EventMessageText.Value == null || !EventMessageText.Value.Any())
                {
                    return string.Empty;
                }
                return EventMessageText.Value.ToArray()[0];
            }
        }

        /// <summary>
        /// Returns position 1, the fault text. It needs at least two texts. For example, a list of
        /// two texts gives the second one here, while EventMessageTextToNormal still returns empty.
        /// </summary>
        public string EventMessageTextToFault
        {
            get
            {
                // Count is checked before the array is indexed, so a short list never reaches
                // ToArray()[1] and cannot throw an index error.
                if (EventMessageText.Value == null || EventMessageText.Value.Count < 2)
                {
                    return string.Empty;
                }
                return EventMessageText.Value.ToArray()[1];
            }
        }

        /// <summary>
        /// Returns position 2, the to-normal text, only when at least three texts exist. Unlike the
        /// time-stamp getters, extra texts beyond three are allowed.
        /// </summary>
        public string EventMessageTextToNormal
        {
            get
            {
                if (EventMessageText.Value == null || EventMessageText.Value.Count < 3)
                {
                    return string.Empty;
                }
                return EventMessageText.Value.ToArray()[2];
            }
        }

        /// <summary>
        /// Get BACnet property value - Event_Time_Stamps
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps { get { return _eventTimeStamps; } }

        /// <summary>
        /// Get BACnet property value - Record_Count
        /// </summary>
        public BACnetPropertyObjectUInt RecordCount { get { return _recordCount; } }

        /// <summary>
        /// Get BACnet property value - Total_Record_Count
        /// </summary>
        public BACnetPropertyObjectUInt TotalRecordCount { get { return _totalRecordCount; } }

        /// <summary>
        /// Get BACnet property value - Records_Since_Notification
        /// </summary>
        public BACnetPropertyObjectUInt RecordsSinceNotification { get { return _recordsSinceNotification; } }

        /// <summary>
        /// Get BACnet property value - Last_Notify_Record
        /// </summary>
        public BACnetPropertyObjectUInt LastNotifyRecord { get { return _lastNotifyRecord; } }

        /// <summary>
        /// Get BACnet property value - Notification_Threshold
        /// </summary>
        public BACnetPropertyObjectUInt NotificationThreshold { get { return _notificationThreshold; } }

        /// <summary>
        /// Get BACnet property value - Notification_Class
        /// </summary>
        public BACnetPropertyObjectUInt NotificationClass { get { return _notificationClass; } }

        /// <summary>
        /// Get BACnet property value - Notify_Type
        /// </summary>
        public BACnetPropertyObjectInt NotifyType { get { return _notifyType; } }

        /// <summary>
        /// Get BACnet property value - Interval_Offset
        /// </summary>
        public BACnetPropertyObjectUInt IntervalOffset { get { return _intervalOffset; } }

        /// <summary>
        /// Get BACnet property value - Align_Intervals
        /// </summary>
        public BACnetPropertyObjectBool AlignIntervals { get { return _alignIntervals; } }

        /// <summary>
        /// Get BACnet property value - Trigger
        /// </summary>
        public BACnetPropertyObjectBool Trigger { get { return _trigger; } }

        /// <summary>
        /// Get BACnet property value - Log_DeviceObjectProperty
        /// </summary>
        public BACnetPropertyObjectListBACnetDevObjPropReference LogDeviceObjectPropertyReferences { get { return _logDeviceObjectPropertyReferences; } }

        /// <summary>
        /// Get BACnet property value - Log_DeviceObjectProperty
        /// </summary>
        public BACnetPropertyObjectString LogDeviceObjectProperty { get { return _logDeviceObjectProperty; } }

        /// <summary>
        /// Get BACnet property value - Log_Interval
        /// </summary>
        public BACnetPropertyObjectUInt LogInterval { get { return _logInterval; } }

        /// <summary>
        /// Get BACnet property value - Logging_Type
        /// </summary>
        public BACnetPropertyObjectUInt LoggingType { get { return _loggingType; } }

        /// <summary>
        /// Get Log data
        /// </summary>
        public BACnetPropertyObjectListBACnetLogMultipleRecord LogBuffer { get { return _logBuffer; } }

        /// <summary>
        /// Lets the base register its own properties first, then adds each id from PropertyIds as
        /// existing. Listeners are notified once, after all entries are in place.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            foreach (var propId in PropertyIds)
            {
                // Every id is added with true, so this object type reports all 24 properties as
                // present whether or not the device answered for them.
                ExistingProperties.Add(propId, true);
            }

            // A single notification after the loop makes views re-read the whole dictionary once
            // instead of once per id.
            NotifyPropertyChanged("ExistingProperties");

        }
        /// <summary>
        /// Removes one reference and writes the full remaining list back to the device. On a null
        /// or empty list it returns without writing or notifying. If entry is not found,
        /// List.Remove leaves the list as it is, and the unchanged list is still written.
        /// </summary>
        public void DeleteDevObjPropRef(BACnetDevObjPropReference entry)
        {
            if (LogDeviceObjectPropertyReferences.Value == null || !LogDeviceObjectPropertyReferences.Value.Any())
            {
                return;
            }

            // List.Remove matches by the element type's equality and removes only the first match.
            LogDeviceObjectPropertyReferences.Value.Remove(entry);

            // The whole list is written as a single value, with -1, an empty string, the list's
            // current element count, UTF-8 string type and 0 as the other arguments. The count
            // argument must come from the list after the removal.
            if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.LogDeviceObjProp, LogDeviceObjectPropertyReferences.Value, -1, string.Empty,
                LogDeviceObjectPropertyReferences.Value.Count, CurrentProject.ApduWaitTurns, eBACnetStringType.Utf8, 0))
            {
                // A failed write is reported, but the local list keeps the removal, so the local
                // list and the device can differ until the property is read again.
                ReportWritePropertyValueUserError("LogDeviceObjectPropertyReferences");
            }

            // Raised even after a failed write, so views show the local list as it now stands.
            NotifyPropertyChanged("LogDeviceObjectPropertyReferences");
        }

        /// <summary>
        /// Appends a reference, creating the list first if none exists, then writes the whole list
        /// back with the same arguments as DeleteDevObjPropReference. Duplicates are not checked,
        /// so adding an equal reference twice writes both.
        /// </summary>
        public void AddNewDevObjPropReference(BACnetDevObjPropReference newEntry)
        {
            // The backing field and the LogDeviceObjectPropertyReferences getter return the same
            // wrapper, so checking the field here and assigning through the property below act on
            // one object.
            if (_logDeviceObjectPropertyReferences.Value == null)
            {
                LogDeviceObjectPropertyReferences.Value = new List<BACnetDevObjPropReference>();
            }

            LogDeviceObjectPropertyReferences.Value.Add(newEntry);

            // The count passed here includes the new entry, because Add ran just before.
            if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.LogDeviceObjProp, LogDeviceObjectPropertyReferences.Value, -1, string.Empty,
                    LogDeviceObjectPropertyReferences.Value.Count, CurrentProject.ApduWaitTurns, eBACnetStringType.Utf8, 0))
            {
                ReportWritePropertyValueUserError("LogDeviceObjectPropertyReferences");
            }

            // Notifies after both success and failure; on failure the local list still holds the
            // new entry.
            NotifyPropertyChanged("LogDeviceObjectPropertyReferences");
        }

        /// <summary>
        /// Replaces the first reference that matches selectedItem on array index, device id, object
        /// id and property id. It removes that reference and appends updatedItem, so the edited
        /// entry moves to the end of the list. It expects the list to be non-null, because the
        /// foreach reads Value without a check.
        /// </summary>
        public void SaveDevObjPropReferences(BACnetDevObjPropReference selectedItem, BACnetDevObjPropReference updatedItem)
        {
            foreach (var objProRef in LogDeviceObjectPropertyReferences.Value)
            {
                // Matching uses these four fields rather than object equality, so a copy of the
                // selected entry with equal fields still finds its original.
                if (objProRef.ArrayIndex == selectedItem.ArrayIndex
                    && objProRef.DeviceId == selectedItem.DeviceId
                    && objProRef.ObjectId == selectedItem.ObjectId
                    && objProRef.PropertyId == selectedItem.PropertyId)
                {
                    // Removing from and adding to the list inside foreach is allowed only because
                    // the loop breaks right after; another iteration would make the list
                    // enumerator throw InvalidOperationException.
                    LogDeviceObjectPropertyReferences.Value.Remove(objProRef);
                    LogDeviceObjectPropertyReferences.Value.Add(updatedItem);

                    break;
                }
            }

            // Runs even when nothing matched, so an unchanged list is then written to the device.
            if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.LogDeviceObjProp, LogDeviceObjectPropertyReferences.Value, -1, string.Empty,
                 LogDeviceObjectPropertyReferences.Value.Count, CurrentProject.ApduWaitTurns, eBACnetStringType.Utf8, 0))
            {
                ReportWritePropertyValueUserError("LogDeviceObjectPropertyReferences");
            }

            // Notifies in every outcome, as the other reference-editing methods do.
            NotifyPropertyChanged("LogDeviceObjectPropertyReferences");
        }

        /// <summary>
        /// Subscribes to the completion event before starting the asynchronous ReadRange on
        /// LOG_BUFFER, so a quick reply cannot be missed. The request asks for the records of the
        /// range filter with array index -1. Returns false when the request could not be started.
        /// </summary>
        public bool ReadLogBuffer(BACnetReadRangeRange rangeFilter)
        {
            // The handler is attached before the request starts, so a fast reply cannot fire the
            // event before anyone listens.
            Obj.ReceivedReadRangeComplete += Obj_ReceivedReadRangeComplete;
            // ReadRangeAsync returns whether the request could be started; the records arrive
            // later through ReceivedReadRangeComplete.
            var result = Obj.ReadRangeAsync(eBACnetPropertyId.LogBuffer, -1, rangeFilter);
            if (!result)
            {
                // On a failed start the handler is removed again, so a later request cannot
                // trigger it twice.
                Obj.ReceivedReadRangeComplete -= Obj_ReceivedReadRangeComplete;
                // LogBufferCompleted is raised on failure as well as on success, so listeners
                // always learn that the read is over.
                NotifyPropertyChanged("LogBufferCompleted");
            }

            return result;
        }

        /// <summary>
        /// Detaches itself first, so each ReadLogBuffer call is handled exactly once. It replaces
        /// the buffer only when the reply holds at least one record; a null or empty record list
        /// keeps the previous records. LogBufferCompleted is raised in every case.
        /// </summary>
        private void Obj_ReceivedReadRangeComplete(object sender, BACnetReceiveReadRangeCompleteEventArgs e)
        {
            Obj.ReceivedReadRangeComplete -= Obj_ReceivedReadRangeComplete;

            if (e.RecordList != null && e.RecordList.Count > 0)
            {
                if (_logBuffer.Value != null)
                {
                    // The old list is cleared before a new list replaces it, so any holder of the
                    // old list reference now sees it empty rather than stale.
                    _logBuffer.Value.Clear();
                }

                // Every received record is cast to BACnetLogMultipleRecord, and the result is
                // stored as a new list.
                _logBuffer.Value = e.RecordList.Cast<BACnetLogMultipleRecord>().ToList();
            }

            // Raised whether or not any records arrived, so a reply with no records still ends the
            // wait.
            NotifyPropertyChanged("LogBufferCompleted");
        }

        /// <summary>
        /// Processes incoming response property to BACnet object
        /// </summary>
        /// <param name="prop"></param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // BaseClass object property values
            base.HandlePropCall(prop);

            // This object property values
            switch (prop.PropertyId.EnumValue)
            {
                // Event state is handled by a shared base helper that fills the wrapper from the
                // response and the device object.
                case eBACnetPropertyId.EventState:

                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;

                case eBACnetPropertyId.EventEnable:

                    // Most cases follow the same three steps: SetProperties attaches the response
                    // metadata and display label, the typed converter on prop supplies the value,
                    // and a notification carries the wrapper's own name.
                    EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    EventEnable.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("EventEnable");
                    // The per-transition event-enable views depend on the same bits, so they are
                    // notified together with EventEnable.
                    NotifyPropertyChanged("EventEnableToNormal");
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                // Acked transitions go through a base helper instead of the inline pattern.
                case eBACnetPropertyId.AckedTransitions:

                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;

                case eBACnetPropertyId.NotificationClass:

                    // The value comes from DataToUint, matching the unsigned wrapper type of this
                    // field.
                    NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                // The dropdown columns must be set before SetProperties, which receives the list
                // of choices from GetAllNotifyTypes. Each choice is shown with a Key and a Value
                // column, and both are read-only.
                case eBACnetPropertyId.NotifyType:

                    // Set Notify Type
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true },
                    };
                    // DropDownBox turns the property into a choice list, unlike the eListType.None
                    // used by the plain value cases.
                    NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    // ReSharper disable PossibleInvalidOperationException
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.EventMessageText:

                    // Message texts are stored by a base helper. The three per-transition text
                    // getters read the list it fills.
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;

                case eBACnetPropertyId.EventTimeStamps:

                    // Time stamps are stored by a base helper. The three per-transition time-stamp
                    // getters read from this wrapper, but only when it holds exactly three
                    // entries.
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;

                case eBACnetPropertyId.StartTime:

                    // Start and stop times use DataToBACnetDateTime, matching the date-time
                    // wrapper type.
                    StartTime.SetProperties(prop, PropertyLabel.Start_Time, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    StartTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("StartTime");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.StopWhenFull:

                    // Boolean properties such as this one use DataToBoolean for their value.
                    StopWhenFull.SetProperties(prop, PropertyLabel.Stop_When_Full, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    StopWhenFull.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("StopWhenFull");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.StopTime:

                    StopTime.SetProperties(prop, PropertyLabel.Stop_Time, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    StopTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("StopTime");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.BufferSize:

                    // Buffer size and the record counters below all use the same unsigned pattern,
                    // each with its own label and notification name.
                    BufferSize.SetProperties(prop, PropertyLabel.Buffer_Size, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    BufferSize.Value = prop.DataToUint;
                    NotifyPropertyChanged("BufferSize");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.IntervalOffset:

                    // Interval offset follows the same unsigned pattern, with its own label and
                    // notification name.
                    IntervalOffset.SetProperties(prop, PropertyLabel.Interval_Offset, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    IntervalOffset.Value = prop.DataToUint;
                    NotifyPropertyChanged("IntervalOffset");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.RecordsSinceNotification:

                    // Records since notification follows the same unsigned pattern, with its own
                    // label and notification name.
                    RecordsSinceNotification.SetProperties(prop, PropertyLabel.Records_Since_Notification, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    RecordsSinceNotification.Value = prop.DataToUint;
                    NotifyPropertyChanged("RecordsSinceNotification");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.LastNotifyRecord:

                    // Last notify record follows the same unsigned pattern, with its own label and
                    // notification name.
                    LastNotifyRecord.SetProperties(prop, PropertyLabel.Last_Notify_Record, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    LastNotifyRecord.Value = prop.DataToUint;
                    NotifyPropertyChanged("LastNotifyRecord");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.NotificationThreshold:

                    // Notification threshold follows the same unsigned pattern, with its own label
                    // and notification name.
                    NotificationThreshold.SetProperties(prop, PropertyLabel.Notification_Threshold, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    NotificationThreshold.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationThreshold");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.RecordCount:

                    // Record count follows the same unsigned pattern, with its own label and
                    // notification name.
                    RecordCount.SetProperties(prop, PropertyLabel.Record_Count, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    RecordCount.Value = prop.DataToUint;
                    NotifyPropertyChanged("RecordCount");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.TotalRecordCount:

                    // Total record count follows the same unsigned pattern, with its own label and
                    // notification name.
                    TotalRecordCount.SetProperties(prop, PropertyLabel.Total_Record_Count, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    TotalRecordCount.Value = prop.DataToUint;
                    NotifyPropertyChanged("TotalRecordCount");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.AlignIntervals:

                    // Align intervals is a boolean, so it uses DataToBoolean.
                    AlignIntervals.SetProperties(prop, PropertyLabel.Align_Intervals, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    AlignIntervals.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("AlignIntervals");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.Trigger:

                    // Trigger is a boolean, so it uses DataToBoolean.
                    Trigger.SetProperties(prop, PropertyLabel.Trigger, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    Trigger.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("Trigger");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.LogDeviceObjProp:

                    // Only the text wrapper is filled here; the structured reference list is left
                    // unchanged.
                    LogDeviceObjectProperty.SetProperties(prop, PropertyLabel.Log_DeviceObjectProperty, Obj, eListType.None);
                    // CreateEpicString must run before the next line, because the value is then
                    // read from prop.EpicsString, which this call sets up for the object's id.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    LogDeviceObjectProperty.Value = prop.EpicsString;
                    // Marks the wrapper so it is handled as EPICS text rather than as a plain
                    // string value.
                    LogDeviceObjectProperty.WriteEpicsString = true;
                    NotifyPropertyChanged("LogDeviceObjectProperty");
                    break;

                case eBACnetPropertyId.Enable:

                    // Enable is a boolean, so it uses DataToBoolean.
                    Enable.SetProperties(prop, PropertyLabel.Enable, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    Enable.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("Enable");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.LogInterval:

                    // Log interval uses the unsigned pattern, with DataToUint.
                    LogInterval.SetProperties(prop, PropertyLabel.Log_Interval, Obj, eListType.None);
                    // ReSharper disable PossibleInvalidOperationException
                    LogInterval.Value = prop.DataToUint;
                    NotifyPropertyChanged("LogInterval");
                    // ReSharper restore PossibleInvalidOperationException
                    break;

                case eBACnetPropertyId.LoggingType:

                    // Set up like NotifyType, with read-only Key and Value columns, but the
                    // choices come from GetAllLoggingTypes and the value is unsigned.
                    LoggingType.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true },
                    };
                    // The columns are set on the line above, before this call, so the dropdown is
                    // built with them.
                    LoggingType.SetProperties(prop, PropertyLabel.Logging_Type, Obj, eListType.DropDownBox, GetAllLoggingTypes());
                    LoggingType.Value = prop.DataToUint;
                    NotifyPropertyChanged("LoggingType");
                    break;

                case eBACnetPropertyId.LogBuffer:

                    // Responses for LogBuffer are ignored here; the buffer is filled only through
                    // ReadLogBuffer and its completion handler.
                    break;

                default:
                    // Any other property id was already handled by base.HandlePropCall, so nothing
                    // more is done.
                    break;
            }
        }
    }
}

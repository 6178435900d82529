/*
 * Presents one BACnet event-log object to the views and holds user edits to its properties until
 * they are written. Each editable property follows the same pattern: the getter first asks the
 * matching TryGetChangedValue helper and falls back to the object's stored Value only when that
 * returns false, and the setter records a change with AddChangedValue only when the property
 * exists and is writable, then raises PropertyChanged. The three-bit AckedTransitions and
 * EventEnable arrays are exposed as separate booleans. ReadEventLog builds a ReadRange request
 * from ReadRangeFilter and starts the buffer read; the object's "LogBufferCompleted" notification
 * later finishes it. ShowEventLogWnd keeps one log window per device and object pair in the shared
 * DetailViewFactory.LogBufferWnds dictionary.
 */
using SyveTor.Factory;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Views;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Klasse DetailViewController der BACnet Objekte vom Type EventLog
    /// </summary>
    public class DetailViewControllerBACnetEventLog : DetailViewControllerBACnet
    {
        #region constructor
        /// <summary>
        /// Filter settings that ReadEventLog turns into a ReadRange request. The constructor starts
        /// them from the object's RangeBeginTime and RangeEndTime, and callers may change them
        /// before each read.
        /// </summary>
        public DetailViewControllerReadRangeFilter ReadRangeFilter;
        /// <summary>
        /// Copied once from the event-log object at construction and not refreshed afterwards.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        /// <summary>
        /// Takes the object typed as BACnetObjectEventLog so that the TypedInstance cast below
        /// succeeds for instances created through this constructor.
        /// </summary>
        public DetailViewControllerBACnetEventLog(BACnetObjectEventLog bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            // The subscription has to be in place before any ReadEventLog call, because read
            // completion is reported only through this event and not through ReadLogBuffer's
            // return value.
            this.TypedInstance.PropertyChanged += new PropertyChangedEventHandler(TypedInstance_PropertyChanged);
            ReadRangeFilter = new DetailViewControllerReadRangeFilter(TypedInstance.RangeBeginTime, TypedInstance.RangeEndTime);
        }
        #endregion

        /// <summary>
        /// Every property below reads through this cast. The "as" operator yields null when
        /// Instance is not a BACnetObjectEventLog.
        /// </summary>
        private BACnetObjectEventLog TypedInstance
        {
            get
            {
                // A new cast on each access, so it always reflects the base class's current
                // Instance.
                return Instance as BACnetObjectEventLog;
            }
        }

        ///////////////////////////////////////////////////////////////
        // EventTimeStamps
        ///////////////////////////////////////////////////////////////

        public BACnetTimeStamp[] EventTimeStamps
        {
            // Hands out the stored time-stamp array as it is, null included, with no edit
            // tracking; this value can't be changed here.
            get { return TypedInstance.EventTimeStamps.Value; }
        }

        /// <summary>
        /// The message-text and time-stamp strings below are read-only pass-throughs to the object,
        /// with no change tracking.
        /// </summary>
        public string EventMessageTextToFault
        {
            get { return TypedInstance.EventMessageTextToFault; }
        }
        public string EventMessageTextToNormal
        {
            get { return TypedInstance.EventMessageTextToNormal; }
        }
        public string EventMessageTextToOffNormal
        {
            get { return TypedInstance.EventMessageTextToOffNormal; }
        }

        /// <summary>
        /// The property object itself, not its value, which views use when they need the property's
        /// metadata.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
        {
            get
            {
                return TypedInstance.EventTimeStamps;
            }
        }

        public string EventMessageTextToFaultTimeStamp
        {
            get { return TypedInstance.EventMessageTextToFaultTimeStamp; }
        }
        public string EventMessageTextToNormalTimeStamp
        {
            get { return TypedInstance.EventMessageTextToNormalTimeStamp; }
        }
        public string EventMessageTextToOffNormalTimeStamp
        {
            get { return TypedInstance.EventMessageTextToOffNormalTimeStamp; }
        }
        /// <summary>
        /// The whole list property behind the three per-transition message strings above.
        /// </summary>
        public BACnetPropertyObjectListString PropertyEventMessageText
        {
            get
            {
                return TypedInstance.EventMessageText;
            }
        }

        ///////////////////////////////////////////////////////////////
        // AckedTransitions - BACnetBitArray
        ///////////////////////////////////////////////////////////////

        public bool AckedTransitionsToOffNormal
        {
            // Bit order in the array is 0 = to-offnormal, 1 = to-fault, 2 = to-normal. The other
            // two bits are read through their own getters, so the rebuilt array keeps whatever
            // those getters show at this moment. Example: with to-fault true and to-normal false,
            // setting this to true records {true, true, false}.
            set
            {
                // If the object or the property is missing, the value is dropped and no
                // notification is raised.
                if ((Instance != null) && (this.PropertyAckedTransitions != null))
                {
                    // A property without a PropertyId, or one marked read-only, is left untouched,
                    // so a bound view falls back to the getter's value.
                    if ((this.PropertyAckedTransitions.PropertyId != null) && !this.PropertyAckedTransitions.IsReadOnly)
                    {
                        // The whole three-bit array is recorded as a single change, because the
                        // array, not the single bit, is the unit that AddChangedValue tracks for
                        // this property.
                        AddChangedValue(this.PropertyAckedTransitions,new BitArray(new bool[3] { value, this.AckedTransitionsToFault, this.AckedTransitionsToNormal}));
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
            get
            {
                BitArray result;
                // An array returned here is indexed without a length check, so any recorded change
                // must have at least three bits. The setters always build three.
                if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out result))
                    return result[0];
                bool retVal = false;
                // A stored array of any length other than 3, or a missing one, reads as false
                // rather than risking an index out of range.
                if ((this.PropertyAckedTransitions != null) && (this.PropertyAckedTransitions.Value!=null) && (this.PropertyAckedTransitions.Value.Count == 3))
                {
                    retVal = this.PropertyAckedTransitions.Value[0];
                }
                return retVal;
            }
        }
        public bool AckedTransitionsToFault
        {
            set
            {
                if ((Instance != null) && (this.PropertyAckedTransitions != null))
                {
                    if ((this.PropertyAckedTransitions.PropertyId != null) && !this.PropertyAckedTransitions.IsReadOnly)
                    {
                        // Rebuilds the array with this value in slot 1 and the current
                        // to-offnormal and to-normal bits in slots 0 and 2.
                        AddChangedValue(this.PropertyAckedTransitions, new BitArray(new bool[3] { this.AckedTransitionsToOffNormal, value, this.AckedTransitionsToNormal }));
                        NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
            // Reads slot 1: the recorded change first, then the stored three-bit array, and
            // otherwise false.
            get
            {
                BitArray result;
                if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out result))
                    return result[1];
                bool retVal = false;
                if ((this.PropertyAckedTransitions != null) && (this.PropertyAckedTransitions.Value != null) && (this.PropertyAckedTransitions.Value.Count == 3))
                {
                    retVal = this.PropertyAckedTransitions.Value[1];
                }
                return retVal;
            }
        }
        public bool AckedTransitionsToNormal
        {
            set
            {
                if ((Instance != null) && (this.PropertyAckedTransitions != null))
                {
                    if ((this.PropertyAckedTransitions.PropertyId != null) && !this.PropertyAckedTransitions.IsReadOnly)
                    {
                        // Rebuilds the array with this value in slot 2 and the current
                        // to-offnormal and to-fault bits in slots 0 and 1.
                        AddChangedValue(this.PropertyAckedTransitions, new BitArray(new bool[3] { this.AckedTransitionsToOffNormal, this.AckedTransitionsToFault, value }));
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
            // Reads slot 2, following the same fallback order as the other two getters.
            get
            {
                BitArray result;
                if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out result))
                    return result[2];
                bool retVal = false;
                if ((this.PropertyAckedTransitions != null) && (this.PropertyAckedTransitions.Value != null) && (this.PropertyAckedTransitions.Value.Count == 3))
                {
                    retVal = this.PropertyAckedTransitions.Value[2];
                }
                return retVal;
            }
        }

        /// <summary>
        /// The bit-array property that all three AckedTransitions booleans read from and write to.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get
            {
                return TypedInstance.AckedTransitions;
            }
        }

        ///////////////////////////////////////////////////////////////
        // NotificationClass - UInt
        ///////////////////////////////////////////////////////////////

        public uint NotificationClass
        {
            // Only a property that exists, has a PropertyId and is writable accepts the new value;
            // otherwise the call does nothing.
            set
            {
                 if ((Instance != null) && (this.PropertyNotificationClass != null))
                {
                    if ((this.PropertyNotificationClass.PropertyId != null) && !this.PropertyNotificationClass.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyNotificationClass, value);
                        NotifyPropertyChanged("NotificationClass");
                    }
                }
            }
            // A recorded change wins over the stored value. When the property is missing, 0 is
            // returned, which a caller can't tell apart from a real class number 0.
            get
            {
                uint result;
                if (TryGetChangedValueUInt(this.PropertyNotificationClass, out result))
                    return result;
                if (this.PropertyNotificationClass != null)
                    return this.PropertyNotificationClass.Value;

 		        return 0;
            }
        }

        /// <summary>
        /// Property object used as the change-tracking key for NotificationClass.
        /// </summary>
        public BACnetPropertyObjectUInt PropertyNotificationClass
        {
            get
            {
                return TypedInstance.NotificationClass; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // NotifyType - Int
        ///////////////////////////////////////////////////////////////

        public int NotifyType
        {
            // Stores the raw integer without checking its range against the allowed notify types.
            set
            {
                if ((Instance != null) && (this.PropertyNotifyType != null))
                {
                    if ((this.PropertyNotifyType.PropertyId != null) && !this.PropertyNotifyType.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyNotifyType, value);
                        NotifyPropertyChanged("NotifyType");
                    }
                }
            }
            // Returns the recorded change, then the stored value, then 0 when the property is
            // missing.
            get
            {
                int result;
                if (TryGetChangedValueInt(this.PropertyNotifyType, out result))
                    return result;
                if (this.PropertyNotifyType != null)
                    return this.PropertyNotifyType.Value;
                return 0;
            }
        }

        public BACnetPropertyObjectInt PropertyNotifyType
        {
            get
            {
                return TypedInstance.NotifyType; 
            }
        }
        ///////////////////////////////////////////////////////////////
        // EventEnable - BitArray
        ///////////////////////////////////////////////////////////////

        public bool EventEnableToFault
        {
            // Same bit layout as AckedTransitions: 0 = to-offnormal, 1 = to-fault, 2 = to-normal.
            // This setter fills slot 1 and copies the other two slots from their getters.
            set
            {
                if ((Instance != null) && (this.PropertyEventEnable != null))
                {
                    if ((this.PropertyEventEnable.PropertyId != null) && !this.PropertyEventEnable.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyEventEnable, new BitArray(new bool[3] { this.EventEnableToOffNormal, value, this.EventEnableToNormal }));
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
            // Slot 1 is taken from a recorded change, then from a stored array of exactly three
            // bits, and otherwise false.
            get
            {
                BitArray result;
                if (TryGetChangedValueBitArray(this.PropertyEventEnable, out result))
                    return result[1];
                bool retVal = false;
                if ((this.PropertyEventEnable != null) && (this.PropertyEventEnable.Value != null) && (this.PropertyEventEnable.Value.Count == 3))
                {
                    retVal = this.PropertyEventEnable.Value[1];
                }
                return retVal;
            }
        }
        public bool EventEnableToNormal
        {
            // Fills slot 2 and copies slots 0 and 1 from their getters.
            set
            {
                if ((Instance != null) && (this.PropertyEventEnable != null))
                {
                    if ((this.PropertyEventEnable.PropertyId != null) && !this.PropertyEventEnable.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyEventEnable, new BitArray(new bool[3] { this.EventEnableToOffNormal, this.EventEnableToFault, value }));
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
            // Reads slot 2, following the same fallback order.
            get
            {
                BitArray result;
                if (TryGetChangedValueBitArray(this.PropertyEventEnable, out result))
                    return result[2];
                bool retVal = false;
                if ((this.PropertyEventEnable != null) && (this.PropertyEventEnable.Value != null) && (this.PropertyEventEnable.Value.Count == 3))
                {
                    retVal = this.PropertyEventEnable.Value[2];
                }
                return retVal;
            }
        }
        public bool EventEnableToOffNormal
        {
            // Fills slot 0 and copies slots 1 and 2 from their getters.
            set
            {
                if ((Instance != null) && (this.PropertyEventEnable != null))
                {
                    if ((this.PropertyEventEnable.PropertyId != null) && !this.PropertyEventEnable.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyEventEnable, new BitArray(new bool[3] { value, this.EventEnableToFault, this.EventEnableToNormal }));
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
            // Reads slot 0, following the same fallback order.
            get
            {
                BitArray result;
                if (TryGetChangedValueBitArray(this.PropertyEventEnable, out result))
                    return result[0];
                bool retVal = false;
                if ((this.PropertyEventEnable != null) && (this.PropertyEventEnable.Value != null) && (this.PropertyEventEnable.Value.Count == 3))
                {
                    retVal = this.PropertyEventEnable.Value[0];
                }
                return retVal;
            }
        }

        /// <summary>
        /// The bit-array property shared by the three EventEnable booleans.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get
            {
                return TypedInstance.EventEnable;
            }
        }

        ///////////////////////////////////////////////////////////////
        // EventState - Int
        ///////////////////////////////////////////////////////////////

        public int EventState
        {
            // Records the raw integer state, subject to the same existence and write checks as the
            // other setters.
            set
            {
                if ((Instance != null) && (this.PropertyEventState != null))
                {
                    if ((this.PropertyEventState.PropertyId != null) && !this.PropertyEventState.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyEventState, value);
                        NotifyPropertyChanged("EventState");
                    }
                }
            }
            // Returns the recorded change, then the stored value, then 0 when the property is
            // missing.
            get
            {
                int result;
                if (TryGetChangedValueInt(this.PropertyEventState, out result))
                    return result;
                if (this.PropertyEventState != null)
                    return this.PropertyEventState.Value;
                return 0;
            }
        }

        /// <summary>
        /// Property object used as the change-tracking key for EventState.
        /// </summary>
        public BACnetPropertyObjectInt PropertyEventState
        {
            get
            {
                return TypedInstance.EventState; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // StartTime - BACnetDateTime
        ///////////////////////////////////////////////////////////////
        public BACnetDateTime StartTime
        {
            // No setter is offered, so StartTime can't be edited through this controller.
            get
            {
                BACnetDateTime retVal = null;
                // The out call overwrites the initial null. When it returns true, its value is
                // used; otherwise the stored value replaces it only if both the property and its
                // Value exist.
                if (!TryGetChangedValueBACnetDateTime(this.PropertyStartTime, out retVal) && PropertyStartTime != null && PropertyStartTime.Value != null)
                {
                    retVal = PropertyStartTime.Value;
                }
                // When neither source has a value, the result is whatever the failed try left in
                // retVal.
                return retVal;
            }
        }

        /// <summary>
        /// Property object used as the change-tracking key for StartTime.
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime PropertyStartTime
        {
            get
            {
                return TypedInstance.StartTime; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // StopTime - BACnetDateTime
        ///////////////////////////////////////////////////////////////
        public BACnetDateTime StopTime
        {
            // Same lookup order as StartTime, and likewise read-only here.
            get
            {
                BACnetDateTime retVal = null;
                // The stored value is consulted only after the change lookup has failed.
                if (!TryGetChangedValueBACnetDateTime(this.PropertyStopTime, out retVal) && PropertyStopTime != null && PropertyStopTime.Value != null)
                {
                    retVal = PropertyStopTime.Value;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Property object used as the change-tracking key for StopTime.
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime PropertyStopTime
        {
            get
            {
                return TypedInstance.StopTime; 
            }
        }

        // IsEnabled
        public bool IsEnabled
        {
            // Records the flag only when the property exists, has a PropertyId and is writable.
            set
            {
                if ((Instance != null) && (this.PropertyIsEnabled != null))
                {
                    if ((this.PropertyIsEnabled.PropertyId != null) && !this.PropertyIsEnabled.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyIsEnabled, value);
                        NotifyPropertyChanged("IsEnabled");
                    }
                }
            }
            // A missing property reads as false, the same as a stored false.
            get
            {
                bool result;
                if (TryGetChangedValueBool(this.PropertyIsEnabled, out result))
                    return result;
                return ((PropertyIsEnabled != null) && (PropertyIsEnabled.Value));
            }
        }

        public BACnetPropertyObjectBool PropertyIsEnabled
        {
            get
            {
                return TypedInstance.IsEnabled; 
            }
        }

        // StopWhenFull
        public bool StopWhenFull
        {
            // Uses the same guarded recording as IsEnabled.
            set
            {
                if ((Instance != null) && (this.PropertyStopWhenFull != null))
                {
                    if ((this.PropertyStopWhenFull.PropertyId != null) && !this.PropertyStopWhenFull.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyStopWhenFull, value);
                        NotifyPropertyChanged("StopWhenFull");
                    }
                }
            }
            // A recorded change wins; otherwise the stored flag is used, and a missing property
            // reads as false.
            get
            {
                bool result;
                if (TryGetChangedValueBool(this.PropertyStopWhenFull, out result))
                    return result;
                return ((PropertyStopWhenFull != null) && (PropertyStopWhenFull.Value));
            }
        }

        public BACnetPropertyObjectBool PropertyStopWhenFull
        {
            get
            {
                return TypedInstance.StopWhenFull; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // NotificationThreshold - UInt
        ///////////////////////////////////////////////////////////////

        public uint NotificationThreshold
        {
            // The uint properties from here on share one pattern: a guarded AddChangedValue, then
            // a notification under the property's own name.
            set
            {
                if ((Instance != null) && (this.PropertyNotificationThreshold != null))
                {
                    if ((this.PropertyNotificationThreshold.PropertyId != null) && !this.PropertyNotificationThreshold.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyNotificationThreshold, value);
                        NotifyPropertyChanged("NotificationThreshold");
                    }
                }
            }
            // Returns the recorded change, then the stored value, then 0 when the property is
            // missing.
            get
            {
                uint result;
                if (TryGetChangedValueUInt(this.PropertyNotificationThreshold, out result))
                    return result;
                if (this.PropertyNotificationThreshold != null)
                    return this.PropertyNotificationThreshold.Value;

                return 0;
            }
        }

        public BACnetPropertyObjectUInt PropertyNotificationThreshold
        {
            get
            {
                return TypedInstance.NotificationThreshold; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // RecordCount - UInt
        ///////////////////////////////////////////////////////////////

        public uint RecordCount
        {
            // Whether a new record count can actually be recorded depends on the property's
            // IsReadOnly flag, which is checked below.
            set
            {
                if ((Instance != null) && (this.PropertyRecordCount != null))
                {
                    if ((this.PropertyRecordCount.PropertyId != null) && !this.PropertyRecordCount.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyRecordCount, value);
                        NotifyPropertyChanged("RecordCount");
                    }
                }
            }
            // Returns the recorded change, then the stored value, then 0.
            get
            {
                uint result;
                if (TryGetChangedValueUInt(this.PropertyRecordCount, out result))
                    return result;
                if (this.PropertyRecordCount != null)
                    return this.PropertyRecordCount.Value;

                return 0;
            }
        }

        public BACnetPropertyObjectUInt PropertyRecordCount
        {
            get
            {
                return TypedInstance.RecordCount; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // TotalRecordCount - UInt
        ///////////////////////////////////////////////////////////////

        public uint TotalRecordCount
        {
            // Recording happens only when the property object allows writing.
            set
            {
                if ((Instance != null) && (this.PropertyTotalRecordCount != null))
                {
                    if ((this.PropertyTotalRecordCount.PropertyId != null) && !this.PropertyTotalRecordCount.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyTotalRecordCount, value);
                        NotifyPropertyChanged("TotalRecordCount");
                    }
                }
            }
            // Returns the recorded change, then the stored value, then 0.
            get
            {
                uint result;
                if (TryGetChangedValueUInt(this.PropertyTotalRecordCount, out result))
                    return result;
                if (this.PropertyTotalRecordCount != null)
                    return this.PropertyTotalRecordCount.Value;

                return 0;
            }
        }

        public BACnetPropertyObjectUInt PropertyTotalRecordCount
        {
            get
            {
                return TypedInstance.TotalRecordCount; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // RecordsSinceNotification - UInt
        ///////////////////////////////////////////////////////////////

        public uint RecordsSinceNotification
        {
            // Recording happens only when the property object allows writing.
            set
            {
                if ((Instance != null) && (this.PropertyRecordsSinceNotification != null))
                {
                    if ((this.PropertyRecordsSinceNotification.PropertyId != null) && !this.PropertyRecordsSinceNotification.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyRecordsSinceNotification, value);
                        NotifyPropertyChanged("RecordsSinceNotification");
                    }
                }
            }
            // Returns the recorded change, then the stored value, then 0.
            get
            {
                uint result;
                if (TryGetChangedValueUInt(this.PropertyRecordsSinceNotification, out result))
                    return  result;
                if (this.PropertyRecordsSinceNotification != null)
                    return this.PropertyRecordsSinceNotification.Value;

                return 0;
            }
        }

        public BACnetPropertyObjectUInt PropertyRecordsSinceNotification
        {
            get
            {
                return TypedInstance.RecordsSinceNotification; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // LastNotifyRecord - UInt
        ///////////////////////////////////////////////////////////////

        public uint LastNotifyRecord
        {
            // Recording happens only when the property object allows writing.
            set
            {
                if ((Instance != null) && (this.PropertyLastNotifyRecord != null))
                {
                    if ((this.PropertyLastNotifyRecord.PropertyId != null) && !this.PropertyLastNotifyRecord.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyLastNotifyRecord, value);
                        NotifyPropertyChanged("LastNotifyRecord");
                    }
                }
            }
            // Returns the recorded change, then the stored value, then 0.
            get
            {
                uint result;
                if (TryGetChangedValueUInt(this.PropertyLastNotifyRecord, out result))
                    return result;
                if (this.PropertyLastNotifyRecord != null)
                    return this.PropertyLastNotifyRecord.Value;

                return 0;
            }
        }

        public BACnetPropertyObjectUInt PropertyLastNotifyRecord
        {
            get
            {
                return TypedInstance.LastNotifyRecord; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // BufferSize - UInt
        ///////////////////////////////////////////////////////////////

        public uint BufferSize
        {
            // Recording happens only when the property object allows writing.
            set
            {
                if ((Instance != null) && (this.PropertyBufferSize != null))
                {
                    if ((this.PropertyBufferSize.PropertyId != null) && !this.PropertyBufferSize.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyBufferSize, value);
                        NotifyPropertyChanged("BufferSize");
                    }
                }
            }
            // Returns the recorded change, then the stored value, then 0 when the property is
            // missing.
            get
            {
                uint result;
                if (TryGetChangedValueUInt(this.PropertyBufferSize, out result))
                    return result;
                if (this.PropertyBufferSize != null)
                    return this.PropertyBufferSize.Value;

                return 0;
            }
        }

        public BACnetPropertyObjectUInt PropertyBufferSize
        {
            get
            {
                return TypedInstance.BufferSize; 
            }
        }

        ///////////////////////////////////////////////////////////////
        // LogBuffer - List<BACnetEventLogRecord>
        ///////////////////////////////////////////////////////////////

        public BACnetPropertyObjectListBACnetEventLogRecord PropertyLogBuffer
        {
            // The raw record-list property that ReadEventLog fills through
            // TypedInstance.ReadLogBuffer.
            get
            {
                return TypedInstance.LogBuffer; 
            }
        }


        /// <summary>
        /// Builds a new list on each access, so views that bind to it get a fresh list every time
        /// they read it.
        /// </summary>
        public List<EventLogBufferProperties> PropertyLogBufferDisplayView
        {
            get
            {
                var retVal = new List<EventLogBufferProperties>();
                // LogBuffer itself is dereferenced without a check; only a null Value is handled,
                // and it gives an empty list.
                if (TypedInstance.LogBuffer.Value != null)
                {
                    foreach (var logBufferItem in TypedInstance.LogBuffer.Value)
                    {
                        // One EventLogBufferProperties entry is added per record, but nothing is
                        // copied from the record into it, so only the count matches the buffer.
                        var newItem = new EventLogBufferProperties();
                        retVal.Add(newItem);
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// ReadEventLog sets this to false, and the "LogBufferCompleted" handler sets it back to
        /// true.
        /// </summary>
        public bool ReadLogBufferCompleted { get; set; }

        public string EventLogBufferWndTitel
        {
            // Example: a resource title "Event Log" and object name "EL1" give "Event Log - EL1".
            get { return Resources.BACnetEventlogWnd_Titel + " - " + Name; }
        }

        /// <summary>
        /// Cleared at the start of each ReadEventLog. It is set only when the object reports a
        /// LastError on completion, so a successful read leaves it null.
        /// </summary>
        public BACnetErrorReply AbortError { get; set; }

        /// <summary>
        /// The window this controller last opened or activated. It may be a window that another
        /// controller created for the same key.
        /// </summary>
        private BACnetEventlogWnd eventLogWnd;
        /// <summary>
        /// Created with each controller, independently of any window.
        /// </summary>
        public EventLogCSVExportController EventLogCSVExportController = new EventLogCSVExportController();

        /// <summary>
        /// At most one log window is kept open per device and object: an existing window is brought
        /// to the front, and otherwise a new one is created and registered.
        /// </summary>
        public void ShowEventLogWnd()
        {
            // Example key: device instance 1200 and object instance "3" give "1200-3".
            // eventLogWnd_Closed must build the key in exactly the same way, or the entry would
            // never be removed.
            var id = DeviceInstance.DeviceObjectId.instNumber + "-" + this.InstanceNumber.ValueAsString;
            if (DetailViewFactory.LogBufferWnds.ContainsKey(id))
            {
                // The stored entry is cast with "as", so an entry of another window type leaves
                // eventLogWnd null and nothing is activated.
                this.eventLogWnd = DetailViewFactory.LogBufferWnds[id] as BACnetEventlogWnd;
                if (this.eventLogWnd!=null)
                {
                    this.eventLogWnd.Activate();
                }
            }
            else
            {
                // The window gets this controller as its source, so it reads the buffer and filter
                // state held here.
                eventLogWnd = new BACnetEventlogWnd(this);
                // It is registered before Show, so a second call made while the window is opening
                // finds it instead of creating a duplicate.
                DetailViewFactory.LogBufferWnds.Add(id, eventLogWnd);

                // Only the controller that created the window hooks Closed; a controller that
                // merely activated it relies on that handler to clear the dictionary entry.
                eventLogWnd.Closed += eventLogWnd_Closed;
                eventLogWnd.Show();
            }
        }

        /// <summary>
        /// Runs once the window closes and frees its key, so the next ShowEventLogWnd creates a new
        /// window.
        /// </summary>
        void eventLogWnd_Closed(object sender, EventArgs e)
        {
            if (this.eventLogWnd != null)
            {
                // Unsubscribing stops the closed window's event from keeping a reference to this
                // controller.
                this.eventLogWnd.Closed -= eventLogWnd_Closed;
            }

            var id = DeviceInstance.DeviceObjectId.instNumber + "-" + this.InstanceNumber.ValueAsString;
            // The check keeps the close handler harmless when the entry has already been removed.
            if (DetailViewFactory.LogBufferWnds.ContainsKey(id))
            {
                DetailViewFactory.LogBufferWnds.Remove(id);
            }
        }

        /// <summary>
        /// Starts a buffer read and returns ReadLogBuffer's result. The records and any error
        /// arrive later through TypedInstance_PropertyChanged, which is why the completion flag and
        /// error are reset first.
        /// </summary>
        public bool ReadEventLog()
        {
            this.ReadLogBufferCompleted = false;
            BACnetReadRangeRange newRange = null;
            this.AbortError = null;
            // Maps the filter's range type to a ReadRange request. Position and sequence-number
            // reads use FilterCount together with their reference index, and a by-time read uses
            // FilterCount with the begin time.
            switch (ReadRangeFilter.FilterRangeType)
            {
                case eBACnetRangeType.byPosition:
                    newRange = new BACnetReadRangeByPosition(ReadRangeFilter.FilterCount, ReadRangeFilter.FilterByPositionRefIdx);
                    break;
                case eBACnetRangeType.bySequenceNum:
                    newRange = new BACnetReadRangeBySequenceNum(ReadRangeFilter.FilterCount, ReadRangeFilter.FilterBySeqNrRefIdx);
                    break;
                case eBACnetRangeType.byTime:
                    newRange = new BACnetReadRangeByTime(ReadRangeFilter.FilterCount, ReadRangeFilter.FilterByTimeBeginRefTime);
                    break;
                case eBACnetRangeType.byTimeRange:
                    // A time-range read takes both begin and end times, and FilterCount is not
                    // used.
                    newRange = new BACnetReadRangeByTimeRange(ReadRangeFilter.FilterByTimeBeginRefTime, ReadRangeFilter.FilterByTimeEndRefTime);
                    break;
                case eBACnetRangeType.allData:
                // Any range type not listed above falls back to reading all data, the same as
                // allData.
                default:
                    newRange = new BACnetReadRangeAllData();
                    break;
            }
            return TypedInstance.ReadLogBuffer(newRange);
        }

        /// <summary>
        /// Only the "LogBufferCompleted" notification is handled here; every other property change
        /// from the object is ignored.
        /// </summary>
        private void TypedInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LogBufferCompleted")
            {
                // The error is copied only when one is present, so the null set by ReadEventLog
                // stays in place after a successful read.
                if (TypedInstance != null && TypedInstance.LastError != null)
                {
                    this.AbortError = TypedInstance.LastError;
                }
                // The flag is set only after AbortError, so a view that reacts to the flag already
                // sees the error.
                this.ReadLogBufferCompleted = true;
                // Tells bound views to reload the buffer under the name "LogBuffer".
                this.NotifyPropertyChanged("LogBuffer");
            }

        }

        /// <summary>
        /// Calls the base first, then raises change notifications for this class's event-log
        /// properties, so that bound views reread every value, including the recorded changes.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("AckedTransitions");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("EventMessageTexts");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("EventEnable");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("StartTime");
            NotifyPropertyChanged("StopTime");
            NotifyPropertyChanged("IsEnabled");
            NotifyPropertyChanged("StopWhenFull");
            NotifyPropertyChanged("BufferSize");
            NotifyPropertyChanged("NotificationThreshold");
            NotifyPropertyChanged("RecordCount");
            NotifyPropertyChanged("TotalRecordCount");
            NotifyPropertyChanged("RecordsSinceNotification");
            NotifyPropertyChanged("LastNotifyRecord");
        }
    }

    /// <summary>
    /// A class with no fields or properties; the display list above uses it only as one placeholder
    /// per log record.
    /// </summary>
    public class EventLogBufferProperties
    {
        public EventLogBufferProperties()
        {
        }
    }
}

/*
 * Binds a BACnet trend-log-multiple object to a detail view. Each bindable property first reads a
 * pending edit through the base class's TryGetChangedValue helpers and otherwise falls back to the
 * value held by the typed object. Setters queue edits with AddChangedValue and raise a change
 * notification. The three-bit AckedTransitions and EventEnable values are split into one bool per
 * bit, and each bit's setter rebuilds the whole array from the other two getters. Reading the log
 * buffer is a two-step exchange: ReadTrendLogMultiple starts a read shaped by ReadRangeFilter, and
 * a later "LogBufferCompleted" change on the object marks completion, records any error and
 * refreshes LogBuffer bindings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Views;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Detail-view controller for one trend-log-multiple object; it exposes the object's properties
    /// for binding and drives log buffer reads and the buffer window.
    /// </summary>
    public class DetailViewControllerBACnetTrendLogMultiple : DetailViewControllerBACnet
    {
        /// <summary>
        /// Filter settings that ReadTrendLogMultiple turns into a range request; it is public so
        /// the view can change the filter between reads, and each read uses whatever values it
        /// holds at that moment.
        /// </summary>
        public DetailViewControllerReadRangeFilter ReadRangeFilter;
        /// <summary>
        /// Captured once from the object at construction, so later changes on the object are not
        /// reflected here.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;
        /// <summary>
        /// Created together with the controller, so it exists before any buffer window is opened.
        /// </summary>
        public TrendMultipleLogCSVExportController TrendMultipleLogCSVExportController = new TrendMultipleLogCSVExportController();

        /// <summary>
        /// Needs a trend-log-multiple object, because the typed accessors below read its specific
        /// properties.
        /// </summary>
        public DetailViewControllerBACnetTrendLogMultiple(BACnetObjectTrendLogMultiple bacObj, BACnetDeviceInstance deviceInstance, 
            IList<BACnetObjectId> objectList)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            CurrentObjectList = objectList;
            // Subscribing here lets the controller catch the "LogBufferCompleted" change that ends
            // every buffer read started by ReadTrendLogMultiple; without it,
            // ReadLogBufferCompleted would stay false after the first read.
            TypedInstance.PropertyChanged += TypedInstance_PropertyChanged;
            // The filter starts from the object's stored range begin and end times, so a first
            // by-time read uses those bounds unless the user edits them.
            ReadRangeFilter = new DetailViewControllerReadRangeFilter(TypedInstance.RangeBeginTime, TypedInstance.RangeEndTime);
        }

        public IList<BACnetObjectId> CurrentObjectList { get; set; }

        /// <summary>
        /// Casts the base Instance with 'as', so it yields null instead of throwing when the
        /// instance is not a trend-log-multiple object; the members below dereference it directly.
        /// </summary>
        BACnetObjectTrendLogMultiple TypedInstance
        {
            get { return Instance as BACnetObjectTrendLogMultiple; }
        }

        ///OBJECT_TRENDLOG_MULTIPLE GENERIC GUI DATA BINDS

        public BACnetTimeStamp[] EventTimeStamps
        {
            get { return TypedInstance.EventTimeStamps.Value; }
        }
        public string EventMessageTextToOffNormalTimeStamp
        {
            get { return TypedInstance.EventMessageTextToOffNormalTimeStamp; }
        }
        public string EventMessageTextToFaultTimeStamp
        {
            get { return TypedInstance.EventMessageTextToFaultTimeStamp; }
        }
        public string EventMessageTextToNormalTimeStamp
        {
            get { return TypedInstance.EventMessageTextToNormalTimeStamp; }
        }
        public List<string> EventMessageText
        {
            get { return TypedInstance.EventMessageText.Value; }
        }
        public string EventMessageTextToOffNormal
        {
            get { return TypedInstance.EventMessageTextToOffNormal; }
        }
        public string EventMessageTextToFault
        {
            get { return TypedInstance.EventMessageTextToFault; }
        }
        public string EventMessageTextToNormal
        {
            get { return TypedInstance.EventMessageTextToNormal; }
        }
        /// <summary>
        /// Bit 0 of AckedTransitions. A pending edit wins over the stored value. The stored value
        /// is used only when it has exactly three bits; any other length, or a missing property,
        /// yields false.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                BitArray newBitArray;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out newBitArray))
                {
                    return newBitArray[0];
                }
                var retValue = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    retValue = PropertyAckedTransitions.Value[0];
                }
                return retValue;
            }
            set
            {
                // The setter does nothing, and raises no notification, when there is no instance,
                // no property object, no property id, or the property is read-only.
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue)
                    {
                        if (!PropertyAckedTransitions.IsReadOnly)
                        {
                            // Rebuilds all three bits so the other two keep their current values.
                            // Example: with stored bits {false, true, true} and no pending edit,
                            // setting true queues {true, true, true}.
                            AddChangedValue(PropertyAckedTransitions,
                                new BitArray(new[] { value, AckedTransitionsToFault, AckedTransitionsToNormal }));
                            NotifyPropertyChanged("AckedTransitionsToOffNormal");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Bit 1 of AckedTransitions, read with the same precedence: a pending edit first, then a
        /// stored three-bit value, otherwise false.
        /// </summary>
        public bool AckedTransitionsToFault
        {
            get
            {
                BitArray newBitArray;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out newBitArray))
                {
                    return newBitArray[1];
                }
                var retValue = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    retValue = PropertyAckedTransitions.Value[1];
                }
                return retValue;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue)
                    {
                        if (!PropertyAckedTransitions.IsReadOnly)
                        {
                            // Keeps bit 0 and bit 2 as the getters report them, pending edits
                            // included, and replaces only bit 1. Because each setter reads the
                            // other getters, several bit edits in a row build on one another
                            // rather than overwriting each other.
                            AddChangedValue(PropertyAckedTransitions,
                                new BitArray(new[] { AckedTransitionsToOffNormal, value, AckedTransitionsToNormal }));
                            NotifyPropertyChanged("AckedTransitionsToFault");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Bit 2 of AckedTransitions, with the same pending-first lookup and false fallback.
        /// </summary>
        public bool AckedTransitionsToNormal
        {
            get
            {
                BitArray newBitArray;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out newBitArray))
                {
                    return newBitArray[2];
                }
                var retValue = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    retValue = PropertyAckedTransitions.Value[2];
                }
                return retValue;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue)
                    {
                        if (!PropertyAckedTransitions.IsReadOnly)
                        {
                            AddChangedValue(PropertyAckedTransitions,
                                new BitArray(new[] { AckedTransitionsToOffNormal, AckedTransitionsToFault, value }));
                            NotifyPropertyChanged("AckedTransitionsToNormal");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shared backing object for the three AckedTransitions bit properties; all three read and
        /// queue edits against this one property.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get { return TypedInstance.AckedTransitions; }
        }
        /// <summary>
        /// Returns a pending edit if one exists, else the stored value. It returns 0 when neither
        /// exists, so a missing property reads the same as a stored 0.
        /// </summary>
        public uint NotificationClass
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyNotificationClass, out newValue))
                {
                    return newValue;
                }
                if (PropertyNotificationClass != null)
                    return PropertyNotificationClass.Value;
                return 0;
            }
            // Queues the new value only when the property exists, has an id and is writable;
            // otherwise the assignment is dropped silently.
            set
            {
                if (Instance != null && PropertyNotificationClass != null)
                {
                    if (PropertyNotificationClass.PropertyId.HasValue)
                    {
                        if (!PropertyNotificationClass.IsReadOnly)
                        {
                            AddChangedValue(PropertyNotificationClass, value);
                            NotifyPropertyChanged("NotificationClass");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyNotificationClass
        {
            get { return TypedInstance.NotificationClass; }
        }
        /// <summary>
        /// Same pending-first lookup as NotificationClass, but as a signed int, with 0 when the
        /// property object is missing.
        /// </summary>
        public int NotifyType
        {
            get
            {
                int newValue;
                if (TryGetChangedValueInt(PropertyNotifyType, out newValue))
                {
                    return newValue;
                }
                if (PropertyNotifyType != null)
                    return PropertyNotifyType.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyNotifyType != null)
                {
                    if (PropertyNotifyType.PropertyId.HasValue)
                    {
                        if (!PropertyNotifyType.IsReadOnly)
                        {
                            AddChangedValue(PropertyNotifyType, value);
                            NotifyPropertyChanged("NotifyType");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyNotifyType
        {
            get { return TypedInstance.NotifyType; }
        }
        /// <summary>
        /// Bit 1 of EventEnable. As with AckedTransitions, the stored value counts only when it has
        /// exactly three bits; otherwise the result is false.
        /// </summary>
        public bool EventEnableToFault
        {
            get
            {
                BitArray newBitArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out newBitArray))
                {
                    return newBitArray[1];
                }
                var retValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    retValue = PropertyEventEnable.Value[1];
                }
                return retValue;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue)
                    {
                        if (!PropertyEventEnable.IsReadOnly)
                        {
                            // Keeps bit 0 and bit 2 as reported by their getters and replaces bit
                            // 1. Example: stored {true, true, false} with the value false queues
                            // {true, false, false}.
                            AddChangedValue(PropertyEventEnable,
                                new BitArray(new[] { EventEnableToOffNormal, value, EventEnableToNormal }));
                            NotifyPropertyChanged("EventEnableToFault");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Bit 2 of EventEnable, read pending edit first, then a stored three-bit value, otherwise
        /// false.
        /// </summary>
        public bool EventEnableToNormal
        {
            get
            {
                BitArray newBitArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out newBitArray))
                {
                    return newBitArray[2];
                }
                var retValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    retValue = PropertyEventEnable.Value[2];
                }
                return retValue;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue)
                    {
                        if (!PropertyEventEnable.IsReadOnly)
                        {
                            AddChangedValue(PropertyEventEnable,
                                new BitArray(new[] { EventEnableToOffNormal, EventEnableToFault, value }));
                            NotifyPropertyChanged("EventEnableToNormal");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Bit 0 of EventEnable. The three EventEnable accessors are not declared in bit order, but
        /// the indices 0, 1 and 2 fix each one's position.
        /// </summary>
        public bool EventEnableToOffNormal
        {
            get
            {
                BitArray newBitArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out newBitArray))
                {
                    return newBitArray[0];
                }
                var retValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    retValue = PropertyEventEnable.Value[0];
                }
                return retValue;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue)
                    {
                        if (!PropertyEventEnable.IsReadOnly)
                        {
                            // The new value goes into position 0, ahead of the fault and normal
                            // bits read from their getters.
                            AddChangedValue(PropertyEventEnable,
                                new BitArray(new[] { value, EventEnableToFault, EventEnableToNormal }));
                            NotifyPropertyChanged("EventEnableToOffNormal");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get { return TypedInstance.EventEnable; }
        }
        /// <summary>
        /// A pending edit wins; otherwise the stored event state, or 0 if the property object is
        /// missing.
        /// </summary>
        public int EventState
        {
            get
            {
                int newValue;
                if (TryGetChangedValueInt(PropertyEventState, out newValue))
                {
                    return newValue;
                }
                if (PropertyEventState != null)
                    return PropertyEventState.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyEventState != null)
                {
                    if (PropertyEventState.PropertyId.HasValue)
                    {
                        if (!PropertyEventState.IsReadOnly)
                        {
                            AddChangedValue(PropertyEventState, value);
                            NotifyPropertyChanged("EventState");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyEventState
        {
            get { return TypedInstance.EventState; }
        }
        /// <summary>
        /// Read-only date-time view. When no edit is pending it returns the stored value if there
        /// is one; otherwise it returns whatever the lookup left in newValue, which can be null.
        /// </summary>
        public BACnetDateTime StartTime
        {
            get
            {
                BACnetDateTime newValue = null;
                // Whether or not it succeeds, the lookup's out value becomes the result whenever
                // the stored fallback below is skipped.
                var changed = TryGetChangedValueBACnetDateTime(PropertyStartTime, out newValue);
                if (!changed)
                {
                    if (PropertyStartTime != null && PropertyStartTime.Value != null)
                        return PropertyStartTime.Value;
                }
                return newValue;
            }
        }
        public BACnetPropertyObjectBACnetDateTime PropertyStartTime
        {
            get { return TypedInstance.StartTime; }
        }
        /// <summary>
        /// Mirrors StartTime: a pending edit or the stored stop time, with a possible null result.
        /// </summary>
        public BACnetDateTime StopTime
        {
            get
            {
                BACnetDateTime newValue = null;
                var changed = TryGetChangedValueBACnetDateTime(PropertyStopTime, out newValue);
                if (!changed)
                {
                    if (PropertyStopTime != null && PropertyStopTime.Value != null)
                        return PropertyStopTime.Value;
                }
                return newValue;
            }
        }
        public BACnetPropertyObjectBACnetDateTime PropertyStopTime
        {
            get { return TypedInstance.StopTime; }
        }
        /// <summary>
        /// A missing property object reads as false, the same as a stored false.
        /// </summary>
        public bool Enable
        {
            get
            {
                bool newValue;
                if (TryGetChangedValueBool(PropertyEnable, out newValue))
                {
                    return newValue;
                }
                return PropertyEnable != null && PropertyEnable.Value;
            }
            set
            {
                if (Instance != null && PropertyEnable != null)
                {
                    if (PropertyEnable.PropertyId.HasValue)
                    {
                        if (!PropertyEnable.IsReadOnly)
                        {
                            AddChangedValue(PropertyEnable, value);
                            NotifyPropertyChanged("Enable");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyEnable
        {
            get { return TypedInstance.Enable; }
        }
        /// <summary>
        /// Same bool pattern as Enable: a pending edit, otherwise the stored value, otherwise
        /// false.
        /// </summary>
        public bool StopWhenFull
        {
            get
            {
                bool newValue;
                if (TryGetChangedValueBool(PropertyStopWhenFull, out newValue))
                {
                    return newValue;
                }
                return PropertyStopWhenFull != null && PropertyStopWhenFull.Value;
            }
            set
            {
                if (Instance != null && PropertyStopWhenFull != null)
                {
                    if (PropertyStopWhenFull.PropertyId.HasValue)
                    {
                        if (!PropertyStopWhenFull.IsReadOnly)
                        {
                            AddChangedValue(PropertyStopWhenFull, value);
                            NotifyPropertyChanged("StopWhenFull");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyStopWhenFull
        {
            get { return TypedInstance.StopWhenFull; }
        }
        /// <summary>
        /// Pending edit, then stored value, then 0; the same order as the other uint properties
        /// here.
        /// </summary>
        public uint NotificationThreshold
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyNotificationThreshold, out newValue))
                {
                    return newValue;
                }
                if (PropertyNotificationThreshold != null)
                    return PropertyNotificationThreshold.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyNotificationThreshold != null)
                {
                    if (PropertyNotificationThreshold.PropertyId.HasValue)
                    {
                        if (!PropertyNotificationThreshold.IsReadOnly)
                        {
                            AddChangedValue(PropertyNotificationThreshold, value);
                            NotifyPropertyChanged("NotificationThreshold");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyNotificationThreshold
        {
            get { return TypedInstance.NotificationThreshold; }
        }
        /// <summary>
        /// Edits are queued like any other property, but a read-only property makes the setter a
        /// no-op.
        /// </summary>
        public uint RecordCount
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyRecordCount, out newValue))
                {
                    return newValue;
                }
                if (PropertyRecordCount != null)
                    return PropertyRecordCount.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyRecordCount != null)
                {
                    if (PropertyRecordCount.PropertyId.HasValue)
                    {
                        if (!PropertyRecordCount.IsReadOnly)
                        {
                            AddChangedValue(PropertyRecordCount, value);
                            NotifyPropertyChanged("RecordCount");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyRecordCount
        {
            get { return TypedInstance.RecordCount; }
        }
        /// <summary>
        /// A pending value is returned as it is, so the view shows the edited count until the base
        /// class drops that edit.
        /// </summary>
        public uint TotalRecordCount
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyTotalRecordCount, out newValue))
                {
                    return newValue;
                }
                if (PropertyTotalRecordCount != null)
                    return PropertyTotalRecordCount.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyTotalRecordCount != null)
                {
                    if (PropertyTotalRecordCount.PropertyId.HasValue)
                    {
                        if (!PropertyTotalRecordCount.IsReadOnly)
                        {
                            AddChangedValue(PropertyTotalRecordCount, value);
                            NotifyPropertyChanged("TotalRecordCount");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyTotalRecordCount
        {
            get { return TypedInstance.TotalRecordCount; }
        }
        /// <summary>
        /// Falls back to 0 when the property object is absent.
        /// </summary>
        public uint RecordsSinceNotification
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyRecordsSinceNotification, out newValue))
                {
                    return newValue;
                }
                if (PropertyRecordsSinceNotification != null)
                    return PropertyRecordsSinceNotification.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyRecordsSinceNotification != null)
                {
                    if (PropertyRecordsSinceNotification.PropertyId.HasValue)
                    {
                        if (!PropertyRecordsSinceNotification.IsReadOnly)
                        {
                            AddChangedValue(PropertyRecordsSinceNotification, value);
                            NotifyPropertyChanged("RecordsSinceNotification");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyRecordsSinceNotification
        {
            get { return TypedInstance.RecordsSinceNotification; }
        }
        /// <summary>
        /// Same uint pattern; an assignment to a read-only or id-less property leaves the value
        /// unchanged and raises no notification.
        /// </summary>
        public uint LastNotifyRecord
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyLastNotifyRecord, out newValue))
                {
                    return newValue;
                }
                if (PropertyLastNotifyRecord != null)
                    return PropertyLastNotifyRecord.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyLastNotifyRecord != null)
                {
                    if (PropertyLastNotifyRecord.PropertyId.HasValue)
                    {
                        if (!PropertyLastNotifyRecord.IsReadOnly)
                        {
                            AddChangedValue(PropertyLastNotifyRecord, value);
                            NotifyPropertyChanged("LastNotifyRecord");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyLastNotifyRecord
        {
            get { return TypedInstance.LastNotifyRecord; }
        }
        /// <summary>
        /// Pending edit, then the stored buffer size, then 0.
        /// </summary>
        public uint BufferSize
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyBufferSize, out newValue))
                {
                    return newValue;
                }
                if (PropertyBufferSize != null)
                    return PropertyBufferSize.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyBufferSize != null)
                {
                    if (PropertyBufferSize.PropertyId.HasValue)
                    {
                        if (!PropertyBufferSize.IsReadOnly)
                        {
                            AddChangedValue(PropertyBufferSize, value);
                            NotifyPropertyChanged("BufferSize");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyBufferSize
        {
            get { return TypedInstance.BufferSize; }
        }
        /// <summary>
        /// Pending edit, then the stored offset, then 0.
        /// </summary>
        public uint IntervalOffset
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyIntervalOffset, out newValue))
                {
                    return newValue;
                }
                if (PropertyIntervalOffset != null)
                    return PropertyIntervalOffset.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyIntervalOffset != null)
                {
                    if (PropertyIntervalOffset.PropertyId.HasValue)
                    {
                        if (!PropertyIntervalOffset.IsReadOnly)
                        {
                            AddChangedValue(PropertyIntervalOffset, value);
                            NotifyPropertyChanged("IntervalOffset");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyIntervalOffset
        {
            get { return TypedInstance.IntervalOffset; }
        }
        /// <summary>
        /// A missing property object reads as false.
        /// </summary>
        public bool AlignIntervals
        {
            get
            {
                bool newValue;
                if (TryGetChangedValueBool(PropertyAlignIntervals, out newValue))
                {
                    return newValue;
                }
                return PropertyAlignIntervals != null && PropertyAlignIntervals.Value;
            }
            set
            {
                if (Instance != null && PropertyAlignIntervals != null)
                {
                    if (PropertyAlignIntervals.PropertyId.HasValue)
                    {
                        if (!PropertyAlignIntervals.IsReadOnly)
                        {
                            AddChangedValue(PropertyAlignIntervals, value);
                            NotifyPropertyChanged("AlignIntervals");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyAlignIntervals
        {
            get { return TypedInstance.AlignIntervals; }
        }
        /// <summary>
        /// Same pattern: assigning a value only queues the edit through AddChangedValue, and the
        /// getter then reports that pending value.
        /// </summary>
        public bool Trigger
        {
            get
            {
                bool newValue;
                if (TryGetChangedValueBool(PropertyTrigger, out newValue))
                {
                    return newValue;
                }
                return PropertyTrigger != null && PropertyTrigger.Value;
            }
            set
            {
                if (Instance != null && PropertyTrigger != null)
                {
                    if (PropertyTrigger.PropertyId.HasValue)
                    {
                        if (!PropertyTrigger.IsReadOnly)
                        {
                            AddChangedValue(PropertyTrigger, value);
                            NotifyPropertyChanged("Trigger");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyTrigger
        {
            get { return TypedInstance.Trigger; }
        }
        /// <summary>
        /// Read-only list. It returns a new empty list when there is no value, so bindings never
        /// see null, but items added to that empty list are not kept anywhere.
        /// </summary>
        public List<BACnetDevObjPropReference> LogDeviceObjectPropertyReferences
        {
            get
            {
                if (PropertyLogDeviceObjectPropertyReferences != null &&
                    PropertyLogDeviceObjectPropertyReferences.Value != null)
                {
                    return PropertyLogDeviceObjectPropertyReferences.Value;
                }
                return new List<BACnetDevObjPropReference>();
            }
        }
        public BACnetPropertyObjectListBACnetDevObjPropReference PropertyLogDeviceObjectPropertyReferences
        {
            get { return TypedInstance.LogDeviceObjectPropertyReferences; }
        }
        /// <summary>
        /// A pending string edit wins; otherwise the stored string, and String.Empty when either
        /// the property or its value is null.
        /// </summary>
        public string LogDeviceObjectProperty
        {
            get
            {
                String newValue;
                if (TryGetChangedValueString(PropertyLogDeviceObjectProperty, out newValue))
                {
                    return newValue;
                }
                if (PropertyLogDeviceObjectProperty != null && PropertyLogDeviceObjectProperty.Value != null)
                    return PropertyLogDeviceObjectProperty.Value;
                return String.Empty;
            }
            set
            {
                if (Instance != null && PropertyLogDeviceObjectProperty != null)
                {
                    if (PropertyLogDeviceObjectProperty.PropertyId.HasValue)
                    {
                        if (!PropertyLogDeviceObjectProperty.IsReadOnly)
                        {
                            AddChangedValue(PropertyLogDeviceObjectProperty, value);
                            NotifyPropertyChanged("LogDeviceObjectProperty");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyLogDeviceObjectProperty
        {
            get { return TypedInstance.LogDeviceObjectProperty; }
        }
        /// <summary>
        /// Pending edit, then the stored interval, then 0.
        /// </summary>
        public uint LogInterval
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyLogInterval, out newValue))
                {
                    return newValue;
                }
                if (PropertyLogInterval != null)
                    return PropertyLogInterval.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyLogInterval != null)
                {
                    if (PropertyLogInterval.PropertyId.HasValue)
                    {
                        if (!PropertyLogInterval.IsReadOnly)
                        {
                            AddChangedValue(PropertyLogInterval, value);
                            NotifyPropertyChanged("LogInterval");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyLogInterval
        {
            get { return TypedInstance.LogInterval; }
        }
        /// <summary>
        /// Same null-to-empty-list fallback as LogDeviceObjectPropertyReferences. It is re-read
        /// when the read-completion handler raises "LogBuffer".
        /// </summary>
        public List<BACnetLogMultipleRecord> LogBuffer
        {
            get
            {
                if (PropertyLogBuffer != null &&
                    PropertyLogBuffer.Value != null)
                {
                    return PropertyLogBuffer.Value;
                }
                return new List<BACnetLogMultipleRecord>();
            }
        }
        public BACnetPropertyObjectListBACnetLogMultipleRecord PropertyLogBuffer
        {
            get { return TypedInstance.LogBuffer; }
        }
        /// <summary>
        /// Builds a new list on every access, wrapping each log record in a display view in buffer
        /// order. An empty or null buffer gives an empty list.
        /// </summary>
        public List<LogMultipleRecordDisplayView> PropertyLogBufferDisplayView
        {
            get
            {
                List<LogMultipleRecordDisplayView> retVal = new List<LogMultipleRecordDisplayView>();
                if (TypedInstance.LogBuffer.Value != null)
                    foreach (var v in TypedInstance.LogBuffer.Value)
                    {
                        retVal.Add(new LogMultipleRecordDisplayView(v));
                    }

                return retVal;
            }
        }
        /// <summary>
        /// Pending edit, then the stored logging type, then 0.
        /// </summary>
        public uint LoggingType
        {
            get
            {
                uint newValue;
                if (TryGetChangedValueUInt(PropertyLoggingType, out newValue))
                {
                    return newValue;
                }
                if (PropertyLoggingType != null)
                    return PropertyLoggingType.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyLoggingType != null)
                {
                    if (PropertyLoggingType.PropertyId.HasValue)
                    {
                        if (!PropertyLoggingType.IsReadOnly)
                        {
                            AddChangedValue(PropertyLoggingType, value);
                            NotifyPropertyChanged("LoggingType");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyLoggingType
        {
            get { return TypedInstance.LoggingType; }
        }

        /// <summary>
        /// Cleared when a read starts and set by the completion handler, so a value of true means
        /// the most recent read has finished.
        /// </summary>
        public bool ReadLogBufferCompleted { get; set; }

        /// <summary>
        /// Joins the resource title and the object name with " - "; for a Name of TL1 the result
        /// ends in " - TL1".
        /// </summary>
        public string TrendLogMultipleBufferWndTitel
        {
            get
            {
                return StringTables.Resources.BACnetTrendlogMultipleWnd_Titel + " - " + Name;
            }
        }

        /// <summary>
        /// Holds the object's last error from the most recent completed read, or null if none was
        /// reported.
        /// </summary>
        public BACnetErrorReply AbortError { get; set; }

        /// <summary>
        /// Each call constructs and shows a new window bound to this controller.
        /// </summary>
        public void ShowTrendLogMultipleWnd()
        {
            var w = new BACnetTrendlogMultipleWnd(this);
            w.Show();
        }

        /// <summary>
        /// Starts a buffer read and returns the object's result for starting it. Records arrive
        /// later through the "LogBufferCompleted" change, not in this call.
        /// </summary>
        public bool ReadTrendLogMultiple()
        {
            // Both fields are reset first. The completion handler sets AbortError only when an
            // error exists, so without this reset an earlier read's error would survive a later
            // successful read.
            ReadLogBufferCompleted = false;
            BACnetReadRangeRange rangeFilter = null;

            AbortError = null;

            // Maps the filter type to a range request. By position and by sequence number pair the
            // count with a reference index, by time pairs the count with a begin time, and a time
            // range uses begin and end times with no count.
            switch (ReadRangeFilter.FilterRangeType)
            {
                case eBACnetRangeType.byPosition:
                    rangeFilter = new BACnetReadRangeByPosition(ReadRangeFilter.FilterCount, ReadRangeFilter.FilterByPositionRefIdx);
                    break;
                case eBACnetRangeType.bySequenceNum:
                    rangeFilter = new BACnetReadRangeBySequenceNum(ReadRangeFilter.FilterCount, ReadRangeFilter.FilterBySeqNrRefIdx);
                    break;
                case eBACnetRangeType.byTime:
                    rangeFilter = new BACnetReadRangeByTime(ReadRangeFilter.FilterCount, ReadRangeFilter.FilterByTimeBeginRefTime);
                    break;
                case eBACnetRangeType.byTimeRange:
                    rangeFilter = new BACnetReadRangeByTimeRange(ReadRangeFilter.FilterByTimeBeginRefTime, ReadRangeFilter.FilterByTimeEndRefTime);
                    break;
                case eBACnetRangeType.allData:
                    rangeFilter = new BACnetReadRangeAllData();
                    break;
                // Any unrecognised range type falls back to reading all data, the same as allData.
                default:
                    rangeFilter = new BACnetReadRangeAllData();
                    break;
            }

            return TypedInstance.ReadLogBuffer(rangeFilter);
        }

        /// <summary>
        /// Runs when the object raises PropertyChanged; only "LogBufferCompleted" is handled, and
        /// every other name is ignored.
        /// </summary>
        private void TypedInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LogBufferCompleted")
            {
                // Copies the error before setting the completion flag, so code that reacts to the
                // flag already sees AbortError.
                if (TypedInstance != null && TypedInstance.LastError != null)
                {
                    AbortError = TypedInstance.LastError;
                }
                ReadLogBufferCompleted = true;
                // Raising "LogBuffer" makes the view re-read the records the finished read
                // produced.
                NotifyPropertyChanged("LogBuffer");
            }
        }

        /// <summary>
        /// Finds the reference whose array index, device id, object id and property id all match
        /// the grid row; the grid's property id is cast to BACnetPropertyId for the comparison.
        /// </summary>
        public BACnetDevObjPropReference GetSelectedDevObjPropRef(BACnetDevObjPropRefGridDisplay si)
        {
            var result =
                TypedInstance.LogDeviceObjectPropertyReferences.Value.Where(
                    o =>
                        o.ArrayIndex == si.ArrayIndex && o.DeviceId == si.DeviceId && o.ObjectId == si.ObjectId &&
                        o.PropertyId == (BACnetPropertyId)si.PropertyId);
            // With no match the caller gets a newly constructed, default reference rather than
            // null.
            var retVal = new BACnetDevObjPropReference();
            // Where is evaluated lazily, so breaking after the first element stops the search at
            // the first match.
            foreach (var v in result)
            {
                retVal = v;
                break;
            }
            return retVal;
        }

        /// <summary>
        /// Raises notifications for the base properties first, then for this class's names, so
        /// bound views re-read each getter; the order within the list does not affect the values
        /// read.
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

            NotifyPropertyChanged("Enable");
            NotifyPropertyChanged("StopWhenFull");
            NotifyPropertyChanged("BufferSize");
            NotifyPropertyChanged("NotificationThreshold");
            NotifyPropertyChanged("RecordCount");
            NotifyPropertyChanged("TotalRecordCount");
            NotifyPropertyChanged("RecordsSinceNotification");
            NotifyPropertyChanged("LastNotifyRecord");
            NotifyPropertyChanged("IntervalOffset");
            NotifyPropertyChanged("AlignIntervals");
            NotifyPropertyChanged("Trigger");
            NotifyPropertyChanged("LogDeviceObjectProperty");
            NotifyPropertyChanged("LogInterval");
            NotifyPropertyChanged("LoggingType");
            // Raised last, so the view also refreshes the buffer records along with every other
            // property.
            NotifyPropertyChanged("LogBuffer");
        }
    }
}

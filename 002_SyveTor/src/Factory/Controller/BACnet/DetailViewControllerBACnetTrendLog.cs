/*
 * Presents a BACnet Trend Log object to the UI as bindable properties, and reads its log buffer on
 * request. The controller wraps the object handed to the base class. Each editable property shows
 * a pending edit first, falls back to the value read from the device, and then falls back to a
 * default. Setters store edits through AddChangedValue and raise change notifications instead of
 * writing to the object directly. Log buffer reads are built from ReadRangeFilter and started by
 * ReadTrendLog, and TypedInstance_PropertyChanged records when they finish. ShowTrendLogWnd keeps
 * at most one buffer window per device/object key in a registry shared through DetailViewFactory.
 */
using System;
using System.Collections.Generic;
using SyveTor.Views;
using SyveTor.Model.BACnet;
using SyveTor.Model;
using System.Globalization;
using System.Collections;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.StringTables;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Detail-view controller for a Trend Log object; relies on the base class for Instance,
    /// DeviceInstance, Name, InstanceNumber, the pending-change store and NotifyPropertyChanged.
    /// </summary>
    public class DetailViewControllerBACnetTrendLog : DetailViewControllerBACnet
    {
        #region [Constructor]
        /// <summary>
        /// Filter settings that ReadTrendLog turns into a ReadRange request; public so a view can
        /// edit the range type, count, reference index and times before a read.
        /// </summary>
        public DetailViewControllerReadRangeFilter ReadRangeFilter;

        /// <summary>
        /// Requires a Trend Log object; every property below reaches it through TypedInstance, so
        /// the handler subscription and filter setup here must happen before any read.
        /// </summary>
        public DetailViewControllerBACnetTrendLog(BACnetObjectTrendLog bacObj, BACnetDeviceInstance deviceInstance, IList<BACnetObjectId> objectList)
            : base(bacObj, deviceInstance)
        {
            // Copied once from the object at construction; later changes on the object are not
            // reflected here.
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            CurrentObjectList = objectList;

            // Lets this controller learn when a buffer read started by ReadTrendLog has finished;
            // see TypedInstance_PropertyChanged.
            TypedInstance.PropertyChanged += TypedInstance_PropertyChanged;

            // Seeds the read filter with the range begin and end times already held by the object,
            // so the first read uses the object's own window.
            ReadRangeFilter = new DetailViewControllerReadRangeFilter(TypedInstance.RangeBeginTime, TypedInstance.RangeEndTime);
        }
        #endregion
        #region [Member]
        private readonly bool _deviceSupportsReadPropMultiple;
        /// <summary>
        /// The buffer window currently associated with this controller, set by ShowTrendLogWnd
        /// either to a newly created window or to one found in the shared registry.
        /// </summary>
        private BACnetTrendlogWnd trendLogWnd;
        /// <summary>
        /// Export helper created together with the controller and exposed for views to use on the
        /// trend data.
        /// </summary>
        public TrendLogCSVExportController TrendLogCSVExportController = new TrendLogCSVExportController();
        #endregion


        #region [Properties]

        #region [Private]
        /// <summary>
        /// Object list handed in by the constructor; it is kept and exposed as it is, with no
        /// filtering.
        /// </summary>
        public IList<BACnetObjectId> CurrentObjectList
        {
            get;
            set;
        }

        /// <summary>
        /// Safe cast of the base Instance; it yields null when Instance is not a Trend Log, and
        /// most members below dereference it without a check.
        /// </summary>
        private BACnetObjectTrendLog TypedInstance
        {
            get { return Instance as BACnetObjectTrendLog; }
        }
        #endregion

        #region [public CurrentTrendLog Properties]

        /// <summary>
        /// Read-only pass-throughs of the event time stamps and message texts; they never consult
        /// pending edits.
        /// </summary>
        public BACnetTimeStamp[] EventTimeStamps
        {
            get
            {
                return TypedInstance.EventTimeStamps.Value;
            }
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

        /// <summary>
        /// Returns the object's list itself, so callers see and can change the same list the object
        /// holds.
        /// </summary>
        public List<string> EventMessageText
        {
            get
            {
                return TypedInstance.EventMessageText.Value;
            }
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
        /// One flag of the three-bit acknowledged-transitions value: bit 0 to-offnormal, bit 1
        /// to-fault, bit 2 to-normal.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                BitArray ba;
                // A pending edit wins over the device value, so the UI shows what will be written
                // rather than what was last read.
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ba))
                {
                    return ba[0];
                }

                bool ackedTransitionsToOffNormal = false;
                // The device value is used only when it holds exactly three bits; a missing or
                // differently sized array yields false.
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    ackedTransitionsToOffNormal = PropertyAckedTransitions.Value[0];
                }

                return ackedTransitionsToOffNormal;
            }
            set
            {
                // Edits are dropped silently, with no notification, when there is no object, no
                // property id or the property is read-only.
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // The whole three-bit value is rebuilt from the other two getters, which
                        // prefer pending edits, so edits to separate bits add up. Example: pending
                        // [false,true,false], set this to true, stored [true,true,false].
                        bool[] newValue = new bool[3];
                        newValue[0] = value;
                        newValue[1] = AckedTransitionsToFault;
                        newValue[2] = AckedTransitionsToNormal;

                        // Replaces any earlier pending edit of the bit array as a whole.
                        AddChangedValue(PropertyAckedTransitions, new BitArray(newValue));
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }

        }

        /// <summary>
        /// Bit 1 of the acknowledged-transitions value, read the same way as the to-offnormal flag
        /// above.
        /// </summary>
        public bool AckedTransitionsToFault
        {
            get
            {
                BitArray ba;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ba))
                {
                    return ba[1];
                }

                bool result = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    result = PropertyAckedTransitions.Value[1];
                }

                return result;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // Bits 0 and 2 are read before the edit is stored, so they keep their
                        // pending or device values while only bit 1 changes.
                        bool[] newValue = new bool[3];
                        newValue[0] = AckedTransitionsToOffNormal;
                        newValue[1] = value;
                        newValue[2] = AckedTransitionsToNormal;

                        AddChangedValue(PropertyAckedTransitions, new BitArray(newValue));
                        NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 2 of the acknowledged-transitions value; falls back to false under the same
        /// three-bit rule.
        /// </summary>
        public bool AckedTransitionsToNormal
        {
            get
            {
                BitArray ba;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ba))
                {
                    return ba[2];
                }

                bool result = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    result = PropertyAckedTransitions.Value[2];
                }

                return result;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // Example: device value [true,false,false] with no pending edit; setting
                        // true stores [true,false,true].
                        bool[] newValue = new bool[3];
                        newValue[0] = AckedTransitionsToOffNormal;
                        newValue[1] = AckedTransitionsToFault;
                        newValue[2] = value;

                        AddChangedValue(PropertyAckedTransitions, new BitArray(newValue));
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Direct access to the object's property; the flag properties above read its Value and
        /// check its PropertyId and IsReadOnly.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get
            {
                return TypedInstance.AckedTransitions;
            }
        }

        /// <summary>
        /// Notification class as an unsigned number; 0 is returned both when no property exists and
        /// when the device value is 0, so the two cases look the same.
        /// </summary>
        public uint NotificationClass
        {
            get
            {
                uint val;
                // Pending-edit lookup comes first, as in every editable property of this
                // controller.
                if (TryGetChangedValueUInt(PropertyNotificationClass, out val))
                {
                    return val;
                }

                if (PropertyNotificationClass != null)
                {
                    return PropertyNotificationClass.Value;
                }

                return 0;

            }
            // The value is stored as a pending change, not written to the device; the base class
            // owns what happens to it afterwards.
            set
            {
                if (Instance != null && PropertyNotificationClass != null)
                {
                    if (PropertyNotificationClass.PropertyId != null && !PropertyNotificationClass.IsReadOnly)
                    {
                        AddChangedValue(PropertyNotificationClass, value);
                        NotifyPropertyChanged("NotificationClass");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyNotificationClass
        {
            get
            {
                return TypedInstance.NotificationClass;
            }
        }

        /// <summary>
        /// Notify type kept as a plain int from the object; no range check is made on set.
        /// </summary>
        public int NotifyType
        {
            get
            {
                int val;
                if (TryGetChangedValueInt(PropertyNotifyType, out val))
                {
                    return val;
                }

                if (PropertyNotifyType != null)
                {
                    return PropertyNotifyType.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyNotifyType != null)
                {
                    if (PropertyNotifyType.PropertyId != null && !PropertyNotifyType.IsReadOnly)
                    {
                        AddChangedValue(PropertyNotifyType, value);
                        NotifyPropertyChanged("NotifyType");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyNotifyType
        {
            get
            {
                return TypedInstance.NotifyType;
            }
        }

        /// <summary>
        /// Bit 1 of the three-bit event-enable value; bits 0 and 2 are the to-offnormal and
        /// to-normal flags below.
        /// </summary>
        public bool EventEnableToFault
        {
            get
            {
                BitArray ba;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out ba))
                {
                    return ba[1];
                }

                bool result = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    result = PropertyEventEnable.Value[1];
                }

                return result;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {
                        // Rebuilds all three event-enable bits so that changing one flag keeps the
                        // pending or device values of the other two.
                        bool[] newValue = new bool[3];
                        newValue[0] = EventEnableToOffNormal;
                        newValue[1] = value;
                        newValue[2] = EventEnableToNormal;

                        AddChangedValue(PropertyEventEnable, new BitArray(newValue));
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 2 of event-enable, falling back to false unless the device value has exactly three
        /// bits.
        /// </summary>
        public bool EventEnableToNormal
        {
            get
            {
                BitArray ba;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out ba))
                {
                    return ba[2];
                }

                bool result = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    result = PropertyEventEnable.Value[2];
                }

                return result;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {
                        bool[] newValue = new bool[3];
                        newValue[0] = EventEnableToOffNormal;
                        newValue[1] = EventEnableToFault;
                        newValue[2] = value;

                        AddChangedValue(PropertyEventEnable, new BitArray(newValue));
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 0 of event-enable; its setter pairs it with the current to-fault and to-normal
        /// flags.
        /// </summary>
        public bool EventEnableToOffNormal
        {
            get
            {
                BitArray ba;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out ba))
                {
                    return ba[0];
                }

                bool result = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    result = PropertyEventEnable.Value[0];
                }

                return result;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {
                        bool[] newValue = new bool[3];
                        newValue[0] = value;
                        newValue[1] = EventEnableToFault;
                        newValue[2] = EventEnableToNormal;

                        AddChangedValue(PropertyEventEnable, new BitArray(newValue));
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Shared source for the three event-enable flags; each getter and setter reads its Value,
        /// PropertyId and IsReadOnly.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get
            {
                return TypedInstance.EventEnable;
            }
        }

        /// <summary>
        /// Event state as an int; 0 is the fallback when the property is absent.
        /// </summary>
        public int EventState
        {
            get
            {
                int val;
                if (TryGetChangedValueInt(PropertyEventState, out val))
                {
                    return val;
                }

                if (PropertyEventState != null)
                {
                    return PropertyEventState.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyEventState != null)
                {
                    if (PropertyEventState.PropertyId != null && !PropertyEventState.IsReadOnly)
                    {
                        AddChangedValue(PropertyEventState, value);
                        NotifyPropertyChanged("EventState");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyEventState
        {
            get
            {
                return TypedInstance.EventState;
            }
        }

        /// <summary>
        /// Read-only: there is no setter, but a pending edit held by the base store is still shown
        /// first.
        /// </summary>
        public BACnetDateTime StartTime
        {
            get
            {
                BACnetDateTime val;
                if (TryGetChangedValueBACnetDateTime(PropertyStartTime, out val))
                {
                    return val;
                }

                if (PropertyStartTime != null && PropertyStartTime.Value != null)
                {
                    return PropertyStartTime.Value;
                }

                // Null, not a default date, signals that neither a pending edit nor a device value
                // exists, so bindings must tolerate null.
                return null;

            }
        }

        public BACnetPropertyObjectBACnetDateTime PropertyStartTime
        {
            get
            {
                return TypedInstance.StartTime;
            }
        }

        /// <summary>
        /// Same lookup order and null fallback as StartTime.
        /// </summary>
        public BACnetDateTime StopTime
        {
            get
            {
                BACnetDateTime val;
                if (TryGetChangedValueBACnetDateTime(PropertyStopTime, out val))
                {
                    return val;
                }

                if (PropertyStopTime != null && PropertyStopTime.Value != null)
                {
                    return PropertyStopTime.Value;
                }

                return null;

            }
        }

        public BACnetPropertyObjectBACnetDateTime PropertyStopTime
        {
            get
            {
                return TypedInstance.StopTime;
            }
        }

        /// <summary>
        /// Enable flag; false when the property is missing, which the UI cannot tell apart from a
        /// device value of false.
        /// </summary>
        public bool Enable
        {
            get
            {
                bool val;
                if (TryGetChangedValueBool(PropertyEnable, out val))
                {
                    return val;
                }

                if (PropertyEnable != null)
                {
                    return PropertyEnable.Value;
                }

                return false;

            }
            set
            {
                if (Instance != null && PropertyEnable != null)
                {
                    if (PropertyEnable.PropertyId != null && !PropertyEnable.IsReadOnly)
                    {
                        AddChangedValue(PropertyEnable, value);
                        NotifyPropertyChanged("Enable");
                    }
                }
            }
        }

        public BACnetPropertyObjectBool PropertyEnable
        {
            get
            {
                return TypedInstance.Enable;
            }
        }

        /// <summary>
        /// Stop-when-full flag, following the same pending, device, default order.
        /// </summary>
        public bool StopWhenFull
        {
            get
            {
                bool val;
                if (TryGetChangedValueBool(PropertyStopWhenFull, out val))
                {
                    return val;
                }

                if (PropertyStopWhenFull != null)
                {
                    return PropertyStopWhenFull.Value;
                }

                return false;

            }
            set
            {
                if (Instance != null && PropertyStopWhenFull != null)
                {
                    if (PropertyStopWhenFull.PropertyId != null && !PropertyStopWhenFull.IsReadOnly)
                    {
                        AddChangedValue(PropertyStopWhenFull, value);
                        NotifyPropertyChanged("StopWhenFull");
                    }
                }
            }
        }

        public BACnetPropertyObjectBool PropertyStopWhenFull
        {
            get
            {
                return TypedInstance.StopWhenFull;
            }
        }

        /// <summary>
        /// Notification threshold; setting it only queues a change, and the value is not checked
        /// against BufferSize or RecordCount.
        /// </summary>
        public uint NotificationThreshold
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyNotificationThreshold, out val))
                {
                    return val;
                }

                if (PropertyNotificationThreshold != null)
                {
                    return PropertyNotificationThreshold.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyNotificationThreshold != null)
                {
                    if (PropertyNotificationThreshold.PropertyId != null && !PropertyNotificationThreshold.IsReadOnly)
                    {
                        AddChangedValue(PropertyNotificationThreshold, value);
                        NotifyPropertyChanged("NotificationThreshold");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyNotificationThreshold
        {
            get
            {
                return TypedInstance.NotificationThreshold;
            }
        }

        /// <summary>
        /// Record count as reported or as pending; an edit is queued only when the object marks the
        /// property writable.
        /// </summary>
        public uint RecordCount
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyRecordCount, out val))
                {
                    return val;
                }

                if (PropertyRecordCount != null)
                {
                    return PropertyRecordCount.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyRecordCount != null)
                {
                    if (PropertyRecordCount.PropertyId != null && !PropertyRecordCount.IsReadOnly)
                    {
                        AddChangedValue(PropertyRecordCount, value);
                        NotifyPropertyChanged("RecordCount");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyRecordCount
        {
            get
            {
                return TypedInstance.RecordCount;
            }
        }

        /// <summary>
        /// Total record count, 0 when absent.
        /// </summary>
        public uint TotalRecordCount
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyTotalRecordCount, out val))
                {
                    return val;
                }

                if (PropertyTotalRecordCount != null)
                {
                    return PropertyTotalRecordCount.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyTotalRecordCount != null)
                {
                    if (PropertyTotalRecordCount.PropertyId != null && !PropertyTotalRecordCount.IsReadOnly)
                    {
                        AddChangedValue(PropertyTotalRecordCount, value);
                        NotifyPropertyChanged("TotalRecordCount");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyTotalRecordCount
        {
            get
            {
                return TypedInstance.TotalRecordCount;
            }
        }

        /// <summary>
        /// Records since the last notification, 0 when absent.
        /// </summary>
        public uint RecordsSinceNotification
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyRecordsSinceNotification, out val))
                {
                    return val;
                }

                if (PropertyRecordsSinceNotification != null)
                {
                    return PropertyRecordsSinceNotification.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyRecordsSinceNotification != null)
                {
                    if (PropertyRecordsSinceNotification.PropertyId != null && !PropertyRecordsSinceNotification.IsReadOnly)
                    {
                        AddChangedValue(PropertyRecordsSinceNotification, value);
                        NotifyPropertyChanged("RecordsSinceNotification");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyRecordsSinceNotification
        {
            get
            {
                return TypedInstance.RecordsSinceNotification;
            }
        }

        /// <summary>
        /// Last notify record, 0 when absent.
        /// </summary>
        public uint LastNotifyRecord
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyLastNotifyRecord, out val))
                {
                    return val;
                }

                if (PropertyLastNotifyRecord != null)
                {
                    return PropertyLastNotifyRecord.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyLastNotifyRecord != null)
                {
                    if (PropertyLastNotifyRecord.PropertyId != null && !PropertyLastNotifyRecord.IsReadOnly)
                    {
                        AddChangedValue(PropertyLastNotifyRecord, value);
                        NotifyPropertyChanged("LastNotifyRecord");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyLastNotifyRecord
        {
            get
            {
                return TypedInstance.LastNotifyRecord;
            }
        }

        /// <summary>
        /// Buffer size, 0 when absent; the UI cannot tell a missing property from a size of zero.
        /// </summary>
        public uint BufferSize
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyBufferSize, out val))
                {
                    return val;
                }

                if (PropertyBufferSize != null)
                {
                    return PropertyBufferSize.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyBufferSize != null)
                {
                    if (PropertyBufferSize.PropertyId != null && !PropertyBufferSize.IsReadOnly)
                    {
                        AddChangedValue(PropertyBufferSize, value);
                        NotifyPropertyChanged("BufferSize");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyBufferSize
        {
            get
            {
                return TypedInstance.BufferSize;
            }
        }

        /// <summary>
        /// Interval offset, passed through unchanged with no unit conversion.
        /// </summary>
        public uint IntervalOffset
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyIntervalOffset, out val))
                {
                    return val;
                }

                if (PropertyIntervalOffset != null)
                {
                    return PropertyIntervalOffset.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyIntervalOffset != null)
                {
                    if (PropertyIntervalOffset.PropertyId != null && !PropertyIntervalOffset.IsReadOnly)
                    {
                        AddChangedValue(PropertyIntervalOffset, value);
                        NotifyPropertyChanged("IntervalOffset");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyIntervalOffset
        {
            get
            {
                return TypedInstance.IntervalOffset;
            }
        }

        /// <summary>
        /// Align-intervals flag, false when absent.
        /// </summary>
        public bool AlignIntervals
        {
            get
            {
                bool val;
                if (TryGetChangedValueBool(PropertyAlignIntervals, out val))
                {
                    return val;
                }

                if (PropertyAlignIntervals != null)
                {
                    return PropertyAlignIntervals.Value;
                }

                return false;

            }
            set
            {
                if (Instance != null && PropertyAlignIntervals != null)
                {
                    if (PropertyAlignIntervals.PropertyId != null && !PropertyAlignIntervals.IsReadOnly)
                    {
                        AddChangedValue(PropertyAlignIntervals, value);
                        NotifyPropertyChanged("AlignIntervals");
                    }
                }
            }
        }

        public BACnetPropertyObjectBool PropertyAlignIntervals
        {
            get
            {
                return TypedInstance.AlignIntervals;
            }
        }

        /// <summary>
        /// Trigger flag; setting true only queues the change, it does not start logging directly
        /// from here.
        /// </summary>
        public bool Trigger
        {
            get
            {
                bool val;
                if (TryGetChangedValueBool(PropertyTrigger, out val))
                {
                    return val;
                }

                if (PropertyTrigger != null)
                {
                    return PropertyTrigger.Value;
                }

                return false;

            }
            set
            {
                if (Instance != null && PropertyTrigger != null)
                {
                    if (PropertyTrigger.PropertyId != null && !PropertyTrigger.IsReadOnly)
                    {
                        AddChangedValue(PropertyTrigger, value);
                        NotifyPropertyChanged("Trigger");
                    }
                }
            }
        }

        public BACnetPropertyObjectBool PropertyTrigger
        {
            get
            {
                return TypedInstance.Trigger;
            }
        }

        /// <summary>
        /// Logged device-object-property reference as text; the string is stored as entered without
        /// parsing.
        /// </summary>
        public string LogDeviceObjectProperty
        {
            get
            {
                string val;
                if (TryGetChangedValueString(PropertyLogDeviceObjectProperty, out val))
                {
                    return val;
                }

                if (PropertyLogDeviceObjectProperty != null)
                {
                    if (PropertyLogDeviceObjectProperty.Value != null)
                    {
                        return PropertyLogDeviceObjectProperty.Value;
                    }
                }

                // Empty string rather than null when nothing is known, so text bindings always get
                // a value.
                return string.Empty;

            }
            set
            {
                if (Instance != null && PropertyLogDeviceObjectProperty != null)
                {
                    if (PropertyLogDeviceObjectProperty.PropertyId != null && !PropertyLogDeviceObjectProperty.IsReadOnly)
                    {
                        AddChangedValue(PropertyLogDeviceObjectProperty, value);
                        NotifyPropertyChanged("LogDeviceObjectProperty");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyLogDeviceObjectProperty
        {
            get
            {
                return TypedInstance.LogDeviceObjectProperty;
            }
        }

        /// <summary>
        /// Log interval, passed through as an unsigned number without unit conversion.
        /// </summary>
        public uint LogInterval
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyLogInterval, out val))
                {
                    return val;
                }

                if (PropertyLogInterval != null)
                {
                    return PropertyLogInterval.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyLogInterval != null)
                {
                    if (PropertyLogInterval.PropertyId != null && !PropertyLogInterval.IsReadOnly)
                    {
                        AddChangedValue(PropertyLogInterval, value);
                        NotifyPropertyChanged("LogInterval");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyLogInterval
        {
            get
            {
                return TypedInstance.LogInterval;
            }
        }

        /// <summary>
        /// Logging type as an unsigned number, not an enum, so any value can be queued.
        /// </summary>
        public uint LoggingType
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyLoggingType, out val))
                {
                    return val;
                }

                if (PropertyLoggingType != null)
                {
                    return PropertyLoggingType.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyLoggingType != null)
                {
                    if (PropertyLoggingType.PropertyId != null && !PropertyLoggingType.IsReadOnly)
                    {
                        AddChangedValue(PropertyLoggingType, value);
                        NotifyPropertyChanged("LoggingType");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyLoggingType
        {
            get
            {
                return TypedInstance.LoggingType;
            }
        }

        /// <summary>
        /// Records from the last buffer read; refreshed for the UI when
        /// TypedInstance_PropertyChanged raises "LogBuffer".
        /// </summary>
        public List<BACnetLogRecord> LogBuffer
        {
            get
            {
                if (PropertyLogBuffer != null)
                {
                    if (PropertyLogBuffer.Value != null)
                    {
                        return PropertyLogBuffer.Value;
                    }
                }
                // A fresh empty list is returned when there is no data, so changes to it never
                // reach the object.
                return new List<BACnetLogRecord>();
            }
        }

        public BACnetPropertyObjectListBACnetLogRecord PropertyLogBuffer
        {
            get
            {
                return TypedInstance.LogBuffer;
            }
        }

        /// <summary>
        /// Builds a new list of display wrappers on each access, one per log record in buffer
        /// order; frequent binding reads rebuild it every time.
        /// </summary>
        public List<LogRecordDisplayView> PropertyLogBufferDisplayView
        {
            get
            {
                List<LogRecordDisplayView> listView = new List<LogRecordDisplayView>();
                // Reads the object's LogBuffer directly rather than through PropertyLogBuffer, and
                // yields an empty list when its Value is null.
                if (TypedInstance.LogBuffer.Value != null)
                {
                    foreach (BACnetLogRecord l in TypedInstance.LogBuffer.Value)
                    {
                        listView.Add(new LogRecordDisplayView(l));
                    }
                }
                return listView;
            }
        }

        /// <summary>
        /// Window title made from a localized resource and the object name, e.g. title "Trend Log"
        /// and name "TL1" give "Trend Log - TL1".
        /// </summary>
        public string TrendLogBufferWndTitel
        {
            get { return Resources.BACnetTrendlogWnd_Titel + " - " + Name; }
        }

        /// <summary>
        /// COV increment kept as text so the value "NULL" can stand for no increment; the getter
        /// returns that literal when nothing is known.
        /// </summary>
        public string ClientCovIncrement
        {
            get
            {
                string val;
                if (TryGetChangedValueString(PropertyClientCovIncrement, out val))
                {
                    return val;
                }

                if (PropertyClientCovIncrement != null)
                {
                    if (PropertyClientCovIncrement.Value != null)
                    {
                        return PropertyClientCovIncrement.Value;
                    }
                }

                return "NULL";
            }
            set
            {
                if (Instance != null && PropertyClientCovIncrement != null)
                {
                    if (PropertyClientCovIncrement.PropertyId != null && !PropertyClientCovIncrement.IsReadOnly)
                    {
                        // Commas become dots first, so "0,5" becomes "0.5" and parses under en-US
                        // rules; text with both separators, such as "1.000,5" turning into
                        // "1.000.5", fails the parse.
                        value = value.Replace(',', '.');
                        double test;
                        // Parsing serves only as validation; the text itself, not the parsed
                        // double, is what gets stored.
                        if (!double.TryParse(value, NumberStyles.Number, new CultureInfo("en-US"), out test))
                        {
                            // Text that does not parse is replaced by "NULL", so a bad entry
                            // clears the increment instead of being rejected.
                            value = "NULL";
                        }

                        AddChangedValue(PropertyClientCovIncrement, value);
                        NotifyPropertyChanged("ClientCovIncrement");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyClientCovIncrement
        {
            get
            {
                return TypedInstance.ClientCovIncrement;
            }
        }

        /// <summary>
        /// COV resubscription interval, 0 when absent.
        /// </summary>
        public uint CovResubscriptionInterval
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyCovResubscriptionInterval, out val))
                {
                    return val;
                }

                if (PropertyCovResubscriptionInterval != null)
                {
                    return PropertyCovResubscriptionInterval.Value;
                }

                return 0;

            }
            set
            {
                if (Instance != null && PropertyCovResubscriptionInterval != null)
                {
                    if (PropertyCovResubscriptionInterval.PropertyId != null && !PropertyCovResubscriptionInterval.IsReadOnly)
                    {
                        AddChangedValue(PropertyCovResubscriptionInterval, value);
                        NotifyPropertyChanged("CovResubscriptionInterval");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyCovResubscriptionInterval
        {
            get
            {
                return TypedInstance.CovResubscriptionInterval;
            }
        }

        #endregion

        /// <summary>
        /// False from the start of ReadTrendLog until the object reports "LogBufferCompleted";
        /// views can watch it to know when LogBuffer is current.
        /// </summary>
        public bool ReadLogBufferCompleted { get; set; }
        /// <summary>
        /// Error from the most recent buffer read, or null; cleared by ReadTrendLog before each new
        /// request.
        /// </summary>
        public BACnetErrorReply AbortError { get; set; }

        /// <summary>
        /// Opens the buffer window, or brings the existing one to the front, so one device/object
        /// pair never gets two windows through this method.
        /// </summary>
        public void ShowTrendLogWnd()
        {
            // Key is device instance number, a dash, then object instance, e.g. device 1200 and
            // object 3 give "1200-3"; trendLogWnd_Closed must build the same key to remove it.
            string wndId = DeviceInstance.DeviceObjectId.instNumber + "-" + InstanceNumber.ValueAsString;

            object findWnd;
            // The registry is shared by all controllers, so another controller for the same object
            // can find a window created here.
            if (DetailViewFactory.LogBufferWnds.TryGetValue(wndId, out findWnd))
            {
                trendLogWnd = findWnd as BACnetTrendlogWnd;
                // If the registered entry is not a BACnetTrendlogWnd, nothing is activated or
                // created and trendLogWnd ends up null.
                if (trendLogWnd != null)
                {
                    trendLogWnd.Activate();
                }
            }
            else
            {
                // The new window gets this controller, so it binds to these properties and uses
                // ReadTrendLog.
                trendLogWnd = new BACnetTrendlogWnd(this);
                DetailViewFactory.LogBufferWnds.Add(wndId, trendLogWnd);

                // The handler is attached before Show so that closing always removes the registry
                // entry.
                trendLogWnd.Closed += trendLogWnd_Closed;
                trendLogWnd.Show();
            }
        }

        /// <summary>
        /// Removes the window from the shared registry when it closes, so the next ShowTrendLogWnd
        /// call creates a new one.
        /// </summary>
        void trendLogWnd_Closed(object sender, EventArgs e)
        {
            if (trendLogWnd != null)
            {
                // Detaches the handler from the window this controller holds, which drops the
                // window's reference back to this controller.
                trendLogWnd.Closed -= trendLogWnd_Closed;
            }

            // Recomputed the same way as in ShowTrendLogWnd; it only matches if DeviceInstance and
            // InstanceNumber still give the same values.
            string wndId = DeviceInstance.DeviceObjectId.instNumber + "-" + InstanceNumber.ValueAsString;
            DetailViewFactory.LogBufferWnds.Remove(wndId);
        }

        /// <summary>
        /// Turns ReadRangeFilter into a ReadRange request and hands it to the object; the finished
        /// data arrives through TypedInstance_PropertyChanged.
        /// </summary>
        public bool ReadTrendLog()
        {
            // Reset before the request goes out so a completion from an earlier read is not taken
            // as this one.
            ReadLogBufferCompleted = false;
            BACnetReadRangeRange readRangeFilter = null;
            // Cleared so an error from a previous read is not reported for this one; the
            // completion handler sets it again only if the object has an error.
            AbortError = null;
            // The range type decides which fields of the filter are used; the others are ignored
            // for that request.
            switch (ReadRangeFilter.FilterRangeType)
            {
                case eBACnetRangeType.byPosition:
                    readRangeFilter = new BACnetReadRangeByPosition(
                        ReadRangeFilter.FilterCount,
                        ReadRangeFilter.FilterByPositionRefIdx);
                    break;
                case eBACnetRangeType.bySequenceNum:
                    readRangeFilter = new BACnetReadRangeBySequenceNum(
                        ReadRangeFilter.FilterCount,
                        ReadRangeFilter.FilterBySeqNrRefIdx);
                    break;
                case eBACnetRangeType.byTime:
                    readRangeFilter = new BACnetReadRangeByTime(
                        ReadRangeFilter.FilterCount,
                        ReadRangeFilter.FilterByTimeBeginRefTime);
                    break;
                // A time range uses begin and end times only, so FilterCount has no effect here,
                // unlike the other three cases.
                case eBACnetRangeType.byTimeRange:
                    readRangeFilter = new BACnetReadRangeByTimeRange(
                        ReadRangeFilter.FilterByTimeBeginRefTime,
                        ReadRangeFilter.FilterByTimeEndRefTime);
                    break;
                // Any other range type asks for the whole buffer with no limits.
                default:
                    readRangeFilter = new BACnetReadRangeAllData();
                    break;
            }

            // Returns the object's result for starting the read; it does not wait for
            // ReadLogBufferCompleted.
            return TypedInstance.ReadTrendLog(readRangeFilter);
        }

        /// <summary>
        /// Reacts only to the object's "LogBufferCompleted" notification; other property changes
        /// are ignored here.
        /// </summary>
        void TypedInstance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LogBufferCompleted")
            {
                if (TypedInstance != null)
                {
                    // AbortError is only ever set here, never cleared, so a read with no error
                    // leaves the null written by ReadTrendLog.
                    if (TypedInstance.LastError != null)
                    {
                        AbortError = TypedInstance.LastError;
                    }
                }
                // The flag is set before "LogBuffer" is raised, so listeners reacting to the new
                // buffer already see the read as complete.
                ReadLogBufferCompleted = true;
                NotifyPropertyChanged("LogBuffer");
            }
        }


        /// <summary>
        /// Raises a change notification for the trend-log property names, so bound views reread
        /// everything after a refresh.
        /// </summary>
        public override void NotifyAll()
        {
            // Base notifications come first, and the trend-log properties follow.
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
            NotifyPropertyChanged("CovResubscriptionInterval");
            NotifyPropertyChanged("LoggingType");
            NotifyPropertyChanged("ClientCovIncrement");
            NotifyPropertyChanged("LogBuffer");
            NotifyPropertyChanged("HiddenLogDeviceObjectProperty");
        }
        #endregion
    }
}

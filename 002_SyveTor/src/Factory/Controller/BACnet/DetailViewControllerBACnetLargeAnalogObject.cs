/*
 * Exposes the event, limit and status properties of a large analog BACnet object to a detail view,
 * as an abstract base for more specific controllers. Most values come in pairs: a PropertyX
 * accessor returns the typed wrapper straight from the object, and a plain property turns it into
 * a bindable value. Each getter first asks the inherited change store (TryGetChangedValue...) for
 * a staged edit keyed by that wrapper, and otherwise falls back to the wrapper's Value, or to a
 * default when the wrapper is null. Setters stage the value with AddChangedValue and then raise
 * NotifyPropertyChanged, but only when the instance and wrapper exist, PropertyId is set and the
 * wrapper is not read-only. Flags stored as bit arrays are edited one bit at a time by rebuilding
 * the whole array from the current values of the sibling flags.
 */
using System;
using System.Collections;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{   
    /// <summary>
    /// Abstract, so it is used through a subclass such as
    /// DetailViewControllerBACnetLargeAnalogValue, which adds the priority array and present value
    /// on top of these event and limit properties.
    /// </summary>
    public abstract class DetailViewControllerBACnetLargeAnalogObject : DetailViewControllerBACnet
    {
        // Class members
        private readonly bool _deviceSupportsReadPropMultiple;

        /// <summary>
        /// Passes the object and device on to the base controller and copies the object's
        /// read-property-multiple flag once, so the field keeps the value seen at construction.
        /// </summary>
        protected DetailViewControllerBACnetLargeAnalogObject(BACnetObjectLargeAnalogObject bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            // Assign
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        // typedInstance property
        private BACnetObjectLargeAnalogObject TypedInstance
        {
            get
            {
                // The as-cast yields null when Instance is not a BACnetObjectLargeAnalogObject;
                // every accessor below then dereferences that null and throws a
                // NullReferenceException rather than returning a default.
                return Instance as BACnetObjectLargeAnalogObject;
            }
        }

        #region BACnet Properties

        /// <summary>
        /// These three timestamp texts are passed straight through from the object; they are
        /// read-only and have no staged-edit lookup.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp { get { return TypedInstance.EventMessageTextToOffNormalTimeStamp; } }
        public string EventMessageTextToFaultTimeStamp { get { return TypedInstance.EventMessageTextToFaultTimeStamp; } }
        public string EventMessageTextToNormalTimeStamp { get { return TypedInstance.EventMessageTextToNormalTimeStamp; } }

        /// <summary>
        /// Raw wrapper of the event timestamps; EventTimeStamps at the end of the class exposes its
        /// Value array.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps { 
            get {
                return TypedInstance.EventTimeStamps;
            }
        }

        /// <summary>
        /// Raw wrapper of the event message texts; the per-transition strings below are read
        /// through their own properties on the object.
        /// </summary>
        public BACnetPropertyObjectListString PropertyEventMessageText
        {
            get
            {
                return TypedInstance.EventMessageText;
            }
        }

        /// <summary>
        /// Like the other message texts, this is read-only and never staged as an edit, so it has
        /// no setter.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                return TypedInstance.EventMessageTextToOffNormal;
            }
        }

        public string EventMessageTextToFault
        {
            get
            {
                return TypedInstance.EventMessageTextToFault;
            }
        }

        public string EventMessageTextToNormal
        {
            get
            {
                return TypedInstance.EventMessageTextToNormal;
            }
        }

        /// <summary>
        /// Editable event state, using the pattern shared by the editable values in this class: a
        /// staged edit shadows the value read from the device, and a write is staged only when it
        /// passes the setter's guards.
        /// </summary>
        public Int32 EventState
        {
            get
            {
                // Has changes?
                Int32 changedValue;
                // A staged edit comes first, so the view shows the edited value rather than the
                // value last read from the device.
                if(TryGetChangedValueInt(PropertyEventState, out changedValue)){
                    return changedValue;
                }
                // no changes
                if (PropertyEventState == null)
                {
                    // With no wrapper on the object, the state reads as 0 instead of throwing.
                    return 0;
                }
                return PropertyEventState.Value;
            }
            // The write is dropped without notice when the instance or wrapper is null, the
            // wrapper has no PropertyId, or it is read-only; only an accepted write raises
            // PropertyChanged.
            set
            {
                if (Instance != null)
                {
                    if (PropertyEventState != null)
                    {
                        if (PropertyEventState.PropertyId != null && PropertyEventState.IsReadOnly == false)
                        {
                            // The value is staged before the notification, so bindings that
                            // re-read EventState through the getter already find the new value.
                            AddChangedValue(PropertyEventState, value);
                            NotifyPropertyChanged("EventState");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raw wrapper for the event state; callers that need a staged edit should read EventState
        /// instead.
        /// </summary>
        public BACnetPropertyObjectInt PropertyEventState
        {
            get
            {
                return TypedInstance.EventState;
            }
        }

        /// <summary>
        /// Reads false when no edit is staged and the wrapper is null.
        /// </summary>
        public Boolean OutOfService
        {
            get
            {
                // Has changes?
                Boolean changedValue;
                if (TryGetChangedValueBool(PropertyOutOfService, out changedValue))
                {
                    return changedValue;
                }
                // no changes
                return PropertyOutOfService != null && PropertyOutOfService.Value;
            }
            // Uses the same guard chain as EventState: the value is staged only for an existing,
            // writable wrapper that has a PropertyId.
            set
            {
                if (Instance != null)
                {
                    if (PropertyOutOfService != null)
                    {
                        if (PropertyOutOfService.PropertyId != null && PropertyOutOfService.IsReadOnly == false)
                        {
                            AddChangedValue(PropertyOutOfService, value);
                            NotifyPropertyChanged("OutOfService");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get
            {
                return TypedInstance.OutOfService;
            }
        }

        /// <summary>
        /// Unit as an integer code, read with the same staged-edit-first rule as the other values.
        /// </summary>
        public Int32 Unit
        {
            get
            {
                // Has changes?
                Int32 changedValue;
                if (TryGetChangedValueInt(PropertyUnit, out changedValue))
                {
                    return changedValue;
                }
                // No changes
                return PropertyUnit.Value;
            }
            // This setter differs from the others: it does not test IsReadOnly and raises no
            // PropertyChanged, so bindings see a staged unit only when "Unit" is notified by other
            // code, such as NotifyAll in the large analog value controller.
            set
            {
                if (Instance != null)
                {
                    if (PropertyUnit != null)
                    {
                        if (PropertyUnit.PropertyId != null)
                        {                            
                            AddChangedValue(PropertyUnit, value);                            
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyUnit
        {
            get
            {
                return TypedInstance.Unit;
            }
        }

        /// <summary>
        /// Change-of-value increment; reads 0.0 when there is neither a staged edit nor a wrapper.
        /// </summary>
        public Double CovIncrement
        {
            get
            {
                // Has changes?
                double changedValue;
                if (TryGetChangedValueDouble(PropertyCovIncrement, out changedValue))
                {
                    return changedValue;
                }
                // no changes
                if (PropertyCovIncrement == null)
                {
                    return 0.0;
                }
                return PropertyCovIncrement.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyCovIncrement != null)
                    {
                        // Read-only wrappers are skipped silently, so no exception reaches the
                        // binding that called the setter.
                        if (PropertyCovIncrement.PropertyId != null && PropertyCovIncrement.IsReadOnly == false)
                        {
                            AddChangedValue(PropertyCovIncrement, value);
                            NotifyPropertyChanged("CovIncrement");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectDouble PropertyCovIncrement
        {
            get
            {
                return TypedInstance.CovIncrement;
            }
        }

        /// <summary>
        /// Time delay as an unsigned value; reads 0 when no wrapper exists.
        /// </summary>
        public UInt32 TimeDelay
        {
            get
            {
                // Has changes?
                UInt32 changedValue;
                if (TryGetChangedValueUInt(PropertyTimeDelay, out changedValue))
                {
                    return changedValue;
                }
                // no changes
                if (PropertyTimeDelay == null)
                {
                    return 0;
                }
                return PropertyTimeDelay.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyTimeDelay != null)
                    {
                        if (PropertyTimeDelay.PropertyId != null && PropertyTimeDelay.IsReadOnly == false)
                        {
                            AddChangedValue(PropertyTimeDelay, value);
                            NotifyPropertyChanged("TimeDelay");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyTimeDelay
        {
            get
            {
                return TypedInstance.TimeDelay;
            }
        }

        /// <summary>
        /// Notification class number; it has the same read and write rules as TimeDelay and
        /// defaults to 0.
        /// </summary>
        public UInt32 NotificationClass
        {
            get
            {
                // Has changes?
                UInt32 changedValue;
                if (TryGetChangedValueUInt(PropertyNotificationClass,out changedValue))
                {
                    return changedValue;
                }
                // no changes
                if (PropertyNotificationClass == null)
                {
                    return 0;
                }
                return PropertyNotificationClass.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyNotificationClass != null)
                    {
                        if (PropertyNotificationClass.PropertyId != null && PropertyNotificationClass.IsReadOnly == false)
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
            get
            {
                return TypedInstance.NotificationClass;
            }
        }

        /// <summary>
        /// High limit; reads 0 when the wrapper is missing, which the view cannot tell apart from a
        /// real limit of 0.
        /// </summary>
        public Double HighLimit
        {
            get
            {
                // Has changes?
                Double changedValue;
                if (TryGetChangedValueDouble(PropertyHighLimit, out changedValue))
                {
                    return changedValue;
                }
                // no changes
                if (PropertyHighLimit == null)
                {
                    return 0;
                }
                return PropertyHighLimit.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyHighLimit != null)
                    {
                        if (PropertyHighLimit.PropertyId != null && PropertyHighLimit.IsReadOnly == false)
                        {
                            AddChangedValue(PropertyHighLimit, value);
                            NotifyPropertyChanged("HighLimit");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectDouble PropertyHighLimit
        {
            get
            {
                return TypedInstance.HighLimit;
            }
        }

        /// <summary>
        /// Low limit; same pattern and same 0 default as HighLimit.
        /// </summary>
        public Double LowLimit
        {
            get
            {
                // Has changes?
                Double changedValue;
                if (TryGetChangedValueDouble(PropertyLowLimit, out changedValue))
                {
                    return changedValue;
                }
                // no changes
                if (PropertyLowLimit == null)
                {
                    return 0;
                }
                return PropertyLowLimit.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyLowLimit != null)
                    {
                        if (PropertyLowLimit.PropertyId != null && PropertyLowLimit.IsReadOnly == false)
                        {
                            AddChangedValue(PropertyLowLimit, value);
                            NotifyPropertyChanged("LowLimit");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectDouble PropertyLowLimit
        {
            get
            {
                return TypedInstance.LowLimit;
            }
        }

        /// <summary>
        /// Deadband; same pattern and same 0 default as the two limits.
        /// </summary>
        public Double Deadband
        {
            get
            {
                // Has changes?
                Double changedValue;
                if (TryGetChangedValueDouble(PropertyDeadband, out changedValue))
                {
                    return changedValue;
                }
                // no changes
                if (PropertyDeadband == null)
                {
                    return 0;
                }
                return PropertyDeadband.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyDeadband != null)
                    {
                        if (PropertyDeadband.PropertyId != null && PropertyDeadband.IsReadOnly == false)
                        {
                            AddChangedValue(PropertyDeadband, value);
                            NotifyPropertyChanged("Deadband");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectDouble PropertyDeadband
        {
            get
            {
                return TypedInstance.Deadband;
            }
        }

        /// <summary>
        /// Two-bit array shared by LowLimitEnable (bit 0) and HighLimitEnable (bit 1); neither flag
        /// owns it alone, so each setter rewrites the whole array.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyLimitEnable
        {
            get
            {
                return TypedInstance.LimitEnable;
            }
        }

        /// <summary>
        /// With no staged edit, reads true only when the stored array exists, has exactly two bits
        /// and has bit 1 set; a stored array of any other length reads as false.
        /// </summary>
        public Boolean HighLimitEnable
        {
            get
            {
                // Has changes?
                BitArray changedValue;
                // A staged array is indexed at bit 1 without a length check; both limit-enable
                // setters in this class stage exactly two bits, so that index exists for their
                // edits.
                if (TryGetChangedValueBitArray(PropertyLimitEnable, out changedValue))
                {
                    return changedValue[1];
                }
                // no changes
                return (PropertyLimitEnable != null && PropertyLimitEnable.Value != null && PropertyLimitEnable.Value.Count == 2 && PropertyLimitEnable.Value[1]);
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyLimitEnable != null)
                    {
                        if (PropertyLimitEnable.PropertyId != null && PropertyLimitEnable.IsReadOnly == false)
                        {                            
                            // The array is rebuilt from the current LowLimitEnable, which itself
                            // prefers a staged edit, so an earlier low-limit change is kept.
                            // Example: stored [true, false]; setting HighLimitEnable = true stages
                            // [true, true]; setting LowLimitEnable = false afterwards reads
                            // HighLimitEnable as true from that staged array and stages [false,
                            // true].
                            bool[] a = new bool[2] { LowLimitEnable, value };
                            // A BitArray built from a bool array puts element i at bit i, so low
                            // stays at bit 0 and high at bit 1.
                            AddChangedValue(PropertyLimitEnable, new BitArray(a));
                            NotifyPropertyChanged("HighLimitEnable");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bit 0 of the limit-enable array, read with the same exactly-two-bits rule as
        /// HighLimitEnable.
        /// </summary>
        public Boolean LowLimitEnable
        {
            get
            {
                // Has changes?
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyLimitEnable, out changedValue))
                {
                    return changedValue[0];
                }
                // no changes
                return (PropertyLimitEnable != null && PropertyLimitEnable.Value != null && PropertyLimitEnable.Value.Count == 2 && PropertyLimitEnable.Value[0]);
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyLimitEnable != null)
                    {
                        if (PropertyLimitEnable.PropertyId != null && PropertyLimitEnable.IsReadOnly == false)
                        {                            
                            // Keeps the high-limit bit by reading HighLimitEnable, whether staged
                            // or stored, before replacing bit 0 with the new value.
                            bool[] a = new bool[2] {value, HighLimitEnable };
                            AddChangedValue(PropertyLimitEnable, new BitArray(a));
                            NotifyPropertyChanged("LowLimitEnable");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-bit array whose positions, as used below, are 0 to-offnormal, 1 to-fault and 2
        /// to-normal; each EventEnable flag setter rewrites all three bits.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get
            {
                return TypedInstance.EventEnable;
            }
        }

        public Boolean EventEnableToFault
        {
            get
            {
                // Has changes?
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    // Bit 1 of a staged array; each event-enable setter in this class stages
                    // exactly three bits, so the index exists for those edits.
                    return changedValue[1];
                }
                // no changes
                Boolean ret = false;
                // Without a staged edit, the stored array counts only if it has exactly three
                // bits; otherwise the flag reads false.
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    ret = PropertyEventEnable.Value[1];
                }
                return ret;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyEventEnable != null)
                    {
                        if (PropertyEventEnable.PropertyId != null && PropertyEventEnable.IsReadOnly == false)
                        {
                            // The other two bits come from the sibling getters, so staged edits to
                            // to-offnormal or to-normal are kept. Example: stored [true, true,
                            // false] with no edits; setting this flag to false stages [true,
                            // false, false].
                            bool[] a = new bool[3] { EventEnableToOffNormal, value, EventEnableToNormal };
                            AddChangedValue(PropertyEventEnable, new BitArray(a));
                            NotifyPropertyChanged("EventEnableToFault");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bit 2 of the event-enable array, read with the same rules as EventEnableToFault.
        /// </summary>
        public Boolean EventEnableToNormal
        {
            get
            {
                // Has changes?
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    return changedValue[2];
                }
                // no changes
                Boolean ret = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    ret = PropertyEventEnable.Value[2];
                }
                return ret;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyEventEnable != null)
                    {
                        if (PropertyEventEnable.PropertyId != null && PropertyEventEnable.IsReadOnly == false)
                        {
                            // Rebuilds all three bits, with the new value at position 2.
                            bool[] a = new bool[3] { EventEnableToOffNormal, EventEnableToFault,value };
                            AddChangedValue(PropertyEventEnable, new BitArray(a));
                            NotifyPropertyChanged("EventEnableToNormal");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bit 0 of the event-enable array; same read rules as the two flags above.
        /// </summary>
        public Boolean EventEnableToOffNormal
        {
            get
            {
                // Has changes?
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    return changedValue[0];
                }
                // no changes
                Boolean ret = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    ret = PropertyEventEnable.Value[0];
                }
                return ret;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyEventEnable != null)
                    {
                        if (PropertyEventEnable.PropertyId != null && PropertyEventEnable.IsReadOnly == false)
                        {
                            // Rebuilds all three bits, with the new value at position 0 and the
                            // other two read through their getters.
                            bool[] a = new bool[3] { value, EventEnableToFault, EventEnableToNormal };
                            AddChangedValue(PropertyEventEnable, new BitArray(a));
                            NotifyPropertyChanged("EventEnableToOffNormal");
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The acknowledged-transition flags use the same layout as event enable: three bits in
        /// PropertyAckedTransitions, with offnormal at 0, fault at 1 and normal at 2, and each
        /// setter rewrites the full array.
        /// </summary>
        public Boolean AckedTransitionsToOffNormal
        {
            get
            {
                // Has changes?
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    return changedValue[0];
                }
                // no changes
                Boolean ret = false;
                // A stored array of any length other than three makes each of the three acked
                // flags read as false.
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    ret = PropertyAckedTransitions.Value[0];
                }
                return ret;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyAckedTransitions != null)
                    {
                        if (PropertyAckedTransitions.PropertyId != null && PropertyAckedTransitions.IsReadOnly == false)
                        {
                            // Reading the two sibling getters here carries a staged change to
                            // either of them into the new array, instead of resetting it to the
                            // stored bits.
                            bool[] a = new bool[3] { value, AckedTransitionsToFault, AckedTransitionsToNormal };
                            AddChangedValue(PropertyAckedTransitions, new BitArray(a));
                            NotifyPropertyChanged("AckedTransitionsToOffNormal");
                        }
                    }
                }
            }
        }

        public Boolean AckedTransitionsToFault
        {
            get
            {
                // Has changes?
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    return changedValue[1];
                }
                // no changes
                Boolean ret = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    ret = PropertyAckedTransitions.Value[1];
                }
                return ret;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyAckedTransitions != null)
                    {
                        if (PropertyAckedTransitions.PropertyId != null && PropertyAckedTransitions.IsReadOnly == false)
                        {
                            // Rebuilds the array with the new value at position 1.
                            bool[] a = new bool[3] { AckedTransitionsToOffNormal, value, AckedTransitionsToNormal };
                            AddChangedValue(PropertyAckedTransitions, new BitArray(a));
                            NotifyPropertyChanged("AckedTransitionsToFault");
                        }
                    }
                }
            }
        }

        public Boolean AckedTransitionsToNormal
        {
            get
            {
                // Has changes?
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    return changedValue[2];
                }
                // no changes
                Boolean ret = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    ret = PropertyAckedTransitions.Value[2];
                }
                return ret;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyAckedTransitions != null)
                    {
                        if (PropertyAckedTransitions.PropertyId != null && PropertyAckedTransitions.IsReadOnly == false)
                        {
                            // Rebuilds the array with the new value at position 2.
                            bool[] a = new bool[3] { AckedTransitionsToOffNormal, AckedTransitionsToFault, value };
                            AddChangedValue(PropertyAckedTransitions, new BitArray(a));
                            NotifyPropertyChanged("AckedTransitionsToNormal");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Backing wrapper for the three AckedTransitions flags above.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get
            {
                return TypedInstance.AckedTransitions;
            }
        }

        /// <summary>
        /// Notify type as an integer code; reads 0 when there is no wrapper.
        /// </summary>
        public Int32 NotifyType
        {
            get
            {
                // Has changes?
                Int32 changedValue;
                if (TryGetChangedValueInt(PropertyNotifyType, out changedValue))
                {
                    return changedValue;
                }
                // no changes
                if (PropertyNotifyType == null)
                {
                    return 0;
                }
                return PropertyNotifyType.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyNotifyType != null)
                    {
                        if (PropertyNotifyType.PropertyId != null && PropertyNotifyType.IsReadOnly == false)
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
            get
            {
                return TypedInstance.NotifyType;
            }
        }

        public BACnetTimeStamp[] EventTimeStamps
        {
            get
            {
                // Returns the stored timestamp array directly, with no staged-edit lookup.
                return TypedInstance.EventTimeStamps.Value;
            }
        }
        #endregion
    }
}

/*
 * Presents one accumulator object's properties to a detail view as bindable values and collects
 * user edits to them without writing them back directly. Each editable value pairs a typed
 * property with a raw property-object accessor on the underlying object. The getter first asks the
 * base class for a pending edit (the TryGetChangedValue helpers) and only then falls back to the
 * object's stored value or a type default. The setter records an edit with AddChangedValue and
 * raises a change notification, but only when the property exists, has an id and is not read-only.
 * Bit-array properties are split into single bool flags, and each flag's setter rebuilds the whole
 * array from the other flags' current readings. NotifyAll, after the base refresh, re-raises
 * change events for the names this class binds.
 */
using System;
using System.Collections.Generic;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using System.Windows.Controls;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Collections;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Controller for the accumulator object type; all of its typed access goes through
    /// TypedInstance, so it expects the base's Instance to be a BACnetObjectAccumulator.
    /// </summary>
    public class DetailViewControllerBACnetAccumulator : DetailViewControllerBACnet
    {
        #region Fields

        /// <summary>
        /// Copied once from the accumulator in the constructor; being a readonly bool, it keeps
        /// that snapshot even if the object's flag changes later.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Hands both arguments to the base constructor and then caches the device's
        /// read-property-multiple capability from the same object.
        /// </summary>
        public DetailViewControllerBACnetAccumulator(BACnetObjectAccumulator bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        /// <summary>
        /// Returns the accumulator's state-text list itself, not a copy, with no null check, so
        /// StateText and its Value must be set before a view reads this.
        /// </summary>
        public List<string> StateText
        {
            get { return TypedInstance.StateText.Value; }
        }

        #endregion Constructors

        #region Public Properties

        #region PresentValue

        /// <summary>
        /// A pending edit takes precedence over the device value, so the view shows what the user
        /// typed until the change set is cleared.
        /// </summary>
        public UInt32 PresentValue
        {
            get
            {
                UInt32 value;
                // TryGetChangedValueUInt returns true only when an edit for this property object
                // is waiting in the base's change set; value is then the edited number.
                if (TryGetChangedValueUInt(PropertyPresentValue, out value))
                    return value;
                // With no edit, the stored value is used; an absent property reads as 0 rather
                // than throwing.
                return PropertyPresentValue != null ? PropertyPresentValue.Value : default(UInt32);
            }
            set
            {
                // The checks run left to right and short-circuit, so a null Instance stops
                // evaluation before PropertyPresentValue (and thus TypedInstance) is touched. A
                // failed check drops the value silently with no notification.
                if (Instance != null && PropertyPresentValue != null && PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
                {
                    // The value is recorded against the property object, which is the same key the
                    // getter passes to TryGetChangedValueUInt, so the next read returns it.
                    AddChangedValue(PropertyPresentValue, value);
                    // Raising the event after recording the edit means a bound view that re-reads
                    // PresentValue gets the pending value.
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        /// <summary>
        /// Raw property object behind PresentValue; its PropertyId and IsReadOnly decide whether
        /// edits are accepted.
        /// </summary>
        public BACnetPropertyObjectUInt PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }

        /// <summary> Sets the PresentValue property to null </summary>
        /// <remarks> this is Done in a special Method, because it is not possibel to just write null as MetaObject </remarks>
        public void SetPVNull()
        {
            // Same guard as the PresentValue setter, so this does nothing on a read-only, id-less
            // or absent property.
            if (Instance != null && PropertyPresentValue != null && PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
            {
                // The pending value recorded here is 0, and PresentValue will read 0 until the
                // change set is cleared.
                AddChangedValue(PropertyPresentValue, 0);
                NotifyPropertyChanged("PresentValue");
            }
        }

        #endregion PresentValue

        /// <summary>
        /// Uses an as-cast, so it yields null when Instance is not an accumulator; every Property
        /// accessor below dereferences it, and would then throw NullReferenceException.
        /// </summary>
        private BACnetObjectAccumulator TypedInstance
        {
            get { return Instance as BACnetObjectAccumulator; }
        }

        #region EventTimeStamps

        /// <summary>
        /// Read-only pass-through of the time-stamp array; there is no pending-edit lookup or
        /// setter for it.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
        {
            get { return TypedInstance.EventTimeStamps; }
        }

        #endregion EventTimeStamps

        #region EventMessageText

        /// <summary>
        /// Raw list of event message texts; the string properties below read individual entries
        /// straight from the accumulator.
        /// </summary>
        public BACnetPropertyObjectListString PropertyEventMessageText
        {
            get { return TypedInstance.EventMessageText; }
        }

        /// <summary>
        /// The event message texts and their time stamps are read-only pass-throughs: no pending
        /// edits are consulted and none can be recorded.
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

        #endregion EventMessageText

        #region DeviceType

        /// <summary>
        /// String counterpart of the numeric pattern: pending edit first, then stored text, then
        /// empty string.
        /// </summary>
        public string DeviceType
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyDeviceType, out value))
                    return value;
                // Both the property object and its Value are checked, so a missing property or a
                // null string both become string.Empty, never null.
                return PropertyDeviceType != null && PropertyDeviceType.Value != null ? PropertyDeviceType.Value : string.Empty;
            }
            set
            {
                // Edits are accepted only when the property exists, has an id and is writable;
                // otherwise the assignment is ignored.
                if (Instance != null && PropertyDeviceType != null && PropertyDeviceType.PropertyId.HasValue && !PropertyDeviceType.IsReadOnly)
                {
                    AddChangedValue(PropertyDeviceType, value);
                    NotifyPropertyChanged("DeviceType");
                }
            }
        }

        public BACnetPropertyObjectString PropertyDeviceType
        {
            get { return TypedInstance.DeviceType; }
        }

        #endregion DeviceType

        #region AckedTransitions

        /// <summary>
        /// Bit 0 of the three-bit acknowledged-transitions array; bit 1 is ToFault and bit 2 is
        /// ToNormal, the layout all three setters build.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                BitArray ar;
                // A pending array, if present, wins over the stored one, so edits made through the
                // sibling flags are seen here.
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ar))
                    return ar[0];

                bool ret = false;
                // The stored value counts only when it holds exactly three bits; any other length,
                // or a null Value, reads as false.
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                    ret = PropertyAckedTransitions.Value[0];
                return ret;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null && PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                {
                    // The whole array is rebuilt because the change set holds one value per
                    // property object. The other two bits come from their getters, which prefer a
                    // pending array, so edits to different bits build up. Example: stored
                    // [true,false,true]; setting ToFault true records [true,true,true]; then
                    // setting ToNormal false reads bits 0 and 1 from that pending array and
                    // records [true,true,false].
                    bool[] bits = new bool[3];
                    bits[0] = value;
                    bits[1] = AckedTransitionsToFault;
                    bits[2] = AckedTransitionsToNormal;
                    // The new array replaces any earlier pending array for this property.
                    AddChangedValue(PropertyAckedTransitions, new BitArray(bits));
                    NotifyPropertyChanged("AckedTransitionsToOffNormal");
                }
            }
        }

        /// <summary>
        /// Bit 1 of the acknowledged-transitions array, with the same pending-first,
        /// three-bits-only reading as AckedTransitionsToOffNormal.
        /// </summary>
        public bool AckedTransitionsToFault
        {
            get
            {
                BitArray ar;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ar))
                    return ar[1];

                bool ret = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                    ret = PropertyAckedTransitions.Value[1];
                return ret;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null && PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                {
                    // Bit 1 takes the new value; bits 0 and 2 keep their current readings, so an
                    // unusable stored array yields false for those two.
                    bool[] bits = new bool[3];
                    bits[0] = AckedTransitionsToOffNormal;
                    bits[1] = value;
                    bits[2] = AckedTransitionsToNormal;
                    AddChangedValue(PropertyAckedTransitions, new BitArray(bits));
                    NotifyPropertyChanged("AckedTransitionsToFault");
                }
            }
        }

        /// <summary>
        /// Bit 2 of the acknowledged-transitions array; reading and writing follow the same rules
        /// as the other two flags.
        /// </summary>
        public bool AckedTransitionsToNormal
        {
            get
            {
                BitArray ar;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ar))
                    return ar[2];

                bool ret = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                    ret = PropertyAckedTransitions.Value[2];
                return ret;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null && PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                {
                    bool[] bits = new bool[3];
                    bits[0] = AckedTransitionsToOffNormal;
                    bits[1] = AckedTransitionsToFault;
                    bits[2] = value;
                    AddChangedValue(PropertyAckedTransitions, new BitArray(bits));
                    NotifyPropertyChanged("AckedTransitionsToNormal");
                }
            }
        }

        /// <summary>
        /// Shared property object behind the three acknowledged-transition flags; all three key
        /// their pending edits on it.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get { return TypedInstance.AckedTransitions; }
        }

        #endregion AckedTransitions

        #region ValueBeforeChange

        /// <summary>
        /// Unsigned value with the usual pending-first read; an absent property reads as 0.
        /// </summary>
        public uint ValueBeforeChange
        {
            get
            {
                uint value;
                if (TryGetChangedValueUInt(PropertyValueBeforeChange, out value))
                    return value;
                return PropertyValueBeforeChange != null ? PropertyValueBeforeChange.Value : default(uint);
            }
            set
            {
                if (Instance != null && PropertyValueBeforeChange != null && PropertyValueBeforeChange.PropertyId.HasValue && !PropertyValueBeforeChange.IsReadOnly)
                {
                    AddChangedValue(PropertyValueBeforeChange, value);
                    NotifyPropertyChanged("ValueBeforeChange");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyValueBeforeChange
        {
            get { return TypedInstance.ValueBeforeChange; }
        }

        #endregion ValueBeforeChange

        #region ValueChangeTime

        /// <summary>
        /// Read-only; unlike the other getters it returns null, not a default, when there is
        /// neither a pending edit nor a stored value.
        /// </summary>
        public BACnetDateTime ValueChangeTime
        {
            get
            {
                BACnetDateTime value = null;
                // Only when no pending edit exists is the stored date-time used; if the property
                // or its Value is null, value stays null.
                if (!TryGetChangedValueBACnetDateTime(PropertyValueChangeTime, out value))
                    if (PropertyValueChangeTime != null && PropertyValueChangeTime.Value != null)
                        value = PropertyValueChangeTime.Value;
                return value;
            }
        }

        public BACnetPropertyObjectBACnetDateTime PropertyValueChangeTime
        {
            get { return TypedInstance.ValueChangeTime; }
        }

        #endregion ValueChangeTime

        #region EventState

        /// <summary>
        /// Integer form of the event state; a missing property reads as 0, the same result as a
        /// stored 0.
        /// </summary>
        public int EventState
        {
            get
            {
                int value;
                if (TryGetChangedValueInt(PropertyEventState, out value))
                    return value;
                return PropertyEventState != null ? PropertyEventState.Value : default(int);
            }
            set
            {
                if (Instance != null && PropertyEventState != null && PropertyEventState.PropertyId.HasValue && !PropertyEventState.IsReadOnly)
                {
                    AddChangedValue(PropertyEventState, value);
                    NotifyPropertyChanged("EventState");
                }
            }
        }

        public BACnetPropertyObjectInt PropertyEventState
        {
            get { return TypedInstance.EventState; }
        }

        #endregion EventState

        #region NotificationClass

        /// <summary>
        /// Pending edit first, then stored number, then 0; edits are kept only when the property
        /// has an id and is writable.
        /// </summary>
        public uint NotificationClass
        {
            get
            {
                UInt32 value;
                if (TryGetChangedValueUInt(PropertyNotificationClass, out value))
                    return value;
                return PropertyNotificationClass != null ? PropertyNotificationClass.Value : default(UInt32);
            }
            set
            {
                if (Instance != null && PropertyNotificationClass != null && PropertyNotificationClass.PropertyId.HasValue && !PropertyNotificationClass.IsReadOnly)
                {
                    AddChangedValue(PropertyNotificationClass, value);
                    NotifyPropertyChanged("NotificationClass");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyNotificationClass
        {
            get { return TypedInstance.NotificationClass; }
        }

        #endregion NotificationClass

        #region TimeDelay

        /// <summary>
        /// Same pending-first read and guarded write as the other unsigned values; 0 when the
        /// property is absent.
        /// </summary>
        public uint TimeDelay
        {
            get
            {
                uint value;
                if (TryGetChangedValueUInt(PropertyTimeDelay, out value))
                    return value;
                return PropertyTimeDelay != null ? PropertyTimeDelay.Value : default(uint);
            }
            set
            {
                if (Instance != null && PropertyTimeDelay != null && PropertyTimeDelay.PropertyId.HasValue && !PropertyTimeDelay.IsReadOnly)
                {
                    AddChangedValue(PropertyTimeDelay, value);
                    NotifyPropertyChanged("TimeDelay");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyTimeDelay
        {
            get { return TypedInstance.TimeDelay; }
        }

        #endregion TimeDelay

        #region HighLimit

        /// <summary>
        /// Upper limit as an unsigned number; nothing here compares it with LowLimit or
        /// MaxPresValue, so any value passes the setter's guard.
        /// </summary>
        public uint HighLimit
        {
            get
            {
                uint value;
                if (TryGetChangedValueUInt(PropertyHighLimit, out value))
                    return value;
                return PropertyHighLimit != null ? PropertyHighLimit.Value : default(uint);
            }
            set
            {
                if (Instance != null && PropertyHighLimit != null && PropertyHighLimit.PropertyId.HasValue && !PropertyHighLimit.IsReadOnly)
                {
                    AddChangedValue(PropertyHighLimit, value);
                    NotifyPropertyChanged("HighLimit");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyHighLimit
        {
            get { return TypedInstance.HighLimit; }
        }
        
        #endregion HighLimit

        #region LowLimit

        /// <summary>
        /// Lower limit; read and written like HighLimit, with 0 standing for an absent property.
        /// </summary>
        public uint LowLimit
        {
            get
            {
                uint value;
                if (TryGetChangedValueUInt(PropertyLowLimit, out value))
                    return value;
                return PropertyLowLimit != null ? PropertyLowLimit.Value : default(uint);
            }
            set
            {
                if (Instance != null && PropertyLowLimit != null && PropertyLowLimit.PropertyId.HasValue && !PropertyLowLimit.IsReadOnly)
                {
                    AddChangedValue(PropertyLowLimit, value);
                    NotifyPropertyChanged("LowLimit");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyLowLimit
        {
            get { return TypedInstance.LowLimit; }
        }
        #endregion LowLimit

        #region MaxPresValue

        /// <summary>
        /// Unsigned value with the standard pending-first read and guarded write.
        /// </summary>
        public uint MaxPresValue
        {
            get
            {
                uint value;
                if (TryGetChangedValueUInt(PropertyMaxPresValue, out value))
                    return value;
                return PropertyMaxPresValue != null ? PropertyMaxPresValue.Value : default(uint);
            }
            set
            {
                if (Instance != null && PropertyMaxPresValue != null && PropertyMaxPresValue.PropertyId.HasValue && !PropertyMaxPresValue.IsReadOnly)
                {
                    AddChangedValue(PropertyMaxPresValue, value);
                    NotifyPropertyChanged("MaxPresValue");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyMaxPresValue
        {
            get { return TypedInstance.MaxPresValue; }
        }

        #endregion MaxPresValue

        #region LimitMonitoringInterval

        /// <summary>
        /// Unsigned interval value; absent property reads as 0, edits go to the change set.
        /// </summary>
        public uint LimitMonitoringInterval
        {
            get
            {
                uint value;
                if (TryGetChangedValueUInt(PropertyLimitMonitoringInterval, out value))
                    return value;
                return PropertyLimitMonitoringInterval != null ? PropertyLimitMonitoringInterval.Value : default(uint);
            }
            set
            {
                if (Instance != null && PropertyLimitMonitoringInterval != null && PropertyLimitMonitoringInterval.PropertyId.HasValue && !PropertyLimitMonitoringInterval.IsReadOnly)
                {
                    AddChangedValue(PropertyLimitMonitoringInterval, value);
                    NotifyPropertyChanged("LimitMonitoringInterval");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyLimitMonitoringInterval
        {
            get { return TypedInstance.LimitMonitoringInterval; }
        }
        #endregion LimitMonitoringInterval

        #region PulseRate

        /// <summary>
        /// Pending edit first, then stored value, then 0; setter ignored when the property is
        /// read-only or lacks an id.
        /// </summary>
        public uint PulseRate
        {
            get
            {
                uint value;
                if (TryGetChangedValueUInt(PropertyPulseRate, out value))
                    return value;
                return PropertyPulseRate != null ? PropertyPulseRate.Value : default(uint);
            }
            set
            {
                if (Instance != null && PropertyPulseRate != null && PropertyPulseRate.PropertyId.HasValue && !PropertyPulseRate.IsReadOnly)
                {
                    AddChangedValue(PropertyPulseRate, value);
                    NotifyPropertyChanged("PulseRate");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyPulseRate
        {
            get { return TypedInstance.PulseRate; }
        }
        #endregion PulseRate

        #region ValueSet

        /// <summary>
        /// Same pattern as the other unsigned properties; note that assigning here only records a
        /// pending edit.
        /// </summary>
        public uint ValueSet
        {
            get
            {
                uint value;
                if (TryGetChangedValueUInt(PropertyValueSet, out value))
                    return value;
                return PropertyValueSet != null ? PropertyValueSet.Value : default(uint);
            }
            set
            {
                if (Instance != null && PropertyValueSet != null && PropertyValueSet.PropertyId.HasValue && !PropertyValueSet.IsReadOnly)
                {
                    AddChangedValue(PropertyValueSet, value);
                    NotifyPropertyChanged("ValueSet");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyValueSet
        {
            get { return TypedInstance.ValueSet; }
        }

        #endregion ValueSet

        #region OutOfService

        /// <summary>
        /// An absent property reads as false, since the &amp;&amp; stops before Value is read.
        /// </summary>
        public Boolean OutOfService
        {
            get
            {
                bool value;
                if (TryGetChangedValueBool(PropertyOutOfService, out value))
                    return value;
                return PropertyOutOfService != null && PropertyOutOfService.Value;
            }
            set
            {
                if (Instance != null && PropertyOutOfService != null && PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
                {
                    AddChangedValue(PropertyOutOfService, value);
                    NotifyPropertyChanged("OutOfService");
                }
            }
        }

        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get { return TypedInstance.OutOfService; }
        }

        #endregion

        #region EventEnable

        /// <summary>
        /// Three-bit array split into EventEnableToOffNormal (bit 0), EventEnableToFault (bit 1)
        /// and EventEnableToNormal (bit 2).
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get { return TypedInstance.EventEnable; }
        }

        /// <summary>
        /// Bit 1 of the event-enable array; a pending array wins, and a stored array counts only
        /// when it has exactly three bits.
        /// </summary>
        public bool EventEnableToFault
        {
            get
            {
                BitArray ar;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out ar))
                    return ar[1];

                bool ret = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                    ret = PropertyEventEnable.Value[1];
                return ret;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null && PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                {
                    // Rebuilds all three bits so the pending array stays complete; the other two
                    // bits are read through their getters and so carry over earlier pending edits.
                    bool[] bits = new bool[3];
                    bits[0] = EventEnableToOffNormal;
                    bits[1] = value;
                    bits[2] = EventEnableToNormal;
                    AddChangedValue(PropertyEventEnable, new BitArray(bits));
                    NotifyPropertyChanged("EventEnableToFault");
                }
            }
        }

        /// <summary>
        /// Bit 2 of the event-enable array, read the same way as EventEnableToFault.
        /// </summary>
        public bool EventEnableToNormal
        {
            get
            {
                BitArray ar;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out ar))
                    return ar[2];

                bool ret = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                    ret = PropertyEventEnable.Value[2];
                return ret;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null && PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                {
                    bool[] bits = new bool[3];
                    bits[0] = EventEnableToOffNormal;
                    bits[1] = EventEnableToFault;
                    bits[2] = value;
                    AddChangedValue(PropertyEventEnable, new BitArray(bits));
                    NotifyPropertyChanged("EventEnableToNormal");
                }
            }
        }

        /// <summary>
        /// Bit 0 of the event-enable array; a stored array of another length makes all three flags
        /// read false.
        /// </summary>
        public bool EventEnableToOffNormal
        {
            get
            {
                BitArray ar;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out ar))
                    return ar[0];

                bool ret = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                    ret = PropertyEventEnable.Value[0];
                return ret;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null && PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                {
                    bool[] bits = new bool[3];
                    bits[0] = value;
                    bits[1] = EventEnableToFault;
                    bits[2] = EventEnableToNormal;
                    AddChangedValue(PropertyEventEnable, new BitArray(bits));
                    NotifyPropertyChanged("EventEnableToOffNormal");
                }
            }
        }
        #endregion EventEnable

        #region LimitEnable

        /// <summary>
        /// Two-bit array shared by LowLimitEnable (bit 0) and HighLimitEnable (bit 1); both key
        /// their pending edits on this object.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyLimitEnable
        {
            get { return TypedInstance.LimitEnable; }
        }

        /// <summary>
        /// Bit 1 of the limit-enable array, taken from a pending array when one exists.
        /// </summary>
        public bool HighLimitEnable
        {
            get
            {
                BitArray ar;
                if (TryGetChangedValueBitArray(PropertyLimitEnable, out ar))
                    return ar[1];
                // The stored value counts only when it has exactly two bits; otherwise this reads
                // as false. Bit 1 is the high-limit flag and bit 0
                // the low-limit flag, matching the setters below.
                return PropertyLimitEnable != null && PropertyLimitEnable.Value != null && PropertyLimitEnable.Value.Count == 2 && PropertyLimitEnable.Value[1];
            }
            set
            {
                if (Instance != null && PropertyLimitEnable != null && PropertyLimitEnable.PropertyId.HasValue && !PropertyLimitEnable.IsReadOnly)
                {
                    // A fresh two-bit array is built: bit 0 keeps the current LowLimitEnable
                    // reading and bit 1 takes the new value. Example: stored [true,false], setting
                    // true records [true,true].
                    bool[] bits = new bool[2];
                    bits[0] = LowLimitEnable;
                    bits[1] = value;
                    AddChangedValue(PropertyLimitEnable, new BitArray(bits));
                    NotifyPropertyChanged("HighLimitEnable");
                }
            }
        }

        /// <summary>
        /// Bit 0 of the limit-enable array, read from a pending array first.
        /// </summary>
        public bool LowLimitEnable
        {
            get
            {
                BitArray ar;
                if (TryGetChangedValueBitArray(PropertyLimitEnable, out ar))
                    return ar[0];
                // As with HighLimitEnable, this is true only when the stored value has exactly two
                // bits; bit 0 holds the low-limit flag.
                return PropertyLimitEnable != null && PropertyLimitEnable.Value != null && PropertyLimitEnable.Value.Count == 2 && PropertyLimitEnable.Value[0];
            }
            set
            {
                if (Instance != null && PropertyLimitEnable != null && PropertyLimitEnable.PropertyId.HasValue && !PropertyLimitEnable.IsReadOnly)
                {
                    // Mirrors the HighLimitEnable setter: bit 0 is the new value and bit 1 is the
                    // current HighLimitEnable reading.
                    bool[] bits = new bool[2];
                    bits[0] = value;
                    bits[1] = HighLimitEnable;
                    AddChangedValue(PropertyLimitEnable, new BitArray(bits));
                    NotifyPropertyChanged("LowLimitEnable");
                }
            }
        }

        #endregion LimitEnable

        #region LoggingRecord

        /// <summary>
        /// String value with the empty-string fallback; edits are recorded, not applied to the
        /// object.
        /// </summary>
        public string LoggingRecord
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyLoggingRecord, out value))
                    return value;
                return PropertyLoggingRecord != null && PropertyLoggingRecord.Value != null ? PropertyLoggingRecord.Value : string.Empty;
            }
            set
            {
                if (Instance != null && PropertyLoggingRecord != null && PropertyLoggingRecord.PropertyId.HasValue && !PropertyLoggingRecord.IsReadOnly)
                {
                    AddChangedValue(PropertyLoggingRecord, value);
                    NotifyPropertyChanged("LoggingRecord");
                }
            }
        }

        public BACnetPropertyObjectString PropertyLoggingRecord
        {
            get { return TypedInstance.LoggingRecord; }
        }

        #endregion LoggingRecord

        #region Prescale

        /// <summary>
        /// Exposed as a string; pending edit first, then stored text, then string.Empty.
        /// </summary>
        public string Prescale
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyPrescale, out value))
                    return value;
                return PropertyPrescale != null && PropertyPrescale.Value != null ? PropertyPrescale.Value : string.Empty;
            }
            set
            {
                if (Instance != null && PropertyPrescale != null && PropertyPrescale.PropertyId.HasValue && !PropertyPrescale.IsReadOnly)
                {
                    AddChangedValue(PropertyPrescale, value);
                    NotifyPropertyChanged("Prescale");
                }
            }
        }

        public BACnetPropertyObjectString PropertyPrescale
        {
            get { return TypedInstance.Prescale; }
        }

        #endregion Prescale

        #region Scale

        /// <summary>
        /// Same string pattern as Prescale: null or absent stored values become empty text.
        /// </summary>
        public string Scale
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyScale, out value))
                    return value;
                return PropertyScale != null && PropertyScale.Value != null ? PropertyScale.Value : string.Empty;
            }
            set
            {
                if (Instance != null && PropertyScale != null && PropertyScale.PropertyId.HasValue && !PropertyScale.IsReadOnly)
                {
                    AddChangedValue(PropertyScale, value);
                    NotifyPropertyChanged("Scale");
                }
            }
        }

        public BACnetPropertyObjectString PropertyScale
        {
            get { return TypedInstance.Scale; }
        }

        #endregion Scale

        #region NotifyType

        /// <summary>
        /// Integer value; a missing property and a stored 0 look the same to the view.
        /// </summary>
        public int NotifyType
        {
            get
            {
                int value;
                if (TryGetChangedValueInt(PropertyNotifyType, out value))
                    return value;
                return PropertyNotifyType != null ? PropertyNotifyType.Value : default(int);
            }
            set
            {
                if (Instance != null && PropertyNotifyType != null && PropertyNotifyType.PropertyId.HasValue && !PropertyNotifyType.IsReadOnly)
                {
                    AddChangedValue(PropertyNotifyType, value);
                    NotifyPropertyChanged("NotifyType");
                }
            }
        }

        public BACnetPropertyObjectInt PropertyNotifyType
        {
            get { return TypedInstance.NotifyType; }
        }

        #endregion NotifyType

        #region Unit

        /// <summary>
        /// Integer unit value with pending-first reading and guarded writes.
        /// </summary>
        public int Unit
        {
            get
            {
                int value;
                if (TryGetChangedValueInt(PropertyUnit, out value))
                    return value;
                return PropertyUnit != null ? PropertyUnit.Value : default(int);
            }
            set
            {
                if (Instance != null && PropertyUnit != null && PropertyUnit.PropertyId.HasValue && !PropertyUnit.IsReadOnly)
                {
                    AddChangedValue(PropertyUnit, value);
                    NotifyPropertyChanged("Unit");
                }
            }
        }

        public BACnetPropertyObjectInt PropertyUnit
        {
            get { return TypedInstance.Unit; }
        }

        #endregion Unit

        #region LoggingObject

        /// <summary>
        /// Display text built from the object identifier, with no null checks, so LoggingObject and
        /// its Value must be present.
        /// </summary>
        public string LoggingObject
        {
            // Joins the instance number, a comma and space, and the type's EnumValue; an instance
            // number of 7 gives text starting "7, " followed by that enum value.
            get { return TypedInstance.LoggingObject.Value.instNumber + ", " + TypedInstance.LoggingObject.Value.type.EnumValue; }
            // The assigned value is discarded; the setter only raises a change event, so bindings
            // re-read the getter.
            set { NotifyPropertyChanged("LoggingObject"); }
        }

        /// <summary>
        /// Raw object-identifier property behind LoggingObject; no edits are recorded for it.
        /// </summary>
        public BACnetPropertyObjectBACnetObjectId PropertyLoggingObject
        {
            get { return TypedInstance.LoggingObject; }
        }

        #endregion LoggingObject

        #endregion

        #region Public Methods
        /// <summary>
        /// Raises change events so a bound view re-reads every value after the object or its change
        /// set has changed; a new bindable property in this class needs its name added here.
        /// </summary>
        public override void NotifyAll()
        {
            // The base refresh runs first, then the names specific to this object type follow.
            base.NotifyAll();
            NotifyPropertyChanged("LoggingRecord");
            NotifyPropertyChanged("Prescale");
            NotifyPropertyChanged("Scale");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("EventMessageText");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventEnable");
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("AckedTransitions");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("Unit");
            NotifyPropertyChanged("Units");
            NotifyPropertyChanged("DeviceType");
            NotifyPropertyChanged("TimeDelay");
            NotifyPropertyChanged("HighLimit");
            NotifyPropertyChanged("LowLimit");
            NotifyPropertyChanged("HighLimitEnable");
            NotifyPropertyChanged("LowLimitEnable");
            NotifyPropertyChanged("LimitEnable");
            NotifyPropertyChanged("MaxPresValue");
            NotifyPropertyChanged("LimitMonitoringInterval");
            NotifyPropertyChanged("LoggingObject");
            NotifyPropertyChanged("ValueChangeTime");
            NotifyPropertyChanged("PulseRate");
            NotifyPropertyChanged("ValueBeforeChange");
            NotifyPropertyChanged("ValueSet");
            NotifyPropertyChanged("ProprietaryProperties");
        }

        #endregion Public Methods
    }
}

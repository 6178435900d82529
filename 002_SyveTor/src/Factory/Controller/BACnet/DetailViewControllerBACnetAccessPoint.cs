/*
 * Wraps a BACnet access point object so a detail view can show and edit it through bindable
 * properties. Each editable property is split in two: a `Property...` member that hands back the
 * raw property object from the typed instance, and a plain-typed member whose getter first looks
 * for a pending changed value and falls back to the stored value. Its setter records a new pending
 * value only when the property object exists, has an identifier and is not read-only, then raises
 * a change notification. Three-bit properties are read and written as whole `BitArray`s.
 * `NotifyAll` refreshes every bound name at once.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model.BACnet;
using System.Collections;
namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// View-model controller for access point objects; it adds access-point-specific properties on
    /// top of the BACnet base controller, which supplies `Instance`, the changed-value store and
    /// notification.
    /// </summary>
    public class DetailViewControllerBACnetAccessPoint : DetailViewControllerBACnet
    {
        /// <summary>
        /// Holds the object's read-multiple capability flag as it was at construction; since it is
        /// a `bool` it keeps that value even if the object's flag changes later.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple; // set in the constructor

        /// <summary>
        /// Both arguments go to the base controller first, so `Instance` and the changed-value
        /// machinery are ready before this class reads anything from `bacObj`.
        /// </summary>
        public DetailViewControllerBACnetAccessPoint(BACnetObjectAccessPoint bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj,deviceInstance)
        {
            // Read from the passed object rather than from `TypedInstance`, so the flag does not
            // depend on how the base stored the instance.
            this._deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        /// <summary>
        /// The `as` cast yields null when `Instance` is not a `BACnetObjectAccessPoint`. Every
        /// `Property...` getter below dereferences this result without a check, so they all rely on
        /// `Instance` being an access point object.
        /// </summary>
        private BACnetObjectAccessPoint TypedInstance
        {
            get { return Instance as BACnetObjectAccessPoint; }
        }

        #region Specific view properties for access point.
        /// <summary>
        /// The timestamp array and the event-text members below are pure pass-throughs: they read
        /// the instance directly, have no setters and never consult the changed-value store, so
        /// edits cannot be staged for them here.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
        {
            get { return TypedInstance.EventTimeStamps; }
        }

        /// <summary>
        /// Returns whatever string the instance holds, including null; unlike the editable string
        /// properties further down, there is no fallback to `string.Empty`.
        /// </summary>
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
        /// Raw list property for the event texts; the three plain-string text properties that
        /// follow read their values from the instance separately rather than from this list.
        /// </summary>
        public BACnetPropertyObjectListString PropertyEventMessageText
        {
            get { return TypedInstance.EventMessageText; }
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
        /// One bit of the three-bit acknowledged-transitions value, exposed as a `bool` so a view
        /// can bind a check box to it. The sibling properties for the fault and normal bits share
        /// the same pending `BitArray`, so a change made through one is seen by the other two.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                // check if there is a changed value
                BitArray changedValue;
                // A pending edit takes priority over the device value, so the view shows what the
                // user set before it is written back.
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    // The enum value is used directly as the bit index, so the `TO_...` members
                    // must fall within 0..2 to match the three-element array built in the setter.
                    return changedValue.Get((int)BACnetEventTransitionBits.TO_OFFNORMAL);
                }
                bool value = false;
                // The stored value is trusted only when it has exactly three bits; a missing or
                // differently sized array reads as `false` rather than throwing on the index.
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    value = PropertyAckedTransitions.Value[(int)BACnetEventTransitionBits.TO_OFFNORMAL];
                }
                return value;
            }
            set
            {
                // `Instance` is tested first so that `PropertyAckedTransitions`, which
                // dereferences `TypedInstance`, is never evaluated on a null instance.
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // The whole three-bit value is rebuilt because the changed-value store
                        // holds one `BitArray` per property, not single bits. The other two bits
                        // are taken from their getters, so they keep any earlier pending edit or
                        // else the device value. For example, with stored bits OFFNORMAL=true,
                        // FAULT=false, NORMAL=true and no pending edit, setting this to false
                        // stores false/false/true.
                        bool[] newValue=new bool[3];
                        newValue[(int)BACnetEventTransitionBits.TO_OFFNORMAL] = value; //changed value
                        //resets alll other values.
                        newValue[(int)BACnetEventTransitionBits.TO_FAULT] = this.AckedTransitionsToFault;
                        newValue[(int)BACnetEventTransitionBits.TO_NORMAL] = this.AckedTransitionsToNormal;
                        // Replaces any earlier pending `BitArray` for this property with the newly
                        // built one.
                        AddChangedValue(PropertyAckedTransitions, new BitArray(newValue));
                        // Raised after the value is stored so a bound view re-reading the getter
                        // sees the new pending bit; only this bit's name is raised, even though
                        // the sibling getters now also read from the new array.
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Same read/write scheme as the off-normal bit, for the fault transition bit of the same
        /// acknowledged-transitions value.
        /// </summary>
        public bool AckedTransitionsToFault
        {
            get
            {
                // check if there is a changed value
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    return changedValue.Get((int)BACnetEventTransitionBits.TO_FAULT);
                }
                bool value = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    value = PropertyAckedTransitions.Value[(int)BACnetEventTransitionBits.TO_FAULT];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // The off-normal and normal bits are read through their own getters before
                        // this array is stored, so the order of reads does not matter: neither
                        // getter sees the new value yet.
                        bool[] newValue = new bool[3];
                        //resets alll other values.
                        newValue[(int)BACnetEventTransitionBits.TO_OFFNORMAL] = this.AckedTransitionsToOffNormal;
                        newValue[(int)BACnetEventTransitionBits.TO_FAULT] = value; //changed value
                        newValue[(int)BACnetEventTransitionBits.TO_NORMAL] = this.AckedTransitionsToNormal;
                        AddChangedValue(PropertyAckedTransitions, new BitArray(newValue));
                        NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Normal-transition bit of the acknowledged-transitions value; it follows the same
        /// pending-first read and whole-array write as the two siblings above.
        /// </summary>
        public bool AckedTransitionsToNormal
        {
            get
            {
                // check if there is a changed value
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    return changedValue.Get((int)BACnetEventTransitionBits.TO_NORMAL);
                }
                bool value = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    value = PropertyAckedTransitions.Value[(int)BACnetEventTransitionBits.TO_NORMAL];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // With no pending edit and a stored value of the wrong length, the two
                        // carried-over bits read as `false`, so the first write through this
                        // setter stores only this one bit as possibly true.
                        bool[] newValue = new bool[3];
                        //resets alll other values.
                        newValue[(int)BACnetEventTransitionBits.TO_OFFNORMAL] = this.AckedTransitionsToOffNormal;
                        newValue[(int)BACnetEventTransitionBits.TO_FAULT] = this.AckedTransitionsToFault;
                        newValue[(int)BACnetEventTransitionBits.TO_NORMAL] = value; //changed value
                        AddChangedValue(PropertyAckedTransitions, new BitArray(newValue));
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Shared backing property for the three acknowledged-transition bit properties; they all
        /// read, and write back, through this one object.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get { return TypedInstance.AckedTransitions; }
        }
        /// <summary>
        /// Unsigned value with the usual edit scheme: a pending value wins, then the device value,
        /// then 0. A view cannot tell a missing property from a stored 0.
        /// </summary>
        public uint ActiveAuthenticationPolicy
        {
            get
            {
                // check for changed value
                uint value;
                // `TryGetChangedValueUInt` returns true only when an edit of this type has been
                // recorded for the property; otherwise `value` is ignored and the stored value is
                // used.
                if (TryGetChangedValueUInt(PropertyActiveAuthenticationPolicy, out value))
                    return value;
                if (PropertyActiveAuthenticationPolicy != null)
                    return PropertyActiveAuthenticationPolicy.Value;
                // Reached only when the property object is null, i.e. the instance did not supply
                // it.
                return 0;
            }
            set
            {
                // A write is silently dropped when the instance or property object is missing,
                // when it has no identifier, or when it is marked read-only; no notification is
                // raised in that case, so the view keeps its old value.
                if (Instance != null && PropertyActiveAuthenticationPolicy != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyActiveAuthenticationPolicy.PropertyId != null && !PropertyActiveAuthenticationPolicy.IsReadOnly)
                    {
                        // Only a pending edit is recorded here; the device value in the property
                        // object is left unchanged by this setter.
                        AddChangedValue(PropertyActiveAuthenticationPolicy, value);
                        NotifyPropertyChanged("ActiveAuthenticationPolicy");
                    }
                }
            }
        }
        /// <summary>
        /// Raw property object for the active policy value; the view uses it for metadata such as
        /// the read-only flag, not just the number.
        /// </summary>
        public BACnetPropertyObjectUInt PropertyActiveAuthenticationPolicy
        {
            get
            {
                return TypedInstance.ActiveAuthenticationPolicy;
            }
        }
        /// <summary>
        /// String variant of the scheme: a pending edit first, then a non-null stored value, and
        /// `string.Empty` when neither exists, so bound text boxes never receive null.
        /// </summary>
        public string AuthenticationStatus
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAuthenticationStatus, out value))
                    return value;
                if (PropertyAuthenticationStatus != null && PropertyAuthenticationStatus.Value != null)
                    return PropertyAuthenticationStatus.Value;
                // A null stored value also lands here, so an empty string can mean either an
                // absent property or an empty or null stored value.
                return string.Empty;
            }
            // Any string, including null or empty, is recorded as a pending edit when the property
            // is writable; the getter will then return that edit as it is.
            set
            {
                if (Instance != null && PropertyAuthenticationStatus != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAuthenticationStatus.PropertyId != null && !PropertyAuthenticationStatus.IsReadOnly)
                    {
                        AddChangedValue(PropertyAuthenticationStatus, value);
                        NotifyPropertyChanged("AuthenticationStatus");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAuthenticationStatus
        {
            get
            {
                return TypedInstance.AuthenticationStatus;
            }
        }
        /// <summary>
        /// Unsigned count of authentication policies, with a pending edit overriding the stored
        /// count and 0 as the fallback; it is not checked against the length of the policy names
        /// list.
        /// </summary>
        public uint NumberOfAuthenticationPolicies
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyNumberOfAuthenticationPolicies, out value))
                    return value;
                if (PropertyNumberOfAuthenticationPolicies != null)
                    return PropertyNumberOfAuthenticationPolicies.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyNumberOfAuthenticationPolicies != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyNumberOfAuthenticationPolicies.PropertyId != null && !PropertyNumberOfAuthenticationPolicies.IsReadOnly)
                    {
                        AddChangedValue(PropertyNumberOfAuthenticationPolicies, value);
                        NotifyPropertyChanged("NumberOfAuthenticationPolicies");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyNumberOfAuthenticationPolicies
        {
            get
            {
                return TypedInstance.NumberOfAuthenticationPolicies;
            }
        }
        /// <summary>
        /// Authorization mode held as a string in this controller, with the same
        /// pending-then-stored-then-empty read order as the other string properties.
        /// </summary>
        public string AuthorizationMode
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAuthorizationMode, out value))
                    return value;
                if (PropertyAuthorizationMode != null && PropertyAuthorizationMode.Value != null)
                    return PropertyAuthorizationMode.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAuthorizationMode != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAuthorizationMode.PropertyId != null && !PropertyAuthorizationMode.IsReadOnly)
                    {
                        AddChangedValue(PropertyAuthorizationMode, value);
                        NotifyPropertyChanged("AuthorizationMode");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAuthorizationMode
        {
            get
            {
                return TypedInstance.AuthorizationMode;
            }
        }
        /// <summary>
        /// Unsigned verification time; any `uint` value passes through the setter unchanged, as no
        /// range is checked here.
        /// </summary>
        public uint VerificationTime
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyVerificationTime, out value))
                    return value;
                if (PropertyVerificationTime != null)
                    return PropertyVerificationTime.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyVerificationTime != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyVerificationTime.PropertyId != null && !PropertyVerificationTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyVerificationTime, value);
                        NotifyPropertyChanged("VerificationTime");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyVerificationTime
        {
            get
            {
                return TypedInstance.VerificationTime;
            }
        }
        /// <summary>
        /// Boolean variant: a pending edit wins, then the stored flag, and `false` when the
        /// property object is missing, so an absent property and a stored false look the same to
        /// the view.
        /// </summary>
        public bool OutOfService
        {
            get
            {
                // check for changed value
                bool value;
                if (TryGetChangedValueBool(PropertyOutOfService, out value))
                    return value;
                if (PropertyOutOfService != null)
                    return PropertyOutOfService.Value;
                return false;
            }
            set
            {
                if (Instance != null && PropertyOutOfService != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyOutOfService.PropertyId != null && !PropertyOutOfService.IsReadOnly)
                    {
                        AddChangedValue(PropertyOutOfService, value);
                        NotifyPropertyChanged("OutOfService");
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
        /// Event state as a signed integer; the number is passed to the view unchanged and 0 is
        /// returned when the property object is missing.
        /// </summary>
        public int EventState
        {
            get
            {
                // check for changed value
                int value;
                // Uses the `Int` variant of the changed-value lookup, matching the
                // `BACnetPropertyObjectInt` type of the property; a pending edit of another type
                // would not be found by this call.
                if (TryGetChangedValueInt(PropertyEventState, out value))
                    return value;
                if (PropertyEventState != null)
                    return PropertyEventState.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyEventState != null)
                {
                    //check property identifier and writable only then can change it.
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
        /// Unsigned count of failed attempts; same pending-first read and guarded write as the
        /// other unsigned values.
        /// </summary>
        public uint FailedAttempts
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyFailedAttempts, out value))
                    return value;
                if (PropertyFailedAttempts != null)
                    return PropertyFailedAttempts.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyFailedAttempts != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyFailedAttempts.PropertyId != null && !PropertyFailedAttempts.IsReadOnly)
                    {
                        AddChangedValue(PropertyFailedAttempts, value);
                        NotifyPropertyChanged("FailedAttempts");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyFailedAttempts
        {
            get
            {
                return TypedInstance.FailedAttempts;
            }
        }
        /// <summary>
        /// Unsigned maximum for failed attempts; no relation to `FailedAttempts` is enforced here,
        /// and each is edited on its own.
        /// </summary>
        public uint MaxFailedAttempts
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyMaxFailedAttempts, out value))
                    return value;
                if (PropertyMaxFailedAttempts != null)
                    return PropertyMaxFailedAttempts.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyMaxFailedAttempts != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyMaxFailedAttempts.PropertyId != null && !PropertyMaxFailedAttempts.IsReadOnly)
                    {
                        AddChangedValue(PropertyMaxFailedAttempts, value);
                        NotifyPropertyChanged("MaxFailedAttempts");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyMaxFailedAttempts
        {
            get
            {
                return TypedInstance.MaxFailedAttempts;
            }
        }
        /// <summary>
        /// Unsigned time value for failed attempts, read and written like the other unsigned
        /// properties.
        /// </summary>
        public uint FailedAttemptsTime
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyFailedAttemptsTime, out value))
                    return value;
                if (PropertyFailedAttemptsTime != null)
                    return PropertyFailedAttemptsTime.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyFailedAttemptsTime != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyFailedAttemptsTime.PropertyId != null && !PropertyFailedAttemptsTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyFailedAttemptsTime, value);
                        NotifyPropertyChanged("FailedAttemptsTime");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyFailedAttemptsTime
        {
            get
            {
                return TypedInstance.FailedAttemptsTime;
            }
        }
        /// <summary>
        /// The public name is `Lockout` but the backing member is `PropertyLockOut`; the
        /// notification string must match the public name for bindings to refresh.
        /// </summary>
        public bool Lockout
        {
            get
            {
                // check for changed value
                bool value;
                if (TryGetChangedValueBool(PropertyLockOut, out value))
                    return value;
                if (PropertyLockOut != null)
                    return PropertyLockOut.Value;
                return false;
            }
            set
            {
                if (Instance != null && PropertyLockOut != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyLockOut.PropertyId != null && !PropertyLockOut.IsReadOnly)
                    {
                        AddChangedValue(PropertyLockOut, value);
                        NotifyPropertyChanged("Lockout");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyLockOut
        {
            get
            {
                return TypedInstance.LockOut;
            }
        }
        /// <summary>
        /// Boolean muster-point flag with `false` as the fallback when the instance has no such
        /// property.
        /// </summary>
        public bool MusterPoint
        {
            get
            {
                // check for changed value
                bool value;
                if (TryGetChangedValueBool(PropertyMusterPoint, out value))
                    return value;
                if (PropertyMusterPoint != null)
                    return PropertyMusterPoint.Value;
                return false;
            }
            set
            {
                if (Instance != null && PropertyMusterPoint != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyMusterPoint.PropertyId != null && !PropertyMusterPoint.IsReadOnly)
                    {
                        AddChangedValue(PropertyMusterPoint, value);
                        NotifyPropertyChanged("MusterPoint");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyMusterPoint
        {
            get
            {
                return TypedInstance.MusterPoint;
            }
        }
        /// <summary>
        /// Shared backing property for the three event-enable bit properties below, which read and
        /// rebuild it as one three-bit value.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get { return TypedInstance.EventEnable; }
        }
        /// <summary>
        /// Fault bit of the event-enable value; the pattern matches the acknowledged-transition
        /// bits, with the pending `BitArray` taking priority over the stored one.
        /// </summary>
        public bool EventEnableToFault
        {
            get
            {
                // check if there is a changed value
                BitArray changedValue;
                // Any pending `BitArray` recorded for event-enable is found here, including one
                // written through the off-normal or normal setters.
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    // The pending array is not length-checked as the stored one is; it is always
                    // built with three bits by the setters in this class.
                    return changedValue.Get((int)BACnetEventTransitionBits.TO_FAULT);
                }
                bool value = false;
                // A stored value with any bit count other than three is treated as all bits false.
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    value = PropertyEventEnable.Value[(int)BACnetEventTransitionBits.TO_FAULT];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {
                        // Off-normal and normal bits are copied from their getters so this write
                        // changes only the fault bit in the rebuilt array.
                        bool[] newValue = new bool[3];
                        newValue[(int)BACnetEventTransitionBits.TO_OFFNORMAL] = this.EventEnableToOffNormal;
                        newValue[(int)BACnetEventTransitionBits.TO_FAULT] = value; //changed value
                        newValue[(int)BACnetEventTransitionBits.TO_NORMAL] = this.EventEnableToNormal;
                        AddChangedValue(PropertyEventEnable, new BitArray(newValue));
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
        }
        /// <summary>
        /// Normal-transition bit of the event-enable value; read and write follow the same steps as
        /// the fault bit above.
        /// </summary>
        public bool EventEnableToNormal
        {
            get
            {
                // check if there is a changed value
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    return changedValue.Get((int)BACnetEventTransitionBits.TO_NORMAL);
                }
                bool value = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    value = PropertyEventEnable.Value[(int)BACnetEventTransitionBits.TO_NORMAL];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {
                        bool[] newValue = new bool[3];
                        newValue[(int)BACnetEventTransitionBits.TO_OFFNORMAL] = this.EventEnableToOffNormal;
                        newValue[(int)BACnetEventTransitionBits.TO_FAULT] = this.EventEnableToFault;
                        // The new bit is placed at the normal index while the other two are
                        // carried over. For example, with a pending array of off-normal=false,
                        // fault=true, normal=false, setting this to true stores false, true, true.
                        newValue[(int)BACnetEventTransitionBits.TO_NORMAL] = value; //changed value
                        AddChangedValue(PropertyEventEnable, new BitArray(newValue));
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
        }
        /// <summary>
        /// Off-normal bit of the event-enable value, sharing the same pending `BitArray` as its two
        /// siblings.
        /// </summary>
        public bool EventEnableToOffNormal
        {
            get
            {
                // check if there is a changed value
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    return changedValue.Get((int)BACnetEventTransitionBits.TO_OFFNORMAL);
                }
                bool value = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    value = PropertyEventEnable.Value[(int)BACnetEventTransitionBits.TO_OFFNORMAL];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {
                        bool[] newValue = new bool[3];
                        newValue[(int)BACnetEventTransitionBits.TO_OFFNORMAL] = value; //changed value
                        newValue[(int)BACnetEventTransitionBits.TO_FAULT] = this.EventEnableToFault;
                        newValue[(int)BACnetEventTransitionBits.TO_NORMAL] = this.EventEnableToNormal;
                        AddChangedValue(PropertyEventEnable, new BitArray(newValue));
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }
        /// <summary>
        /// Boolean flag for the upper occupancy limit, with the standard pending-first read and
        /// guarded write.
        /// </summary>
        public bool OccupancyUpperLimitEnforced
        {
            get
            {
                // check for changed value
                bool value;
                if (TryGetChangedValueBool(PropertyOccupancyUpperLimitEnforced, out value))
                    return value;
                if (PropertyOccupancyUpperLimitEnforced != null)
                    return PropertyOccupancyUpperLimitEnforced.Value;
                return false;
            }
            set
            {
                if (Instance != null && PropertyOccupancyUpperLimitEnforced != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyOccupancyUpperLimitEnforced.PropertyId != null && !PropertyOccupancyUpperLimitEnforced.IsReadOnly)
                    {
                        AddChangedValue(PropertyOccupancyUpperLimitEnforced, value);
                        NotifyPropertyChanged("OccupancyUpperLimitEnforced");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyOccupancyUpperLimitEnforced
        {
            get
            {
                return TypedInstance.OccupancyUpperLimitEnforced;
            }
        }
        /// <summary>
        /// Boolean flag for the lower occupancy limit; it is independent of the upper-limit flag,
        /// and both can be set at once.
        /// </summary>
        public bool OccupancyLowerLimitEnforced
        {
            get
            {
                // check for changed value
                bool value;
                if (TryGetChangedValueBool(PropertyOccupancyLowerLimitEnforced, out value))
                    return value;
                if (PropertyOccupancyLowerLimitEnforced != null)
                    return PropertyOccupancyLowerLimitEnforced.Value;
                return false;
            }
            set
            {
                if (Instance != null && PropertyOccupancyLowerLimitEnforced != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyOccupancyLowerLimitEnforced.PropertyId != null && !PropertyOccupancyLowerLimitEnforced.IsReadOnly)
                    {
                        AddChangedValue(PropertyOccupancyLowerLimitEnforced, value);
                        NotifyPropertyChanged("OccupancyLowerLimitEnforced");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyOccupancyLowerLimitEnforced
        {
            get
            {
                return TypedInstance.OccupancyLowerLimitEnforced;
            }
        }
        /// <summary>
        /// Boolean count-adjust flag, read and written like the other boolean properties.
        /// </summary>
        public bool OccupancyCountAdjust
        {
            get
            {
                // check for changed value
                bool value;
                if (TryGetChangedValueBool(PropertyOccupancyCountAdjust, out value))
                    return value;
                if (PropertyOccupancyCountAdjust != null)
                    return PropertyOccupancyCountAdjust.Value;
                return false;
            }
            set
            {
                if (Instance != null && PropertyOccupancyCountAdjust != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyOccupancyCountAdjust.PropertyId != null && !PropertyOccupancyCountAdjust.IsReadOnly)
                    {
                        AddChangedValue(PropertyOccupancyCountAdjust, value);
                        NotifyPropertyChanged("OccupancyCountAdjust");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyOccupancyCountAdjust
        {
            get
            {
                return TypedInstance.OccupancyCountAdjust;
            }
        }
        /// <summary>
        /// Held as a string here, so no range or format is checked on the value a view writes.
        /// </summary>
        public string ThreatLevel
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyThreatLevel, out value))
                    return value;
                if (PropertyThreatLevel != null && PropertyThreatLevel.Value != null)
                    return PropertyThreatLevel.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyThreatLevel != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyThreatLevel.PropertyId != null && !PropertyThreatLevel.IsReadOnly)
                    {
                        AddChangedValue(PropertyThreatLevel, value);
                        NotifyPropertyChanged("ThreatLevel");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyThreatLevel
        {
            get
            {
                return TypedInstance.ThreatLevel;
            }
        }
        /// <summary>
        /// Unsigned notification class number, with 0 returned when the instance has no such
        /// property.
        /// </summary>
        public uint NotificationClass
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyNotificationClass, out value))
                    return value;
                if (PropertyNotificationClass != null)
                    return PropertyNotificationClass.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyNotificationClass != null)
                {
                    //check property identifier and writable only then can change it.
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
        /// Notify type as a signed integer, using the `Int` lookup and `false`-free default of 0.
        /// </summary>
        public int NotifyType
        {
            get
            {
                // check for changed value
                int value;
                if (TryGetChangedValueInt(PropertyNotifyType, out value))
                    return value;
                if (PropertyNotifyType != null)
                    return PropertyNotifyType.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyNotifyType != null)
                {
                    //check property identifier and writable only then can change it.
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
        /// Unsigned notification class used for transactions; it is kept separately from
        /// `NotificationClass` and edited on its own.
        /// </summary>
        public uint TransactionNotificationClass
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyTransactionNotificationClass, out value))
                    return value;
                if (PropertyTransactionNotificationClass != null)
                    return PropertyTransactionNotificationClass.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyTransactionNotificationClass != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyTransactionNotificationClass.PropertyId != null && !PropertyTransactionNotificationClass.IsReadOnly)
                    {
                        AddChangedValue(PropertyTransactionNotificationClass, value);
                        NotifyPropertyChanged("TransactionNotificationClass");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyTransactionNotificationClass
        {
            get
            {
                return TypedInstance.TransactionNotificationClass;
            }
        }
        /// <summary>
        /// Unsigned relinquish time for the lockout; the setter stores any value the view supplies
        /// without bounds checks.
        /// </summary>
        public uint LockoutRelinquishTime
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyLockoutRelinquishTime, out value))
                    return value;
                if (PropertyLockoutRelinquishTime != null)
                    return PropertyLockoutRelinquishTime.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyLockoutRelinquishTime != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyLockoutRelinquishTime.PropertyId != null && !PropertyLockoutRelinquishTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyLockoutRelinquishTime, value);
                        NotifyPropertyChanged("LockoutRelinquishTime");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyLockoutRelinquishTime
        {
            get
            {
                return TypedInstance.LockoutRelinquishTime;
            }
        }
        /// <summary>
        /// Unsigned accompaniment time; same read order and write guard as the other unsigned
        /// values.
        /// </summary>
        public uint AccompanimentTime
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyAccompanimentTime, out value))
                    return value;
                if (PropertyAccompanimentTime != null)
                    return PropertyAccompanimentTime.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyAccompanimentTime != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAccompanimentTime.PropertyId != null && !PropertyAccompanimentTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyAccompanimentTime, value);
                        NotifyPropertyChanged("AccompanimentTime");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyAccompanimentTime
        {
            get
            {
                return TypedInstance.AccompanimentTime;
            }
        }
        /// <summary>
        /// Unsigned priority; no range is enforced in this controller, so the view or a later write
        /// step has to limit it.
        /// </summary>
        public uint PriorityForWriting
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyPriorityForWriting, out value))
                    return value;
                if (PropertyPriorityForWriting != null)
                    return PropertyPriorityForWriting.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyPriorityForWriting != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyPriorityForWriting.PropertyId != null && !PropertyPriorityForWriting.IsReadOnly)
                    {
                        AddChangedValue(PropertyPriorityForWriting, value);
                        NotifyPropertyChanged("PriorityForWriting");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyPriorityForWriting
        {
            get
            {
                return TypedInstance.PriorityForWriting;
            }
        }
        /// <summary>
        /// Destination zone held as text, with an empty string when no value is pending or stored.
        /// </summary>
        public string ZoneTo
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyZoneTo, out value))
                    return value;
                if (PropertyZoneTo != null && PropertyZoneTo.Value != null)
                    return PropertyZoneTo.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyZoneTo != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyZoneTo.PropertyId != null && !PropertyZoneTo.IsReadOnly)
                    {
                        AddChangedValue(PropertyZoneTo, value);
                        NotifyPropertyChanged("ZoneTo");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyZoneTo
        {
            get
            {
                return TypedInstance.ZoneTo;
            }
        }
        /// <summary>
        /// Source zone held as text, read and written the same way as `ZoneTo`.
        /// </summary>
        public string ZoneFrom
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyZoneFrom, out value))
                    return value;
                if (PropertyZoneFrom != null && PropertyZoneFrom.Value != null)
                    return PropertyZoneFrom.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyZoneFrom != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyZoneFrom.PropertyId != null && !PropertyZoneFrom.IsReadOnly)
                    {
                        AddChangedValue(PropertyZoneFrom, value);
                        NotifyPropertyChanged("ZoneFrom");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyZoneFrom
        {
            get
            {
                return TypedInstance.ZoneFrom;
            }
        }
        /// <summary>
        /// Access event shown as a string; a writable property accepts any text as a pending edit.
        /// </summary>
        public string AccessEvent
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAccessEvent, out value))
                    return value;
                if (PropertyAccessEvent != null && PropertyAccessEvent.Value != null)
                    return PropertyAccessEvent.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAccessEvent != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAccessEvent.PropertyId != null && !PropertyAccessEvent.IsReadOnly)
                    {
                        AddChangedValue(PropertyAccessEvent, value);
                        NotifyPropertyChanged("AccessEvent");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAccessEvent
        {
            get
            {
                return TypedInstance.AccessEvent;
            }
        }
        /// <summary>
        /// Unsigned access event tag, falling back to 0 when the property object is missing.
        /// </summary>
        public uint AccessEventTag
        {
            get
            {
                // check for changed value
                uint value;
                if (TryGetChangedValueUInt(PropertyAccessEventTag, out value))
                    return value;
                if (PropertyAccessEventTag != null)
                    return PropertyAccessEventTag.Value;
                return 0;
            }
            set
            {
                if (Instance != null && PropertyAccessEventTag != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAccessEventTag.PropertyId != null && !PropertyAccessEventTag.IsReadOnly)
                    {
                        AddChangedValue(PropertyAccessEventTag, value);
                        NotifyPropertyChanged("AccessEventTag");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyAccessEventTag
        {
            get
            {
                return TypedInstance.AccessEventTag;
            }
        }
        /// <summary>
        /// Event time carried as a string here, so it is shown and edited as text without parsing.
        /// </summary>
        public string AccessEventTime
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAccessEventTime, out value))
                    return value;
                if (PropertyAccessEventTime != null && PropertyAccessEventTime.Value != null)
                    return PropertyAccessEventTime.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAccessEventTime != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAccessEventTime.PropertyId != null && !PropertyAccessEventTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyAccessEventTime, value);
                        NotifyPropertyChanged("AccessEventTime");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAccessEventTime
        {
            get
            {
                return TypedInstance.AccessEventTime;
            }
        }
        /// <summary>
        /// Credential of the access event as text, following the string read order and write guard.
        /// </summary>
        public string AccessEventCredential
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAccessEventCredential, out value))
                    return value;
                if (PropertyAccessEventCredential != null && PropertyAccessEventCredential.Value != null)
                    return PropertyAccessEventCredential.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAccessEventCredential != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAccessEventCredential.PropertyId != null && !PropertyAccessEventCredential.IsReadOnly)
                    {
                        AddChangedValue(PropertyAccessEventCredential, value);
                        NotifyPropertyChanged("AccessEventCredential");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAccessEventCredential
        {
            get
            {
                return TypedInstance.AccessEventCredential;
            }
        }
        /// <summary>
        /// Authentication factor of the access event as text, with the same string handling as the
        /// other access event fields.
        /// </summary>
        public string AccessEventAuthenticationFactor
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAccessEventAuthenticationFactor, out value))
                    return value;
                if (PropertyAccessEventAuthenticationFactor != null && PropertyAccessEventAuthenticationFactor.Value != null)
                    return PropertyAccessEventAuthenticationFactor.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAccessEventAuthenticationFactor != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAccessEventAuthenticationFactor.PropertyId != null && !PropertyAccessEventAuthenticationFactor.IsReadOnly)
                    {
                        AddChangedValue(PropertyAccessEventAuthenticationFactor, value);
                        NotifyPropertyChanged("AccessEventAuthenticationFactor");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAccessEventAuthenticationFactor
        {
            get
            {
                return TypedInstance.AccessEventAuthenticationFactor;
            }
        }
        /// <summary>
        /// List variant of the scheme: a pending list wins, then the stored list, then a fresh
        /// empty list.
        /// </summary>
        public System.Collections.Generic.List<string> AuthenticationPolicyNames
        {
            get
            {
                // check for changed value
                System.Collections.Generic.List<string> value;
                if (TryGetChangedValueListString(PropertyAuthenticationPolicyNames, out value))
                    return value;
                if (PropertyAuthenticationPolicyNames != null && PropertyAuthenticationPolicyNames.Value != null)
                    return PropertyAuthenticationPolicyNames.Value;
                // A new empty list is created on each call, so items a caller adds to it are not
                // kept anywhere and are lost on the next read.
                return new System.Collections.Generic.List<string>();
            }
            set
            {
                if (Instance != null && PropertyAuthenticationPolicyNames != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAuthenticationPolicyNames.PropertyId != null && !PropertyAuthenticationPolicyNames.IsReadOnly)
                    {
                        // The list object passed in is recorded as the pending value; later
                        // changes made to that same list by the caller show up through the getter.
                        AddChangedValue(PropertyAuthenticationPolicyNames, value);
                        NotifyPropertyChanged("AuthenticationPolicyNames");
                    }
                }
            }
        }
        public BACnetPropertyObjectListString PropertyAuthenticationPolicyNames
        {
            get
            {
                return TypedInstance.AuthenticationPolicyNames;
            }
        }
        /// <summary>
        /// Policy list carried as a single string rather than a list; it is edited independently of
        /// `AuthenticationPolicyNames`.
        /// </summary>
        public string AuthenticationPolicyList
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAuthenticationPolicyList, out value))
                    return value;
                if (PropertyAuthenticationPolicyList != null && PropertyAuthenticationPolicyList.Value != null)
                    return PropertyAuthenticationPolicyList.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAuthenticationPolicyList != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAuthenticationPolicyList.PropertyId != null && !PropertyAuthenticationPolicyList.IsReadOnly)
                    {
                        AddChangedValue(PropertyAuthenticationPolicyList, value);
                        NotifyPropertyChanged("AuthenticationPolicyList");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAuthenticationPolicyList
        {
            get
            {
                return TypedInstance.AuthenticationPolicyList;
            }
        }
        /// <summary>
        /// Read-only list of door references; there is no setter, so doors cannot be edited through
        /// this controller.
        /// </summary>
        public System.Collections.Generic.List<BACnetDevObjReference> AccessDoors
        {
            get
            {
                // Returns a new empty list each time when the property or its value is missing, so
                // the view always gets a non-null list.
                if (PropertyAccessDoors == null || PropertyAccessDoors.Value == null)
                {
                    return new System.Collections.Generic.List<BACnetDevObjReference>();
                }
                // no changed values for ObjectList objects
                return PropertyAccessDoors.Value;
            }
        }
        /// <summary>
        /// Raw property object for the door references, returned straight from the typed instance.
        /// </summary>
        public BACnetPropertyObjectListBACnetDevObjReference PropertyAccessDoors
        {
            get
            {
                return TypedInstance.AccessDoors;
            }
        }
        /// <summary>
        /// Failed-attempt events held as a string, using the standard string read order and write
        /// guard.
        /// </summary>
        public string FailedAttemptEvents
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyFailedAttemptEvents, out value))
                    return value;
                if (PropertyFailedAttemptEvents != null && PropertyFailedAttemptEvents.Value != null)
                    return PropertyFailedAttemptEvents.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyFailedAttemptEvents != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyFailedAttemptEvents.PropertyId != null && !PropertyFailedAttemptEvents.IsReadOnly)
                    {
                        AddChangedValue(PropertyFailedAttemptEvents, value);
                        NotifyPropertyChanged("FailedAttemptEvents");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyFailedAttemptEvents
        {
            get
            {
                return TypedInstance.FailedAttemptEvents;
            }
        }
        /// <summary>
        /// Alarm events held as a string, read and written like `FailedAttemptEvents`.
        /// </summary>
        public string AccessAlarmEvents
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAccessAlarmEvents, out value))
                    return value;
                if (PropertyAccessAlarmEvents != null && PropertyAccessAlarmEvents.Value != null)
                    return PropertyAccessAlarmEvents.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAccessAlarmEvents != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAccessAlarmEvents.PropertyId != null && !PropertyAccessAlarmEvents.IsReadOnly)
                    {
                        AddChangedValue(PropertyAccessAlarmEvents, value);
                        NotifyPropertyChanged("AccessAlarmEvents");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAccessAlarmEvents
        {
            get
            {
                return TypedInstance.AccessAlarmEvents;
            }
        }
        /// <summary>
        /// Transaction events held as a string; the last editable property before the bulk
        /// notification method.
        /// </summary>
        public string AccessTransactionEvents
        {
            get
            {
                // check for changed value
                string value;
                if (TryGetChangedValueString(PropertyAccessTransactionEvents, out value))
                    return value;
                if (PropertyAccessTransactionEvents != null && PropertyAccessTransactionEvents.Value != null)
                    return PropertyAccessTransactionEvents.Value;
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyAccessTransactionEvents != null)
                {
                    //check property identifier and writable only then can change it.
                    if (PropertyAccessTransactionEvents.PropertyId != null && !PropertyAccessTransactionEvents.IsReadOnly)
                    {
                        AddChangedValue(PropertyAccessTransactionEvents, value);
                        NotifyPropertyChanged("AccessTransactionEvents");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyAccessTransactionEvents
        {
            get
            {
                return TypedInstance.AccessTransactionEvents;
            }
        }

        /// <summary>
        /// Raises a change notification for each bindable name so a view re-reads every value at
        /// once, for example after data is reloaded or pending edits change.
        /// </summary>
        public override void NotifyAll()
        {
            // The base notifications go first, then the access-point names; the names are plain
            // strings, so renaming any property above requires changing the matching string here.
            base.NotifyAll();
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("ActiveAuthenticationPolicy");
            NotifyPropertyChanged("AuthenticationStatus");
            NotifyPropertyChanged("NumberOfAuthenticationPolicies");
            NotifyPropertyChanged("AuthorizationMode");
            NotifyPropertyChanged("VerificationTime");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("FailedAttempts");
            NotifyPropertyChanged("MaxFailedAttempts");
            NotifyPropertyChanged("FailedAttemptsTime");
            NotifyPropertyChanged("Lockout");
            NotifyPropertyChanged("MusterPoint");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("OccupancyUpperLimitEnforced");
            NotifyPropertyChanged("OccupancyLowerLimitEnforced");
            NotifyPropertyChanged("OccupancyCountAdjust");
            NotifyPropertyChanged("ThreatLevel");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("TransactionNotificationClass");
            NotifyPropertyChanged("LockoutRelinquishTime");
            NotifyPropertyChanged("AccompanimentTime");
            NotifyPropertyChanged("PriorityForWriting");
            // `ProfileName` has no property in this class; the name is raised as given, and only a
            // member of that name elsewhere on the controller would respond to it.
            NotifyPropertyChanged("ProfileName");
            NotifyPropertyChanged("ZoneTo");
            NotifyPropertyChanged("ZoneFrom");
            NotifyPropertyChanged("AccessEvent");
            NotifyPropertyChanged("AccessEventTag");
            NotifyPropertyChanged("AccessEventTime");
            NotifyPropertyChanged("AccessEventCredential");
            NotifyPropertyChanged("AccessEventAuthenticationFactor");
            NotifyPropertyChanged("AuthenticationPolicyNames");
            NotifyPropertyChanged("AuthenticationPolicyList");
            NotifyPropertyChanged("AccessDoors");
            NotifyPropertyChanged("FailedAttemptEvents");
            NotifyPropertyChanged("AccessAlarmEvents");
            NotifyPropertyChanged("AccessTransactionEvents");
            // `DataLoadedTimeStamp` and `OutOfService` are raised last; the raw `Property...`
            // members and the timestamp and message-text list properties are not included in this
            // list.
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("OutOfService");
        }
        #endregion
    }
}

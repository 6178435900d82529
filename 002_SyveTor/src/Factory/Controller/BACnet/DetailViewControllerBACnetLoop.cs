/*
 * Presents the properties of a BACnet loop object to a data-bound detail view and holds the user's
 * edits as pending changes. Each scalar view property first asks the base class for a pending edit
 * through a TryGetChangedValue helper. If there is none, it falls back to the current Value of the
 * matching property object on the loop instance. Most setters check that the property object
 * exists, has a property id and is not read-only, then stage the value with AddChangedValue and
 * raise a change notification. The three-bit flag sets are edited one bit at a time by rebuilding
 * the whole array from the sibling getters. NotifyAll refreshes every scalar view property
 * declared here, after the base class has refreshed its own properties.
 */
#region Using Directives

using System;
using System.Collections;


using SyveTor.Model.BACnet;
using SyveTor.Factory.Controller;

#endregion

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Detail controller for loop objects. Apart from the read-multiple flag, all of its state is
    /// in the wrapped instance and in the pending changes kept by the base class. Every getter and
    /// setter below goes through those pending changes.
    /// </summary>
    public class DetailViewControllerBACnetLoop : DetailViewControllerBACnet
    {
        #region Private Fields
        /// <summary>
        /// Copied once from the loop object at construction. Being a bool, it is a snapshot and
        /// does not follow later changes to DeviceSupportsPropReadMultiple.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;
        #endregion

        #region Constructor
        /// <summary>
        /// The loop object goes to the base class with null as the second base argument.
        /// TypedInstance below expects the base Instance to be a BACnetObjectLoop.
        /// </summary>
        public DetailViewControllerBACnetLoop(BACnetObjectLoop bacObj) : base(bacObj, null)
        {
            // This line dereferences bacObj, so a null loop object cannot produce a usable
            // controller.
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }
        #endregion

        #region Helper Properties
        /// <summary>
        /// Uses "as", so it yields null instead of throwing when Instance is null or of another
        /// type. Every Property accessor below dereferences this result directly and would then
        /// throw NullReferenceException.
        /// </summary>
        private BACnetObjectLoop TypedInstance
        {
            get { return this.Instance as BACnetObjectLoop; }
        }
        #endregion

        #region View Properties

        // Event message text
        public string EventMessageTextToFault { get { return this.TypedInstance.EventMessageTextToFault; } }
        /// <summary>
        /// The event message text members pass straight through to the loop object. They have no
        /// pending-change lookup and no setter, so they show only the instance's current strings
        /// and cannot be edited from the view.
        /// </summary>
        public string EventMessageTextToNormal { get { return this.TypedInstance.EventMessageTextToNormal; } }
        public string EventMessageTextToOffNormal { get { return this.TypedInstance.EventMessageTextToOffNormal; } }
        public string EventMessageTextToFaultTimeStamp { get { return this.TypedInstance.EventMessageTextToFaultTimeStamp; } }
        public string EventMessageTextToNormalTimeStamp { get { return this.TypedInstance.EventMessageTextToNormalTimeStamp; } }
        public string EventMessageTextToOffNormalTimeStamp { get { return this.TypedInstance.EventMessageTextToOffNormalTimeStamp; } }
        /// <summary>
        /// Exposes the list property object itself, for bindings that need the property object
        /// rather than one of the strings above.
        /// </summary>
        public BACnetPropertyObjectListString PropertyEventMessageText { get { return this.TypedInstance.EventMessageText; } }
        
        // Acked transitions
        public bool AckedTransitionsToOffNormal
        {
            // Reads bit 0 of the three-bit acked-transitions array. The setters below lay the bits
            // out as {ToOffNormal, ToFault, ToNormal}. A staged edit takes priority over the
            // device value, so the view shows what the user has set but not yet written.
            get
            {
                BitArray b;
                // TryGetChangedValueBitArray reports whether an edit for this property is pending
                // and, if so, hands back the staged array.
                if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out b))
                {
                    return b.Get(0);                    
                }
                else
                {
                    bool val = false;
                    // The device value is used only when exactly three bits are present. A missing
                    // property object, a null array or any other length reads as false. For
                    // example, a two-bit array gives false here even if its bit 0 is set.
                    if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3)
                    {
                        val = this.PropertyAckedTransitions.Value.Get(0);
                    }
                    return val;
                }
            }
            set
            {
                // A write is dropped without any notification when there is no instance or
                // property object, the property has no id, or it is read-only. In that case the
                // view keeps showing the previous value.
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // The whole array is rebuilt because one pending value is stored per
                        // property, not per bit. The other two bits come from their own getters,
                        // which return staged bits first. Example: with {false, true, false}
                        // staged, setting this flag to true stages {true, true, false`}, so the
                        // pending ToFault edit is kept.
                        var propVal = new bool[] { value, this.AckedTransitionsToFault, this.AckedTransitionsToNormal };
                        // new BitArray(bool[]) takes the flags in array order, so the bit indices
                        // line up with the getters' Get(0), Get(1) and Get(2).
                        AddChangedValue(this.PropertyAckedTransitions, new BitArray(propVal));
                        // Only this flag's name is raised. The sibling flags keep their values, so
                        // they need no refresh.
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }
        public bool AckedTransitionsToFault
        {
            // Reads bit 1 of the same array, preferring a staged value. For the device value it
            // applies the same exactly-three-bits rule as the ToOffNormal getter.
            get
            {
                BitArray b;
                if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out b))
                {
                    return b.Get(1);
                }
                else
                {
                    bool val = false;
                    // Any length other than three, or a null array or property object, makes this
                    // flag read false.
                    if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3)
                    {
                        val = this.PropertyAckedTransitions.Value.Get(1);
                    }
                    return val;
                }
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // Keeps bits 0 and 2 from their getters and replaces the middle bit.
                        // Example: with no staged edit and a device array of {true, false, true},
                        // setting this to true stages {true, true, true}.
                        var propVal = new bool[] { this.AckedTransitionsToOffNormal, value, this.AckedTransitionsToNormal };
                        AddChangedValue(this.PropertyAckedTransitions, new BitArray(propVal));
                        NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
        }
        public bool AckedTransitionsToNormal
        {
            // Reads bit 2 of the acked-transitions array, staged value first, otherwise the device
            // bit if the array has exactly three bits.
            get
            {
                BitArray b;
                if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out b))
                {
                    return b.Get(2);
                }
                else
                {
                    bool val = false;
                    if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3)
                    {
                        val = this.PropertyAckedTransitions.Value.Get(2);
                    }
                    return val;
                }
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // Replaces only the last bit. Because each bit setter stages the full
                        // array, edits to different bits build up in one pending value instead of
                        // overwriting each other. Example: set ToOffNormal true, then ToNormal
                        // true, on an all-false device array; the result is {true, false, true}.
                        var propVal = new bool[] { this.AckedTransitionsToOffNormal, this.AckedTransitionsToFault, value };
                        AddChangedValue(this.PropertyAckedTransitions, new BitArray(propVal));
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }
        /// <summary>
        /// Property object shared by the three acked-transition flags. Their setters also read its
        /// PropertyId and IsReadOnly to decide whether an edit is accepted.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions { get { return this.TypedInstance.AckedTransitions; } }

        // Notification class
        public uint NotificationClass
        {
            // Returns the pending unsigned value if one is staged, otherwise the device value. A
            // missing property object reads as 0, which a view cannot tell apart from a stored
            // class number of 0.
            get
            {
                uint ntfClass;
                if (TryGetChangedValueUInt(this.PropertyNotificationClass, out ntfClass))
                {
                    return ntfClass;
                }
                else
                {
                    if(this.PropertyNotificationClass != null) return this.PropertyNotificationClass.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyNotificationClass != null)
                {
                    // Only properties with a PropertyId are staged. Without one, the edit is
                    // dropped even if the property is writable.
                    if (PropertyNotificationClass.PropertyId.HasValue && !PropertyNotificationClass.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyNotificationClass, value);
                        NotifyPropertyChanged("NotificationClass");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyNotificationClass { get { return this.TypedInstance.NotificationClass; } }

        // TimeDelay
        public uint TimeDelay
        {
            // Follows the same order as NotificationClass: staged value, then device value, then 0
            // when the property object is missing. Because the type is uint, the setter never
            // receives a negative delay.
            get
            {
                uint timeDelay;
                if (TryGetChangedValueUInt(this.PropertyTimeDelay, out timeDelay))
                {
                    return timeDelay;
                }
                else
                {
                    if (this.PropertyTimeDelay != null) return this.PropertyTimeDelay.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyTimeDelay != null)
                {
                    if (PropertyTimeDelay.PropertyId.HasValue && !PropertyTimeDelay.IsReadOnly)
                    {
                        // The value is only staged here, not written to the device. The getter
                        // above returns it for as long as the change stays pending.
                        AddChangedValue(this.PropertyTimeDelay, value);
                        NotifyPropertyChanged("TimeDelay");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyTimeDelay { get { return this.TypedInstance.TimeDelay; } }

        // Event enable
        public bool EventEnableToFault
        {
            // Reads bit 1 of the event-enable array. It uses the same {ToOffNormal, ToFault,
            // ToNormal} layout and exactly-three-bits rule as the acked-transition flags.
            get
            {
                BitArray b;
                if (TryGetChangedValueBitArray(this.PropertyEventEnable, out b))
                {
                    return b.Get(1);
                }
                else
                {
                    bool val = false;
                    // As with the acked transitions, a device array of the wrong length reads
                    // false rather than throwing.
                    if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3)
                    {
                        val = this.PropertyEventEnable.Value.Get(1);
                    }
                    return val;
                }
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        // Rebuilds the array from the sibling getters. Example: with a device
                        // array of {true, true, true}, no staged edit and value false, this stages
                        // {true, false, true}.
                        var propVal = new bool[] { this.EventEnableToOffNormal, value, this.EventEnableToNormal };
                        AddChangedValue(this.PropertyEventEnable, new BitArray(propVal));
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
        }
        public bool EventEnableToNormal
        {
            // Reads bit 2 of the event-enable array: the staged value first, otherwise false
            // unless the device array has exactly three bits.
            get
            {
                BitArray b;
                if (TryGetChangedValueBitArray(this.PropertyEventEnable, out b))
                {
                    return b.Get(2);
                }
                else
                {
                    bool val = false;
                    if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3)
                    {
                        val = this.PropertyEventEnable.Value.Get(2);
                    }
                    return val;
                }
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        // Only the last element comes from value. The first two are read through
                        // their getters, so a pending change to either one survives this edit.
                        var propVal = new bool[] { this.EventEnableToOffNormal, this.EventEnableToFault,value };
                        AddChangedValue(this.PropertyEventEnable, new BitArray(propVal));
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
        }
        public bool EventEnableToOffNormal
        {
            // Reads bit 0 of the event-enable array, staged value first.
            get
            {
                BitArray b;
                if (TryGetChangedValueBitArray(this.PropertyEventEnable, out b))
                {
                    return b.Get(0);
                }
                else
                {
                    bool val = false;
                    if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3)
                    {
                        val = this.PropertyEventEnable.Value.Get(0);
                    }
                    return val;
                }
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        // Puts value first and keeps bits 1 and 2 from their getters, in the same
                        // way as the AckedTransitionsToOffNormal setter does for its array.
                        var propVal = new bool[] { value, this.EventEnableToFault, this.EventEnableToNormal };
                        AddChangedValue(this.PropertyEventEnable, new BitArray(propVal));
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }public BACnetPropertyObjectBitArray PropertyEventEnable { get { return this.TypedInstance.EventEnable; } }

        // Event time stamps
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps { get { return this.TypedInstance.EventTimeStamps; } }

        // NotifyType
        public int NotifyType
        {
            // A signed integer value: the staged edit first, then the device value, and 0 when
            // there is no property object. A stored 0 and a missing property look the same to the
            // view.
            get
            {
                int notifyType;
                if (TryGetChangedValueInt(this.PropertyNotifyType, out notifyType))
                {
                    return notifyType;
                }
                else
                {
                    if (this.PropertyNotifyType != null) return this.PropertyNotifyType.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyNotifyType != null)
                {
                    if (PropertyNotifyType.PropertyId.HasValue && !PropertyNotifyType.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyNotifyType, value);
                        NotifyPropertyChanged("NotifyType");
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyNotifyType { get { return this.TypedInstance.NotifyType; } }

        // Event state
        public int EventState
        {
            // Follows the same pattern as NotifyType. It is staged like any other property, and
            // the read-only check in the setter decides whether the view can change it at all.
            get
            {
                int eventState;
                if (TryGetChangedValueInt(this.PropertyEventState, out eventState))
                {
                    return eventState;
                }
                else
                {
                    if (this.PropertyEventState != null) return this.PropertyEventState.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyEventState != null)
                {
                    // IsReadOnly is read on every set, so whether an edit is accepted depends on
                    // the property object's state at that moment.
                    if (PropertyEventState.PropertyId.HasValue && !PropertyEventState.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyEventState, value);
                        NotifyPropertyChanged("EventState");
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyEventState { get { return this.TypedInstance.EventState; } }

        // Present value
        public float PresentValue
        {
            // The float present value, staged edit first, then the device value, then 0 when there
            // is no property object. Bound views also get a refresh for this name when
            // OutOfService is set.
            get
            {
                float val;
                if (TryGetChangedValueFloat(this.PropertyPresentValue, out val))
                {
                    return val; ;
                }
                else
                {
                    if (this.PropertyPresentValue != null) return this.PropertyPresentValue.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyPresentValue != null)
                {
                    // Acceptance depends on IsReadOnly at the moment of the set. The view is told
                    // to re-read this property whenever OutOfService changes.
                    if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyPresentValue, value);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyPresentValue { get { return this.TypedInstance.PresentValue; } }

        // Action
        public uint Action
        {
            // An unsigned action value: the staged edit first, otherwise the device value, or 0
            // without a property object.
            get
            {
                uint iAction;
                if (TryGetChangedValueUInt(this.PropertyAction, out iAction))
                {
                    return iAction;
                }
                else
                {
                    if (this.PropertyAction != null) return this.PropertyAction.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyAction != null)
                {
                    if (PropertyAction.PropertyId.HasValue && !PropertyAction.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyAction, value);
                        NotifyPropertyChanged("Action");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyAction { get { return this.TypedInstance.Action; } }
       
        // Output units
        public int OutputUnit
        {
            // The output unit has no null fallback. When nothing is staged, it reads Value
            // directly, so PropertyOutputUnit must be non-null here; there is no default of 0.
            get
            {
                int outputUnit;
                if (TryGetChangedValueInt(this.PropertyOutputUnit, out outputUnit))
                {
                    return outputUnit;
                }
                else
                {
                    return this.PropertyOutputUnit.Value;
                }
            }
            set
            {
                if (Instance != null && PropertyOutputUnit != null)
                {
                    // This setter checks only for an instance, a property object and an id. It
                    // stages the value without an IsReadOnly test and raises no notification, so a
                    // bound view sees the new unit only on the next NotifyAll.
                    if (PropertyOutputUnit.PropertyId.HasValue)
                    {
                        AddChangedValue(this.PropertyOutputUnit, value);
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyOutputUnit { get { return this.TypedInstance.OutputUnits; } }

        // ControlledVariableUnit
        public int ControlledVariableUnit
        {
            // Like OutputUnit, this getter needs a non-null property object whenever no edit is
            // staged.
            get
            {
                int controlledVariableUnit;
                if (TryGetChangedValueInt(this.PropertyControlledVariableUnit, out controlledVariableUnit))
                {
                    return controlledVariableUnit;
                }
                else
                {
                    return this.PropertyControlledVariableUnit.Value;
                }
            }
            set
            {
                if (Instance != null && PropertyControlledVariableUnit != null)
                {
                    // Staged without a read-only test or a change notification, the same as the
                    // other unit setters.
                    if (PropertyControlledVariableUnit.PropertyId.HasValue)
                    {
                        AddChangedValue(this.PropertyControlledVariableUnit, value);
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyControlledVariableUnit { get { return this.TypedInstance.ControlledVariableUnits; } }

        // ProportionalConstantUnit
        public int ProportionalConstantUnit
        {
            // The pending value comes first. Otherwise the property object's Value is read
            // directly, so the object must be present.
            get
            {
                int proportionalConstantUnit;
                if (TryGetChangedValueInt(this.PropertyProportionalConstantUnit, out proportionalConstantUnit))
                {
                    return proportionalConstantUnit;
                }
                else
                {
                    return this.PropertyProportionalConstantUnit.Value;
                }
            }
            set
            {
                if (Instance != null && PropertyProportionalConstantUnit != null)
                {
                    // Like the other unit setters, this stages silently; the refresh comes from
                    // NotifyAll.
                    if (PropertyProportionalConstantUnit.PropertyId.HasValue)
                    {
                        AddChangedValue(this.PropertyProportionalConstantUnit, value);
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyProportionalConstantUnit { get { return this.TypedInstance.ProportionalConstantUnits; } }

        // IntegralConstantUnit
        public int IntegralConstantUnit
        {
            // Reads the staged integral unit or, if none is staged, the device value. A null
            // property object is not handled on this path.
            get
            {
                int integralConstantUnit;
                if (TryGetChangedValueInt(this.PropertyIntegralConstantUnit, out integralConstantUnit))
                {
                    return integralConstantUnit;
                }
                else
                {
                    return this.PropertyIntegralConstantUnit.Value;
                }
            }
            set
            {
                if (Instance != null && PropertyIntegralConstantUnit != null)
                {
                    // Staged without an IsReadOnly check and without a notification.
                    if (PropertyIntegralConstantUnit.PropertyId.HasValue)
                    {
                        AddChangedValue(this.PropertyIntegralConstantUnit, value);
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyIntegralConstantUnit { get { return this.TypedInstance.IntegralConstantUnits; } }

        // DerivativeConstantUnit
        public int DerivativeConstantUnit
        {
            // Reads the staged derivative unit or, if none is staged, the device value, with no 0
            // default for a missing property object.
            get
            {
                int derivativeConstantUnit;
                if (TryGetChangedValueInt(this.PropertyDerivativeConstantUnit, out derivativeConstantUnit))
                {
                    return derivativeConstantUnit;
                }
                else
                {
                    return this.PropertyDerivativeConstantUnit.Value;
                }
            }
            set
            {
                if (Instance != null && PropertyDerivativeConstantUnit != null)
                {
                    // The last of the five unit setters; it stages silently, in the same way as
                    // the other four.
                    if (PropertyDerivativeConstantUnit.PropertyId.HasValue)
                    {
                        AddChangedValue(this.PropertyDerivativeConstantUnit, value);
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyDerivativeConstantUnit { get { return this.TypedInstance.DerivativeConstantUnits; } }

        // Out of service
        public bool OutOfService
        {
            // A missing property object reads as false rather than throwing. A staged edit takes
            // priority over the device flag.
            get
            {
                bool outOfService;
                if (TryGetChangedValueBool(this.PropertyOutOfService, out outOfService))
                {
                    return outOfService;
                }
                else
                {
                    return this.PropertyOutOfService != null && this.PropertyOutOfService.Value;
                }
            }
            set
            {
                if (Instance != null && PropertyOutOfService != null)
                {
                    if (PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
                    {
                        // The flag is staged before any notification is raised. Handlers that read
                        // OutOfService during these notifications therefore already get the
                        // pending value from the getter above.
                        AddChangedValue(this.PropertyOutOfService, value);
                        NotifyPropertyChanged("OutOfService");
                        // also notify prop present value & present value about a change bec. they can become r/o
                        NotifyPropertyChanged("PropertyPresentValue");
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyOutOfService { get { return this.TypedInstance.OutOfService; } }

        // SetpointReference
        public string SetpointReference
        {
            // The string references fall back to string.Empty when the property object or its
            // Value is null. On that path, bindings never receive null from the device side.
            get
            {
                string iSetpointReference;
                if (TryGetChangedValueString(this.PropertySetpointReference, out iSetpointReference))
                {
                    return iSetpointReference;
                }
                else
                {
                    return this.PropertySetpointReference != null && this.PropertySetpointReference.Value != null ? this.PropertySetpointReference.Value : string.Empty;
                }
            }
            set
            {
                if (Instance != null && PropertySetpointReference != null)
                {
                    // The reference text is staged as given; this setter does no format or length
                    // check.
                    if (PropertySetpointReference.PropertyId.HasValue && !PropertySetpointReference.IsReadOnly)
                    {
                        AddChangedValue(this.PropertySetpointReference, value);
                        NotifyPropertyChanged("SetpointReference");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertySetpointReference { get { return this.TypedInstance.SetpointReference; } }

        // UpdateInterval
        public uint UpdateInterval
        {
            // An unsigned interval: the staged edit first, then the device value, and 0 without a
            // property object.
            get
            {
                uint updateInterval;
                if (TryGetChangedValueUInt(this.PropertyUpdateInterval, out updateInterval))
                {
                    return updateInterval;
                }
                else
                {
                    if (this.PropertyUpdateInterval != null) return this.PropertyUpdateInterval.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyUpdateInterval != null)
                {
                    if (PropertyUpdateInterval.PropertyId.HasValue && !PropertyUpdateInterval.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyUpdateInterval, value);
                        NotifyPropertyChanged("UpdateInterval");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyUpdateInterval { get { return this.TypedInstance.UpdateInterval; } }

        // PriorityForWriting
        public uint PriorityForWriting
        {
            // The staged priority first, otherwise the device value or 0.
            get
            {
                uint priorityForWriting;
                if (TryGetChangedValueUInt(this.PropertyPriorityForWriting, out priorityForWriting))
                {
                    return priorityForWriting;
                }
                else
                {
                    if (this.PropertyPriorityForWriting != null) return this.PropertyPriorityForWriting.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyPriorityForWriting != null)
                {
                    // No range check is made in this setter; any uint value that passes the id and
                    // read-only checks is staged.
                    if (PropertyPriorityForWriting.PropertyId.HasValue && !PropertyPriorityForWriting.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyPriorityForWriting, value);
                        NotifyPropertyChanged("PriorityForWriting");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyPriorityForWriting { get { return this.TypedInstance.PriorityForWriting; } }

        // Deadband
        public float Deadband
        {
            // A float deadband: the staged value first, otherwise the device value, with 0 when
            // the property object is missing.
            get
            {
                float deadband;
                if (TryGetChangedValueFloat(this.PropertyDeadband, out deadband))
                {
                    return deadband;
                }
                else
                {
                    if (this.PropertyDeadband != null) return this.PropertyDeadband.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyDeadband != null)
                {
                    if (PropertyDeadband.PropertyId.HasValue && !PropertyDeadband.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyDeadband, value);
                        NotifyPropertyChanged("Deadband");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyDeadband { get { return this.TypedInstance.Deadband; } }

        // ControlledVariableValue
        public float ControlledVariableValue
        {
            // The float controlled-variable value, read with the same staged-then-device order.
            // Whether the view can edit it depends on the read-only check in the setter below.
            get
            {
                float controlledVariableValue;
                if (TryGetChangedValueFloat(this.PropertyControlledVariableValue, out controlledVariableValue))
                {
                    return controlledVariableValue;
                }
                else
                {
                    if (this.PropertyControlledVariableValue != null) return this.PropertyControlledVariableValue.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyControlledVariableValue != null)
                {
                    if (PropertyControlledVariableValue.PropertyId.HasValue && !PropertyControlledVariableValue.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyControlledVariableValue, value);
                        NotifyPropertyChanged("ControlledVariableValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyControlledVariableValue { get { return this.TypedInstance.ControlledVariableValue; } }

        // Setpoint
        public float Setpoint
        {
            // The staged setpoint first, then the device setpoint, then 0.
            get
            {
                float setpoint;
                if (TryGetChangedValueFloat(this.PropertySetpoint, out setpoint))
                {
                    return setpoint;
                }
                else
                {
                    if (this.PropertySetpoint != null) return this.PropertySetpoint.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertySetpoint != null)
                {
                    if (PropertySetpoint.PropertyId.HasValue && !PropertySetpoint.IsReadOnly)
                    {
                        AddChangedValue(this.PropertySetpoint, value);
                        NotifyPropertyChanged("Setpoint");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertySetpoint { get { return this.TypedInstance.Setpoint; } }

        // ProportionalConstant
        public float ProportionalConstant
        {
            // The proportional, integral and derivative constants all follow the same pattern:
            // staged value, device value, or 0 without a property object.
            get
            {
                float proportionalConstant;
                if (TryGetChangedValueFloat(this.PropertyProportionalConstant, out proportionalConstant))
                {
                    return proportionalConstant;
                }
                else
                {
                    if (this.PropertyProportionalConstant != null) return this.PropertyProportionalConstant.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyProportionalConstant != null)
                {
                    // Each constant is staged on its own. Nothing here ties it to the unit
                    // properties above, which are stored separately.
                    if (PropertyProportionalConstant.PropertyId.HasValue && !PropertyProportionalConstant.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyProportionalConstant, value);
                        NotifyPropertyChanged("ProportionalConstant");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyProportionalConstant { get { return this.TypedInstance.ProportionalConstant; } }

        // IntegralConstant
        public float IntegralConstant
        {
            // The staged integral constant first, otherwise the device value or 0.
            get
            {
                float integralConstant;
                if (TryGetChangedValueFloat(this.PropertyIntegralConstant, out integralConstant))
                {
                    return integralConstant;
                }
                else
                {
                    if (this.PropertyIntegralConstant != null) return this.PropertyIntegralConstant.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyIntegralConstant != null)
                {
                    if (PropertyIntegralConstant.PropertyId.HasValue && !PropertyIntegralConstant.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyIntegralConstant, value);
                        NotifyPropertyChanged("IntegralConstant");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyIntegralConstant { get { return this.TypedInstance.IntegralConstant; } }

        // DerivativeConstant
        public float DerivativeConstant
        {
            // The staged derivative constant first, otherwise the device value or 0.
            get
            {
                float derivativeConstant;
                if (TryGetChangedValueFloat(this.PropertyDerivativeConstant, out derivativeConstant))
                {
                    return derivativeConstant;
                }
                else
                {
                    if (this.PropertyDerivativeConstant != null) return this.PropertyDerivativeConstant.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyDerivativeConstant != null)
                {
                    if (PropertyDerivativeConstant.PropertyId.HasValue && !PropertyDerivativeConstant.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyDerivativeConstant, value);
                        NotifyPropertyChanged("DerivativeConstant");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyDerivativeConstant { get { return this.TypedInstance.DerivativeConstant; } }

        // Bias
        public float Bias
        {
            // The float bias, read in the same staged-then-device order.
            get
            {
                float bias;
                if (TryGetChangedValueFloat(this.PropertyBias, out bias))
                {
                    return bias;
                }
                else
                {
                    if (this.PropertyBias != null) return this.PropertyBias.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyBias != null)
                {
                    if (PropertyBias.PropertyId.HasValue && !PropertyBias.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyBias, value);
                        NotifyPropertyChanged("Bias");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyBias { get { return this.TypedInstance.Bias; } }

        // MaximumOutput
        public float MaximumOutput
        {
            // The staged maximum output first, otherwise the device value or 0.
            get
            {
                float maximumOutput;
                if (TryGetChangedValueFloat(this.PropertyMaximumOutput, out maximumOutput))
                {
                    return maximumOutput;
                }
                else
                {
                    if (this.PropertyMaximumOutput != null) return this.PropertyMaximumOutput.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyMaximumOutput != null)
                {
                    // Maximum and minimum outputs are staged independently. This setter does not
                    // compare the value with MinimumOutput, so a pending maximum below the minimum
                    // is accepted.
                    if (PropertyMaximumOutput.PropertyId.HasValue && !PropertyMaximumOutput.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyMaximumOutput, value);
                        NotifyPropertyChanged("MaximumOutput");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyMaximumOutput { get { return this.TypedInstance.MaximumOutput; } }

        // MinimumOutput
        public float MinimumOutput
        {
            // The staged minimum output first, otherwise the device value or 0.
            get
            {
                float minimumOutput;
                if (TryGetChangedValueFloat(this.PropertyMinimumOutput, out minimumOutput))
                {
                    return minimumOutput;
                }
                else
                {
                    if (this.PropertyMinimumOutput != null) return this.PropertyMinimumOutput.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyMinimumOutput != null)
                {
                    // Like the maximum, this is staged without any cross-check against the other
                    // output limit.
                    if (PropertyMinimumOutput.PropertyId.HasValue && !PropertyMinimumOutput.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyMinimumOutput, value);
                        NotifyPropertyChanged("MinimumOutput");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyMinimumOutput { get { return this.TypedInstance.MinimumOutput; } }

        // CovIncrement
        public float CovIncrement
        {
            // The float COV increment, with the staged value taking priority and 0 when the
            // property object is missing.
            get
            {
                float covIncrement;
                if (TryGetChangedValueFloat(this.PropertyCovIncrement, out covIncrement))
                {
                    return covIncrement;
                }
                else
                {
                    if (this.PropertyCovIncrement != null) return this.PropertyCovIncrement.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyCovIncrement != null)
                {
                    if (PropertyCovIncrement.PropertyId.HasValue && !PropertyCovIncrement.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyCovIncrement, value);
                        NotifyPropertyChanged("CovIncrement");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyCovIncrement { get { return this.TypedInstance.CovIncrement; } }

        // ErrorLimit
        public float ErrorLimit
        {
            // The float error limit, following the same staged-then-device order as the other
            // real-valued properties.
            get
            {
                float errorLimit;
                if (TryGetChangedValueFloat(this.PropertyErrorLimit, out errorLimit))
                {
                    return errorLimit;
                }
                else
                {
                    if (this.PropertyErrorLimit != null) return this.PropertyErrorLimit.Value;
                    else return 0;
                }
            }
            set
            {
                if (Instance != null && PropertyErrorLimit != null)
                {
                    if (PropertyErrorLimit.PropertyId.HasValue && !PropertyErrorLimit.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyErrorLimit, value);
                        NotifyPropertyChanged("ErrorLimit");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyErrorLimit { get { return this.TypedInstance.ErrorLimit; } }

        // ManipulatedVariableReference
        public string ManipulatedVariableReference
        {
            // Returns the staged reference text if present, otherwise the device string, or
            // string.Empty when the property object or its Value is null.
            get
            {
                string iManipulatedVariableReference;
                if (TryGetChangedValueString(this.PropertyManipulatedVariableReference, out iManipulatedVariableReference))
                {
                    return iManipulatedVariableReference;
                }
                else
                {
                    return this.PropertyManipulatedVariableReference != null && this.PropertyManipulatedVariableReference.Value != null ? this.PropertyManipulatedVariableReference.Value : string.Empty;
                }
            }
            set
            {
                if (Instance != null && PropertyManipulatedVariableReference != null)
                {
                    if (PropertyManipulatedVariableReference.PropertyId.HasValue && !PropertyManipulatedVariableReference.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyManipulatedVariableReference, value);
                        NotifyPropertyChanged("ManipulatedVariableReference");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyManipulatedVariableReference { get { return this.TypedInstance.ManipulatedVariableReference; } }

        // ControlledVariableReference
        public string ControlledVariableReference
        {
            // Returns the staged reference text if present, otherwise the device string, or
            // string.Empty when the property object or its Value is null.
            get
            {
                string iControlledVariableReference;
                if (TryGetChangedValueString(this.PropertyControlledVariableReference, out iControlledVariableReference))
                {
                    return iControlledVariableReference;
                }
                else
                {
                    return this.PropertyControlledVariableReference != null && this.PropertyControlledVariableReference.Value != null ? this.PropertyControlledVariableReference.Value : string.Empty;
                }
            }
            set
            {
                if (Instance != null && PropertyControlledVariableReference != null)
                {
                    // Staged only when the property has an id and is writable; otherwise the edit
                    // is dropped silently.
                    if (PropertyControlledVariableReference.PropertyId.HasValue && !PropertyControlledVariableReference.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyControlledVariableReference, value);
                        NotifyPropertyChanged("ControlledVariableReference");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyControlledVariableReference { get { return this.TypedInstance.ControlledVariableReference; } }
        #endregion

        #region Public Methods
        /// <summary>
        /// Raises a change notification for each scalar view property declared in this class, after
        /// the base class has raised its own, so a bound view re-reads everything after the
        /// instance or the pending changes have been replaced. The Property object accessors are
        /// not named here. A new scalar view property must be added to this list, or it refreshes
        /// only through its own setter.
        /// </summary>
        public override void NotifyAll()
        {
            // Calling the base first keeps the base class's own properties refreshed too; this
            // override only adds the loop-specific names.
            base.NotifyAll();
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            // Each flag name is raised separately. Every flag getter reads the same shared bit
            // array and picks out its own bit.
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("TimeDelay");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("Action");
            // The five unit properties are refreshed only through this method, because their
            // setters raise no notification of their own.
            NotifyPropertyChanged("OutputUnit");
            NotifyPropertyChanged("ControlledVariableUnit");
            NotifyPropertyChanged("ProportionalConstantUnit");
            NotifyPropertyChanged("IntegralConstantUnit");
            NotifyPropertyChanged("DerivativeConstantUnit");
            // OutOfService is refreshed here together with PresentValue above, so the view
            // re-reads both after a bulk refresh.
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("SetpointReference");
            NotifyPropertyChanged("UpdateInterval");
            NotifyPropertyChanged("PriorityForWriting");
            NotifyPropertyChanged("Deadband");
            NotifyPropertyChanged("ControlledVariableValue");
            NotifyPropertyChanged("Setpoint");
            NotifyPropertyChanged("ProportionalConstant");
            NotifyPropertyChanged("IntegralConstant");
            NotifyPropertyChanged("DerivativeConstant");
            NotifyPropertyChanged("Bias");
            NotifyPropertyChanged("MaximumOutput");
            NotifyPropertyChanged("MinimumOutput");
            NotifyPropertyChanged("CovIncrement");
            NotifyPropertyChanged("ErrorLimit");
            NotifyPropertyChanged("ManipulatedVariableReference");
            NotifyPropertyChanged("ControlledVariableReference");
        }
        #endregion
    }
}

/*
 * Exposes the properties of a BACnet access zone object to a detail view as bindable values, and
 * holds edits as pending changes instead of writing them straight into the object. Each editable
 * getter first asks the base class's TryGetChangedValue helpers for a staged value, then falls
 * back to the Value of the matching property object reached through TypedInstance, and finally to
 * a default such as null, an empty string, zero or false. Setters stage a change with
 * AddChangedValue only when the instance and property object exist, the property has an id and is
 * not read-only, and then raise a change notification under the property's own name. The three-bit
 * acked-transitions and event-enable flags are edited one bit at a time by rebuilding the whole
 * array from the other two bits' current values. NotifyAll refreshes every display value after the
 * base class has refreshed its own.
 */
using System;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model.BACnet;
using System.Collections;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Control logic applied in Access Zone 
    /// </summary>
    public class DetailViewControllerBACnetAccessZone : DetailViewControllerBACnet
    {
        #region Private fields

        /// <summary>
        /// Flag to indicate if the device supports ReadPropertyMultiple
        /// </summary>
        readonly bool _deviceSupportsReadPropMultiple;

        #endregion

        #region Constructors

        /// <summary>
        /// constructor creating controller from the given access zone object
        /// the Instance operational functionality is controlled mainly in the appropriate instance class
        /// this is why the casting of the instance is implemented
        /// </summary>
        public DetailViewControllerBACnetAccessZone(BACnetObjectAccessZone bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            // Read once from the zone object passed in, so later changes to that flag on the
            // object do not show here; readonly keeps the captured value fixed for the
            // controller's life.
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        #endregion

        #region Typed properties for class-specific purposes

        /// <summary>
        /// Typed view of the base class's Instance; the as cast yields null instead of throwing
        /// when Instance is not an access zone, and every Property accessor below goes through this
        /// getter on each call.
        /// </summary>
        private BACnetObjectAccessZone TypedInstance { get { return Instance as BACnetObjectAccessZone; } }

        #region AccessZone instance properties

        /// <summary>
        /// Date-time of the last credential removal; it has no setter, and it falls back to null
        /// when there is neither a staged change nor a stored value.
        /// </summary>
        public BACnetDateTime LastCredentialRemovedTime
        {
            get 
            {
                BACnetDateTime last;
                // A staged value wins over the stored one, so the view shows what was edited
                // before it is written; the stored value is used only when both the property
                // object and its Value are non-null.
                return TryGetChangedValueBACnetDateTime(PropertyLastCredentialRemovedTime, out last)
                    ? last
                    : PropertyLastCredentialRemovedTime != null && PropertyLastCredentialRemovedTime.Value != null
                        ? PropertyLastCredentialRemovedTime.Value
                        : null;
            }
        }

        /// <summary>
        /// Raw property object behind the typed value; it is the key used for the staged-change
        /// lookup, so getters and setters of one value must use the same accessor.
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime PropertyLastCredentialRemovedTime { get { return TypedInstance.LastCredentialRemovedTime; } }

        /// <summary>
        /// Same lookup order as LastCredentialRemovedTime: staged change first, then stored value,
        /// then null.
        /// </summary>
        public BACnetDateTime LastCredentialAddedTime
        {
            get
            {
                BACnetDateTime last;
                return TryGetChangedValueBACnetDateTime(PropertyLastCredentialAddedTime, out last)
                    ? last
                    : PropertyLastCredentialAddedTime != null && PropertyLastCredentialAddedTime.Value != null
                        ? PropertyLastCredentialAddedTime.Value
                        : null;
            }
        }

        public BACnetPropertyObjectBACnetDateTime PropertyLastCredentialAddedTime { get { return TypedInstance.LastCredentialAddedTime; } }
        /// <summary>
        /// The time-stamp array and the message-text list are exposed only as raw property objects,
        /// with no typed wrapper or staged-change lookup in this class.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps { get { return TypedInstance.EventTimeStamps; } }
        public BACnetPropertyObjectListString PropertyEventMessageText { get { return TypedInstance.EventMessageText; } }

        /// <summary>
        /// These six strings come straight from the zone object with no staged-change lookup and no
        /// setter, so the view always sees the object's own text for them.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp { get { return TypedInstance.EventMessageTextToFaultTimeStamp; } }
        public string EventMessageTextToNormalTimeStamp { get { return TypedInstance.EventMessageTextToNormalTimeStamp; } }
        public string EventMessageTextToOffNormal { get { return TypedInstance.EventMessageTextToOffNormal; } }
        public string EventMessageTextToNormal { get { return TypedInstance.EventMessageTextToNormal; } }
        public string EventMessageTextToFault { get { return TypedInstance.EventMessageTextToFault; } }
        public string EventMessageTextToOffNormalTimeStamp { get { return TypedInstance.EventMessageTextToOffNormalTimeStamp; } }

        /// <summary>
        /// String values return the staged value when one exists, otherwise the stored value,
        /// otherwise String.Empty, so the fallback path never hands null to a binding.
        /// </summary>
        public String OccupancyState
        {
            get
            {
                String newOS;
                // Comparing with (String)null is a plain null test; an empty stored string is
                // returned as it is rather than being replaced.
                return TryGetChangedValueString(PropertyOccupancyState, out newOS) ? newOS : (PropertyOccupancyState != null && PropertyOccupancyState.Value != (String)null ? PropertyOccupancyState.Value : String.Empty);
            }

            set {
                // A write does nothing when the instance or its property object is missing, when
                // the property has no id, or when it is read-only, and no notification is raised
                // in those cases.
                if ((Instance != null) && (PropertyOccupancyState != null))
                {
                    if (PropertyOccupancyState.PropertyId.HasValue && !PropertyOccupancyState.IsReadOnly)
                    {
                        // The value is staged against the property object instead of being
                        // assigned to it, so the property's Value is left unchanged and the getter
                        // returns the staged value through TryGetChangedValueString.
                        AddChangedValue(PropertyOccupancyState, value);
                        // The name passed must match the property name exactly for bindings to
                        // refresh; renaming the property means updating this string and the
                        // matching one in NotifyAll.
                        NotifyPropertyChanged("OccupancyState");
                    }
                }    
            }
        }

        public BACnetPropertyObjectString PropertyOccupancyState { get { return TypedInstance.OccupancyState; } }

        /// <summary>
        /// Same staged, then stored, then empty-string pattern as OccupancyState, keyed on the
        /// LastCredentialAdded property object.
        /// </summary>
        public String LastCredentialAdded
        {
            get
            {
                String newOS;
                return TryGetChangedValueString(PropertyLastCredentialAdded, out newOS) ? newOS : (PropertyLastCredentialAdded != null && PropertyLastCredentialAdded.Value != (String)null ? PropertyLastCredentialAdded.Value : String.Empty);
            }

            set
            {
                // Same guard as the other setters: instance and property object present, property
                // id set, not read-only.
                if ((Instance != null) && (PropertyLastCredentialAdded != null))
                {
                    if (PropertyLastCredentialAdded.PropertyId.HasValue && !PropertyLastCredentialAdded.IsReadOnly)
                    {
                        AddChangedValue(PropertyLastCredentialAdded, value);
                        NotifyPropertyChanged("LastCredentialAdded");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyLastCredentialAdded { get { return TypedInstance.LastCredentialAdded; } }

        /// <summary>
        /// Same pattern again, keyed on the LastCredentialRemoved property object; its notification
        /// name must stay "LastCredentialRemoved".
        /// </summary>
        public String LastCredentialRemoved
         {
            get
            {
                String newOS;
                return TryGetChangedValueString(PropertyLastCredentialRemoved, out newOS) ? newOS : (PropertyLastCredentialRemoved != null && PropertyLastCredentialRemoved.Value != (String)null ? PropertyLastCredentialRemoved.Value : String.Empty);
            }

            set
            {
                if ((Instance != null) && (PropertyLastCredentialRemoved != null))
                {
                    if (PropertyLastCredentialRemoved.PropertyId.HasValue && !PropertyLastCredentialRemoved.IsReadOnly)
                    {
                        AddChangedValue(PropertyLastCredentialRemoved, value);
                        NotifyPropertyChanged("LastCredentialRemoved");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyLastCredentialRemoved { get { return TypedInstance.LastCredentialRemoved; } }

        /// <summary>
        /// Integer values fall back to 0 when the property object is missing, so in the view a
        /// stored 0 looks the same as an absent property.
        /// </summary>
        public int NotifyType
        {
            get { int newValue; return TryGetChangedValueInt(PropertyNotifyType, out newValue) ? newValue : PropertyNotifyType != null ? PropertyNotifyType.Value:0;  }

            set
            {
                if ((Instance != null) && (PropertyNotifyType != null))
                {
                    if (PropertyNotifyType.PropertyId.HasValue && !PropertyNotifyType.IsReadOnly)
                    {
                        AddChangedValue(PropertyNotifyType, value);
                        NotifyPropertyChanged("NotifyType");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyNotifyType { get { return TypedInstance.NotifyType; } }

        /// <summary>
        /// Bit 0 of the three-bit acked-transitions flags; the getter reads a staged array first,
        /// and it uses a stored array only when it holds exactly three bits, returning false
        /// otherwise.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get 
            {
                BitArray newValue;
                // For example, a stored array of two bits yields false here, while a staged array
                // [true,false,true] yields true whatever the stored array looks like.
                return TryGetChangedValueBitArray(PropertyAckedTransitions, out newValue) ? newValue[0] : PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3 ? PropertyAckedTransitions.Value[0] : false; 
            }

            set
            {
                if ((Instance != null) && (PropertyAckedTransitions != null))
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // The whole three-bit array is rebuilt because changes are staged per
                        // property object, not per bit; the other two bits are read through their
                        // getters so earlier staged edits to them survive. With staged
                        // [false,true,false], setting this to true stages [true,true,false].
                        bool[] bitArrayValues = new bool[3];
                        bitArrayValues[0] = value;
                        bitArrayValues[1] = AckedTransitionsToFault;
                        bitArrayValues[2] = AckedTransitionsToNormal;

                        AddChangedValue(PropertyAckedTransitions, new BitArray(bitArrayValues));
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 1 of the same acked-transitions array, read and written like
        /// AckedTransitionsToOffNormal.
        /// </summary>
        public bool AckedTransitionsToFault
        {
             get 
            {
                BitArray newValue;
                return TryGetChangedValueBitArray(PropertyAckedTransitions, out newValue) ? newValue[1] : PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3 ? PropertyAckedTransitions.Value[1] : false; 
            }

            set
            {
                if ((Instance != null) && (PropertyAckedTransitions != null))
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // Bits 0 and 2 come from their getters, so they reflect any array already
                        // staged before this new one replaces it.
                        bool[] bitArrayValues = new bool[3];
                        bitArrayValues[0] = AckedTransitionsToOffNormal;
                        bitArrayValues[1] = value;
                        bitArrayValues[2] = AckedTransitionsToNormal;

                        AddChangedValue(PropertyAckedTransitions, new BitArray(bitArrayValues));
                        NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 2 of the acked-transitions array; its setter keeps bits 0 and 1 from their current
        /// getters.
        /// </summary>
        public bool AckedTransitionsToNormal
        {
            get 
            {
                BitArray newValue;
                return TryGetChangedValueBitArray(PropertyAckedTransitions, out newValue) ? newValue[2] : PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3 ? PropertyAckedTransitions.Value[2] : false; 
            }

            set
            {
                if ((Instance != null) && (PropertyAckedTransitions != null))
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        bool[] bitArrayValues = new bool[3];
                        bitArrayValues[0] = AckedTransitionsToOffNormal;
                        bitArrayValues[1] = AckedTransitionsToFault;
                        bitArrayValues[2] = value;

                        AddChangedValue(PropertyAckedTransitions, new BitArray(bitArrayValues));
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// One property object backs all three acked-transition bits, so a staged change to any
        /// single bit replaces the staged array for all three.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions { get { return TypedInstance.AckedTransitions; } }

        /// <summary>
        /// Same integer pattern as NotifyType: staged value, then stored value, then 0.
        /// </summary>
        public int EventState
        {
            get { int newValue; return TryGetChangedValueInt(PropertyEventState, out newValue) ? newValue : PropertyEventState != null ? PropertyEventState.Value : 0; }

            set
            {
                if ((Instance != null) && (PropertyEventState != null))
                {
                    if (PropertyEventState.PropertyId.HasValue && !PropertyEventState.IsReadOnly)
                    {
                        AddChangedValue(PropertyEventState, value);
                        NotifyPropertyChanged("EventState");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyEventState { get { return TypedInstance.EventState; } }

        /// <summary>
        /// Shared property object for the three event-enable bits, with the same layout as
        /// AckedTransitions: index 0 to-offnormal, 1 to-fault, 2 to-normal.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable { get { return TypedInstance.EventEnable; } }

        /// <summary>
        /// Bit 1 of the event-enable flags; it is declared before bits 2 and 0, but its index
        /// matches the acked-transition layout.
        /// </summary>
        public bool EventEnableToFault
        {
            get{
                BitArray newValue;
                return TryGetChangedValueBitArray(PropertyEventEnable, out newValue) ? newValue[1] : PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3 ? PropertyEventEnable.Value[1] : false  ;
            }

            set
            {
                if ((Instance != null) && (PropertyEventEnable != null))
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        // Bits 0 and 2 are rebuilt from their getters. If the stored array is not
                        // three bits long and nothing is staged, both read false, so setting this
                        // to true stages [false,true,false].
                        bool[] bitArrayValues = new bool[3];
                        bitArrayValues[0] = EventEnableToOffNormal;
                        bitArrayValues[1] = value;
                        bitArrayValues[2] = EventEnableToNormal;

                        AddChangedValue(PropertyEventEnable, new BitArray(bitArrayValues));
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }    
            }
        }
    
        /// <summary>
        /// Bit 2 of the event-enable flags; its setter carries over bits 0 and 1.
        /// </summary>
        public bool EventEnableToNormal
        {
            get 
            {
                BitArray newValue;
                return TryGetChangedValueBitArray(PropertyEventEnable, out newValue) ? newValue[2] : PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3 ? PropertyEventEnable.Value[2] : false; 
            }

            set
            {
                if ((Instance != null) && (PropertyEventEnable != null))
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        bool[] bitArrayValues = new bool[3];
                        bitArrayValues[0] = EventEnableToOffNormal;
                        bitArrayValues[1] = EventEnableToFault;
                        bitArrayValues[2] = value;

                        AddChangedValue(PropertyEventEnable, new BitArray(bitArrayValues));
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }    
            }
        }

        /// <summary>
        /// Bit 0 of the event-enable flags; its setter carries over bits 1 and 2 in the same way as
        /// the acked-transition setters.
        /// </summary>
        public bool EventEnableToOffNormal
        {
            get 
            {         
                BitArray newValue;
                return TryGetChangedValueBitArray(PropertyEventEnable, out newValue) ? newValue[0] : PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3 ? PropertyEventEnable.Value[0] : false; 
            }

            set
            {
                if ((Instance != null) && (PropertyEventEnable != null))
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        bool[] bitArrayValues = new bool[3];
                        bitArrayValues[0] = value;
                        bitArrayValues[1] = EventEnableToFault;
                        bitArrayValues[2] = EventEnableToNormal;

                        AddChangedValue(PropertyEventEnable, new BitArray(bitArrayValues));
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Boolean values return false when the property object is missing, because the &amp;&amp;
        /// stops before Value is read.
        /// </summary>
        public bool OutOfService
        {
            get { bool newValue; return TryGetChangedValueBool(PropertyOutOfService, out newValue) ? newValue : PropertyOutOfService != null && PropertyOutOfService.Value; }

            set
            {
                if ((Instance != null) && (PropertyOutOfService != null))
                {
                    if (PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
                    {
                        AddChangedValue(PropertyOutOfService, value);
                        NotifyPropertyChanged("OutOfService");
                    }
                }               
            }
        }

        public BACnetPropertyObjectBool PropertyOutOfService                { get { return TypedInstance.OutOfService; } }

        /// <summary>
        /// Unsigned values fall back to 0 when the property object is missing; this limit is staged
        /// on its own and is not compared with OccupancyUpperLimit here.
        /// </summary>
        public uint OccupancyLowerLimit
        {
            get { uint newValue; return TryGetChangedValueUInt(PropertyOccupancyLowerLimit, out newValue) ? newValue : PropertyOccupancyLowerLimit != null ? PropertyOccupancyLowerLimit.Value : 0 ; }

            set
            {
                if ((Instance != null) && (PropertyOccupancyLowerLimit != null))
                {
                    if (PropertyOccupancyLowerLimit.PropertyId.HasValue && !PropertyOccupancyLowerLimit.IsReadOnly)
                    {
                        AddChangedValue(PropertyOccupancyLowerLimit, value);
                        NotifyPropertyChanged("OccupancyLowerLimit");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyOccupancyLowerLimit                 { get { return TypedInstance.OccupancyLowerLimit; } }

        /// <summary>
        /// Same unsigned pattern as OccupancyLowerLimit, staged against its own property object.
        /// </summary>
        public uint OccupancyUpperLimit
        {
            get { uint newValue; return TryGetChangedValueUInt(PropertyOccupancyUpperLimit, out newValue) ? newValue : PropertyOccupancyUpperLimit != null ? PropertyOccupancyUpperLimit.Value : 0 ; }

            set
            {
                if ((Instance != null) && (PropertyOccupancyUpperLimit != null))
                {
                    if (PropertyOccupancyUpperLimit.PropertyId.HasValue && !PropertyOccupancyUpperLimit.IsReadOnly)
                    {
                        AddChangedValue(PropertyOccupancyUpperLimit, value);
                        NotifyPropertyChanged("OccupancyUpperLimit");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyOccupancyUpperLimit                 { get { return TypedInstance.OccupancyUpperLimit; } }

        /// <summary>
        /// Same unsigned pattern: staged value, then stored value, then 0.
        /// </summary>
        public uint NotificationClass
        {
            get { uint newValue; return TryGetChangedValueUInt(PropertyNotificationClass, out newValue) ? newValue : PropertyNotificationClass != null ? PropertyNotificationClass.Value : 0 ; }

            set
            {
                if ((Instance != null) && (PropertyNotificationClass != null))
                {
                    if (PropertyNotificationClass.PropertyId.HasValue && !PropertyNotificationClass.IsReadOnly)
                    {
                        AddChangedValue(PropertyNotificationClass, value);
                        NotifyPropertyChanged("NotificationClass");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyNotificationClass                 { get { return TypedInstance.NotificationClass; } }

        /// <summary>
        /// Same unsigned pattern; the value is staged exactly as given, with no range check in this
        /// class.
        /// </summary>
        public uint TimeDelay
        {
            get { uint newValue; return TryGetChangedValueUInt(PropertyTimeDelay, out newValue) ? newValue : PropertyTimeDelay != null ? PropertyTimeDelay.Value : 0 ; }

            set
            {
                if ((Instance != null) && (PropertyTimeDelay != null))
                {
                    if (PropertyTimeDelay.PropertyId.HasValue && !PropertyTimeDelay.IsReadOnly)
                    {
                        AddChangedValue(PropertyTimeDelay, value);
                        NotifyPropertyChanged("TimeDelay");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyTimeDelay                 { get { return TypedInstance.TimeDelay; } }

        /// <summary>
        /// Same unsigned pattern, keyed on the PassbackTimeout property object.
        /// </summary>
        public uint PassbackTimeout
        {
            get { uint newValue; return TryGetChangedValueUInt(PropertyPassbackTimeout, out newValue) ? newValue : PropertyPassbackTimeout != null ? PropertyPassbackTimeout.Value : 0 ; }

            set
            {
                if ((Instance != null) && (PropertyPassbackTimeout != null))
                {
                    if (PropertyPassbackTimeout.PropertyId.HasValue && !PropertyPassbackTimeout.IsReadOnly)
                    {
                        AddChangedValue(PropertyPassbackTimeout, value);
                        NotifyPropertyChanged("PassbackTimeout");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyPassbackTimeout                 { get { return TypedInstance.PassbackTimeout; } }

        /// <summary>
        /// Same unsigned pattern; an edit here only stages a value and does not touch the stored
        /// count until the staged changes are applied.
        /// </summary>
        public uint OccupancyCount
        {
            get { uint newValue; return TryGetChangedValueUInt(PropertyOccupancyCount, out newValue) ? newValue : PropertyOccupancyCount != null ? PropertyOccupancyCount.Value : 0 ; }

            set
            {
                if ((Instance != null) && (PropertyOccupancyCount != null))
                {
                    if (PropertyOccupancyCount.PropertyId.HasValue && !PropertyOccupancyCount.IsReadOnly)
                    {
                        AddChangedValue(PropertyOccupancyCount, value);
                        NotifyPropertyChanged("OccupancyCount");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyOccupancyCount                 { get { return TypedInstance.OccupancyCount; } }

        /// <summary>
        /// Same unsigned pattern, keyed on the GlobalIdentifier property object.
        /// </summary>
        public uint GlobalIdentifier
        {
            get { uint newValue; return TryGetChangedValueUInt(PropertyGlobalIdentifier, out newValue) ? newValue : PropertyGlobalIdentifier != null ? PropertyGlobalIdentifier.Value : 0 ; }

            set
            {
                if ((Instance != null) && (PropertyGlobalIdentifier != null))
                {
                    if (PropertyGlobalIdentifier.PropertyId.HasValue && !PropertyGlobalIdentifier.IsReadOnly)
                    {
                        AddChangedValue(PropertyGlobalIdentifier, value);
                        NotifyPropertyChanged("GlobalIdentifier");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyGlobalIdentifier                 { get { return TypedInstance.GlobalIdentifier; } }

        /// <summary>
        /// Signed counterpart of the unsigned values above: staged value, then stored value, then
        /// 0, so negative values pass through unchanged.
        /// </summary>
        public int AdjustValue
        {
            get { int newValue; return TryGetChangedValueInt(PropertyAdjustValue, out newValue) ? newValue : PropertyAdjustValue != null ? PropertyAdjustValue.Value : 0; }

            set
            {
                if ((Instance != null) && (PropertyAdjustValue != null))
                {
                    if (PropertyAdjustValue.PropertyId.HasValue && !PropertyAdjustValue.IsReadOnly)
                    {
                        AddChangedValue(PropertyAdjustValue, value);
                        NotifyPropertyChanged("AdjustValue");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyAdjustValue { get { return TypedInstance.AdjustValue; } }

        /// <summary>
        /// Same boolean pattern as OutOfService: staged value, then stored value, then false.
        /// </summary>
        public bool OccupancyCountEnable
        {
            get { bool newValue; return TryGetChangedValueBool(PropertyOccupancyCountEnable, out newValue) ? newValue : PropertyOccupancyCountEnable != null && PropertyOccupancyCountEnable.Value; }

            set
            {
                if ((Instance != null) && (PropertyOccupancyCountEnable != null))
                {
                    if (PropertyOccupancyCountEnable.PropertyId.HasValue && !PropertyOccupancyCountEnable.IsReadOnly)
                    {
                        AddChangedValue(PropertyOccupancyCountEnable, value);
                        NotifyPropertyChanged("OccupancyCountEnable");
                    }
                }               
            }
        }

        public BACnetPropertyObjectBool PropertyOccupancyCountEnable                { get { return TypedInstance.OccupancyCountEnable; } }

        /// <summary>
        /// Same staged, then stored, then empty-string pattern as the other string values.
        /// </summary>
        public String PassbackMode
        {
            get
            {
                String newOS;
                return TryGetChangedValueString(PropertyPassbackMode, out newOS) ? newOS : (PropertyPassbackMode != null && PropertyPassbackMode.Value != (String)null ? PropertyPassbackMode.Value : String.Empty);
            }

            set
            {
                if ((Instance != null) && (PropertyPassbackMode != null))
                {
                    if (PropertyPassbackMode.PropertyId.HasValue && !PropertyPassbackMode.IsReadOnly)
                    {
                        AddChangedValue(PropertyPassbackMode, value);
                        NotifyPropertyChanged("PassbackMode");
                    }
                }    
            }
        }

        public BACnetPropertyObjectString PropertyPassbackMode { get { return TypedInstance.PassbackMode; } }

        /// <summary>
        /// Read-only list with no staged-change lookup; when the property or its value is missing,
        /// each call returns a new empty list, so items added to that list are not kept.
        /// </summary>
        public List<BACnetDevObjReference> CredentialsInZone                          { get { return PropertyCredentialsInZone != null && PropertyCredentialsInZone.Value != null ? PropertyCredentialsInZone.Value : new List<BACnetDevObjReference>(); } }

        public BACnetPropertyObjectListBACnetDevObjReference PropertyCredentialsInZone { get { return TypedInstance.CredentialsInZone; } }

        /// <summary>
        /// Same string pattern, keyed on the AlarmValues property object; the whole text is staged
        /// as one value.
        /// </summary>
        public String AlarmValues
        {
            get
            {
                String newOS;
                return TryGetChangedValueString(PropertyAlarmValues, out newOS) ? newOS : (PropertyAlarmValues != null && PropertyAlarmValues.Value != (String)null ? PropertyAlarmValues.Value : String.Empty);
            }

            set
            {
                if ((Instance != null) && (PropertyAlarmValues != null))
                {
                    if (PropertyAlarmValues.PropertyId.HasValue && !PropertyAlarmValues.IsReadOnly)
                    {
                        AddChangedValue(PropertyAlarmValues, value);
                        NotifyPropertyChanged("AlarmValues");
                    }
                }    
            }
        }

        public BACnetPropertyObjectString PropertyAlarmValues { get { return TypedInstance.AlarmValues; } }

        /// <summary>
        /// Same read-only list behaviour as CredentialsInZone: the stored list, or a new empty one
        /// on each call.
        /// </summary>
        public List<BACnetDevObjReference> EntryPoints                        { get { return PropertyEntryPoints != null && PropertyEntryPoints.Value != null ? PropertyEntryPoints.Value : new List<BACnetDevObjReference>(); } }

        public BACnetPropertyObjectListBACnetDevObjReference PropertyEntryPoints                 { get { return TypedInstance.EntryPoints; } }

        /// <summary>
        /// Same read-only list behaviour as EntryPoints, backed by the ExitPoints property object.
        /// </summary>
        public List<BACnetDevObjReference> ExitPoints                        { get { return PropertyExitPoints != null && PropertyExitPoints.Value != null ? PropertyExitPoints.Value : new List<BACnetDevObjReference>(); } }

        public BACnetPropertyObjectListBACnetDevObjReference PropertyExitPoints                 { get { return TypedInstance.ExitPoints; } }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// This notifications are used for the UI
        /// </summary>
        public override void NotifyAll()
        {
            //Notify base class first
            base.NotifyAll();

            //Then notify on AccessZone props
            NotifyPropertyChanged("LastCredentialRemovedTime");
            // Names in this list must match the property names exactly: a mismatched name raises a
            // notification no binding listens for, and a display property left out here is not
            // refreshed by NotifyAll. The Property accessors are not announced.
            NotifyPropertyChanged("LastCredentialAddedTime");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("OutOfService");
            // The six event message strings have no setters, so this is the only place in this
            // class that raises notifications for them.
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("OccupancyLowerLimit");
            NotifyPropertyChanged("OccupancyUpperLimit");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("TimeDelay");
            NotifyPropertyChanged("PassbackTimeout");
            NotifyPropertyChanged("OccupancyCount");
            NotifyPropertyChanged("AdjustValue");
            NotifyPropertyChanged("OccupancyCountEnable");
            NotifyPropertyChanged("GlobalIdentifier");
            NotifyPropertyChanged("OccupancyState");
            NotifyPropertyChanged("LastCredentialAdded");
            NotifyPropertyChanged("LastCredentialRemoved");
            NotifyPropertyChanged("PassbackMode");
            // The list properties are announced as well, so a view that rereads them gets either
            // the stored list or a new empty one.
            NotifyPropertyChanged("CredentialsInZone");
            NotifyPropertyChanged("AlarmValues");
            NotifyPropertyChanged("EntryPoints");
            NotifyPropertyChanged("ExitPoints");
        }

        #endregion

    }
}

/*
 * Exposes one BACnet life safety point to a detail view as bindable scalar properties, each paired
 * with a Property* accessor that returns the underlying property object from the wrapped instance.
 * Reads check the base class's pending changes first and fall back to the value held on the
 * object, so an edit shows up before anything is written back. Writes are recorded through
 * AddChangedValue only when the property exists, has an id and is not read-only, and then
 * NotifyPropertyChanged is raised for the bound name. The event-enable flags share one three-bit
 * array, and so do the acknowledged-transition flags, so setting one flag rebuilds its whole array
 * from the other two getters. NotifyAll refreshes every binding at once, for example after
 * SetBaseInstanceObject swaps the instance.
 */
namespace SyveTor.Factory.Controller.BACnet
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using SyveTor.Factory.Controller;
    using SyveTor.Model.BACnet;
    using SolreZo.BACnet.BACnetBaseLibrary;
    using SolreZo.BACnet.BACnetObjectLibrary;

    /// <summary>
    /// Every Property* accessor reads through TypedInstance, so Instance must hold a
    /// BACnetObjectLifeSafetyPoint whenever a bound property is read; the scalar getters and
    /// setters only guard against the property object being null.
    /// </summary>
    public class DetailViewControllerBACnetLifeSafetyPoint : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copied from the object once in the constructor; being a bool, later changes to the
        /// object's flag do not reach this field.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        /// <summary>
        /// objectList is stored as given in CurrentObjectList, with no null check and no copy made
        /// here.
        /// </summary>
        public DetailViewControllerBACnetLifeSafetyPoint(BACnetObjectLifeSafetyPoint bacObj, BACnetDeviceInstance deviceInstance, IList<BACnetObjectId> objectList)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            this.CurrentObjectList = objectList;
        }

        #region BACnetLifeSafetyPoint Special Properties
        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 PresentValue
        {
            // A pending edit wins over the object's value; with neither a pending edit nor a
            // property object, 0 is returned. Example: the object holds 3 and the user enters 5,
            // so this returns 5 for as long as that pending change is held.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertyPresentValue, out changedValue))
                    return changedValue;

                return this.PropertyPresentValue != null ? this.PropertyPresentValue.Value : default(Int32);
            }

            // Does nothing when there is no instance, when the object lacks this property, when
            // the property has no id or when it is read-only; in those cases the getter keeps
            // returning the earlier value.
            set
            {
                if (this.Instance == null || this.PropertyPresentValue == null) return;

                if (this.PropertyPresentValue.PropertyId.HasValue && !this.PropertyPresentValue.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyPresentValue, value);
                    // Raised only after the value is recorded, so a binding that re-reads on this
                    // notification gets the pending value back from the getter.
                    this.NotifyPropertyChanged("PresentValue");
                }
            }
        }
        /// <summary>
        /// Returns whatever the instance holds, possibly null; the PresentValue getter and setter
        /// both allow for that null.
        /// </summary>
        public BACnetPropertyObjectInt PropertyPresentValue
        {
            get { return this.TypedInstance.PresentValue; }
        }
        #endregion

        /// <summary>
        /// Public and settable; starts as the list passed to the constructor.
        /// </summary>
        public IList<BACnetObjectId> CurrentObjectList { get; set; }

        /// <summary>
        /// The as-cast yields null instead of throwing when Instance is null or of another type,
        /// and each Property* accessor dereferences the result without a check, so reading any of
        /// them requires Instance to be a BACnetObjectLifeSafetyPoint.
        /// </summary>
        private BACnetObjectLifeSafetyPoint TypedInstance
        {
            get
            {
                return this.Instance as BACnetObjectLifeSafetyPoint;
            }
        }

        #region Event Properties
        /// <summary>
        /// The three event message texts and the three timestamp strings below are plain
        /// passthroughs: no pending-change lookup and no setter, so NotifyAll is the only place
        /// their bindings are refreshed.
        /// </summary>
        public string EventMessageTextToFault
        {
            get { return this.TypedInstance.EventMessageTextToFault; }
        }
        public string EventMessageTextToNormal
        {
            get { return this.TypedInstance.EventMessageTextToNormal; }
        }
        public string EventMessageTextToOffNormal
        {
            get { return this.TypedInstance.EventMessageTextToOffNormal; }
        }

        /// <summary>
        /// Exposes the timestamp array property object as is; no scalar wrapper reads or edits it
        /// in this class.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
        {
            get { return this.TypedInstance.EventTimeStamps; }
        }

        public string EventMessageTextToFaultTimeStamp
        {
            get { return this.TypedInstance.EventMessageTextToFaultTimeStamp; }
        }
        public string EventMessageTextToNormalTimeStamp
        {
            get { return this.TypedInstance.EventMessageTextToNormalTimeStamp; }
        }
        public string EventMessageTextToOffNormalTimeStamp
        {
            get { return this.TypedInstance.EventMessageTextToOffNormalTimeStamp; }
        }

        /// <summary>
        /// The list property behind the event message texts, exposed alongside the three
        /// per-transition strings above.
        /// </summary>
        public BACnetPropertyObjectListString PropertyEventMessageText
        {
            get { return this.TypedInstance.EventMessageText; }
        }

        ///<summary>BACnetPropertyObjectBitArray</summary><see cref="BACnetPropertyObjectBitArray"/>       
        public Boolean AckedTransitionsToOffNormal
        {
            // Bit layout used throughout this class for PropertyAckedTransitions: index 0 is
            // to-offnormal, 1 is to-fault and 2 is to-normal; PropertyEventEnable uses the same
            // order.
            get
            {
                BitArray changedValue;
                // A pending array for this property is built by one of the three acked setters,
                // each of which always creates three bits, so index 0 exists.
                if (this.TryGetChangedValueBitArray(this.PropertyAckedTransitions, out changedValue))
                    return changedValue[0];

                Boolean value = default(Boolean);
                // The object's bits are used only when there are exactly three; any other length,
                // a missing property or a null value reads as false.
                if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3)
                    value = this.PropertyAckedTransitions.Value[0];

                return value;
            }

            // The three acked setters share one scheme: guard, gather the two sibling flags,
            // record a full three-bit array, notify this flag's name.
            set
            {
                if (this.Instance == null || this.PropertyAckedTransitions == null) return;

                if (this.PropertyAckedTransitions.PropertyId.HasValue && !this.PropertyAckedTransitions.IsReadOnly)
                {
                    // The sibling flags are read through their getters before recording, so each
                    // keeps its pending value if there is one and the object's value otherwise.
                    // Example: the object holds [false, true, true] with no pending edit and the
                    // user sets this flag to true; the array becomes { true, true, true }.
                    var bits = new bool[] { value, this.AckedTransitionsToFault, this.AckedTransitionsToNormal };
                    // Recording all three bits together is what lets each sibling getter index
                    // straight into the pending array afterwards.
                    this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(bits));
                    // Only this flag's name is notified; the two siblings were copied into the new
                    // array unchanged, so their bound values are still correct.
                    this.NotifyPropertyChanged("AckedTransitionsToOffNormal");
                }
            }
        }
        ///<summary>BACnetPropertyObjectBitArray</summary><see cref="BACnetPropertyObjectBitArray"/>       
        public Boolean AckedTransitionsToFault
        {
            // Reads index 1 of the same pending array or stored bits that the other two acked
            // getters use.
            get
            {
                BitArray changedValue;
                if (this.TryGetChangedValueBitArray(this.PropertyAckedTransitions, out changedValue))
                    return changedValue[1];

                Boolean value = default(Boolean);
                if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3)
                    value = this.PropertyAckedTransitions.Value[1];

                return value;
            }

            set
            {
                if (this.Instance == null || this.PropertyAckedTransitions == null) return;

                if (this.PropertyAckedTransitions.PropertyId.HasValue && !this.PropertyAckedTransitions.IsReadOnly)
                {
                    // Position 1 takes the new value; positions 0 and 2 come from the sibling
                    // getters. If the object's array does not have three bits and nothing is
                    // pending, both siblings read false, so setting true here records [false,
                    // true, false].
                    var bits = new bool[] { this.AckedTransitionsToOffNormal, value, this.AckedTransitionsToNormal };
                    this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(bits));
                    this.NotifyPropertyChanged("AckedTransitionsToFault");
                }
            }
        }
        ///<summary>BACnetPropertyObjectBitArray</summary><see cref="BACnetPropertyObjectBitArray"/>       
        public Boolean AckedTransitionsToNormal
        {
            // Reads index 2 of the shared pending array or stored bits, with the same three-bit
            // length rule as its siblings.
            get
            {
                BitArray changedValue;
                if (this.TryGetChangedValueBitArray(this.PropertyAckedTransitions, out changedValue))
                    return changedValue[2];

                Boolean value = default(Boolean);
                if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3)
                    value = this.PropertyAckedTransitions.Value[2];

                return value;
            }

            set
            {
                if (this.Instance == null || this.PropertyAckedTransitions == null) return;

                if (this.PropertyAckedTransitions.PropertyId.HasValue && !this.PropertyAckedTransitions.IsReadOnly)
                {
                    // Position 2 takes the new value; positions 0 and 1 are read back from the
                    // to-offnormal and to-fault getters first.
                    var bits = new bool[] { this.AckedTransitionsToOffNormal, this.AckedTransitionsToFault, value };
                    this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(bits));
                    this.NotifyPropertyChanged("AckedTransitionsToNormal");
                }
            }
        }
        /// <summary>
        /// One BitArray property object backs all three acked getters and setters; a pending change
        /// recorded against it covers all three flags at once.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get { return this.TypedInstance.AckedTransitions; }
        }

        ///<summary>BACnetPropertyObjectUInt</summary> <see cref="BACnetPropertyObjectUInt"/>    
        public UInt32 NotificationClass
        {
            // Pending value first, then the object's value, then 0 when the object has no such
            // property.
            get
            {
                UInt32 changedValue;
                if (this.TryGetChangedValueUInt(this.PropertyNotificationClass, out changedValue))
                    return changedValue;

                return this.PropertyNotificationClass != null ? this.PropertyNotificationClass.Value : default(UInt32);
            }

            set
            {
                if (this.Instance == null || this.PropertyNotificationClass == null) return;

                // Same guard as the other setters: a missing id or a read-only property leaves the
                // value unrecorded and raises no notification.
                if (this.PropertyNotificationClass.PropertyId.HasValue && !this.PropertyNotificationClass.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyNotificationClass, value);
                    this.NotifyPropertyChanged("NotificationClass");
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyNotificationClass
        {
            get { return this.TypedInstance.NotificationClass; }
        }

        ///<summary>BACnetPropertyObjectUInt</summary> <see cref="BACnetPropertyObjectUInt"/>    
        public UInt32 TimeDelay
        {
            // Pending value first, then the object's value, then 0 when the property is missing.
            get
            {
                UInt32 changedValue;
                if (this.TryGetChangedValueUInt(this.PropertyTimeDelay, out changedValue))
                    return changedValue;

                return this.PropertyTimeDelay != null ? this.PropertyTimeDelay.Value : default(UInt32);
            }

            set
            {
                if (this.Instance == null || this.PropertyTimeDelay == null) return;

                if (this.PropertyTimeDelay.PropertyId.HasValue && !this.PropertyTimeDelay.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyTimeDelay, value);
                    this.NotifyPropertyChanged("TimeDelay");
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyTimeDelay
        {
            get { return this.TypedInstance.TimeDelay; }
        }

        ///<summary>BACnetPropertyObjectBool</summary> <see cref="BACnetPropertyObjectBool"/>    
        public Boolean OutOfService
        {
            // Without a pending edit, a missing property reads as false rather than throwing.
            get
            {
                Boolean changedValue;
                if (this.TryGetChangedValueBool(this.PropertyOutOfService, out changedValue))
                    return changedValue;

                return this.PropertyOutOfService != null && this.PropertyOutOfService.Value;
            }

            set
            {
                if (this.Instance == null || this.PropertyOutOfService == null) return;

                if (this.PropertyOutOfService.PropertyId.HasValue && !this.PropertyOutOfService.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyOutOfService, value);
                    this.NotifyPropertyChanged("OutOfService");
                    // Changing the out-of-service flag also refreshes tracking-value bindings,
                    // both the scalar TrackingValue and bindings to the PropertyTrackingValue
                    // object itself.
                    this.NotifyPropertyChanged("PropertyTrackingValue");
                    this.NotifyPropertyChanged("TrackingValue");
                }
            }
        }
        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get { return this.TypedInstance.OutOfService; }
        }

        ///<summary>BACnetPropertyObjectBitArray</summary><see cref="BACnetPropertyObjectBitArray"/>       
        public Boolean EventEnableToFault
        {
            // Reads index 1 of the pending event-enable array or the object's bits, using the same
            // exactly-three-bits rule as the acked flags.
            get
            {
                BitArray changedValue;
                if (this.TryGetChangedValueBitArray(this.PropertyEventEnable, out changedValue))
                    return changedValue[1];

                Boolean value = default(Boolean);
                if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3)
                    value = this.PropertyEventEnable.Value[1];

                return value;
            }

            set
            {
                if (this.Instance == null || this.PropertyEventEnable == null) return;

                if (this.PropertyEventEnable.PropertyId.HasValue && !this.PropertyEventEnable.IsReadOnly)
                {
                    // Built in the order offnormal, fault, normal, with this flag at index 1
                    // between its siblings' current values.
                    var bits = new bool[] { this.EventEnableToOffNormal, value, this.EventEnableToNormal };
                    this.AddChangedValue(this.PropertyEventEnable, new BitArray(bits));
                    this.NotifyPropertyChanged("EventEnableToFault");
                }
            }
        }
        ///<summary>BACnetPropertyObjectBitArray</summary><see cref="BACnetPropertyObjectBitArray"/>       
        public Boolean EventEnableToNormal
        {
            // Reads index 2 of the pending event-enable array or the object's bits.
            get
            {
                BitArray changedValue;
                if (this.TryGetChangedValueBitArray(this.PropertyEventEnable, out changedValue))
                    return changedValue[2];

                Boolean value = default(Boolean);
                if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3)
                    value = this.PropertyEventEnable.Value[2];

                return value;
            }

            set
            {
                if (this.Instance == null || this.PropertyEventEnable == null) return;

                if (this.PropertyEventEnable.PropertyId.HasValue && !this.PropertyEventEnable.IsReadOnly)
                {
                    // Positions 0 and 1 are read back from the sibling getters before this flag's
                    // value goes into position 2.
                    var bits = new bool[] { this.EventEnableToOffNormal, this.EventEnableToFault, value };
                    this.AddChangedValue(this.PropertyEventEnable, new BitArray(bits));
                    this.NotifyPropertyChanged("EventEnableToNormal");
                }
            }
        }
        ///<summary>BACnetPropertyObjectBitArray</summary><see cref="BACnetPropertyObjectBitArray"/>       
        public Boolean EventEnableToOffNormal
        {
            // Reads index 0 of the pending event-enable array or the object's bits.
            get
            {
                BitArray changedValue;
                if (this.TryGetChangedValueBitArray(this.PropertyEventEnable, out changedValue))
                    return changedValue[0];

                Boolean value = default(Boolean);
                if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3)
                    value = this.PropertyEventEnable.Value[0];

                return value;
            }

            set
            {
                if (this.Instance == null || this.PropertyEventEnable == null) return;

                if (this.PropertyEventEnable.PropertyId.HasValue && !this.PropertyEventEnable.IsReadOnly)
                {
                    // Example: the object holds a two-bit event-enable value and nothing is
                    // pending; both sibling getters read false because the length is not three, so
                    // setting this flag to true records [true, false, false].
                    var bits = new bool[] { value, this.EventEnableToFault, this.EventEnableToNormal };
                    this.AddChangedValue(this.PropertyEventEnable, new BitArray(bits));
                    this.NotifyPropertyChanged("EventEnableToOffNormal");
                }
            }
        }
        /// <summary>
        /// One BitArray property object backs all three event-enable getters and setters.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get { return this.TypedInstance.EventEnable; }
        }

        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 NotifyType
        {
            // Pending value first, then the object's value, then 0 when the property is missing.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertyNotifyType, out changedValue))
                    return changedValue;

                return this.PropertyNotifyType != null ? this.PropertyNotifyType.Value : default(Int32);
            }

            set
            {
                if (this.Instance == null || this.PropertyNotifyType == null) return;

                if (this.PropertyNotifyType.PropertyId.HasValue && !this.PropertyNotifyType.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyNotifyType, value);
                    this.NotifyPropertyChanged("NotifyType");
                }
            }
        }
        public BACnetPropertyObjectInt PropertyNotifyType
        {
            get { return this.TypedInstance.NotifyType; }
        }

        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 EventState
        {
            // Pending value first, then the object's value, then 0 when the property is missing.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertyEventState, out changedValue))
                    return changedValue;

                return this.PropertyEventState != null ? this.PropertyEventState.Value : default(Int32);
            }

            set
            {
                if (this.Instance == null || this.PropertyEventState == null) return;

                if (this.PropertyEventState.PropertyId.HasValue && !this.PropertyEventState.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyEventState, value);
                    this.NotifyPropertyChanged("EventState");
                }
            }
        }
        public BACnetPropertyObjectInt PropertyEventState
        {
            get { return this.TypedInstance.EventState; }
        }

        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 Unit
        {
            // Pending value first, then PropertyUnit.Value read directly; there is no default
            // fallback here, so a read without a pending value needs the object to carry a Unit
            // property.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertyUnit, out changedValue))
                    return changedValue;

                return this.PropertyUnit.Value;
            }

            // Records the value whenever the property has an id, without the IsReadOnly check the
            // other setters make, and raises no notification itself; NotifyAll does raise Unit.
            set
            {
                if (this.Instance == null || this.PropertyUnit == null) return;

                if (this.PropertyUnit.PropertyId.HasValue)
                    this.AddChangedValue(this.PropertyUnit, value);
            }                
        }
        public BACnetPropertyObjectInt PropertyUnit
        {
            get { return this.TypedInstance.Unit; }
        }

        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 TrackingValue
        {
            // Pending value first, then the object's value, then 0; OutOfService's setter also
            // notifies this name.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertyTrackingValue, out changedValue))
                    return changedValue;

                return this.PropertyTrackingValue != null ? this.PropertyTrackingValue.Value : default(Int32);
            }

            set
            {
                if (this.Instance == null || this.PropertyTrackingValue == null) return;

                if (this.PropertyTrackingValue.PropertyId.HasValue && !this.PropertyTrackingValue.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyTrackingValue, value);
                    this.NotifyPropertyChanged("TrackingValue");
                }
            }
        }
        public BACnetPropertyObjectInt PropertyTrackingValue
        {
            get { return this.TypedInstance.TrackingValue; }
        }

        ///<summary>BACnetPropertyObjectString</summary> <see cref="BACnetPropertyObjectString"/>   
        public String DeviceType
        {
            // Pending value first; otherwise the object's string, with an empty string standing in
            // for a missing property or a null value.
            get
            {
                String changedValue;
                if (this.TryGetChangedValueString(this.PropertyDeviceType, out changedValue))
                    return changedValue;

                return this.PropertyDeviceType != null && this.PropertyDeviceType.Value != null ? this.PropertyDeviceType.Value : string.Empty;
            }

            // Unlike the getter, a null value passed here is recorded as given.
            set
            {
                if (this.Instance == null || this.PropertyDeviceType == null) return;

                if (this.PropertyDeviceType.PropertyId.HasValue && !this.PropertyDeviceType.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyDeviceType, value);
                    this.NotifyPropertyChanged("DeviceType");
                }
            }
        }
        public BACnetPropertyObjectString PropertyDeviceType
        {
            get { return this.TypedInstance.DeviceType; }
        }

        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 Mode
        {
            // Pending value first, then the object's value, then 0 when the property is missing.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertyMode, out changedValue))
                    return changedValue;

                return this.PropertyMode != null ? this.PropertyMode.Value : default(Int32);
            }

            set
            {
                if (this.Instance == null || this.PropertyMode == null) return;

                if (this.PropertyMode.PropertyId.HasValue && !this.PropertyMode.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyMode, value);
                    this.NotifyPropertyChanged("Mode");
                }
            }
        }
        public BACnetPropertyObjectInt PropertyMode
        {
            get { return this.TypedInstance.Mode; }
        }

        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 Silenced
        {
            // Pending value first, then the object's value, then 0 when the property is missing.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertySilenced, out changedValue))
                    return changedValue;

                return this.PropertySilenced != null ? this.PropertySilenced.Value : default(Int32);
            }

            set
            {
                if (this.Instance == null || this.PropertySilenced == null) return;

                if (this.PropertySilenced.PropertyId.HasValue && !this.PropertySilenced.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertySilenced, value);
                    this.NotifyPropertyChanged("Silenced");
                }
            }
        }
        public BACnetPropertyObjectInt PropertySilenced
        {
            get { return this.TypedInstance.Silenced; }
        }

        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 OperationExpected
        {
            // Pending value first, then the object's value, then 0 when the property is missing.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertyOperationExpected, out changedValue))
                    return changedValue;

                return this.PropertyOperationExpected != null ? this.PropertyOperationExpected.Value : default(Int32);
            }

            set
            {
                if (this.Instance == null || this.PropertyOperationExpected == null) return;

                if (this.PropertyOperationExpected.PropertyId.HasValue && !this.PropertyOperationExpected.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyOperationExpected, value);
                    this.NotifyPropertyChanged("OperationExpected");
                }
            }
        }
        public BACnetPropertyObjectInt PropertyOperationExpected
        {
            get { return this.TypedInstance.OperationExpected; }
        }

        ///<summary>BACnetPropertyObjectInt</summary> <see cref="BACnetPropertyObjectInt"/>    
        public Int32 MaintenanceRequired
        {
            // Pending value first, then the object's value, then 0 when the property is missing.
            get
            {
                Int32 changedValue;
                if (this.TryGetChangedValueInt(this.PropertyMaintenanceRequired, out changedValue))
                    return changedValue;

                return this.PropertyMaintenanceRequired != null ? this.PropertyMaintenanceRequired.Value : default(Int32);
            }

            set
            {
                if (this.Instance == null || this.PropertyMaintenanceRequired == null) return;

                if (this.PropertyMaintenanceRequired.PropertyId.HasValue && !this.PropertyMaintenanceRequired.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyMaintenanceRequired, value);
                    this.NotifyPropertyChanged("MaintenanceRequired");
                }
            }
        }
        public BACnetPropertyObjectInt PropertyMaintenanceRequired
        {
            get { return this.TypedInstance.MaintenanceRequired; }
        }

        ///<summary>BACnetPropertyObjectByte</summary> <see cref="BACnetPropertyObjectByte"/>    
        public Byte Setting
        {
            // Uses the byte-typed pending lookup; falls back to the object's value, then 0.
            get
            {
                Byte changedValue;
                if (this.TryGetChangedValueByte(this.PropertySetting, out changedValue))
                    return changedValue;

                return this.PropertySetting != null ? this.PropertySetting.Value : default(Byte);
            }

            set
            {
                if (this.Instance == null || this.PropertySetting == null) return;

                if (this.PropertySetting.PropertyId.HasValue && !this.PropertySetting.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertySetting, value);
                    this.NotifyPropertyChanged("Setting");
                }
            }
        }
        public BACnetPropertyObjectByte PropertySetting
        {
            get { return this.TypedInstance.Setting; }
        }

        ///<summary>BACnetPropertyObjectReal</summary> <see cref="BACnetPropertyObjectReal"/>   
        public Single DirectReading
        {
            // Uses the float-typed pending lookup; falls back to the object's value, then 0.
            get
            {
                Single changedValue;
                if (this.TryGetChangedValueFloat(this.PropertyDirectReading, out changedValue))
                    return changedValue;

                return this.PropertyDirectReading != null ? this.PropertyDirectReading.Value : default(Single);
            }

            set
            {
                if (this.Instance == null || this.PropertyDirectReading == null) return;

                if (this.PropertyDirectReading.PropertyId.HasValue && !this.PropertyDirectReading.IsReadOnly)
                {
                    this.AddChangedValue(this.PropertyDirectReading, value);
                    this.NotifyPropertyChanged("DirectReading");
                }
            }
        }
        public BACnetPropertyObjectReal PropertyDirectReading
        {
            get { return this.TypedInstance.DirectReading; }
        }

        ///<summary>BACnetPropertyObjectListString</summary> <see cref="BACnetPropertyObjectListString"/>   
        public List<String> AcceptedModes
        {
            // Read-only list with no pending-change lookup; when the property or its value is
            // missing a new empty list is returned on each call, so items added to it are stored
            // nowhere.
            get
            {
                return this.PropertyAcceptedModes != null && this.PropertyAcceptedModes.Value != null ? this.PropertyAcceptedModes.Value : new List<String>();
            }
        }
        public BACnetPropertyObjectListString PropertyAcceptedModes
        {
            get { return this.TypedInstance.AcceptedModes; }
        }

        ///<summary>BACnetPropertyObjectListBACnetDevObjReference</summary> <see cref="BACnetPropertyObjectListBACnetDevObjReference"/>   
        public List<BACnetDevObjReference> MemberOf
        {
            // Same pattern as AcceptedModes: no setter, no pending-change lookup, and a fresh
            // empty list when the property or its value is missing.
            get
            {
                return this.PropertyMemberOf == null || this.PropertyMemberOf.Value == null
                        ? new List<BACnetDevObjReference>()
                        : this.PropertyMemberOf.Value;
            }
        }
        public BACnetPropertyObjectListBACnetDevObjReference PropertyMemberOf
        {
            get { return this.TypedInstance.MemberOf; }
        }

        ///<summary>BACnetPropertyObjectListUInt</summary> <see cref="BACnetPropertyObjectListUInt"/>   
        public List<UInt32> LifeSafetyAlarmValues
        {
            // No setter and no pending-change lookup; a missing property or value gives a new
            // empty list on each call.
            get
            {
                return this.PropertyLifeSafetyAlarmValues == null || this.PropertyLifeSafetyAlarmValues.Value == null ? new List<UInt32>() : this.PropertyLifeSafetyAlarmValues.Value;
            }
        }
        public BACnetPropertyObjectListUInt PropertyLifeSafetyAlarmValues
        {
            get { return this.TypedInstance.LifeSafetyAlarmValues; }
        }

        ///<summary>BACnetPropertyObjectListUInt</summary> <see cref="BACnetPropertyObjectListUInt"/>   
        public List<UInt32> AlarmValues
        {
            // No setter and no pending-change lookup; a missing property or value gives a new
            // empty list on each call.
            get
            {
                return this.PropertyAlarmValues == null || this.PropertyAlarmValues.Value == null ? new List<UInt32>() : this.PropertyAlarmValues.Value;
            }
        }
        public BACnetPropertyObjectListUInt PropertyAlarmValues
        {
            get { return this.TypedInstance.AlarmValues; }
        }

        ///<summary>BACnetPropertyObjectListUInt</summary> <see cref="BACnetPropertyObjectListUInt"/>   
        public List<UInt32> FaultValues
        {
            // No setter and no pending-change lookup; a missing property or value gives a new
            // empty list on each call.
            get
            {
                return this.PropertyFaultValues == null || this.PropertyFaultValues.Value == null ? new List<UInt32>() : this.PropertyFaultValues.Value;
            }
        }
        public BACnetPropertyObjectListUInt PropertyFaultValues
        {
            get { return this.TypedInstance.FaultValues; }
        }
        #endregion

        /// <summary>
        /// Replaces the instance that every accessor reads through and raises no notification, so
        /// call NotifyAll afterwards for bindings to show the new object's values; o must be a
        /// BACnetObjectLifeSafetyPoint for TypedInstance to be non-null.
        /// </summary>
        public void SetBaseInstanceObject(Model.BACnet.BACnetObject o)
        {
            this.Instance = o;
        }

        /// <summary>
        /// Names are plain strings, so a renamed property must be renamed here as well for its
        /// binding to be refreshed by this call.
        /// </summary>
        public override void NotifyAll()
        {
            // The base class's notifications go out first, before the life-safety-specific names
            // below.
            base.NotifyAll();

            // The message texts and timestamps have no setters, so this is the only place their
            // bindings are told to re-read.
            this.NotifyPropertyChanged("EventMessageTextToFault");
            this.NotifyPropertyChanged("EventMessageTextToNormal");
            this.NotifyPropertyChanged("EventMessageTextToOffNormal");            

            this.NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            this.NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            this.NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");            

            // Each acked flag is notified separately, although all three read from the same
            // property object.
            this.NotifyPropertyChanged("AckedTransitionsToFault");
            this.NotifyPropertyChanged("AckedTransitionsToNormal");
            this.NotifyPropertyChanged("AckedTransitionsToOffNormal");

            this.NotifyPropertyChanged("NotificationClass");
            this.NotifyPropertyChanged("TimeDelay");

            this.NotifyPropertyChanged("OutOfService");

            // Each event-enable flag is notified separately, although all three read from the same
            // property object.
            this.NotifyPropertyChanged("EventEnableToFault");
            this.NotifyPropertyChanged("EventEnableToNormal");
            this.NotifyPropertyChanged("EventEnableToOffNormal");

            this.NotifyPropertyChanged("NotifyType");

            this.NotifyPropertyChanged("EventState");

            this.NotifyPropertyChanged("PresentValue");
            this.NotifyPropertyChanged("Unit");
            this.NotifyPropertyChanged("Units");

            this.NotifyPropertyChanged("ShowPVTextBox");
            this.NotifyPropertyChanged("HidePVTextBox");

            // Also raised by the OutOfService setter; repeated here so a full refresh covers it.
            this.NotifyPropertyChanged("TrackingValue");

            this.NotifyPropertyChanged("DeviceType");

            this.NotifyPropertyChanged("Mode");
            this.NotifyPropertyChanged("Silenced");
            this.NotifyPropertyChanged("OperationExpected");
            this.NotifyPropertyChanged("MaintenanceRequired");
            this.NotifyPropertyChanged("Setting");
            this.NotifyPropertyChanged("DirectReading");
            // The list properties have no setters, so like the message texts they are refreshed
            // only here.
            this.NotifyPropertyChanged("AcceptedModes");
            this.NotifyPropertyChanged("MemberOf");
            this.NotifyPropertyChanged("LifeSafetyAlarmValues");
            this.NotifyPropertyChanged("AlarmValues");
            this.NotifyPropertyChanged("FaultValues");
        }        
    }
}

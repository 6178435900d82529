/*
 * Exposes an event enrollment object's properties to a detail view and stages edits to them. Each
 * editable getter first asks the matching TryGetChangedValue* helper for a changed value of that
 * property wrapper, then falls back to the wrapper's loaded Value, and finally to false, 0 or an
 * empty string when nothing is available. Each setter calls AddChangedValue and raises a change
 * notification, but only when the wrapper exists, has a PropertyId and is not read-only; otherwise
 * the assignment is silently dropped. AckedTransitions and EventEnable are three-bit arrays split
 * into three bool properties, and each bool setter rebuilds the whole array from the other two
 * bits. NotifyAll re-announces every bound name so a view can refresh after the object changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using SyveTor.Model.BACnet;
using System.Windows;
using System.Windows.Threading;

using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Nearly every property reads through TypedInstance, so the object passed to the base
    /// constructor must stay an event enrollment for the controller to work.
    /// </summary>
    public class DetailViewControllerBACnetEventEnrollment : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copied once from the object in the constructor; a later change to the object's flag is
        /// not seen here.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        #region Constructors

        /// <summary>
        /// The base constructor receives the object and device instance and makes them available as
        /// Instance.
        /// </summary>
        public DetailViewControllerBACnetEventEnrollment(
            BACnetObjectEventEnrollment bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            //Check if device supports ReadPropMultiple
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        #endregion

        #region Poperties

        #region BACnetEventEnrollment

        /// <summary>
        /// The 'as' cast yields null if Instance is not an event enrollment. Every getter below
        /// then dereferences it and throws, so callers must not swap Instance for another object
        /// type.
        /// </summary>
        private BACnetObjectEventEnrollment TypedInstance
        {
            get { return Instance as BACnetObjectEventEnrollment; }
        }

        /// <summary>
        /// Read-only view of the loaded time stamps. There is no changed-value lookup and no
        /// setter, so these are never staged for editing.
        /// </summary>
        public BACnetTimeStamp[] EventTimeStamps
        {
            get { return TypedInstance.EventTimeStamps.Value; }
        }

        /// <summary>
        /// The three time-stamp texts and the three message texts below are passed straight through
        /// from the typed object, with no changed-value lookup and no setter.
        /// </summary>
        public String EventMessageTextToOffNormalTimeStamp
        {
            get { return TypedInstance.EventMessageTextToOffNormalTimeStamp; }
        }

        public String EventMessageTextToFaultTimeStamp
        {
            get { return TypedInstance.EventMessageTextToFaultTimeStamp; }
        }

        public String EventMessageTextToNormalTimeStamp
        {
            get { return TypedInstance.EventMessageTextToNormalTimeStamp; }
        }

        /// <summary>
        /// Exposes the raw wrapper so the view can reach its metadata as well as its Value.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
        {
            get { return TypedInstance.EventTimeStamps; }
        }

        public BACnetPropertyObjectListString PropertyEventMessageText
        {
            get { return TypedInstance.EventMessageText; }
        }

        /// <summary>
        /// Returns the wrapper's list itself rather than a copy, so the caller sees the object's
        /// own list.
        /// </summary>
        public List<string> EventMessageText
        {
            get { return TypedInstance.EventMessageText.Value; }
        }

        public String EventMessageTextToOffNormal
        {
            get { return TypedInstance.EventMessageTextToOffNormal; }
        }

        public String EventMessageTextToFault
        {
            get { return TypedInstance.EventMessageTextToFault; }
        }

        public String EventMessageTextToNormal
        {
            get { return TypedInstance.EventMessageTextToNormal; }
        }

        /// <summary>
        /// Bit 0 of AckedTransitions. A staged array takes priority over the loaded one. The loaded
        /// value is used only when it holds exactly three bits. For example, loaded bits [true,
        /// false, true] give true, while a two-bit array gives false.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    return changedValue[0];
                }

                bool availValue = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null
                    && PropertyAckedTransitions.Value.Count == 3)
                {
                    availValue = PropertyAckedTransitions.Value[0];
                }

                return availValue;
            }
            // Rebuilds all three bits, because the array is staged as one value. The other two
            // bits are read through their getters, so an earlier staged edit to a sibling bit is
            // kept. For example, with staged bits [false, true, false], setting this to true
            // stages [true, true, false].
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if ((PropertyAckedTransitions.PropertyId != null) && (!(PropertyAckedTransitions.IsReadOnly)))
                    {
                        BitArray newVal = new BitArray(new Boolean[] {
                            value,
                            AckedTransitionsToFault,
                            AckedTransitionsToNormal
                        });

                        AddChangedValue(PropertyAckedTransitions, newVal);
                        // Only this bit's name is raised. The sibling bits keep their values, so
                        // their bindings need no refresh.
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 1 of AckedTransitions. It uses the same lookup order and the same exactly-three-bits
        /// rule as the off-normal flag.
        /// </summary>
        public bool AckedTransitionsToFault
        {
            get
            {
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    return changedValue[1];
                }

                bool availValue = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null
                    && PropertyAckedTransitions.Value.Count == 3)
                {
                    availValue = PropertyAckedTransitions.Value[1];
                }

                return availValue;
            }
            // Bit order in the new array must match the getters' indices (0 off-normal, 1 fault, 2
            // normal). Reordering here would make the getters report the wrong flags.
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if ((PropertyAckedTransitions.PropertyId != null) && (!(PropertyAckedTransitions.IsReadOnly)))
                    {
                        BitArray newVal = new BitArray(new Boolean[] {
                            AckedTransitionsToOffNormal,
                            value,
                            AckedTransitionsToNormal
                        });

                        AddChangedValue(PropertyAckedTransitions, newVal);
                        NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 2 of AckedTransitions. Without a staged array or a loaded three-bit value, it reads
        /// false.
        /// </summary>
        public bool AckedTransitionsToNormal
        {
            get
            {
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changedValue))
                {
                    return changedValue[2];
                }

                bool availValue = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null 
                    && PropertyAckedTransitions.Value.Count == 3)
                {
                    availValue = PropertyAckedTransitions.Value[2];
                }

                return availValue;
            }
            // The first two bits are read before the new array is built, so they reflect any
            // staged values at this moment.
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if ((PropertyAckedTransitions.PropertyId != null) && (!(PropertyAckedTransitions.IsReadOnly)))
                    {
                        BitArray newVal = new BitArray(new Boolean[] {
                            AckedTransitionsToOffNormal,
                            AckedTransitionsToFault,
                            value
                        });

                        AddChangedValue(PropertyAckedTransitions, newVal);
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// The shared wrapper behind all three AckedTransitions bits. The setters check its
        /// PropertyId and IsReadOnly before staging anything.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get { return TypedInstance.AckedTransitions; }
        }

        /// <summary>
        /// A staged value wins. Otherwise the loaded value is returned, and 0 only when the wrapper
        /// itself is missing, so the view cannot tell a missing property from a real 0.
        /// </summary>
        public UInt32 NotificationClass
        {
            get
            {
                uint changedValue;
                if (TryGetChangedValueUInt(PropertyNotificationClass, out changedValue))
                {
                    return changedValue;
                }

                if (PropertyNotificationClass != null)
                {
                    return PropertyNotificationClass.Value;
                }

                return 0;
            }
            // A write to a read-only wrapper, or one with no PropertyId, is ignored without
            // notification, so the binding keeps showing the old value.
            set
            {
                if (Instance != null && PropertyNotificationClass != null)
                {
                    if ((PropertyNotificationClass.PropertyId != null) && (!(PropertyNotificationClass.IsReadOnly)))
                    {
                        AddChangedValue(PropertyNotificationClass, value);
                        NotifyPropertyChanged("NotificationClass");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyNotificationClass
        {
            get { return TypedInstance.NotificationClass; }
        }

        /// <summary>
        /// Returns the integer code as stored. No mapping to names is done here, and 0 is also the
        /// fallback when the wrapper is missing.
        /// </summary>
        public int NotifyType
        {
            get
            {
                int changedValue;
                if (TryGetChangedValueInt(PropertyNotifyType, out changedValue))
                {
                    return changedValue;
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
                    if ((PropertyNotifyType.PropertyId != null) && (!(PropertyNotifyType.IsReadOnly)))
                    {
                        AddChangedValue(PropertyNotifyType, value);
                        NotifyPropertyChanged("NotifyType");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyNotifyType
        {
            get { return TypedInstance.NotifyType; }
        }

        /// <summary>
        /// The shared wrapper behind the three EventEnable bits. Its array uses the same bit order
        /// as AckedTransitions.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get { return TypedInstance.EventEnable; }
        }

        /// <summary>
        /// Bit 1 of EventEnable. A staged array takes priority, and a loaded array is used only
        /// when it has exactly three bits; otherwise the result is false.
        /// </summary>
        public bool EventEnableToFault
        {
            get
            {
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    return changedValue[1];
                }

                bool availValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null
                    && PropertyEventEnable.Value.Count == 3)
                {
                    availValue = PropertyEventEnable.Value[1];
                }

                return availValue;
            }
            // Reads the off-normal and normal bits through their getters before staging, so
            // staging this bit does not undo a pending change to the others.
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if ((PropertyEventEnable.PropertyId != null) && (!(PropertyEventEnable.IsReadOnly)))
                    {
                        BitArray newVal = new BitArray(new Boolean[] {
                            EventEnableToOffNormal,
                            value,
                            EventEnableToNormal
                        });

                        AddChangedValue(PropertyEventEnable, newVal);
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 2 of EventEnable, read with the same precedence and three-bit length rule.
        /// </summary>
        public bool EventEnableToNormal
        {
            get
            {
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    return changedValue[2];
                }

                bool availValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null
                    && PropertyEventEnable.Value.Count == 3)
                {
                    availValue = PropertyEventEnable.Value[2];
                }

                return availValue;
            }
            // Stages a full three-bit array with this value in position 2. For example, with
            // loaded bits [true, true, false], setting true stages [true, true, true].
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if ((PropertyEventEnable.PropertyId != null) && (!(PropertyEventEnable.IsReadOnly)))
                    {
                        BitArray newVal = new BitArray(new Boolean[] {    
                            EventEnableToOffNormal,                    
                            EventEnableToFault,
                            value
                        });

                        AddChangedValue(PropertyEventEnable, newVal);
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
        }


        /// <summary>
        /// Bit 0 of EventEnable. This declaration comes after its siblings, but its index must stay
        /// 0 to match the arrays they build.
        /// </summary>
        public bool EventEnableToOffNormal
        {
            get
            {
                BitArray changedValue;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changedValue))
                {
                    return changedValue[0];
                }

                bool availValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null
                    && PropertyEventEnable.Value.Count == 3)
                {
                    availValue = PropertyEventEnable.Value[0];
                }

                return availValue;
            }
            // Puts the new value first and copies bits 1 and 2 from their getters into a fresh
            // three-bit array.
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if ((PropertyEventEnable.PropertyId != null) && (!(PropertyEventEnable.IsReadOnly)))
                    {
                        BitArray newVal = new BitArray(new Boolean[] {
                            value,
                            EventEnableToFault,
                            EventEnableToNormal
                        });

                        AddChangedValue(PropertyEventEnable, newVal);
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Integer code of the event state, with a staged value first and 0 when the wrapper is
        /// missing.
        /// </summary>
        public int EventState
        {
            get
            {
                int changedValue;
                if (TryGetChangedValueInt(PropertyEventState, out changedValue))
                {
                    return changedValue;
                }

                if (PropertyEventState != null)
                {
                    return PropertyEventState.Value;
                }

                return 0;
            }
            // Goes through the same guards as the other setters, so it does nothing when the
            // wrapper is read-only.
            set
            {
                if (Instance != null && PropertyEventState != null)
                {
                    if ((PropertyEventState.PropertyId != null) && (!(PropertyEventState.IsReadOnly)))
                    {
                        AddChangedValue(PropertyEventState, value);
                        NotifyPropertyChanged("EventState");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyEventState
        {
            get { return TypedInstance.EventState; }
        }

        /// <summary>
        /// A staged string wins. A null loaded Value or a missing wrapper both come back as an
        /// empty string, so bindings never receive null from the loaded side.
        /// </summary>
        public string ObjectPropertyReference
        {
            get
            {
                string changedValue;
                if (TryGetChangedValueString(PropertyObjectPropertyReference, out changedValue))
                {
                    return changedValue;
                }

                if (PropertyObjectPropertyReference != null && PropertyObjectPropertyReference.Value != null)
                {
                    return PropertyObjectPropertyReference.Value;
                }

                return string.Empty;
            }
            // The value is staged as given, without parsing or validation of the reference text.
            set
            {
                if (Instance != null && PropertyObjectPropertyReference != null)
                {
                    if ((PropertyObjectPropertyReference.PropertyId != null) && (!(PropertyObjectPropertyReference.IsReadOnly)))
                    {
                        AddChangedValue(PropertyObjectPropertyReference, value);
                        NotifyPropertyChanged("ObjectPropertyReference");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyObjectPropertyReference
        {
            get { return TypedInstance.ObjectPropertyReference; }
        }

        /// <summary>
        /// Integer code of the event type, resolved in the same staged, loaded, then 0 order.
        /// </summary>
        public int EventType
        {
            get
            {
                int changedValue;
                if (TryGetChangedValueInt(PropertyEventType, out changedValue))
                {
                    return changedValue;
                }

                if (PropertyEventType != null)
                {
                    return PropertyEventType.Value;
                }

                return 0;
            }
            set
            {
                if (Instance != null && PropertyEventType != null)
                {
                    if ((PropertyEventType.PropertyId != null) && (!(PropertyEventType.IsReadOnly)))
                    {
                        AddChangedValue(PropertyEventType, value);
                        NotifyPropertyChanged("EventType");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyEventType
        {
            get { return TypedInstance.EventType; }
        }

        /// <summary>
        /// Parameters are handled as one string. A staged value is returned first, then the loaded
        /// text, then an empty string.
        /// </summary>
        public string EventParameters
        {
            get
            {
                string changedValue;
                if (TryGetChangedValueString(PropertyEventParameters, out changedValue))
                {
                    return changedValue;
                }

                if (PropertyEventParameters != null && PropertyEventParameters.Value != null)
                {
                    return PropertyEventParameters.Value;
                }

                return string.Empty;
            }
            // Stages the whole string. This controller does not check it against the event type.
            set
            {
                if (Instance != null && PropertyEventParameters != null)
                {
                    if ((PropertyEventParameters.PropertyId != null) && (!(PropertyEventParameters.IsReadOnly)))
                    {
                        AddChangedValue(PropertyEventParameters, value);
                        NotifyPropertyChanged("EventParameters");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyEventParameters
        {
            get { return TypedInstance.EventParameters; }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// The base names are raised first, then this object's names, so a view refreshes
        /// everything after a reload or a discard of staged edits. The aggregate names
        /// AckedTransitions and EventEnable are raised next to their per-bit properties.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();

            // Raised here as well as any names the base raises, so the view's load time stamp
            // refreshes with the data.
            NotifyPropertyChanged("DataLoadedTimeStamp");

            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");

            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");

            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitions");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("EventMessageText");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("EventEnable");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("ObjectPropertyReference");
            NotifyPropertyChanged("EventType");
            NotifyPropertyChanged("EventParameters");
        }

        #endregion
    }
}

/*
 * Presents one positive-integer-value BACnet object as bindable properties for a detail view,
 * staging edits instead of writing them to the object at once. Each getter first asks the base
 * class for a pending edit through a TryGetChangedValue call and otherwise falls back to the
 * object's property value, or to a default when that is absent. Each setter queues the new value
 * with AddChangedValue only when the property object exists, has a PropertyId and is not
 * read-only, and then raises a change notification. Present-value edits carry the priority held in
 * SelectedPrio, which defaults to the project's write priority. RefreshData resets that priority
 * under an IsRefreshing flag so that the reset does not itself queue a present-value edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SyveTor.Model;
using SyveTor.Model.BACnet;

using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewcontrollerBACnetPositiveIntegerValue : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copied once from the object's DeviceSupportsPropReadMultiple flag when the controller is
        /// built.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;
        /// <summary>
        /// -1 is the "not chosen yet" marker; the SelectedPrio getter swaps it for the project's
        /// write priority on first read.
        /// </summary>
        private int _selectedPrio = -1;
        /// <summary>
        /// Starts hidden and becomes Visible only when CheckAndSetHigherPrio finds an occupied slot
        /// above the checked priority.
        /// </summary>
        private Visibility _visHigherPrio = Visibility.Hidden;

        /// <summary>
        /// The base controller receives the object, so Instance and the change store are set up
        /// before the flag is copied from bacObj.
        /// </summary>
        public DetailViewcontrollerBACnetPositiveIntegerValue(BACnetObjectPositiveIntegerValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        /// <summary>
        /// Casts the base Instance with "as", so it is null for any other object type; every
        /// pass-through below assumes the cast succeeds.
        /// </summary>
        private BACnetObjectPositiveIntegerValue TypedInstance
        {
            get { return Instance as BACnetObjectPositiveIntegerValue; }
        }

        /// <summary>
        /// The event-message text and time-stamp strings are read straight from the object, because
        /// no staged-edit path exists for them.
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
        /// Exposes the raw property object so the view can reach its metadata as well as its value.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
        {
            get { return TypedInstance.EventTimeStamps; }
        }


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
        /// Bit 0 of the three-bit AckedTransitions value holds the to-offnormal flag; a staged bit
        /// array wins over the object's value.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                BitArray tempArray;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out tempArray))
                    return tempArray[0];
                var returnValue = false;
                // The stored bits are used only when exactly three are present; any other count,
                // or a missing property, reads as false.
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null &&
                    PropertyAckedTransitions.Value.Count == 3)
                    returnValue = PropertyAckedTransitions.Value[0];
                return returnValue;
            }
            // Writing one flag re-stages the whole three-bit array and reads the other two bits
            // through their own getters, so earlier staged edits to them are kept. For example,
            // with {false,true,false} staged, setting this to true stages {true,true,false}.
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    // A property without an id, or one marked read-only, ignores the assignment
                    // silently and raises no notification.
                    if (PropertyAckedTransitions.PropertyId.HasValue &&
                        !PropertyAckedTransitions.IsReadOnly)
                    {
                        var valuesArray = new bool[]
                            {
                                value,
                                AckedTransitionsToFault,
                                AckedTransitionsToNormal
                            };

                        AddChangedValue(PropertyAckedTransitions, new BitArray(valuesArray));
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }
        /// <summary>
        /// Same scheme as AckedTransitionsToOffNormal, using bit 1 for the to-fault flag.
        /// </summary>
        public bool AckedTransitionsToFault
        {
            get
            {
                BitArray tempArray;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out tempArray))
                    return tempArray[1];
                var returnValue = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null &&
                    PropertyAckedTransitions.Value.Count == 3)
                    returnValue = PropertyAckedTransitions.Value[1];
                return returnValue;
            }
            // Rebuilds the array with this value at index 1 and the current off-normal and normal
            // bits around it.
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue &&
                        !PropertyAckedTransitions.IsReadOnly)
                    {
                        var valuesArray = new bool[]
                            {
                                AckedTransitionsToOffNormal,
                                value,
                                AckedTransitionsToNormal
                            };

                        AddChangedValue(PropertyAckedTransitions, new BitArray(valuesArray));
                        NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme again, using bit 2 for the to-normal flag.
        /// </summary>
        public bool AckedTransitionsToNormal
        {
            get
            {
                BitArray tempArray;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out tempArray))
                    return tempArray[2];
                var returnValue = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null &&
                    PropertyAckedTransitions.Value.Count == 3)
                    returnValue = PropertyAckedTransitions.Value[2];
                return returnValue;
            }
            // Puts the new value at index 2. The sibling getters read any staged array first, so
            // setting the three flags one after another builds up a single combined edit.
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue &&
                        !PropertyAckedTransitions.IsReadOnly)
                    {
                        var valuesArray = new bool[]
                            {
                                AckedTransitionsToOffNormal,
                                AckedTransitionsToFault,
                                value
                            };

                        AddChangedValue(PropertyAckedTransitions, new BitArray(valuesArray));
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }
        /// <summary>
        /// The one property object that the three acked-transition flags read from and stage into
        /// together.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get { return TypedInstance.AckedTransitions; }
        }

        /// <summary>
        /// Reads as 0 when neither a staged value nor a property object exists.
        /// </summary>
        public uint NotificationClass
        {
            get
            {

                uint tempVal;
                if (TryGetChangedValueUInt(PropertyNotificationClass, out tempVal))
                    return tempVal;
                return PropertyNotificationClass != null ? PropertyNotificationClass.Value : 0;
            }
            // Stages the number only; nothing is sent to the device here.
            set
            {
                if (Instance != null && PropertyNotificationClass != null)
                {
                    if (PropertyNotificationClass.PropertyId.HasValue && !PropertyNotificationClass.IsReadOnly)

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
        /// Uses the same staged-then-stored lookup as NotificationClass, with 0 as the fallback.
        /// </summary>
        public uint TimeDelay
        {
            get
            {
                uint tempVal;
                if (TryGetChangedValueUInt(PropertyTimeDelay, out tempVal))
                    return tempVal;
                return PropertyTimeDelay != null ? PropertyTimeDelay.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyTimeDelay != null)
                {
                    if (PropertyTimeDelay.PropertyId.HasValue && !PropertyTimeDelay.IsReadOnly)
                    {
                        AddChangedValue(PropertyTimeDelay, value);
                        NotifyPropertyChanged("TimeDelay");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyTimeDelay
        {
            get { return TypedInstance.TimeDelay; }
        }
        /// <summary>
        /// Reads as false when there is no staged value and no property object.
        /// </summary>
        public bool OutOfService
        {
            get
            {
                bool tempVal;
                if (TryGetChangedValueBool(PropertyOutOfService, out tempVal))
                    return tempVal;
                return PropertyOutOfService != null && PropertyOutOfService.Value;
            }
            set
            {
                if (Instance != null && PropertyOutOfService != null)
                {
                    if (PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
                    {
                        AddChangedValue(PropertyOutOfService, value);
                        NotifyPropertyChanged("OutOfService");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get { return TypedInstance.OutOfService; }
        }

        /// <summary>
        /// Bit 1 of EventEnable is the to-fault flag. As with the acked transitions, the stored
        /// bits count only when there are exactly three of them.
        /// </summary>
        public bool EventEnableToFault
        {
            get
            {
                BitArray tempArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out tempArray))
                    return tempArray[1];
                var returnValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null &&
                    PropertyEventEnable.Value.Count == 3)
                    returnValue = PropertyEventEnable.Value[1];
                return returnValue;
            }
            // Stages a full three-bit array made of the current off-normal bit, this value and the
            // current normal bit.
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue &&
                        !PropertyEventEnable.IsReadOnly)
                    {
                        var valuesArray = new bool[]
                            {
                                EventEnableToOffNormal,
                                value,
                                EventEnableToNormal
                            };

                        AddChangedValue(PropertyEventEnable, new BitArray(valuesArray));
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
        }
        /// <summary>
        /// Bit 2 of EventEnable is the to-normal flag.
        /// </summary>
        public bool EventEnableToNormal
        {
            get
            {
                BitArray tempArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out tempArray))
                    return tempArray[2];
                var returnValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null &&
                    PropertyEventEnable.Value.Count == 3)
                    returnValue = PropertyEventEnable.Value[2];
                return returnValue;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue &&
                        !PropertyEventEnable.IsReadOnly)
                    {
                        var valuesArray = new bool[]
                            {
                                EventEnableToOffNormal,
                                EventEnableToFault,
                                value
                            };

                        AddChangedValue(PropertyEventEnable, new BitArray(valuesArray));
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 0 of EventEnable is the to-offnormal flag.
        /// </summary>
        public bool EventEnableToOffNormal
        {
            get
            {
                BitArray tempArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out tempArray))
                    return tempArray[0];
                var returnValue = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null &&
                    PropertyEventEnable.Value.Count == 3)
                    returnValue = PropertyEventEnable.Value[0];
                return returnValue;
            }
            // Puts this value at index 0 and keeps bits 1 and 2 from their getters, so a staged
            // edit to either of them is carried forward.
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue &&
                        !PropertyEventEnable.IsReadOnly)
                    {
                        var valuesArray = new bool[]
                            {
                                value,
                                EventEnableToFault,
                                EventEnableToNormal
                            };

                        AddChangedValue(PropertyEventEnable, new BitArray(valuesArray));
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Read straight from the object with no staged-edit lookup. The setter drops the assigned
        /// value and only raises a notification, so a bound control snaps back to the object's
        /// value.
        /// </summary>
        public bool HighLimitEnable
        {
            get
            {
                return TypedInstance.HighLimitEnable;
            }
            set
            {
                NotifyPropertyChanged("HighLimitEnable");
            }
        }
        /// <summary>
        /// Behaves like HighLimitEnable: the getter reads the object directly and the setter only
        /// notifies.
        /// </summary>
        public bool LowLimitEnable
        {
            get
            {
                return TypedInstance.LowLimitEnable;
            }
            set
            {
                NotifyPropertyChanged("LowLimitEnable");
            }
        }
        
        /// <summary>
        /// Exposes the LimitEnable property object; the two limit-enable flags above read the
        /// object's own booleans rather than this bit array.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyLimitEnable
        {
            get { return TypedInstance.LimitEnable; }
        }

        /// <summary>
        /// The property object shared by the three event-enable flags.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get { return TypedInstance.EventEnable; }
        }


        /// <summary>
        /// Stored as an int, so the fallback is 0 when nothing is staged or present.
        /// </summary>
        public int NotifyType
        {
            get
            {

                int tempVal;
                if (TryGetChangedValueInt(PropertyNotifyType, out tempVal))
                    return tempVal;
                return PropertyNotifyType != null ? PropertyNotifyType.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyNotifyType != null)
                {
                    if (PropertyNotifyType.PropertyId.HasValue && !PropertyNotifyType.IsReadOnly)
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
        /// Reads as 0 when neither a staged value nor a property object exists.
        /// </summary>
        public uint EventState
        {
            get
            {

                uint tempVal;
                if (TryGetChangedValueUInt(PropertyEventState, out tempVal))
                    return tempVal;
                return PropertyEventState != null ? PropertyEventState.Value : 0;
            }
            // Staged like the other scalar properties, but only if the property object allows
            // writing.
            set
            {
                if (Instance != null && PropertyEventState != null)
                {
                    if (PropertyEventState.PropertyId.HasValue && !PropertyEventState.IsReadOnly)
                    {
                        AddChangedValue(PropertyEventState, value);
                        NotifyPropertyChanged("EventState");
                    }
                }
            }
        }


        public BACnetPropertyObjectUInt PropertyEventState
        {
            get { return TypedInstance.EventState; }
        }

        /// <summary>
        /// The fallback path returns a new empty list, not null, when the property or its value is
        /// missing. Element 0 holds priority 1, as CheckAndSetHigherPrio relies on.
        /// </summary>
        public List<object> PriorityArray
        {
            get
            {
                List<object> tempVal;
                if (TryGetChangedValueListObject(PropertyPriorityArray, out tempVal))
                    return tempVal;
                return PropertyPriorityArray != null && PropertyPriorityArray.Value != null ? PropertyPriorityArray.Value : new List<object>();
            }
            // Stages the whole list as a single edit; individual slots cannot be staged through
            // this property.
            set
            {
                if (Instance != null && PropertyPriorityArray != null)
                {
                    if (PropertyPriorityArray.PropertyId.HasValue && !PropertyPriorityArray.IsReadOnly)
                    {
                        AddChangedValue(PropertyPriorityArray, value);
                        NotifyPropertyChanged("PriorityArray");
                    }
                }
            }
        }


        public BACnetPropertyObjectListObject PropertyPriorityArray
        {
            get { return TypedInstance.PriorityArray; }
        }


        /// <summary>
        /// Reads as 0 when neither a staged value nor a property object exists.
        /// </summary>
        public uint RelinquishDefault
        {
            get
            {

                uint tempVal;
                if (TryGetChangedValueUInt(PropertyRelinquishDefault, out tempVal))
                    return tempVal;
                return PropertyRelinquishDefault != null ? PropertyRelinquishDefault.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyRelinquishDefault != null)
                {
                    if (PropertyRelinquishDefault.PropertyId.HasValue && !PropertyRelinquishDefault.IsReadOnly)
                    {
                        AddChangedValue(PropertyRelinquishDefault, value);
                        NotifyPropertyChanged("RelinquishDefault");
                    }
                }
            }
        }


        public BACnetPropertyObjectUInt PropertyRelinquishDefault
        {
            get { return TypedInstance.RelinquishDefault; }
        }


        /// <summary>
        /// Like the other unsigned properties on read, but a write also tags the shared property
        /// object with the selected priority.
        /// </summary>
        public uint PresentValue
        {
            get
            {

                uint tempVal;
                if (TryGetChangedValueUInt(PropertyPresentValue, out tempVal))
                    return tempVal;
                return PropertyPresentValue != null ? PropertyPresentValue.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyPresentValue != null)
                {
                    if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
                    {
                        // The priority is kept on the property object and not with the staged
                        // value, which is why the SelectedPrio setter can re-tag a pending edit by
                        // changing it there.
                        PropertyPresentValue.Priority = SelectedPrio;
                        AddChangedValue(PropertyPresentValue, value);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }


        public BACnetPropertyObjectUInt PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }


        /// <summary>
        /// Signed value, 0 when nothing is staged or present.
        /// </summary>
        public int HighLimit
        {
            get
            {
                int tempVal;
                if (TryGetChangedValueInt(PropertyHighLimit, out tempVal))
                    return tempVal;
                return PropertyHighLimit != null ? PropertyHighLimit.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyHighLimit != null)
                {
                    if (PropertyHighLimit.PropertyId.HasValue && !PropertyHighLimit.IsReadOnly)
                    {
                        AddChangedValue(PropertyHighLimit, value);
                        NotifyPropertyChanged("HighLimit");
                    }
                }
            }
        }


        public BACnetPropertyObjectInt PropertyHighLimit
        {
            get { return TypedInstance.HighLimit; }
        }


        /// <summary>
        /// Reads as 0 when neither a staged value nor a property object exists.
        /// </summary>
        public int LowLimit
        {
            get
            {

                int tempVal;
                if (TryGetChangedValueInt(PropertyLowLimit, out tempVal))
                    return tempVal;
                return PropertyLowLimit != null ? PropertyLowLimit.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyLowLimit != null)
                {
                    if (PropertyLowLimit.PropertyId.HasValue && !PropertyLowLimit.IsReadOnly)
                    {
                        AddChangedValue(PropertyLowLimit, value);
                        NotifyPropertyChanged("LowLimit");
                    }
                }
            }
        }


        public BACnetPropertyObjectInt PropertyLowLimit
        {
            get { return TypedInstance.LowLimit; }
        }


        /// <summary>
        /// Reads as 0 when neither a staged value nor a property object exists.
        /// </summary>
        public uint Deadband
        {
            get
            {

                uint tempVal;
                if (TryGetChangedValueUInt(PropertyDeadband, out tempVal))
                    return tempVal;
                return PropertyDeadband != null ? PropertyDeadband.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyDeadband != null)
                {
                    if (PropertyDeadband.PropertyId.HasValue && !PropertyDeadband.IsReadOnly)
                    {
                        AddChangedValue(PropertyDeadband, value);
                        NotifyPropertyChanged("Deadband");
                    }
                }
            }
        }


        public BACnetPropertyObjectUInt PropertyDeadband
        {
            get { return TypedInstance.Deadband; }
        }


        /// <summary>
        /// Reads as 0 when neither a staged value nor a property object exists.
        /// </summary>
        public uint CovIncrement
        {
            get
            {

                uint tempVal;
                if (TryGetChangedValueUInt(PropertyCovIncrement, out tempVal))
                    return tempVal;
                return PropertyCovIncrement != null ? PropertyCovIncrement.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyCovIncrement != null)
                {
                    if (PropertyCovIncrement.PropertyId.HasValue && !PropertyCovIncrement.IsReadOnly)
                    {
                        AddChangedValue(PropertyCovIncrement, value);
                        NotifyPropertyChanged("CovIncrement");
                    }
                }
            }
        }


        public BACnetPropertyObjectUInt PropertyCovIncrement
        {
            get { return TypedInstance.CovIncrement; }
        }


        /// <summary>
        /// The fallback reads PropertyUnit.Value directly, so it needs the property object to exist
        /// when nothing is staged.
        /// </summary>
        public int Unit
        {
            get
            {
                int tempVal;
                if (TryGetChangedValueInt(PropertyUnit, out tempVal))
                    return tempVal;
                return PropertyUnit.Value;
            }
            // This setter checks only for a PropertyId, not for read-only, and raises no change
            // notification after staging.
            set
            {
                if (Instance != null && PropertyUnit != null)
                {
                    if (PropertyUnit.PropertyId.HasValue)
                    {
                        AddChangedValue(PropertyUnit, value);
                    }
                }
            }
        }


        public BACnetPropertyObjectInt PropertyUnit
        {
            get { return TypedInstance.Unit; }
        }

        /// <summary>
        /// Calls the base first, then raises a change for each bindable name so the view reads
        /// every value again, whether staged or stored.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("TimeDelay");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("PriorityArray");
            NotifyPropertyChanged("RelinquishDefault");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("HighLimitEnable");
            NotifyPropertyChanged("LowLimitEnable");
            NotifyPropertyChanged("HighLimit");
            NotifyPropertyChanged("LowLimit");
            NotifyPropertyChanged("Unit");
            NotifyPropertyChanged("Units");
            NotifyPropertyChanged("Deadband");
            NotifyPropertyChanged("CovIncrement");
            NotifyPropertyChanged("ShowPVTextBox");
            NotifyPropertyChanged("HidePVTextBox");
        }

        /// <summary>
        /// Reads Exists without a null check, so it needs the PriorityArray property object to be
        /// present.
        /// </summary>
        public bool ExistsPrioArray
        {
            get { return PropertyPriorityArray.Exists; }
        }

        /// <summary>
        /// Stages null as the present value at the selected priority; a null BACnet write at a
        /// priority clears that priority slot. The same id and read-only guards as the PresentValue
        /// setter apply.
        /// </summary>
        public void SetPVNull()
        {

            if (Instance != null && PropertyPresentValue != null)
            {
                if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
                {
                    PropertyPresentValue.Priority = SelectedPrio;
                    AddChangedValue(PropertyPresentValue, null);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        /// <summary>
        /// Shows a marker when any priority above prioToCheck already holds a value. For example,
        /// with prioToCheck 8 and a value at index 4 (priority 5), the loop stops there with
        /// Visible. With prioToCheck 1 the loop does not run and the marker stays hidden.
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            // Reset first so that a marker left from an earlier check does not stay visible once
            // the higher slots are empty.
            VisHigherPrio = Visibility.Hidden;
            var prioArray = PriorityArray;
            // If prioToCheck is larger than the list, nothing is scanned and the marker stays
            // hidden. This also keeps the index range inside the list.
            if (prioArray != null && prioToCheck <= prioArray.Count)
            {
                // Item(0) = Prio 1
                // Ende bei prioToCheck - 1, da intern mit 0-Index gearbeitet wird
                for (var i = 0; i < (prioToCheck - 1); i++)
                {
                    // Any non-null slot counts as an active command, whatever its value.
                    if (prioArray[i] != null)
                    {
                        VisHigherPrio = Visibility.Visible;
                        return;
                    }

                }
            }

        }

        /// <summary>
        /// The priority given to present-value writes. The view can change it; RefreshData resets
        /// it to the project default.
        /// </summary>
        public int SelectedPrio
        {
            get
            {
                // Lazy default: the first read takes the project's WritePropertyPriority, cast to
                // int.
                if (_selectedPrio == -1)
                {
                    _selectedPrio = (int)CurrentProject.WritePropertyPriority;
                }
                return _selectedPrio;
            }
            set
            {
                // The field is stored even while refreshing, so RefreshData can reset the priority
                // without the side effects below.
                _selectedPrio = value;
                // ist die Properity in Arbeit (changed), so das angezeigte Prio-Level setzen UND das Object.
                if (!IsRefreshing)
                {
                    // If a present-value edit is already staged, only the priority on the property
                    // object changes and the staged value stays as it is.
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        // Scans the staged keys for the present-value property object and, on a
                        // match, sets its Priority to the new value.
                        foreach (var key in ChangedValues.Keys)
                            if (key == PropertyPresentValue)
                                PropertyPresentValue.Priority = value;
                    }
                    else
                    {
                        // With no staged edit, assigning the current value to itself stages it at
                        // the new priority. For example, if the present value reads 42 and the
                        // priority becomes 10, then 42 is staged with priority 10.
                        PresentValue = PresentValue;
                    }
                }
                // Raised in both the refresh and non-refresh paths, so the view always shows the
                // newly stored priority.
                NotifyPropertyChanged("SelectedPrio");
            }
        }

        /// <summary>
        /// Bound visibility of the higher-priority marker; each assignment raises a notification,
        /// even when the value is unchanged.
        /// </summary>
        public Visibility VisHigherPrio
        {
            get { return _visHigherPrio; }
            set
            {
                _visHigherPrio = value;
                NotifyPropertyChanged("VisHigherPrio");
            }
        }

        /// <summary>
        /// True only while RefreshData resets SelectedPrio; it stops that reset from staging a
        /// present-value edit.
        /// </summary>
        private bool IsRefreshing { get; set; }

        /// <summary>
        /// Resets the selected priority to the project default with the refresh flag set, so no
        /// edit is staged. The flag is cleared before the base refresh runs.
        /// </summary>
        public override void RefreshData()
        {
            IsRefreshing = true;
            SelectedPrio =
                (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;
            base.RefreshData();
        }

    }
}

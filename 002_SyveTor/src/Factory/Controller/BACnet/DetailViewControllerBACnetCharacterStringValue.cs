/*
 * Adapts a BACnet CharacterString Value object to a bindable detail view. Editable properties read
 * a pending edit from the shared changed-values store first, then the value loaded into the
 * library object, then a default (0, false, an empty string or an empty list). Setters queue an
 * edit only when the property exists, has a PropertyId and is not read-only, then raise a change
 * notification. The acknowledged-transition and event-enable flags are three booleans over one
 * three-bit array, and each flag setter rebuilds the whole array. Present-value writes carry the
 * priority held in SelectedPrio, which starts at the project default; changing it re-tags or
 * queues a present-value edit, except inside RefreshData, where IsRefreshing suppresses that.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

#endregion

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetCharacterStringValue : DetailViewControllerBACnet
    {
        #region Properties

        #region Const

        #endregion

        #region Var

        /// <summary>
        /// -1 means no priority chosen yet; the first read of SelectedPrio replaces it with the
        /// project's WritePropertyPriority, so with a project default of 16 the first read returns
        /// 16.
        /// </summary>
        private int _selectedPrio = -1;
        /// <summary>
        /// Starts hidden; CheckAndSetHigherPrio resets it to hidden on each call and shows it only
        /// when a higher priority is in use.
        /// </summary>
        private Visibility _visHigherPrio = Visibility.Hidden;
        /// <summary>
        /// Copied once from the library object in the constructor; as a readonly bool it does not
        /// follow later changes to the object's flag.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailViewControllerBACnetCharacterStringValue"/> class.
        /// </summary>
        /// <param name="bacObj">The bab obj.</param>
        /// <param name="deviceInstance">The device instance.</param>
        public DetailViewControllerBACnetCharacterStringValue(BACnetObjectCharacterStringValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        #endregion

        #region Methods

        #endregion

        #region EventArgs

        #endregion

        #region Properties

        /// <summary>
        /// The as cast yields null when Instance is null or not a CharacterString Value; the
        /// Property accessors and pass-through getters below dereference it unchecked, so they need
        /// such an instance.
        /// </summary>
        private BACnetObjectCharacterStringValue TypedInstance
        {
            get { return Instance as BACnetObjectCharacterStringValue; }
        }

        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps { get { return TypedInstance.EventTimeStamps; } }

        /// <summary>
        /// The event message texts and their timestamps below are read straight from the typed
        /// instance: they have no setters and bypass the changed-values store.
        /// </summary>
        public BACnetPropertyObjectListString PropertyEventMessageText { get { return TypedInstance.EventMessageText; } }

        /// <summary>
        /// Gets the EventMessageTextToFault.
        /// </summary>
        public String EventMessageTextToFault { get { return TypedInstance.EventMessageTextToFault; } }

        /// <summary>
        /// Gets the EventMessageTextToNormal.
        /// </summary>
        public String EventMessageTextToNormal { get { return TypedInstance.EventMessageTextToNormal; } }

        /// <summary>
        /// Gets the EventMessageTextToOffNormal.
        /// </summary>
        public String EventMessageTextToOffNormal { get { return TypedInstance.EventMessageTextToOffNormal; } }

        /// <summary>
        /// Gets the EventMessageTextToFaultTimeStamp.
        /// </summary>
        public String EventMessageTextToFaultTimeStamp { get { return TypedInstance.EventMessageTextToFaultTimeStamp; } }

        /// <summary>
        /// Gets the EventMessageTextToNormalTimeStamp.
        /// </summary>
        public String EventMessageTextToNormalTimeStamp { get { return TypedInstance.EventMessageTextToNormalTimeStamp; } }

        /// <summary>
        /// Gets the EventMessageTextToOffNormalTimeStamp.
        /// </summary>
        public String EventMessageTextToOffNormalTimeStamp { get { return TypedInstance.EventMessageTextToOffNormalTimeStamp; } }

        /// <summary>
        /// Gets or sets the AckedTransitionsToOffNormal SyveTor.Standard.Formula.
        /// </summary>
        public Boolean AckedTransitionsToOffNormal
        {
            get
            {
                BitArray changed;
                // A queued BitArray takes precedence over the loaded one; the flags share the
                // layout bit 0 to-offnormal, bit 1 to-fault, bit 2 to-normal, which the setters
                // below build in the same order.
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changed))
                {
                    return changed[0];
                }

                bool ret = false;
                // The loaded array is used only when it has exactly three bits; a missing
                // property, a null value or any other length reads as false.
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    ret = PropertyAckedTransitions.Value[0];
                }

                return ret;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyAckedTransitions == null)
                {
                    return;
                }
                if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                {
                    // All three bits are rebuilt through the getters, which already include any
                    // queued edit, so changing one flag keeps the other two: loaded [true, false,
                    // true] with ToOffNormal set to false queues [false, false, true].
                    var val = new[] { value, AckedTransitionsToFault, AckedTransitionsToNormal };
                    AddChangedValue(PropertyAckedTransitions, new BitArray(val));
                    NotifyPropertyChanged("AckedTransitionsToOffNormal");
                }
            }
        }

        /// <summary>
        /// Gets or sets the AckedTransitionsToFault SyveTor.Standard.Formula.
        /// </summary>
        public Boolean AckedTransitionsToFault
        {
            get
            {
                BitArray changed;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changed))
                {
                    // Bit 1 of the shared three-bit array, with the same precedence and length
                    // rule as AckedTransitionsToOffNormal.
                    return changed[1];
                }

                bool ret = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    ret = PropertyAckedTransitions.Value[1];
                }

                return ret;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyAckedTransitions == null)
                {
                    return;
                }
                if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                {
                    // New value in position 1; the other two are read back so a pending edit to
                    // them is not lost.
                    var val = new[] { AckedTransitionsToOffNormal, value, AckedTransitionsToNormal };
                    AddChangedValue(PropertyAckedTransitions, new BitArray(val));
                    NotifyPropertyChanged("AckedTransitionsToFault");
                }
            }
        }

        /// <summary>
        /// Gets or sets the AckedTransitionsToNormal SyveTor.Standard.Formula.
        /// </summary>
        public Boolean AckedTransitionsToNormal
        {
            get
            {
                BitArray changed;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out changed))
                {
                    return changed[2];
                }

                bool ret = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                {
                    ret = PropertyAckedTransitions.Value[2];
                }

                return ret;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyAckedTransitions == null)
                {
                    return;
                }
                if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                {
                    // New value in position 2; each flag setter replaces the whole queued array,
                    // so the latest write carries all three current bits.
                    var val = new[] { AckedTransitionsToOffNormal, AckedTransitionsToFault, value };
                    AddChangedValue(PropertyAckedTransitions, new BitArray(val));
                    NotifyPropertyChanged("AckedTransitionsToNormal");
                }
            }
        }

        /// <summary>
        /// One library property backs all three AckedTransitions flags; each flag setter queues a
        /// full BitArray against this same property.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions { get { return TypedInstance.AckedTransitions; } }

        /// <summary>
        /// Gets or sets the NotificationClass SyveTor.Standard.Formula.
        /// </summary>
        public uint NotificationClass
        {
            get
            {
                uint ret;
                // Read order: queued edit, then the loaded value, then 0 when the object has no
                // NotificationClass property.
                if (TryGetChangedValueUInt(PropertyNotificationClass, out ret))
                {
                    return ret;
                }
                if (PropertyNotificationClass != null)
                {
                    return PropertyNotificationClass.Value;
                }

                return 0;
            }
            set
            {
                // Each guard drops the value silently: no instance, no property, no PropertyId or
                // a read-only property all leave the store and the view unchanged.
                if (Instance == null)
                {
                    return;
                }
                if (PropertyNotificationClass == null)
                {
                    return;
                }
                if (PropertyNotificationClass.PropertyId != null && !PropertyNotificationClass.IsReadOnly)
                {
                    // The queued value is what the getter's first branch returns, and the
                    // notification makes bound controls read it back.
                    AddChangedValue(PropertyNotificationClass, value);
                    NotifyPropertyChanged("NotificationClass");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyNotificationClass { get { return TypedInstance.NotificationClass; } }

        /// <summary>
        /// Gets or sets the TimeDelay SyveTor.Standard.Formula.
        /// </summary>
        public uint TimeDelay
        {
            get
            {
                uint ret;
                // Same three-step read as NotificationClass, ending at 0 when TimeDelay is absent.
                if (TryGetChangedValueUInt(PropertyTimeDelay, out ret))
                {
                    return ret;
                }
                if (PropertyTimeDelay != null)
                {
                    return PropertyTimeDelay.Value;
                }

                return 0;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyTimeDelay == null)
                {
                    return;
                }
                if (PropertyTimeDelay.PropertyId != null && !PropertyTimeDelay.IsReadOnly)
                {
                    AddChangedValue(PropertyTimeDelay, value);
                    NotifyPropertyChanged("TimeDelay");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyTimeDelay { get { return TypedInstance.TimeDelay; } }

        /// <summary>
        /// Gets or sets the OutOfService SyveTor.Standard.Formula.
        /// </summary>
        public bool OutOfService
        {
            get
            {
                bool ret;
                if (TryGetChangedValueBool(PropertyOutOfService, out ret))
                {
                    return ret;
                }
                // Without a queued edit, a missing property reads as false instead of throwing.
                return PropertyOutOfService != null && PropertyOutOfService.Value;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyOutOfService == null)
                {
                    return;
                }
                if (PropertyOutOfService.PropertyId != null && !PropertyOutOfService.IsReadOnly)
                {
                    AddChangedValue(PropertyOutOfService, value);
                    NotifyPropertyChanged("OutOfService");
                }
            }
        }

        public BACnetPropertyObjectBool PropertyOutOfService { get { return TypedInstance.OutOfService; } }

        /// <summary>
        /// Backs all three EventEnable flags, which use the same three-bit layout as
        /// AckedTransitions: bit 0 to-offnormal, bit 1 to-fault, bit 2 to-normal.
        /// </summary>
        public BACnetPropertyObjectBitArray PropertyEventEnable { get { return TypedInstance.EventEnable; } }

        /// <summary>
        /// Gets or sets the EventEnableToFault SyveTor.Standard.Formula.
        /// </summary>
        public Boolean EventEnableToFault
        {
            get
            {
                BitArray changed;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changed))
                {
                    // Bit 1 of a queued array wins over the loaded value.
                    return changed[1];
                }

                bool ret = false;
                // Only a loaded value of exactly three bits is read; anything else gives false.
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    ret = PropertyEventEnable.Value[1];
                }

                return ret;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyEventEnable == null)
                {
                    return;
                }
                if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                {
                    // Rebuilds the array with the new value at index 1: loaded [false, false,
                    // true] with ToFault set to true queues [false, true, true].
                    var val = new[] { EventEnableToOffNormal, value, EventEnableToNormal };
                    AddChangedValue(PropertyEventEnable, new BitArray(val));
                    NotifyPropertyChanged("EventEnableToFault");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EventEnableToNormal SyveTor.Standard.Formula.
        /// </summary>
        public Boolean EventEnableToNormal
        {
            get
            {
                BitArray changed;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changed))
                {
                    return changed[2];
                }

                bool ret = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    ret = PropertyEventEnable.Value[2];
                }

                return ret;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyEventEnable == null)
                {
                    return;
                }
                if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                {
                    // New value at index 2, with the offnormal and fault bits read back through
                    // their getters.
                    var val = new[] { EventEnableToOffNormal, EventEnableToFault, value };
                    AddChangedValue(PropertyEventEnable, new BitArray(val));
                    NotifyPropertyChanged("EventEnableToNormal");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EventEnableToOffNormal SyveTor.Standard.Formula.
        /// </summary>
        public Boolean EventEnableToOffNormal
        {
            get
            {
                BitArray changed;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out changed))
                {
                    return changed[0];
                }

                bool ret = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                {
                    ret = PropertyEventEnable.Value[0];
                }

                return ret;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyEventEnable == null)
                {
                    return;
                }
                if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                {
                    // New value at index 0; the order of this array must match the getters'
                    // indices, or the flags would swap.
                    var val = new[] { value, EventEnableToFault, EventEnableToNormal };
                    AddChangedValue(PropertyEventEnable, new BitArray(val));
                    NotifyPropertyChanged("EventEnableToOffNormal");
                }
            }
        }

        /// <summary>
        /// Gets or sets the NotifyType SyveTor.Standard.Formula.
        /// </summary>
        public int NotifyType
        {
            get
            {
                int ret;
                // Same read order as the other int properties: queued edit, loaded value, then 0.
                if (TryGetChangedValueInt(PropertyNotifyType, out ret))
                {
                    return ret;
                }
                if (PropertyNotifyType != null)
                {
                    return PropertyNotifyType.Value;
                }

                return 0;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyNotifyType == null)
                {
                    return;
                }
                if (PropertyNotifyType.PropertyId != null && !PropertyNotifyType.IsReadOnly)
                {
                    AddChangedValue(PropertyNotifyType, value);
                    NotifyPropertyChanged("NotifyType");
                }
            }
        }

        public BACnetPropertyObjectInt PropertyNotifyType { get { return TypedInstance.NotifyType; } }

        /// <summary>
        /// Gets or sets the EventState SyveTor.Standard.Formula.
        /// </summary>
        public int EventState
        {
            get
            {
                int ret;
                // EventState is editable like the others, subject to the same PropertyId and
                // read-only checks in the setter.
                if (TryGetChangedValueInt(PropertyEventState, out ret))
                {
                    return ret;
                }
                if (PropertyEventState != null)
                {
                    return PropertyEventState.Value;
                }

                return 0;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyEventState == null)
                {
                    return;
                }
                if (PropertyEventState.PropertyId != null && !PropertyEventState.IsReadOnly)
                {
                    AddChangedValue(PropertyEventState, value);
                    NotifyPropertyChanged("EventState");
                }
            }
        }

        public BACnetPropertyObjectInt PropertyEventState { get { return TypedInstance.EventState; } }

        /// <summary>
        /// Gets or sets the PriorityArray SyveTor.Standard.Formula.
        /// </summary>
        public List<object> PriorityArray
        {
            get
            {
                List<object> ret;
                // A queued list is returned as stored; otherwise the loaded list, whose null
                // entries CheckAndSetHigherPrio treats as unused priority levels.
                if (TryGetChangedValueListObject(PropertyPriorityArray, out ret))
                {
                    return ret;
                }
                if (PropertyPriorityArray != null) return PropertyPriorityArray.Value;

                // A new empty list on each call when the property is absent, so changes made to it
                // are not kept.
                return new List<object>();
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyPriorityArray == null)
                {
                    return;
                }
                if (PropertyPriorityArray.PropertyId != null && !PropertyPriorityArray.IsReadOnly)
                {
                    AddChangedValue(PropertyPriorityArray, value);
                    NotifyPropertyChanged("PriorityArray");
                }
            }
        }

        public BACnetPropertyObjectListObject PropertyPriorityArray { get { return TypedInstance.PriorityArray; } }

        /// <summary>
        /// Gets or sets the RelinquishDefault SyveTor.Standard.Formula.
        /// </summary>
        public string RelinquishDefault
        {
            get
            {
                string ret;
                if (TryGetChangedValueString(PropertyRelinquishDefault, out ret))
                {
                    return ret;
                }
                // A missing property and a null loaded string both read as string.Empty.
                if (PropertyRelinquishDefault != null && PropertyRelinquishDefault.Value != null) return PropertyRelinquishDefault.Value;

                return string.Empty;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyRelinquishDefault == null)
                {
                    return;
                }
                if (PropertyRelinquishDefault.PropertyId != null && !PropertyRelinquishDefault.IsReadOnly)
                {
                    AddChangedValue(PropertyRelinquishDefault, value);
                    NotifyPropertyChanged("RelinquishDefault");
                }
            }
        }

        public BACnetPropertyObjectString PropertyRelinquishDefault { get { return TypedInstance.RelinquishDefault; } }


        /// <summary>
        /// Gets or sets the PresentValue SyveTor.Standard.Formula.
        /// </summary>
        public string PresentValue
        {
            get
            {
                string ret;
                // Queued edit first, then the loaded string, then string.Empty; the SelectedPrio
                // setter reads this getter to re-queue the current value.
                if (TryGetChangedValueString(PropertyPresentValue, out ret))
                {
                    return ret;
                }
                if (PropertyPresentValue != null && PropertyPresentValue.Value != null) return PropertyPresentValue.Value;

                return string.Empty;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyPresentValue == null)
                {
                    return;
                }
                if (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
                {
                    // The chosen priority is stamped on the property before the value is queued,
                    // so each present-value edit carries the level in SelectedPrio; reading
                    // SelectedPrio here also initialises it from the project default if it is
                    // still -1.
                    PropertyPresentValue.Priority = SelectedPrio;
                    AddChangedValue(PropertyPresentValue, value);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        public BACnetPropertyObjectString PropertyPresentValue { get { return TypedInstance.PresentValue; } }

        /// <summary>
        /// Gets or sets the FaultValues SyveTor.Standard.Formula.
        /// </summary>
        public String FaultValues
        {
            get
            {
                string ret;
                if (TryGetChangedValueString(PropertyFaultValues, out ret))
                {
                    return ret;
                }
                if (PropertyFaultValues != null && PropertyFaultValues.Value != null) return PropertyFaultValues.Value;

                return string.Empty;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyFaultValues == null)
                {
                    return;
                }
                if (PropertyFaultValues.PropertyId != null && !PropertyFaultValues.IsReadOnly)
                {
                    AddChangedValue(PropertyFaultValues, value);
                    NotifyPropertyChanged("FaultValues");
                }
            }
        }

        public BACnetPropertyObjectString PropertyFaultValues { get { return TypedInstance.FaultValues; } }

        /// <summary>
        /// Gets or sets the AlarmValues SyveTor.Standard.Formula.
        /// </summary>
        public String AlarmValues
        {
            get
            {
                string ret;
                if (TryGetChangedValueString(PropertyAlarmValues, out ret))
                {
                    return ret;
                }
                if (PropertyAlarmValues != null && PropertyAlarmValues.Value != null) return PropertyAlarmValues.Value;

                return string.Empty;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyAlarmValues == null)
                {
                    return;
                }
                if (PropertyAlarmValues.PropertyId != null && !PropertyAlarmValues.IsReadOnly)
                {
                    AddChangedValue(PropertyAlarmValues, value);
                    NotifyPropertyChanged("AlarmValues");
                }
            }
        }

        public BACnetPropertyObjectString PropertyAlarmValues { get { return TypedInstance.AlarmValues; } }
        #endregion

        #region Public Methods


        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            // Reset to hidden first, so a visible indicator left by an earlier call is cleared
            // when nothing higher is found.
            VisHigherPrio = Visibility.Hidden;
            var priorityArray = PriorityArray;
            if (priorityArray == null) return;
            // A priority beyond the array length leaves the indicator hidden, e.g. 17 against 16
            // entries.
            if (prioToCheck > priorityArray.Count) return;

            // Index i is priority i+1, so this scans priorities 1 to prioToCheck-1: with
            // prioToCheck 8 and a non-null entry at index 2 (priority 3) the indicator becomes
            // visible; with prioToCheck 1 or less the loop does not run.
            for (int i = 0; i < prioToCheck - 1; i++)
            {
                if (priorityArray[i] == null) continue;
                VisHigherPrio = Visibility.Visible;
                break;
            }
        }
        #endregion

        #region HelpMethods

        #endregion

        #region Properties

        public int SelectedPrio
        {
            get
            {
                // Taken from the project default on the first read, and again whenever -1 has been
                // assigned.
                if (_selectedPrio == -1)
                    _selectedPrio = (int)CurrentProject.WritePropertyPriority;
                return _selectedPrio;
            }
            set
            {
                _selectedPrio = value;
                // Outside a refresh the new priority must reach the present value, either by
                // re-tagging an already queued edit or by queuing the current value at the new
                // level.
                if (!IsRefreshing)
                {
                    //check if it is allready in the list
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        // Finds the queued present-value entry and stamps the new level on
                        // PropertyPresentValue; the queued value itself is unchanged.
                        foreach (BACnetPropertyObject obj in ChangedValues.Keys)
                        {
                            if (obj == PropertyPresentValue)
                            {
                                PropertyPresentValue.Priority = value;
                            }
                        }
                    }
                    else //add it to the list
                    {
                        // Self-assignment sends the current value (queued, loaded or string.Empty)
                        // through the PresentValue setter, which stamps the new priority and
                        // queues it: changing priority 16 to 8 with a loaded "Auto" queues "Auto"
                        // at 8. An absent or read-only present value queues nothing.
                        PresentValue = PresentValue;
                    }
                }
                // Raised even during a refresh, so the priority selector follows the reset.
                NotifyPropertyChanged("SelectedPrio");
            }
        }
        public Visibility VisHigherPrio
        {
            get { return _visHigherPrio; }
            set
            {
                // Notifies on every assignment, even of the same value, so CheckAndSetHigherPrio
                // raises two notifications when it finds a higher priority.
                _visHigherPrio = value;
                NotifyPropertyChanged("VisHigherPrio");
            }
        }

        /// <summary>
        /// True only while RefreshData resets SelectedPrio; the SelectedPrio setter checks it so
        /// that reset queues no present-value edit.
        /// </summary>
        private bool IsRefreshing { get; set; }

        #region Notify/RefreshData/LockData/UnlockData...

        /// <summary>
        /// Notify all properties
        /// </summary>
        public override void NotifyAll()
        {
            // Base notifications first, then each name this view binds; SelectedPrio and
            // VisHigherPrio are not listed, since their setters notify on their own.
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
            NotifyPropertyChanged("BitMask");
            NotifyPropertyChanged("AlarmValues");
            NotifyPropertyChanged("FaultValues");
        }


        #endregion

        #endregion
        /// <summary>
        /// Passes the library's Exists flag for the priority array through; it dereferences
        /// TypedInstance like the other Property accessors.
        /// </summary>
        public bool ExistsPrioArray { get { return PropertyPriorityArray.Exists; } }

        public override void RefreshData()
        {
            // With IsRefreshing raised, setting SelectedPrio only stores the project default and
            // notifies, instead of re-tagging or queuing a present-value edit; without the flag
            // every refresh would queue the current present value. The base reload runs after the
            // flag is lowered.
            IsRefreshing = true;
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;
            base.RefreshData();
        }

        public void SetPVNull()
        {
            if (Instance == null)
            {
                return;
            }
            if (PropertyPresentValue == null)
            {
                return;
            }
            if (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
            {
                // A null value queued at the selected priority relinquishes that priority level in
                // BACnet terms; it passes the same writable checks as a normal present-value edit.
                PropertyPresentValue.Priority = SelectedPrio;
                AddChangedValue(PropertyPresentValue, null);
                NotifyPropertyChanged("PresentValue");
            }
        }
    }
}

/*
 * Presents one multistate BACnet object to a detail view as bindable properties, and keeps user
 * edits pending until they are written. Most value getters read in the same order: first a pending
 * edit from the base class's changed-value store, then the value the property object already
 * holds, then a default of 0, false or an empty list. Most setters record an edit only when the
 * instance and the property object exist, the property has an id and it is not read-only; they
 * then raise PropertyChanged. Present-value edits carry the selected write priority. The present
 * value's item list is rebuilt from the state count and state texts on each read. RefreshData
 * resets that priority without creating a write, then defers to the base refresh.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public abstract class DetailViewControllerBACnetMultistateObject : DetailViewControllerBACnet
    {
        readonly private bool _deviceSupportsReadPropMultiple;
        /// <summary>
        /// -1 means no priority has been chosen yet; the SelectedPrio getter replaces it with the
        /// project's WritePropertyPriority the first time it is read.
        /// </summary>
        private int _selectedPrio = -1;
        /// <summary>
        /// Starts Hidden and changes only through VisHigherPrio, which raises a notification for
        /// each assignment.
        /// </summary>
        private Visibility _visHigherPrio = Visibility.Hidden;

        /// <summary>
        /// The constructor subscribes to this controller's own PropertyChanged event, so any later
        /// StateText notification also produces a PresentValue notification.
        /// </summary>
        public DetailViewControllerBACnetMultistateObject(BACnetObjectMultistateObject bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            PropertyChanged += MOPropertyChanged;
        }

        /// <summary>
        /// Present-value item labels come from the state texts, so bound views must re-read
        /// PresentValue whenever StateText changes.
        /// </summary>
        void MOPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StateText")
            {
                NotifyPropertyChanged("PresentValue");
            }
        }

        /// <summary>
        /// A pending edit wins even when it is null, and a null is passed straight to the caller. A
        /// non-null pending list also rebuilds PropertyStateText.ItemsSource as a side effect of
        /// reading. With no edit, the getter returns the committed list, or a new empty list when
        /// there is none.
        /// </summary>
        public List<string> StateText
        {
            get
            {
                List<string> val;
                if (TryGetChangedValueListString(PropertyStateText, out val))
                {
                    if (val != null)
                    {
                        // This rebuild runs on every read while an edit is pending, including each
                        // read made by the PropertyPresentValue loop.
                        List<KeyValueObject> res = BACnetObjectMultistateObject.GetStateTextItems(val, 1);
                        PropertyStateText.ItemsSource = res;
                    }
                    return val;
                }

                if (PropertyStateText != null && PropertyStateText.Value != null)
                {
                    return PropertyStateText.Value;
                }

                // A new list is returned on each call, so changes a caller makes to it are not
                // stored anywhere. With Count 0, every present-value state gets an empty label.
                return new List<string>();
            }
        }

        public BACnetPropertyObjectListString PropertyStateText
        {
            get
            {
                return TypedInstance.StateText;
            }
        }

        /// <summary>
        /// Returns the pending value if one exists, otherwise the committed value. If the property
        /// object is missing it returns 0, which is never a valid key in the 1-based item list.
        /// </summary>
        public uint PresentValue
        {
            get
            {
                BACnetPropertyObjectUInt bboPresentValue = PropertyPresentValue;
                uint val;
                if (TryGetChangedValueUInt(bboPresentValue, out val))
                {
                    return val;
                }

                if (bboPresentValue != null)
                {
                    return bboPresentValue.Value;
                }

                return 0;
            }
            set
            {
                BACnetPropertyObjectUInt Prop = PropertyPresentValue;
                // Writes to a missing, id-less or read-only property are dropped silently, and no
                // notification is raised for them.
                if (Instance != null && Prop != null)
                {
                    if (Prop.PropertyId != null && !Prop.IsReadOnly)
                    {
                        // The priority is set on the property object before the value is queued,
                        // so the pending write carries the current SelectedPrio. That read may
                        // itself load the project default the first time.
                        PropertyPresentValue.Priority = SelectedPrio;
                        AddChangedValue(Prop, value);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }

        /// <summary>
        /// Each read replaces ItemsSource, but only when an ItemsSource already exists, with one
        /// entry per state keyed from 1. For example, NumberOfStates 3 and StateText ["Off","On"]
        /// give {1,"Off"}, {2,"On"}, {3,""}. NumberOfStates 0 gives an empty list.
        /// </summary>
        public BACnetPropertyObjectUInt PropertyPresentValue
        {
            get
            {
                //Überschreibe den ItemsSource, der für jeden Wert die Position erstellt
                //mit einer Liste, die ebenfalls zusätzlich den BACnetStateText enthält.
                if (TypedInstance.PresentValue != null
                    && TypedInstance.PresentValue.ItemsSource != null
                    && StateText != null
                    && NumberOfStates != null)
                {
                    List<KeyValueObjectUInt> items = new List<KeyValueObjectUInt>();
                    // Both NumberOfStates and StateText are getters, so each loop test and each
                    // lookup re-evaluates them, including any pending edits.
                    for (uint i = 1; i <= NumberOfStates; i++)
                    {
                        string stateText = string.Empty;
                        // The key i is 1-based and the list index is i-1. States beyond the end of
                        // the text list keep an empty label instead of throwing.
                        if (StateText.Count >= i)
                        {
                            stateText = StateText[(int)i-1];
                        }
                        items.Add(new KeyValueObjectUInt { Key = i, Value = stateText });
                    }
                    TypedInstance.PresentValue.ItemsSource = items;
                }

                return TypedInstance.PresentValue;
            }
        }

        /// <summary>
        /// The "as" cast yields null when Instance is some other type. The Property* getters below
        /// dereference the result without checking it.
        /// </summary>
        private BACnetObjectMultistateObject TypedInstance
        {
            get
            {
                return Instance as BACnetObjectMultistateObject;
            }
        }

        /// <summary>
        /// Same pending-then-committed read order as PresentValue, with the value held as an int.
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
        /// The setter also notifies PropertyPresentValue and PresentValue, so bound views re-read
        /// the present value and rebuild its item list after the out-of-service flag changes.
        /// </summary>
        public bool OutOfService
        {
            get
            {
                bool val;
                if (TryGetChangedValueBool(PropertyOutOfService, out val))
                {
                    return val;
                }
                if (PropertyOutOfService != null)
                {
                    return PropertyOutOfService.Value;
                }
                return false;
            }
            set
            {
                if (Instance != null && PropertyOutOfService != null)
                {
                    if (PropertyOutOfService.PropertyId != null && !PropertyOutOfService.IsReadOnly)
                    {
                        AddChangedValue(PropertyOutOfService, value);
                        NotifyPropertyChanged("OutOfService");
                        NotifyPropertyChanged("PropertyPresentValue");
                        NotifyPropertyChanged("PresentValue");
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
        /// PropertyPresentValue sizes its item list from this getter, pending edit included. The
        /// setter notifies only NumberOfStates, so the item list follows a new count only when
        /// PropertyPresentValue is read again.
        /// </summary>
        public uint NumberOfStates
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyNumberOfStates, out val))
                {
                    return val;
                }
                if (PropertyNumberOfStates != null)
                {
                    return PropertyNumberOfStates.Value;
                }
                return 0;
            }
            set
            {
                if (Instance != null && PropertyNumberOfStates != null)
                {
                    if (PropertyNumberOfStates.PropertyId != null && !PropertyNumberOfStates.IsReadOnly)
                    {
                        AddChangedValue(PropertyNumberOfStates, value);
                        NotifyPropertyChanged("NumberOfStates");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyNumberOfStates
        {
            get
            {
                return TypedInstance.NumberOfStates;
            }
        }

        /// <summary>
        /// Unsigned value handled with the same pending-then-committed pattern; 0 stands in when
        /// the property object is missing.
        /// </summary>
        public uint TimeDelay
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyTimeDelay, out val))
                {
                    return val;
                }
                if (PropertyTimeDelay != null)
                {
                    return PropertyTimeDelay.Value;
                }
                return 0;
            }
            set
            {
                if (Instance != null && PropertyTimeDelay != null)
                {
                    if (PropertyTimeDelay.PropertyId != null && !PropertyTimeDelay.IsReadOnly)
                    {
                        AddChangedValue(PropertyTimeDelay, value);
                        NotifyPropertyChanged("TimeDelay");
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
        /// Same pattern as TimeDelay. An edit is queued only for a writable property that has an
        /// id.
        /// </summary>
        public uint NotificationClass
        {
            get
            {
                uint val;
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
        /// These three properties share one three-bit EventEnable array: index 0 is to-off-normal,
        /// 1 is to-fault and 2 is to-normal. A pending BitArray is indexed directly. A committed
        /// array is used only when it has exactly 3 bits; otherwise the bit reads as false.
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

                bool val = false;
                if (PropertyEventEnable != null
                    && PropertyEventEnable.Value != null
                    && PropertyEventEnable.Value.Count == 3)
                {
                    val = PropertyEventEnable.Value[1];
                }
                return val;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {

                        // The whole three-bit array is queued as one edit. The other two bits come
                        // from their current getters, which include any pending edit, so earlier
                        // unsaved changes are kept. For example, pending [true,false,false] with
                        // fault set to true becomes [true,true,false].
                        bool[] val = new bool[3];
                        val[0] = EventEnableToOffNormal;
                        val[1] = value;
                        val[2] = EventEnableToNormal;
                        AddChangedValue(PropertyEventEnable, new BitArray(val));
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Reads bit 2 of EventEnable, using the same pending-first and exactly-three-bits rules as
        /// EventEnableToFault.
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

                bool val = false;
                if (PropertyEventEnable != null
                    && PropertyEventEnable.Value != null
                    && PropertyEventEnable.Value.Count == 3)
                {
                    val = PropertyEventEnable.Value[2];
                }
                return val;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {

                        // Bits 0 and 1 are read back from their getters before bit 2 is replaced,
                        // so a single flag edit never clears the other two.
                        bool[] val = new bool[3];
                        val[0] = EventEnableToOffNormal;
                        val[1] = EventEnableToFault;
                        val[2] = value;
                        AddChangedValue(PropertyEventEnable, new BitArray(val));
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 0 of EventEnable. Like its two siblings, the setter queues a full three-bit array
        /// and raises a notification only for its own name.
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

                bool val = false;
                if (PropertyEventEnable != null
                    && PropertyEventEnable.Value != null
                    && PropertyEventEnable.Value.Count == 3)
                {
                    val = PropertyEventEnable.Value[0];
                }
                return val;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId != null && !PropertyEventEnable.IsReadOnly)
                    {

                        bool[] val = new bool[3];
                        val[0] = value;
                        val[1] = EventEnableToFault;
                        val[2] = EventEnableToNormal;
                        AddChangedValue(PropertyEventEnable, new BitArray(val));
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }

        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get
            {
                return TypedInstance.EventEnable;
            }
        }

        /// <summary>
        /// AckedTransitions uses the same three-bit layout and rules as EventEnable: 0 is
        /// to-off-normal, 1 is to-fault and 2 is to-normal.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                BitArray ba;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ba))
                {
                    return ba[0];
                }

                bool val = false;
                if (PropertyAckedTransitions != null
                    && PropertyAckedTransitions.Value != null
                    && PropertyAckedTransitions.Value.Count == 3)
                {
                    val = PropertyAckedTransitions.Value[0];
                }
                return val;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {

                        // The two untouched bits come from their getters, so pending changes to
                        // them stay in the queued array.
                        bool[] val = new bool[3];
                        val[0] = value;
                        val[1] = AckedTransitionsToFault;
                        val[2] = AckedTransitionsToNormal;
                        AddChangedValue(PropertyAckedTransitions, new BitArray(val));
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 1 of AckedTransitions. A committed array with any length other than 3 reads as
        /// false.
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

                bool val = false;
                if (PropertyAckedTransitions != null
                    && PropertyAckedTransitions.Value != null
                    && PropertyAckedTransitions.Value.Count == 3)
                {
                    val = PropertyAckedTransitions.Value[1];
                }
                return val;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {

                        bool[] val = new bool[3];
                        val[0] = AckedTransitionsToOffNormal;
                        val[1] = value;
                        val[2] = AckedTransitionsToNormal;
                        AddChangedValue(PropertyAckedTransitions, new BitArray(val));
                        NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Bit 2 of AckedTransitions. It follows the same read and rebuild steps as the other two
        /// acknowledgement flags.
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

                bool val = false;
                if (PropertyAckedTransitions != null
                    && PropertyAckedTransitions.Value != null
                    && PropertyAckedTransitions.Value.Count == 3)
                {
                    val = PropertyAckedTransitions.Value[2];
                }
                return val;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId != null && !PropertyAckedTransitions.IsReadOnly)
                    {

                        bool[] val = new bool[3];
                        val[0] = AckedTransitionsToOffNormal;
                        val[1] = AckedTransitionsToFault;
                        val[2] = value;
                        AddChangedValue(PropertyAckedTransitions, new BitArray(val));
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }

        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get
            {
                return TypedInstance.AckedTransitions;
            }
        }

        /// <summary>
        /// Integer value handled with the same pending-then-committed pattern; 0 stands in when the
        /// property object is missing.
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
        /// Read-only: it returns the committed timestamp array without looking up a pending edit,
        /// and it does not check EventTimeStamps for null.
        /// </summary>
        public BACnetTimeStamp[] EventTimeStamps
        {
            get
            {
                return TypedInstance.EventTimeStamps.Value;
            }
        }

        /// <summary>
        /// This and the following message-text properties pass the instance's strings straight
        /// through. They have no setter and no pending-edit lookup.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                return TypedInstance.EventMessageTextToOffNormalTimeStamp;
            }
        }

        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                return TypedInstance.EventMessageTextToFaultTimeStamp;
            }
        }

        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                return TypedInstance.EventMessageTextToNormalTimeStamp;
            }
        }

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
        /// The raw timestamp property object is exposed alongside the array that EventTimeStamps
        /// returns.
        /// </summary>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
        {
            get
            {
                return TypedInstance.EventTimeStamps;
            }
        }

        /// <summary>
        /// The raw message-text list property is exposed; the individual texts are read through the
        /// string properties above.
        /// </summary>
        public BACnetPropertyObjectListString PropertyEventMessageText
        {
            get
            {
                return TypedInstance.EventMessageText;
            }
        }

        /// <summary>
        /// Gets or sets the selected prio and applies it to the present value.
        /// </summary>
        public int SelectedPrio
        {
            get
            {
                // Lazy load: the first read, or the first read after -1 is set, takes the
                // project-wide default priority.
                if (_selectedPrio == -1)
                {
                    _selectedPrio = (int)CurrentProject.WritePropertyPriority;
                }
                return _selectedPrio;
            }
            // The new priority is stored before the branch below, so the re-assignment of
            // PresentValue there reads the new value through SelectedPrio and queues it with the
            // write.
            set
            {
                _selectedPrio = value;
                // RefreshData sets this flag so that resetting the priority does not create a
                // present-value write.
                if (this.IsRefreshing == false)
                {
                    // If a present-value edit is already pending, only its priority is updated.
                    // The loop finds the matching key and sets Priority on that same property
                    // object.
                    if (ChangedValues.ContainsKey(this.PropertyPresentValue))
                    {
                        foreach (BACnetPropertyObject prop in ChangedValues.Keys)
                        {
                            if (prop == PropertyPresentValue)
                            {
                                PropertyPresentValue.Priority = value;
                            }
                        }
                    }
                    else
                    {
                        //if present value did not change then write the prio and present value
                        //this is done to write a new value with only the new priority
                        this.PresentValue = this.PresentValue;
                    }
                }
                // Raised on both paths, including during a refresh, so the bound priority selector
                // always shows the stored value.
                NotifyPropertyChanged("SelectedPrio");
            }
        }

        /// <summary>
        /// A plain notifying property for view visibility; nothing in this class reads it.
        /// </summary>
        public Visibility VisHigherPrio
        {
            get
            {
                return this._visHigherPrio;
            }
            set
            {
                this._visHigherPrio = value;
                NotifyPropertyChanged("VisHigherPrio");
            }
        }

        /// <summary>
        /// True only for the span of the priority reset inside RefreshData.
        /// </summary>
        private bool IsRefreshing { get; set; }
        /// <summary>
        /// Order matters: the flag is raised, the priority goes back to the project default without
        /// queuing a write, the flag is lowered, and only then does the base class refresh its
        /// data.
        /// </summary>
        public override void RefreshData()
        {
            IsRefreshing = true;
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;
            base.RefreshData();
        }
    }
}

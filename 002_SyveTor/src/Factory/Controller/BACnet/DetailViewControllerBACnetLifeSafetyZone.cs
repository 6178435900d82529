/*
 * Presents a life safety zone BACnet object to a detail view as bindable properties, built on
 * DetailViewControllerBACnet. Each editable scalar property is read in three steps: a value
 * reported by the base's TryGetChangedValue helpers comes first, then the model property's Value,
 * then a default of 0, false or an empty string. Its setter passes the new value to
 * AddChangedValue only when the instance and the model property exist and the property has an id
 * and is not read-only, and then raises a change notification. The three-bit acked-transition and
 * event-enable flags appear as separate booleans, and any write to one of them rebuilds the whole
 * BitArray. List properties are read-only and fall back to an empty list, zone members change only
 * through the model's add and delete methods, and NotifyAll refreshes every bound name after the
 * base's own notifications.
 */
using System.Collections;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Every Property accessor here reads through TypedInstance, and each plain property wraps one
    /// of them with the same read order and write guard. A property takes part in bulk refreshes
    /// only if its name is listed in NotifyAll.
    /// </summary>
    public class DetailViewControllerBACnetLifeSafetyZone : DetailViewControllerBACnet
    {
        private readonly bool _deviceSupportsReadPropMultiple;

        /// <summary>
        /// bacObj is dereferenced for its flag in the body, so it must not be null. objectList is
        /// stored exactly as given, and null is accepted.
        /// </summary>
        public DetailViewControllerBACnetLifeSafetyZone(Model.BACnet.BACnetObjectLifeSafetyZone bacObj,
            BACnetDeviceInstance deviceInstance, IList<BACnetObjectId> objectList)
            : base(bacObj, deviceInstance)
        {
            // The bool is copied once at construction, so a later change to the model's flag does
            // not show up in this field.
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            // The caller's list reference itself is kept, so later changes the caller makes to
            // that list are visible through CurrentObjectList.
            CurrentObjectList = objectList;
        }

        #region PresentValue

        public int PresentValue
        {
            get
            {
                int value;
                // A value reported by TryGetChangedValueInt takes priority over the model's Value.
                // The setter below records its input only through AddChangedValue and never writes
                // to the model directly.
                if (TryGetChangedValueInt(PropertyPresentValue, out value))
                {
                    return value;
                }
                if (PropertyPresentValue != null)
                {
                    return PropertyPresentValue.Value;
                }
                // Zero is returned only when the model has no PresentValue property, so a 0 cannot
                // tell a missing property apart from a real value of 0.
                return (0);
            }
            set
            {
                // Without an instance or a model property, the write is dropped with no
                // notification, and the caller gets no sign that it was refused.
                if (Instance != null && PropertyPresentValue != null)
                {
                    // A property that has no id, or that is flagged read-only, also ignores the
                    // write. Only a property that passes both checks reaches AddChangedValue.
                    if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
                    {
                        AddChangedValue(PropertyPresentValue, value);
                        // The string must match the property name exactly, because listeners match
                        // change notifications by name.
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }

        /// <summary>
        /// Evaluated on every access, so it follows whatever Instance currently holds, including
        /// after SetBaseInstanceObject replaces it.
        /// </summary>
        public Model.BACnet.BACnetPropertyObjectInt PropertyPresentValue => TypedInstance.PresentValue;

        #endregion


        /// <summary>
        /// The as cast gives null when Instance is not a BACnetObjectLifeSafetyZone, and every
        /// Property accessor dereferences the result directly. Instance must therefore hold that
        /// model type whenever these accessors are read.
        /// </summary>
        private Model.BACnet.BACnetObjectLifeSafetyZone TypedInstance => Instance as Model.BACnet.BACnetObjectLifeSafetyZone;

        #region ZoneMembers

        /// <summary>
        /// There is no setter and no TryGetChangedValue lookup here. Members are edited through
        /// AddNewZoneMemberReference and DeleteZoneMemberRef, so this getter returns only the
        /// model's list or an empty one.
        /// </summary>
        public List<BACnetDevObjReference> ZoneMembers
        {
            get
            {
                if (PropertyZoneMembers == null || PropertyZoneMembers.Value == null)
                {
                    // A new empty list is created on each call, so items a caller adds to it never
                    // reach the model.
                    return (new List<BACnetDevObjReference>());
                }

                return PropertyZoneMembers.Value;
            }
        }

        public Model.BACnet.BACnetPropertyObjectListBACnetDevObjReference PropertyZoneMembers => TypedInstance.ZoneMembers;

        #endregion

        /// <summary>
        /// Holds the object ids passed in at construction, and any caller can replace them through
        /// the public setter.
        /// </summary>
        public IList<BACnetObjectId> CurrentObjectList { get; set; }

        #region EventMessageTexts

        /// <summary>
        /// The message texts and timestamp texts come straight from the model. They have no
        /// staged-value lookup and no setter, so they change only on the model side.
        /// </summary>
        public string EventMessageTextToFault => TypedInstance.EventMessageTextToFault;

        public string EventMessageTextToNormal => TypedInstance.EventMessageTextToNormal;

        public string EventMessageTextToOffNormal => TypedInstance.EventMessageTextToOffNormal;

        public Model.BACnet.BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps => TypedInstance.EventTimeStamps;

        public string EventMessageTextToFaultTimeStamp => TypedInstance.EventMessageTextToFaultTimeStamp;

        public string EventMessageTextToNormalTimeStamp => TypedInstance.EventMessageTextToNormalTimeStamp;

        public string EventMessageTextToOffNormalTimeStamp => TypedInstance.EventMessageTextToOffNormalTimeStamp;

        public Model.BACnet.BACnetPropertyObjectListString PropertyEventMessageText => TypedInstance.EventMessageText;

        #endregion

        #region AckedTransitions

        /// <summary>
        /// AckedTransitions is a three-bit BitArray: index 0 is to-offnormal, 1 is to-fault and 2
        /// is to-normal. All three getters and the arrays the setters build use this layout.
        /// </summary>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                BitArray bitArray;
                // A staged BitArray is indexed directly. The setters here always build it with
                // exactly three bits, so index 0 exists.
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out bitArray))
                {
                    return bitArray[0];
                }
                bool value = false;
                // A model BitArray of any length other than three counts as unknown, and the
                // getter returns false instead of reading a single bit from it.
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null &&
                    PropertyAckedTransitions.Value.Count == 3)
                {
                    value = PropertyAckedTransitions.Value[0];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // The whole three-bit value is rebuilt from the other two flags, each read
                        // through its own getter before AddChangedValue runs, so a pending edit to
                        // either of them is kept. For example, with stored bits {true,false,true},
                        // setting this flag to false stores {false,false,true}.
                        var bitArray = new[] {value, AckedTransitionsToFault, AckedTransitionsToNormal};
                        AddChangedValue(PropertyAckedTransitions, new BitArray(bitArray));
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }

        public bool AckedTransitionsToFault
        {
            get
            {
                BitArray bitArray;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out bitArray))
                {
                    // Bit 1 is the fault bit in the shared layout.
                    return bitArray[1];
                }
                bool value = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null &&
                    PropertyAckedTransitions.Value.Count == 3)
                {
                    value = PropertyAckedTransitions.Value[1];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // The to-offnormal and to-normal flags are fetched before the write, so
                        // changing the fault bit keeps them. For example, with model bits
                        // {false,false,true} and value true, the new array is {false,true,true}.
                        var bitArray = new[] {AckedTransitionsToOffNormal, value, AckedTransitionsToNormal};
                        AddChangedValue(PropertyAckedTransitions, new BitArray(bitArray));
                        NotifyPropertyChanged("AckedTransitionsToFault");
                        // The names of all three flags are raised after this write, so every
                        // control bound to the shared BitArray re-reads it.
                        NotifyPropertyChanged("AckedTransitionsToFault");
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                        NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }

        public bool AckedTransitionsToNormal
        {
            get
            {
                BitArray bitArray;
                if (TryGetChangedValueBitArray(PropertyAckedTransitions, out bitArray))
                {
                    // Bit 2 is the to-normal bit. Like the other two getters, this one falls back
                    // to false when nothing is staged and the model array is missing or not three
                    // bits long.
                    return bitArray[2];
                }
                bool value = false;
                if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null &&
                    PropertyAckedTransitions.Value.Count == 3)
                {
                    value = PropertyAckedTransitions.Value[2];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyAckedTransitions != null)
                {
                    if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
                    {
                        // The new value goes into the last slot, and the first two slots come from
                        // the current offnormal and fault getters.
                        var bitArray = new[] {AckedTransitionsToOffNormal, AckedTransitionsToFault, value};
                        AddChangedValue(PropertyAckedTransitions, new BitArray(bitArray));
                        NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// A single BitArray property backs all three AckedTransitions booleans, so each setter
        /// writes the full array rather than a single bit.
        /// </summary>
        public Model.BACnet.BACnetPropertyObjectBitArray PropertyAckedTransitions => TypedInstance.AckedTransitions;

        #endregion

        #region NotificationClass

        public uint NotificationClass
        {
            get
            {
                uint value;
                // This is the unsigned version of the same pattern: a staged uint first, then the
                // model's Value, then 0u when the property is absent.
                if (TryGetChangedValueUInt(PropertyNotificationClass, out value))
                {
                    return value;
                }
                if (PropertyNotificationClass != null)
                {
                    return PropertyNotificationClass.Value;
                }
                return (0u);
            }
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

        public Model.BACnet.BACnetPropertyObjectUInt PropertyNotificationClass => TypedInstance.NotificationClass;

        #endregion

        #region TimeDelay

        public uint TimeDelay
        {
            get
            {
                uint value;
                // TimeDelay follows the same three-step read as NotificationClass, and 0u also
                // stands for a missing property.
                if (TryGetChangedValueUInt(PropertyTimeDelay, out value))
                {
                    return value;
                }
                if (PropertyTimeDelay != null)
                {
                    return PropertyTimeDelay.Value;
                }
                return (0u);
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

        public Model.BACnet.BACnetPropertyObjectUInt PropertyTimeDelay => TypedInstance.TimeDelay;

        #endregion

        #region OutOfService

        public bool OutOfService
        {
            get
            {
                bool value;
                // A staged bool wins over the model. False is returned both for a real false and
                // for a missing property.
                if (TryGetChangedValueBool(PropertyOutOfService, out value))
                {
                    return value;
                }
                if (PropertyOutOfService != null)
                {
                    return PropertyOutOfService.Value;
                }
                return (false);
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

        public Model.BACnet.BACnetPropertyObjectBool PropertyOutOfService => TypedInstance.OutOfService;

        #endregion

        #region EventEnables

        /// <summary>
        /// EventEnable uses the same three-bit layout as AckedTransitions: offnormal at 0, fault at
        /// 1 and normal at 2. The getters are declared in fault, normal, offnormal order, but each
        /// one reads by bit position.
        /// </summary>
        public bool EventEnableToFault
        {
            get
            {
                BitArray bitArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out bitArray))
                {
                    return bitArray[1];
                }
                bool value = false;
                // An array length other than three gives false here, just as for the
                // acked-transition flags.
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null &&
                    PropertyEventEnable.Value.Count == 3)
                {
                    value = PropertyEventEnable.Value[1];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        // Fault is bit 1, so the value goes in the middle. The two other bits come
                        // from their getters, which keeps any pending edit to them.
                        var bitArray = new[] {EventEnableToOffNormal, value, EventEnableToNormal};
                        AddChangedValue(PropertyEventEnable, new BitArray(bitArray));
                        NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
        }

        public bool EventEnableToNormal
        {
            get
            {
                BitArray bitArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out bitArray))
                {
                    return bitArray[2];
                }
                bool value = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null &&
                    PropertyEventEnable.Value.Count == 3)
                {
                    value = PropertyEventEnable.Value[2];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        // The value goes into the last slot, after the current offnormal and fault
                        // flags.
                        var bitArray = new[] {EventEnableToOffNormal, EventEnableToFault, value};
                        AddChangedValue(PropertyEventEnable, new BitArray(bitArray));
                        NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
        }

        public bool EventEnableToOffNormal
        {
            get
            {
                BitArray bitArray;
                if (TryGetChangedValueBitArray(PropertyEventEnable, out bitArray))
                {
                    return bitArray[0];
                }
                bool value = false;
                if (PropertyEventEnable != null && PropertyEventEnable.Value != null &&
                    PropertyEventEnable.Value.Count == 3)
                {
                    value = PropertyEventEnable.Value[0];
                }
                return value;
            }
            set
            {
                if (Instance != null && PropertyEventEnable != null)
                {
                    if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
                    {
                        // The value goes into slot 0, followed by the current fault and normal
                        // flags read through their getters.
                        var bitArray = new[] {value, EventEnableToFault, EventEnableToNormal};
                        AddChangedValue(PropertyEventEnable, new BitArray(bitArray));
                        NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// A single BitArray property backs all three EventEnable booleans.
        /// </summary>
        public Model.BACnet.BACnetPropertyObjectBitArray PropertyEventEnable => TypedInstance.EventEnable;

        #endregion

        #region descriptionNotifyType

        public int NotifyType
        {
            get
            {
                int value;
                // NotifyType is exposed as a raw int with no mapping. A staged int wins, then the
                // model value, then 0.
                if (TryGetChangedValueInt(PropertyNotifyType, out value))
                {
                    return value;
                }
                if (PropertyNotifyType != null)
                {
                    return PropertyNotifyType.Value;
                }
                return (0);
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

        public Model.BACnet.BACnetPropertyObjectInt PropertyNotifyType => TypedInstance.NotifyType;

        #endregion

        #region EventState

        public int EventState
        {
            get
            {
                int value;
                // EventState is also a raw int, and it is editable when the model property has an
                // id and is not read-only.
                if (TryGetChangedValueInt(PropertyEventState, out value))
                {
                    return value;
                }
                if (PropertyEventState != null)
                {
                    return PropertyEventState.Value;
                }
                return (0);
            }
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

        public Model.BACnet.BACnetPropertyObjectInt PropertyEventState => TypedInstance.EventState;

        #endregion


        #region TrackingValue

        public int TrackingValue
        {
            get
            {
                int value;
                // TrackingValue uses the same int read order and write guard as PresentValue.
                if (TryGetChangedValueInt(PropertyTrackingValue, out value))
                {
                    return value;
                }
                if (PropertyTrackingValue != null)
                {
                    return PropertyTrackingValue.Value;
                }
                return (0);
            }
            set
            {
                if (Instance != null && PropertyTrackingValue != null)
                {
                    if (PropertyTrackingValue.PropertyId.HasValue && !PropertyTrackingValue.IsReadOnly)
                    {
                        AddChangedValue(PropertyTrackingValue, value);
                        NotifyPropertyChanged("TrackingValue");
                    }
                }
            }
        }

        public Model.BACnet.BACnetPropertyObjectInt PropertyTrackingValue => TypedInstance.TrackingValue;

        #endregion

        #region DeviceType

        public string DeviceType
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyDeviceType, out value))
                {
                    return value;
                }
                // Unlike the numeric wrappers, this one also falls back to empty when the model
                // string itself is null. A staged value, however, is returned exactly as reported.
                if (PropertyDeviceType != null && PropertyDeviceType.Value != null)
                {
                    return PropertyDeviceType.Value;
                }
                return (string.Empty);
            }
            set
            {
                if (Instance != null && PropertyDeviceType != null)
                {
                    if (PropertyDeviceType.PropertyId.HasValue && !PropertyDeviceType.IsReadOnly)
                    {
                        // The assigned string is passed to AddChangedValue as given, so a null
                        // assignment is staged as null.
                        AddChangedValue(PropertyDeviceType, value);
                        NotifyPropertyChanged("DeviceType");
                    }
                }
            }
        }

        public Model.BACnet.BACnetPropertyObjectString PropertyDeviceType => TypedInstance.DeviceType;

        #endregion

        #region Mode

        public int Mode
        {
            get
            {
                int value;
                // Mode is a raw int: staged value first, then the model, then 0.
                if (TryGetChangedValueInt(PropertyMode, out value))
                {
                    return value;
                }
                if (PropertyMode != null)
                {
                    return PropertyMode.Value;
                }
                return (0);
            }
            set
            {
                if (Instance != null && PropertyMode != null)
                {
                    if (PropertyMode.PropertyId.HasValue && !PropertyMode.IsReadOnly)
                    {
                        AddChangedValue(PropertyMode, value);
                        NotifyPropertyChanged("Mode");
                    }
                }
            }
        }

        public Model.BACnet.BACnetPropertyObjectInt PropertyMode => TypedInstance.Mode;

        #endregion

        #region Silenced

        public int Silenced
        {
            get
            {
                int value;
                // Silenced is a raw int, read and guarded like Mode.
                if (TryGetChangedValueInt(PropertySilenced, out value))
                {
                    return value;
                }
                if (PropertySilenced != null)
                {
                    return PropertySilenced.Value;
                }
                return (0);
            }
            set
            {
                if (Instance != null && PropertySilenced != null)
                {
                    if (PropertySilenced.PropertyId.HasValue && !PropertySilenced.IsReadOnly)
                    {
                        AddChangedValue(PropertySilenced, value);
                        NotifyPropertyChanged("Silenced");
                    }
                }
            }
        }

        public Model.BACnet.BACnetPropertyObjectInt PropertySilenced => TypedInstance.Silenced;

        #endregion

        #region OperationExpected

        public int OperationExpected
        {
            get
            {
                int value;
                // OperationExpected is a raw int, read and guarded like Mode.
                if (TryGetChangedValueInt(PropertyOperationExpected, out value))
                {
                    return value;
                }
                if (PropertyOperationExpected != null)
                {
                    return PropertyOperationExpected.Value;
                }
                return (0);
            }
            set
            {
                if (Instance != null && PropertyOperationExpected != null)
                {
                    if (PropertyOperationExpected.PropertyId.HasValue && !PropertyOperationExpected.IsReadOnly)
                    {
                        AddChangedValue(PropertyOperationExpected, value);
                        NotifyPropertyChanged("OperationExpected");
                    }
                }
            }
        }

        public Model.BACnet.BACnetPropertyObjectInt PropertyOperationExpected => TypedInstance.OperationExpected;

        #endregion

        #region MaintenanceRequired

        public int MaintenanceRequired
        {
            get
            {
                int value;
                // MaintenanceRequired is a raw int, read and guarded like Mode.
                if (TryGetChangedValueInt(PropertyMaintenanceRequired, out value))
                {
                    return value;
                }
                if (PropertyMaintenanceRequired != null)
                {
                    return PropertyMaintenanceRequired.Value;
                }
                return (0);
            }
            set
            {
                if (Instance != null && PropertyMaintenanceRequired != null)
                {
                    if (PropertyMaintenanceRequired.PropertyId.HasValue && !PropertyMaintenanceRequired.IsReadOnly)
                    {
                        AddChangedValue(PropertyMaintenanceRequired, value);
                        NotifyPropertyChanged("MaintenanceRequired");
                    }
                }
            }
        }

        public Model.BACnet.BACnetPropertyObjectInt PropertyMaintenanceRequired => TypedInstance.MaintenanceRequired;

        #endregion

        #region AcceptedModes

        /// <summary>
        /// This list has no setter and no staged-value lookup. A missing property or a null list
        /// gives a new empty list on each call.
        /// </summary>
        public List<string> AcceptedModes
        {
            get
            {
                if (PropertyAcceptedModes != null && PropertyAcceptedModes.Value != null)
                {
                    return PropertyAcceptedModes.Value;
                }
                return (new List<string>());
            }
        }

        public Model.BACnet.BACnetPropertyObjectListString PropertyAcceptedModes => TypedInstance.AcceptedModes;

        #endregion

        #region MemberOf

        /// <summary>
        /// MemberOf is read-only like ZoneMembers and falls back to a new empty list when the
        /// property or its value is null.
        /// </summary>
        public List<BACnetDevObjReference> MemberOf
        {
            get
            {
                if (PropertyMemberOf == null || PropertyMemberOf.Value == null)
                {
                    return (new List<BACnetDevObjReference>());
                }

                return PropertyMemberOf.Value;
            }
        }

        public Model.BACnet.BACnetPropertyObjectListBACnetDevObjReference PropertyMemberOf => TypedInstance.MemberOf;

        #endregion

        #region LifeSafetyAlarmValues

        /// <summary>
        /// The alarm and fault value lists below are read-only uint lists with the same empty-list
        /// fallback.
        /// </summary>
        public List<uint> LifeSafetyAlarmValues
        {
            get
            {
                if (PropertyLifeSafetyAlarmValues == null || PropertyLifeSafetyAlarmValues.Value == null)
                {
                    return (new List<uint>());
                }

                return PropertyLifeSafetyAlarmValues.Value;
            }
        }

        public Model.BACnet.BACnetPropertyObjectListUInt PropertyLifeSafetyAlarmValues => TypedInstance.LifeSafetyAlarmValues;

        #endregion

        #region AlarmValues

        public List<uint> AlarmValues
        {
            get
            {
                if (PropertyAlarmValues == null || PropertyAlarmValues.Value == null)
                {
                    return (new List<uint>());
                }

                return PropertyAlarmValues.Value;
            }
        }

        public Model.BACnet.BACnetPropertyObjectListUInt PropertyAlarmValues => TypedInstance.AlarmValues;

        #endregion

        #region FaultValues

        public List<uint> FaultValues
        {
            get
            {
                if (PropertyFaultValues == null || PropertyFaultValues.Value == null)
                {
                    return (new List<uint>());
                }

                return PropertyFaultValues.Value;
            }
        }

        public Model.BACnet.BACnetPropertyObjectListUInt PropertyFaultValues => TypedInstance.FaultValues;

        #endregion

        /// <summary>
        /// The add is delegated to the model and is not routed through AddChangedValue. Raising
        /// ZoneMembers then makes the view re-read the getter, which returns the model's list.
        /// </summary>
        public void AddNewZoneMemberReference(BACnetDevObjReference newEntry)
        {
            TypedInstance.AddNewZoneMemberReference(newEntry);
            NotifyPropertyChanged("ZoneMembers");
        }

        /// <summary>
        /// The removal is delegated to the model, and ZoneMembers is raised so bound views re-read
        /// the list.
        /// </summary>
        public void DeleteZoneMemberRef(BACnetDevObjReference entry)
        {
            TypedInstance.DeleteZoneMemberRef(entry);
            NotifyPropertyChanged("ZoneMembers");
        }

        /// <summary>
        /// This swaps the model behind every Property accessor at once, because they all read
        /// through TypedInstance. No notifications are raised here; NotifyAll is the method that
        /// raises them for each name.
        /// </summary>
        public void SetBaseInstanceObject(Model.BACnet.BACnetObject o)
        {
            Instance = o;
        }

        /// <summary>
        /// The base's notifications run first, and then every name this view binds to is raised.
        /// The order only changes the sequence listeners see.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();

            #region EventMessageTexts

            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");

            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");

            #endregion

            #region AckTransitions

            // All three acked-transition names are raised, because they share one BitArray and any
            // one of them may have changed.
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");

            #endregion

            #region NotificationClass

            NotifyPropertyChanged("NotificationClass");

            #endregion

            #region TimeDelay

            NotifyPropertyChanged("TimeDelay");

            #endregion

            #region OutOfService

            NotifyPropertyChanged("OutOfService");

            #endregion

            #region EventEnables

            // The three event-enable flags share one BitArray, so they are refreshed together.
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");

            #endregion

            #region descriptionNotifyType

            NotifyPropertyChanged("NotifyType");

            #endregion

            #region EventState

            NotifyPropertyChanged("EventState");

            #endregion

            #region PresentValue

            NotifyPropertyChanged("PresentValue");

            #endregion

            #region Unit

            NotifyPropertyChanged("Unit");

            #endregion

            #region Limits

            NotifyPropertyChanged("Units");

            #endregion

            #region PresentValue

            NotifyPropertyChanged("ShowPVTextBox");
            NotifyPropertyChanged("HidePVTextBox");

            #endregion

            #region TrackingValue

            NotifyPropertyChanged("TrackingValue");

            #endregion

            #region DeviceType

            NotifyPropertyChanged("DeviceType");

            #endregion

            #region Mode

            NotifyPropertyChanged("Mode");

            #endregion

            #region Silenced

            NotifyPropertyChanged("Silenced");

            #endregion

            #region OperationExpected

            NotifyPropertyChanged("OperationExpected");

            #endregion

            #region MaintenanceRequired

            NotifyPropertyChanged("MaintenanceRequired");

            #endregion

            #region PresentValue

            NotifyPropertyChanged("Setting");

            NotifyPropertyChanged("DirectReading");

            #endregion

            #region AcceptedModes

            NotifyPropertyChanged("AcceptedModes");

            #endregion

            #region MemberOf

            NotifyPropertyChanged("MemberOf");

            #endregion

            #region LifeSafetyAlarmValues

            NotifyPropertyChanged("LifeSafetyAlarmValues");

            #endregion

            #region AlarmValues

            NotifyPropertyChanged("AlarmValues");

            #endregion

            #region FaultValues

            NotifyPropertyChanged("FaultValues");

            #endregion

            #region ZoneMembers

            // ZoneMembers is raised last, and it is also the name the add and delete methods
            // raise.
            NotifyPropertyChanged("ZoneMembers");

            #endregion
        }
    }

    /// <summary>
    /// Wraps a single string in a settable Value property, so a string can be handled as an object
    /// with a named member.
    /// </summary>
    public class StringGridView
    {
        public StringGridView(string s)
        {
            Value = s;
        }
        public string Value { get; set; }
    }
}

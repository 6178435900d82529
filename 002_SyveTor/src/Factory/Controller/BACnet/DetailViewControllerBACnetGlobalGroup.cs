/*
 * Presents a BACnet global group object as bindable values for a detail view. Each editable value
 * is read in the same order: first any changed value the base class holds for the matching
 * property object, then that object's own value, then a fixed default (0, false, an empty list, an
 * empty string or "NULL"). Setters write only when the instance and property object exist, the
 * property has an id and is not read-only; they record the value with AddChangedValue and raise a
 * change notification. Bit-string properties are split into one boolean per bit, and each bit
 * setter rebuilds the whole array from its sibling getters. NotifyAll adds this class's event,
 * acknowledgement, member-status, COV and group names to the base notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTor.Factory.Controller.BACnet
{
    using SyveTor.Model.BACnet;
    using SolreZo.BACnet.BACnetBaseLibrary;
    using SolreZo.BACnet.BACnetObjectLibrary;

    /// <summary>
    /// Description for DetailViewControllerGlobalGroup.
    /// </summary>
    public class DetailViewControllerBACnetGlobalGroup : DetailViewControllerBACnet
    {
        /// <summary>
        /// The device supports read prop multiple
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        /// <summary>
        /// Gets the TypedInstance.
        /// </summary>
        /// <value>The TypedInstance.</value>
        private BACnetObjectGlobalGroup TypedInstance
        {
            // Every getter below that reaches the model goes through this cast. The cast needs
            // Instance to be a BACnetObjectGlobalGroup; otherwise as gives null and those getters
            // throw NullReferenceException.
            get { return this.Instance as BACnetObjectGlobalGroup; }
        }

        /// <summary>
        /// Converts an instance of the BACnet global group object to a controller.
        /// </summary>
        /// <param name="bacObj">Instance of the BACnet global group object to convert.</param>
        /// <param name="deviceInstance">Instance of the device that contains the BACnet object.</param>
        public DetailViewControllerBACnetGlobalGroup(BACnetObjectGlobalGroup bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            // The flag is read from bacObj once, during construction. Because a bool is a value,
            // later changes on the model object are not seen through this field. bacObj must be
            // non-null here, since its member is read directly.
            this._deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        /// <summary>
        /// Gets the EventTimeStamps.
        /// </summary>
        /// <value>The EventTimeStamps.</value>
        public BACnetTimeStamp[] EventTimeStamps
        {
            // Returns the raw timestamp array with no changed-value lookup and no null fallback,
            // so a null Value reaches the caller unchanged. PropertyEventTimeStamps hands out the
            // same property object itself.
            get { return this.TypedInstance.EventTimeStamps.Value; }
        }

        /// <summary>
        /// Gets the EventMessageTextToFaul.
        /// </summary>
        /// <value>The EventMessageTextToFaul.</value>
        public string EventMessageTextToFault
        {
            // A plain passthrough to the model. Unlike the editable values there is no
            // changed-value lookup and no default, so whatever the model returns, null included,
            // reaches the view.
            get { return this.TypedInstance.EventMessageTextToFault; }
        }

        /// <summary>
        /// Gets the EventMessageTextToNormal.
        /// </summary>
        /// <value>The EventMessageTextToNormal.</value>
        public string EventMessageTextToNormal
        {
            get { return this.TypedInstance.EventMessageTextToNormal; }
        }

        /// <summary>
        /// Gets the EventMessageTextToOffNormal.
        /// </summary>
        /// <value>The EventMessageTextToOffNormal.</value>
        public string EventMessageTextToOffNormal
        {
            get { return this.TypedInstance.EventMessageTextToOffNormal; }
        }

        /// <summary>
        /// Gets the PropertyEventTimeStamps.
        /// </summary>
        /// <value>The PropertyEventTimeStamps.</value>
        public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
        {
            // The same property object whose Value the EventTimeStamps getter reads, returned
            // whole for callers that need more than the array.
            get { return this.TypedInstance.EventTimeStamps; }
        }

        /// <summary>
        /// Gets the EventMessageTextToFaultTimeStamp.
        /// </summary>
        /// <value>The EventMessageTextToFaultTimeStamp.</value>
        public string EventMessageTextToFaultTimeStamp
        {
            // The three timestamp texts are strings taken from the model as they are. Nothing here
            // formats, parses or checks them.
            get { return this.TypedInstance.EventMessageTextToFaultTimeStamp; }
        }

        /// <summary>
        /// Gets the EventMessageTextToNormalTimeStamp.
        /// </summary>
        /// <value>The EventMessageTextToNormalTimeStamp.</value>
        public string EventMessageTextToNormalTimeStamp
        {
            get { return this.TypedInstance.EventMessageTextToNormalTimeStamp; }
        }

        /// <summary>
        /// Gets the EventMessageTextToOffNormalTimeStamp.
        /// </summary>
        /// <value>The EventMessageTextToOffNormalTimeStamp.</value>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get { return this.TypedInstance.EventMessageTextToOffNormalTimeStamp; }
        }

        /// <summary>
        /// Gets the PropertyEventMessageText.
        /// </summary>
        /// <value>The PropertyEventMessageText.</value>
        public BACnetPropertyObjectListString PropertyEventMessageText
        {
            // Returns the message-text list property object itself. The three EventMessageText
            // getters above read other members of the model, not this list.
            get { return this.TypedInstance.EventMessageText; }
        }

        /// <summary>
        /// Gets or sets the AckedTransitionsToOffNormal.
        /// </summary>
        /// <value>The AckedTransitionsToOffNormal.</value>
        public bool AckedTransitionsToOffNormal
        {
            get
            {
                BitArray value;
                // A changed value recorded for PropertyAckedTransitions wins over the device
                // value. Bit 0 feeds this to-offnormal flag, bit 1 to-fault and bit 2 to-normal,
                // matching the order in which the three setters build their arrays.
                if (this.TryGetChangedValueBitArray(this.PropertyAckedTransitions, out value))
                {
                   // There is no length check on the changed array. The setters in this class
                   // build exactly three bits, so index 0 is in range for arrays recorded through
                   // them.
                   return value[0];
                }

                var res = false;
                // Without a changed value, the device bit is used only when the bit array exists
                // and has exactly three entries. Any other length, such as two bits, reads as
                // false instead of raising an index error.
                if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null &&
                    this.PropertyAckedTransitions.Value.Count == 3)
                {
                res = this.PropertyAckedTransitions.Value[0];
                }

                return res;
            }

            set
            {
                // The setter silently does nothing when the instance or the property object is
                // missing. Nothing is recorded and nothing is notified, so the view keeps showing
                // the old getter result.
                if (this.Instance != null && this.PropertyAckedTransitions != null)
                {
                    // A null PropertyId or a read-only property also blocks the write, so
                    // read-only properties never collect a changed value.
                    if ((this.PropertyAckedTransitions.PropertyId != null) && !this.PropertyAckedTransitions.IsReadOnly)
                    {
                        // The whole three-bit array is rebuilt, and the other two bits come from
                        // their getters, so a pending edit to a sibling flag is kept. Example:
                        // device bits [true, false, false]; setting AckedTransitionsToFault = true
                        // stores [true, true, false]; a later AckedTransitionsToNormal = true
                        // reads that changed array and stores [true, true, true].
                        var temp = new[]
                        {
                           value,
                           this.AckedTransitionsToFault, 
                           this.AckedTransitionsToNormal
                        };
                        // Records the new three-bit array as the changed value for the property.
                        // The three acked getters then read it back through
                        // TryGetChangedValueBitArray instead of the device bits.
                        this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(temp));

                        // Only the edited flag's name is raised, though all three bits were
                        // written. The other two are unchanged because they were copied from their
                        // own getters.
                        this.NotifyPropertyChanged("AckedTransitionsToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the AckedTransitionsToFault.
        /// </summary>
        /// <value>The AckedTransitionsToFault.</value>
        public bool AckedTransitionsToFault
        {
            get
            {
                BitArray value;
                // Same lookup order as the to-offnormal getter, using bit 1 of the changed array.
                if (this.TryGetChangedValueBitArray(this.PropertyAckedTransitions, out value))
                {
                    return value[1];
                }

                var res = false;
                // When the device array is missing or not three bits long, this flag reads false.
                // A later call to either sibling setter then writes false into bit 1 as well,
                // because it copies this getter.
                if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null &&
                    this.PropertyAckedTransitions.Value.Count == 3)
                {
                    res = this.PropertyAckedTransitions.Value[1];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyAckedTransitions != null)
                {
                    if ((this.PropertyAckedTransitions.PropertyId != null) && !this.PropertyAckedTransitions.IsReadOnly)
                    {
                        // The siblings are read before the array is built, so they may come from
                        // changed values. The element order offnormal, fault, normal must match
                        // the indexes the getters use, or bits would move between flags.
                        var temp = new[]
                        {
                            this.AckedTransitionsToOffNormal,
                            value,
                            this.AckedTransitionsToNormal
                        };
                        this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(temp));

                        this.NotifyPropertyChanged("AckedTransitionsToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the AckedTransitionsToNormal.
        /// </summary>
        /// <value>The AckedTransitionsToNormal.</value>
        public bool AckedTransitionsToNormal
        {
            get
            {
                BitArray value;
                // Bit 2 of the changed array, or of a three-bit device array, feeds the to-normal
                // flag.
                if (this.TryGetChangedValueBitArray(this.PropertyAckedTransitions, out value))
                {
                    return value[2];
                }

                var res = false;
                if (this.PropertyAckedTransitions != null && this.PropertyAckedTransitions.Value != null &&
                    this.PropertyAckedTransitions.Value.Count == 3)
                {
                    res = this.PropertyAckedTransitions.Value[2];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyAckedTransitions != null)
                {
                    if ((this.PropertyAckedTransitions.PropertyId != null) && !this.PropertyAckedTransitions.IsReadOnly)
                    {
                        // Example: with no changed value and device bits [false, true, false],
                        // setting this to true stores [false, true, true].
                        var temp = new[]
                        {
                            this.AckedTransitionsToOffNormal, 
                            this.AckedTransitionsToFault, 
                            value
                        };
                        this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(temp));

                        this.NotifyPropertyChanged("AckedTransitionsToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyAckedTransitions.
        /// </summary>
        /// <value>The PropertyAckedTransitions.</value>
        public BACnetPropertyObjectBitArray PropertyAckedTransitions
        {
            get { return this.TypedInstance.AckedTransitions; }
        }

        /// <summary>
        /// Gets or sets the NotificationClass.
        /// </summary>
        /// <value>The NotificationClass.</value>
        public uint NotificationClass
        {
            get
            {
                uint value;
                // Changed value first, then the property object's value. 0 comes back only when
                // neither exists, so the view cannot tell a missing property from a real class
                // number of 0.
                if (this.TryGetChangedValueUInt(this.PropertyNotificationClass, out value))
                {
                    return value;
                }

                if (this.PropertyNotificationClass != null)
                {
                    return this.PropertyNotificationClass.Value;
                }

                return 0;
            }

            set
            {
                if (this.Instance != null && this.PropertyNotificationClass != null)
                {
                    if ((this.PropertyNotificationClass.PropertyId != null) &&
                        !this.PropertyNotificationClass.IsReadOnly)
                    {
                        // The uint is recorded as given; no range check runs on it before
                        // AddChangedValue.
                        this.AddChangedValue(this.PropertyNotificationClass, value);
                        this.NotifyPropertyChanged("NotificationClass");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyNotificationClass.
        /// </summary>
        /// <value>The PropertyNotificationClass.</value>
        public BACnetPropertyObjectUInt PropertyNotificationClass
        {
            get { return this.TypedInstance.NotificationClass; }
        }

        /// <summary>
        /// Gets or sets the TimeDelay.
        /// </summary>
        /// <value>The TimeDelay.</value>
        public uint TimeDelay
        {
            get
            {
                uint value;
                // Same three-step lookup as NotificationClass: changed value, then the model's
                // value, then 0 when the model has no TimeDelay property object.
                if (this.TryGetChangedValueUInt(this.PropertyTimeDelay, out value))
                {
                    return value;
                }

                if (this.PropertyTimeDelay != null)
                {
                    return this.PropertyTimeDelay.Value;
                }

                return 0;
            }

            set
            {
                if (this.Instance != null && this.PropertyTimeDelay != null)
                {
                    if ((this.PropertyTimeDelay.PropertyId != null) && !this.PropertyTimeDelay.IsReadOnly)
                    {
                        // Recorded without validation, so any uint, including 0, becomes the
                        // changed value.
                        this.AddChangedValue(this.PropertyTimeDelay, value);
                        this.NotifyPropertyChanged("TimeDelay");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyTimeDelay.
        /// </summary>
        /// <value>The PropertyTimeDelay.</value>
        public BACnetPropertyObjectUInt PropertyTimeDelay
        {
            get { return this.TypedInstance.TimeDelay; }
        }

        /// <summary>
        /// Gets or sets the OutOfService.
        /// </summary>
        /// <value>The OutOfService.</value>
        public bool OutOfService
        {
            get
            {
                bool value;
                // A changed bool recorded through the setter below overrides the device flag.
                if (this.TryGetChangedValueBool(this.PropertyOutOfService, out value))
                {
                    return value;
                }

                // The && short-circuits, so a missing property object reads as false instead of
                // throwing. A false device value and a missing property look the same to the view.
                return this.PropertyOutOfService != null && this.PropertyOutOfService.Value;
            }

            set
            {
                if (this.Instance != null && this.PropertyOutOfService != null)
                {
                    if ((this.PropertyOutOfService.PropertyId != null) && !this.PropertyOutOfService.IsReadOnly)
                    {
                        this.AddChangedValue(this.PropertyOutOfService, value);
                        this.NotifyPropertyChanged("OutOfService");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyOutOfService.
        /// </summary>
        /// <value>The PropertyOutOfService.</value>
        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get { return this.TypedInstance.OutOfService; }
        }

        /// <summary>
        /// Gets or sets the EventEnableToFault.
        /// </summary>
        /// <value>The EventEnableToFault.</value>
        public bool EventEnableToFault
        {
            get
            {
                BitArray value;
                // The bit layout matches AckedTransitions: 0 to-offnormal, 1 to-fault, 2
                // to-normal. This getter reads index 1.
                if (this.TryGetChangedValueBitArray(this.PropertyEventEnable, out value))
                {
                    return value[1];
                }

                var res = false;
                // The device bits count only when exactly three exist. Otherwise the to-fault flag
                // reads false.
                if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null &&
                    this.PropertyEventEnable.Value.Count == 3)
                {
                    res = this.PropertyEventEnable.Value[1];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyEventEnable != null)
                {
                    if ((this.PropertyEventEnable.PropertyId != null) && !this.PropertyEventEnable.IsReadOnly)
                    {
                        // The fault setter keeps the offnormal and normal bits from their getters.
                        // The element order fixes the bit positions; the order in which the
                        // getters are declared in this class does not.
                        var temp = new[]
                        {
                            this.EventEnableToOffNormal,
                            value,
                            this.EventEnableToNormal
                        };
                        this.AddChangedValue(this.PropertyEventEnable, new BitArray(temp));

                        this.NotifyPropertyChanged("EventEnableToFault");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the EventEnableToNormal.
        /// </summary>
        /// <value>The EventEnableToNormal.</value>
        public bool EventEnableToNormal
        {
            get
            {
                BitArray value;
                // Index 2 of a changed array from these setters, which hold three bits, so the
                // index is in range.
                if (this.TryGetChangedValueBitArray(this.PropertyEventEnable, out value))
                {
                    return value[2];
                }

                var res = false;
                if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null &&
                    this.PropertyEventEnable.Value.Count == 3)
                {
                    res = this.PropertyEventEnable.Value[2];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyEventEnable != null)
                {
                    if ((this.PropertyEventEnable.PropertyId != null) && !this.PropertyEventEnable.IsReadOnly)
                    {
                        // Example: device bits [true, false, false] and EventEnableToNormal = true
                        // store [true, false, true].
                        var temp = new[]
                        {
                            this.EventEnableToOffNormal, 
                            this.EventEnableToFault, 
                            value
                        };
                        this.AddChangedValue(this.PropertyEventEnable, new BitArray(temp));

                        this.NotifyPropertyChanged("EventEnableToNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the EventEnableToOffNormal.
        /// </summary>
        /// <value>The EventEnableToOffNormal.</value>
        public bool EventEnableToOffNormal
        {
            get
            {
                BitArray value;
                // Index 0 of the changed array feeds the to-offnormal flag, as in the acked
                // transitions.
                if (this.TryGetChangedValueBitArray(this.PropertyEventEnable, out value))
                {
                    return value[0];
                }

                var res = false;
                if (this.PropertyEventEnable != null && this.PropertyEventEnable.Value != null &&
                    this.PropertyEventEnable.Value.Count == 3)
                {
                    res = this.PropertyEventEnable.Value[0];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyEventEnable != null)
                {
                    if ((this.PropertyEventEnable.PropertyId != null) && !this.PropertyEventEnable.IsReadOnly)
                    {
                        // Example: pending changed bits [false, true, true] and
                        // EventEnableToOffNormal = true store [true, true, true]. The pending
                        // fault and normal bits survive because their getters read the changed
                        // array first.
                        var temp = new[]
                        {
                            value,
                            this.EventEnableToFault, 
                            this.EventEnableToNormal
                        };
                        this.AddChangedValue(this.PropertyEventEnable, new BitArray(temp));

                        this.NotifyPropertyChanged("EventEnableToOffNormal");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyEventEnable.
        /// </summary>
        /// <value>The PropertyEventEnable.</value>
        public BACnetPropertyObjectBitArray PropertyEventEnable
        {
            get { return this.TypedInstance.EventEnable; }
        }

        /// <summary>
        /// Gets or sets the NotifyType.
        /// </summary>
        /// <value>The NotifyType.</value>
        public int NotifyType
        {
            get
            {
                int value;
                // The model's int is returned as is. This class does no mapping to named notify
                // types, and 0 is the fallback when the property object is absent.
                if (this.TryGetChangedValueInt(this.PropertyNotifyType, out value))
                {
                    return value;
                }

                if (this.PropertyNotifyType != null)
                {
                    return this.PropertyNotifyType.Value;
                }

                return 0;
            }

            set
            {
                if (this.Instance != null && this.PropertyNotifyType != null)
                {
                    if ((this.PropertyNotifyType.PropertyId != null) && !this.PropertyNotifyType.IsReadOnly)
                    {
                        // Any int is recorded; no check against a set of allowed notify types
                        // happens here.
                        this.AddChangedValue(this.PropertyNotifyType, value);
                        this.NotifyPropertyChanged("NotifyType");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyNotifyType.
        /// </summary>
        /// <value>The PropertyNotifyType.</value>
        public BACnetPropertyObjectInt PropertyNotifyType
        {
            get { return this.TypedInstance.NotifyType; }
        }

        /// <summary>
        /// Gets or sets the EventState.
        /// </summary>
        /// <value>The EventState.</value>
        public int EventState
        {
            get
            {
                int value;
                // Same lookup as NotifyType: changed int first, then the model's int, then 0.
                if (this.TryGetChangedValueInt(this.PropertyEventState, out value))
                {
                    return value;
                }

                if (this.PropertyEventState != null)
                {
                    return this.PropertyEventState.Value;
                }

                return 0;
            }

            set
            {
                if (this.Instance != null && this.PropertyEventState != null)
                {
                    if ((this.PropertyEventState.PropertyId != null) && !this.PropertyEventState.IsReadOnly)
                    {
                        // Whether event state can be edited at all depends only on the model's
                        // PropertyId and IsReadOnly, checked just above.
                        this.AddChangedValue(this.PropertyEventState, value);
                        this.NotifyPropertyChanged("EventState");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyEventState.
        /// </summary>
        /// <value>The PropertyEventState.</value>
        public BACnetPropertyObjectInt PropertyEventState
        {
            get { return this.TypedInstance.EventState; }
        }

        /// <summary>
        /// Gets or sets the MemberStatusInAlarm.
        /// </summary>
        /// <value>The MemberStatusInAlarm.</value>
        public bool MemberStatusInAlarm
        {
            get
            {
                BitArray value;
                // Member status uses four bits: 0 in-alarm, 1 fault, 2 overridden, 3
                // out-of-service. This is the order the four setters build.
                if (this.TryGetChangedValueBitArray(this.PropertyMemberStatus, out value))
                {
                    return value[0];
                }

                var res = false;
                // Device bits are used only when exactly four exist. A three-bit array therefore
                // reads as all false for every member-status flag.
                if (this.PropertyMemberStatus != null && this.PropertyMemberStatus.Value != null &&
                    this.PropertyMemberStatus.Value.Count == 4)
                {
                    res = this.PropertyMemberStatus.Value[0];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyMemberStatus != null)
                {
                    if ((this.PropertyMemberStatus.PropertyId != null) && !this.PropertyMemberStatus.IsReadOnly)
                    {
                        // Three sibling getters feed the new four-bit array. Example: device bits
                        // [false, false, true, false] and MemberStatusInAlarm = true store [true,
                        // false, true, false].
                        var temp = new[]
                        {
                           value,
                           this.MemberStatusFault,
                           this.MemberStatusOverridden,
                           this.MemberStatusOutOfService
                        };
                        this.AddChangedValue(this.PropertyMemberStatus, new BitArray(temp));

                        this.NotifyPropertyChanged("MemberStatusInAlarm");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the MemberStatusFault.
        /// </summary>
        /// <value>The MemberStatusFault.</value>
        public bool MemberStatusFault
        {
            get
            {
                BitArray value;
                if (this.TryGetChangedValueBitArray(this.PropertyMemberStatus, out value))
                {
                    // Bit 1 of the changed array; a four-bit array recorded by these setters keeps
                    // the index in range.
                    return value[1];
                }

                var res = false;
                if (this.PropertyMemberStatus != null && this.PropertyMemberStatus.Value != null &&
                    this.PropertyMemberStatus.Value.Count == 4)
                {
                    res = this.PropertyMemberStatus.Value[1];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyMemberStatus != null)
                {
                    if ((this.PropertyMemberStatus.PropertyId != null) && !this.PropertyMemberStatus.IsReadOnly)
                    {
                        // The in-alarm, overridden and out-of-service values are copied so only
                        // bit 1 changes.
                        var temp = new[]
                        {
                            this.MemberStatusInAlarm,
                            value,
                            this.MemberStatusOverridden,
                            this.MemberStatusOutOfService
                        };
                        this.AddChangedValue(this.PropertyMemberStatus, new BitArray(temp));

                        this.NotifyPropertyChanged("MemberStatusFault");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the MemberStatusOverridden.
        /// </summary>
        /// <value>The MemberStatusOverridden.</value>
        public bool MemberStatusOverridden
        {
            get
            {
                BitArray value;
                if (this.TryGetChangedValueBitArray(this.PropertyMemberStatus, out value))
                {
                    // Bit 2 of the changed array feeds the overridden flag.
                    return value[2];
                }

                var res = false;
                if (this.PropertyMemberStatus != null && this.PropertyMemberStatus.Value != null &&
                    this.PropertyMemberStatus.Value.Count == 4)
                {
                    res = this.PropertyMemberStatus.Value[2];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyMemberStatus != null)
                {
                    if ((this.PropertyMemberStatus.PropertyId != null) && !this.PropertyMemberStatus.IsReadOnly)
                    {
                        // Example: changed bits [true, false, false, false] and
                        // MemberStatusOverridden = true store [true, false, true, false].
                        var temp = new[]
                        {
                            this.MemberStatusInAlarm,
                            this.MemberStatusFault,
                            value,
                            this.MemberStatusOutOfService
                        };
                        this.AddChangedValue(this.PropertyMemberStatus, new BitArray(temp));

                        this.NotifyPropertyChanged("MemberStatusOverridden");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the MemberStatusOutOfService.
        /// </summary>
        /// <value>The MemberStatusOutOfService.</value>
        public bool MemberStatusOutOfService
        {
            get
            {
                BitArray value;
                if (this.TryGetChangedValueBitArray(this.PropertyMemberStatus, out value))
                {
                    // Index 3 is the last of the four bits. Changed arrays from these setters hold
                    // four entries, so the index is in range.
                    return value[3];
                }

                var res = false;
                if (this.PropertyMemberStatus != null && this.PropertyMemberStatus.Value != null &&
                    this.PropertyMemberStatus.Value.Count == 4)
                {
                    // Read only after the Count == 4 check above, so a shorter device array reads
                    // false instead of throwing.
                    res = this.PropertyMemberStatus.Value[3];
                }

                return res;
            }

            set
            {
                if (this.Instance != null && this.PropertyMemberStatus != null)
                {
                    if ((this.PropertyMemberStatus.PropertyId != null) && !this.PropertyMemberStatus.IsReadOnly)
                    {
                        var temp = new[]
                        {
                            this.MemberStatusInAlarm,
                            this.MemberStatusFault,
                            this.MemberStatusOverridden,
                            value
                        };
                        // After this call all four member-status getters read the new changed
                        // array instead of the device flags.
                        this.AddChangedValue(this.PropertyMemberStatus, new BitArray(temp));

                        this.NotifyPropertyChanged("MemberStatusOutOfService");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyMemberStatus.
        /// </summary>
        /// <value>The PropertyMemberStatus.</value>
        public BACnetPropertyObjectBitArray PropertyMemberStatus
        {
            get { return this.TypedInstance.MemberStatusFlags; }
        }

        /// <summary>
        /// Gets or sets the ClientCovIncrement.
        /// </summary>
        /// <value>The ClientCovIncrement.</value>
        public string ClientCovIncrement
        {
            get
            {
                string value;
                if (this.TryGetChangedValueString(this.PropertyClientCovIncrement, out value))
                {
                    return value;
                }

                // When neither a changed value nor a device string exists, the literal text "NULL"
                // is shown. The setter stores the same marker for input it cannot parse.
                return this.PropertyClientCovIncrement != null && this.PropertyClientCovIncrement.Value != null
                           ? this.PropertyClientCovIncrement.Value
                           : "NULL";
            }

            set
            {
                if (this.Instance != null && this.PropertyClientCovIncrement != null)
                {
                    if ((this.PropertyClientCovIncrement.PropertyId != null) &&
                        !this.PropertyClientCovIncrement.IsReadOnly)
                    {
                        double check;
                        // Commas become dots before parsing, so "0,5" is checked as "0.5". The
                        // replaced string, not the parsed double, is what gets stored.
                        value = value.Replace(',', '.');

                        // Parsing uses en-US rules with NumberStyles.Number, which allows leading
                        // and trailing white space, a sign, a decimal point and thousands
                        // separators; the number in check is thrown away. Example: "1,000" becomes
                        // "1.000", parses as 1 and is stored as "1.000".
                        if (!double.TryParse(value, System.Globalization.NumberStyles.Number, new System.Globalization.CultureInfo("en-US"), out check))
                        {
                            // Text that does not parse is stored as "NULL" instead. Examples are
                            // "abc", or "1,2,3", which becomes "1.2.3" with two decimal points.
                            value = "NULL";
                        }

                        // The string is recorded and notified even when it was turned into "NULL",
                        // so the view then shows that marker.
                        this.AddChangedValue(this.PropertyClientCovIncrement, value);
                        this.NotifyPropertyChanged("ClientCovIncrement");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyClientCovIncrement.
        /// </summary>
        /// <value>The PropertyClientCovIncrement.</value>
        public BACnetPropertyObjectString PropertyClientCovIncrement
        {
            get { return this.TypedInstance.ClientCovIncrement; }
        }

        /// <summary>
        /// Gets or sets the CovuPeriod.
        /// </summary>
        /// <value>The CovuPeriod.</value>
        public uint CovuPeriod
        {
            get
            {
                uint value;
                // A changed period wins; otherwise the model's uint, or 0 without a property
                // object.
                if (this.TryGetChangedValueUInt(this.PropertyCovuPeriod, out value))
                {
                    return value;
                }

                if (this.PropertyCovuPeriod != null)
                {
                    return this.PropertyCovuPeriod.Value;
                }

                return 0;
            }

            set
            {
                if (this.Instance != null && this.PropertyCovuPeriod != null)
                {
                    if ((this.PropertyCovuPeriod.PropertyId != null) && !this.PropertyCovuPeriod.IsReadOnly)
                    {
                        // The period is recorded without range checks.
                        this.AddChangedValue(this.PropertyCovuPeriod, value);
                        this.NotifyPropertyChanged("CovuPeriod");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyCovuPeriod.
        /// </summary>
        /// <value>The PropertyCovuPeriod.</value>
        public BACnetPropertyObjectUInt PropertyCovuPeriod
        {
            get { return this.TypedInstance.CovuPeriod; }
        }

        /// <summary>
        /// Gets the CovuRecipients.
        /// </summary>
        /// <value>The CovuRecipients.</value>
        public List<BACnetRecipient> CovuRecipients
        {
            get
            {
                // This list cannot be set through the controller. A new empty list is returned
                // when the property or its value is missing, so adding to that list changes
                // nothing in the model; otherwise the model's own list is returned.
                return this.PropertyCovuRecipients != null && this.PropertyCovuRecipients.Value != null
                           ? this.PropertyCovuRecipients.Value
                           : new List<BACnetRecipient>();
            }
        }

        /// <summary>
        /// Gets the PropertyCovuRecipients.
        /// </summary>
        /// <value>The PropertyCovuRecipients.</value>
        public BACnetPropertyObjectListBACnetRecipient PropertyCovuRecipients
        {
            get { return this.TypedInstance.CovuRecipients; }
        }

        /// <summary>
        /// Gets or sets the UpdateInterval.
        /// </summary>
        /// <value>The UpdateInterval.</value>
        public uint UpdateInterval
        {
            get
            {
                uint value;
                // Same lookup as the other uint values: changed value, then the model's value,
                // then 0.
                if (this.TryGetChangedValueUInt(this.PropertyUpdateInterval, out value))
                {
                    return value;
                }

                if (this.PropertyUpdateInterval != null)
                {
                    return this.PropertyUpdateInterval.Value;
                }

                return 0;
            }

            set
            {
                if (this.Instance != null && this.PropertyUpdateInterval != null)
                {
                    if ((this.PropertyUpdateInterval.PropertyId != null) && !this.PropertyUpdateInterval.IsReadOnly)
                    {
                        // Recorded only when the guard above passes; otherwise the getter keeps
                        // returning the old value.
                        this.AddChangedValue(this.PropertyUpdateInterval, value);
                        this.NotifyPropertyChanged("UpdateInterval");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyUpdateInterval.
        /// </summary>
        /// <value>The PropertyUpdateInterval.</value>
        public BACnetPropertyObjectUInt PropertyUpdateInterval
        {
            get { return this.TypedInstance.UpdateInterval; }
        }

        /// <summary>
        /// Gets or sets the CovResubscriptionInterval.
        /// </summary>
        /// <value>The CovResubscriptionInterval.</value>
        public uint CovResubscriptionInterval
        {
            get
            {
                uint value;
                // A missing property object and a real interval of 0 both read as 0 here.
                if (this.TryGetChangedValueUInt(this.PropertyCovResubscriptionInterval, out value))
                {
                    return value;
                }

                if (this.PropertyCovResubscriptionInterval != null)
                {
                    return this.PropertyCovResubscriptionInterval.Value;
                }

                return 0;
            }

            set
            {
                if (this.Instance != null && this.PropertyCovResubscriptionInterval != null)
                {
                    if ((this.PropertyCovResubscriptionInterval.PropertyId != null) &&
                        !this.PropertyCovResubscriptionInterval.IsReadOnly)
                    {
                        // No check ties this interval to the other COV values; each uint is
                        // recorded on its own.
                        this.AddChangedValue(this.PropertyCovResubscriptionInterval, value);
                        this.NotifyPropertyChanged("CovResubscriptionInterval");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyCovResubscriptionInterval.
        /// </summary>
        /// <value>The PropertyCovResubscriptionInterval.</value>
        public BACnetPropertyObjectUInt PropertyCovResubscriptionInterval
        {
            get { return this.TypedInstance.CovResubscriptionInterval; }
        }

        /// <summary>
        /// Gets or sets the RequestedUpdateInterval.
        /// </summary>
        /// <value>The RequestedUpdateInterval.</value>
        public uint RequestedUpdateInterval
        {
            get
            {
                uint value;
                // Changed value first, then the model's RequestedUpdateInterval, then 0.
                if (this.TryGetChangedValueUInt(this.PropertyRequestedUpdateInterval, out value))
                {
                    return value;
                }

                if (this.PropertyRequestedUpdateInterval != null)
                {
                    return this.PropertyRequestedUpdateInterval.Value;
                }

                return 0;
            }

            set
            {
                if (this.Instance != null && this.PropertyRequestedUpdateInterval != null)
                {
                    if ((this.PropertyRequestedUpdateInterval.PropertyId != null) &&
                        !this.PropertyRequestedUpdateInterval.IsReadOnly)
                    {
                        // The requested interval is recorded independently of UpdateInterval;
                        // neither setter reads the other.
                        this.AddChangedValue(this.PropertyRequestedUpdateInterval, value);
                        this.NotifyPropertyChanged("RequestedUpdateInterval");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyRequestedUpdateInterval.
        /// </summary>
        /// <value>The PropertyRequestedUpdateInterval.</value>
        public BACnetPropertyObjectUInt PropertyRequestedUpdateInterval
        {
            get { return this.TypedInstance.RequestedUpdateInterval; }
        }

        /// <summary>
        /// Gets or sets the GroupMemberNames.
        /// </summary>
        /// <value>The GroupMemberNames.</value>
        public List<string> GroupMemberNames
        {
            get
            {
                List<string> value;
                // A changed list takes priority over the model's list.
                if (this.TryGetChangedValueListString(this.PropertyGroupMemberNames, out value))
                {
                    return value;
                }

                // Falls back to a new empty list when there is no property or value, so edits to
                // that list reach neither the model nor the changed values.
                return this.PropertyGroupMemberNames != null && this.PropertyGroupMemberNames.Value != null
                           ? this.PropertyGroupMemberNames.Value
                           : new List<string>();
            }

            set
            {
                if (this.Instance != null && this.PropertyGroupMemberNames != null)
                {
                    if ((this.PropertyGroupMemberNames.PropertyId != null) &&
                        !this.PropertyGroupMemberNames.IsReadOnly)
                    {
                        // The list given by the caller is handed to AddChangedValue. Changing that
                        // list in place afterwards raises no notification from this class.
                        this.AddChangedValue(this.PropertyGroupMemberNames, value);
                        this.NotifyPropertyChanged("GroupMemberNames");
                    }
                }
            }
        }
        /// <summary>
        /// Gets the PropertyGroupMemberNames.
        /// </summary>
        /// <value>The PropertyGroupMemberNames.</value>
        public BACnetPropertyObjectListString PropertyGroupMemberNames
        {
            get { return this.TypedInstance.GroupMemberNames; }
        }

        /// <summary>
        /// Gets or sets the PresentValue.
        /// </summary>
        /// <value>The PresentValue.</value>
        public string PresentValue
        {
            get
            {
                string value;
                // A changed string wins over the device value.
                if (this.TryGetChangedValueString(this.PropertyPresentValue, out value))
                {
                    return value;
                }

                // Falls back to an empty string, unlike ClientCovIncrement, which falls back to
                // "NULL".
                return this.PropertyPresentValue != null && this.PropertyPresentValue.Value != null
                           ? this.PropertyPresentValue.Value
                           : string.Empty;
            }

            set
            {
                if (this.Instance != null && this.PropertyPresentValue != null)
                {
                    if ((this.PropertyPresentValue.PropertyId != null) && !this.PropertyPresentValue.IsReadOnly)
                    {
                        // No parsing or normalisation is applied here, so any string, null
                        // included, is recorded as given.
                        this.AddChangedValue(this.PropertyPresentValue, value);
                        this.NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PropertyPresentValue.
        /// </summary>
        /// <value>The PropertyPresentValue.</value>
        public BACnetPropertyObjectString PropertyPresentValue
        {
            get { return this.TypedInstance.PresentValue; }
        }

        /// <summary>
        /// Gets the GroupMembers.
        /// </summary>
        /// <value>The GroupMembers.</value>
        public List<BACnetDevObjPropReference> GroupMembers
        {
            get
            {
                // A read-only view of the member references. It returns a new empty list when the
                // property or its value is missing, so callers can iterate without a null check.
                return this.PropertyGroupMembers != null && (this.PropertyGroupMembers.Value != null)
                           ? this.PropertyGroupMembers.Value
                           : new List<BACnetDevObjPropReference>();
            }
        }

        /// <summary>
        /// Gets the PropertyGroupMembers.
        /// </summary>
        /// <value>The PropertyGroupMembers.</value>
        public BACnetPropertyObjectListBACnetDevObjPropReference PropertyGroupMembers
        {
            get { return this.TypedInstance.GroupMembers; }
        }

        /// <summary>
        /// Notify about all controller and model properties.
        /// </summary>
        public override void NotifyAll()
        {
            // The base notifications are raised first, then the ones for this class.
            base.NotifyAll();

            // The event message texts and their timestamp texts are raised so the view reads them
            // again from the model.
            this.NotifyPropertyChanged("EventMessageTextToOffNormal");
            this.NotifyPropertyChanged("EventMessageTextToFault");
            this.NotifyPropertyChanged("EventMessageTextToNormal");
            this.NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            this.NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            this.NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
            this.NotifyPropertyChanged("EventTimeStamps");
            this.NotifyPropertyChanged("EventMessageText");
            // The whole bit-string names AckedTransitions, EventEnable and MemberStatusFlags are
            // raised next to the per-bit names, so both kinds of binding re-read from the getters.
            this.NotifyPropertyChanged("AckedTransitions");
            this.NotifyPropertyChanged("AckedTransitionsToNormal");
            this.NotifyPropertyChanged("AckedTransitionsToFault");
            this.NotifyPropertyChanged("AckedTransitionsToOffNormal");
            // Each value raised from here re-runs its getter, which checks changed values before
            // the model.
            this.NotifyPropertyChanged("NotificationClass");
            this.NotifyPropertyChanged("NotifyType");
            this.NotifyPropertyChanged("EventEnable");
            this.NotifyPropertyChanged("EventEnableToNormal");
            this.NotifyPropertyChanged("EventEnableToFault");
            this.NotifyPropertyChanged("EventEnableToOffNormal");
            this.NotifyPropertyChanged("EventState");
            this.NotifyPropertyChanged("OutOfService");
            this.NotifyPropertyChanged("TimeDelay");
            // All four member-status flags are raised, since any of them may now read from a new
            // changed array.
            this.NotifyPropertyChanged("MemberStatusInAlarm");
            this.NotifyPropertyChanged("MemberStatusFault");
            this.NotifyPropertyChanged("MemberStatusOverridden");
            this.NotifyPropertyChanged("MemberStatusOutOfService");
            this.NotifyPropertyChanged("MemberStatusFlags");
            // ClientCovIncrement is raised with the rest and may show "NULL" when no value is
            // known.
            this.NotifyPropertyChanged("ClientCovIncrement");
            this.NotifyPropertyChanged("CovuPeriod");
            this.NotifyPropertyChanged("CovuRecipients");
            this.NotifyPropertyChanged("UpdateInterval");
            this.NotifyPropertyChanged("RequestedUpdateInterval");
            this.NotifyPropertyChanged("CovResubscriptionInterval");
            // The group names, present value and member references are raised last.
            this.NotifyPropertyChanged("GroupMemberNames");
            this.NotifyPropertyChanged("PresentValue");
            this.NotifyPropertyChanged("GroupMembers");
        }
    }
}

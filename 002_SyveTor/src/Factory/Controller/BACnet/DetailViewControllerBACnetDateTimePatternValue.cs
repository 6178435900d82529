/*
 * Edits a BACnet date-time pattern value object in a detail view. Value properties read a pending
 * edit first, then the device's property object, then a default. Setters queue edits through
 * AddChangedValue only for properties that exist, have an id and are writable. PresentValue and
 * RelinquishDefault have no setters here; present-value edits are queued either by SetPVNull or by
 * changing SelectedPrio, and both stamp the property with the selected command priority.
 * RefreshData resets that priority to the project's WritePropertyPriority under IsRefreshing
 * before the base refresh, and CheckAndSetHigherPrio toggles a warning when a higher priority slot
 * is occupied.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SyveTor.Model.BACnet;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetDateTimePatternValue : DetailViewControllerBACnet
    {
        #region Fields

        /// <summary>
        /// Read from the object at construction; being readonly, it keeps that value for the
        /// controller's lifetime.
        /// </summary>
        readonly bool _deviceSupportsReadPropMultiple;

        /// <summary>
        /// -1 means no priority has been chosen; the getter replaces it with the project's write
        /// priority on first read.
        /// </summary>
        int _selectedPrio = -1;

        /// <summary>
        /// Backs VisHigherPrio; it stays hidden until CheckAndSetHigherPrio finds an occupied
        /// higher slot.
        /// </summary>
        Visibility _visHigherPrio = Visibility.Hidden;
        #endregion

        #region Constructor

        public DetailViewControllerBACnetDateTimePatternValue(BACnetObjectDateTimePatternValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        #endregion

        #region Properties

        public bool OutOfService
        {
            get
            {
                bool b;
                // A pending edit takes precedence over the device value.
                if (TryGetChangedValueBool(PropertyOutOfService, out b))
                    return b;
                // An absent property and a false device value both read as false.
                if (PropertyOutOfService != null && PropertyOutOfService.Value)
                    return true;
                return false;
            }
            set
            {
                // The edit is queued only when the property exists, has a PropertyId and is
                // writable; otherwise the assignment does nothing.
                if (Instance != null && PropertyOutOfService != null &&
                                        PropertyOutOfService.PropertyId != null &&
                                        PropertyOutOfService.IsReadOnly == false)
                {
                    AddChangedValue(PropertyOutOfService, value);
                    NotifyPropertyChanged("OutOfService");
                }
            }
        }

        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get { return TypedInstance.OutOfService; }
        }

        /// <summary>
        /// As-cast of Instance; it is null when Instance is another object type.
        /// </summary>
        BACnetObjectDateTimePatternValue TypedInstance
        {
            get
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                return Instance as BACnetObjectDateTimePatternValue;
            }
        }

        public BACnetDateTime PresentValue
        {
            get
            {
                BACnetDateTime value;
                if (TryGetChangedValueBACnetDateTime(PropertyPresentValue, out value))
                    return value;
                if (PropertyPresentValue != null && PropertyPresentValue.Value != null)
                    return PropertyPresentValue.Value;
                // With neither a pending edit nor a non-null device value, this returns whatever
                // the failed lookup left in the out parameter.
                return value;
            }
        }

        public BACnetPropertyObjectBACnetDateTime PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }

        public BACnetDateTime RelinquishDefault
        {
            get
            {
                // The null initializer is overwritten by the out parameter, so the final fallback
                // is whatever the lookup assigned.
                BACnetDateTime value = null;
                if (TryGetChangedValueBACnetDateTime(PropertyRelinquishDefault, out value))
                    return value;
                if (PropertyRelinquishDefault != null && PropertyRelinquishDefault.Value != null)
                    return PropertyRelinquishDefault.Value;
                return value;
            }
        }

        public BACnetPropertyObjectBACnetDateTime PropertyRelinquishDefault
        {
            get { return TypedInstance.RelinquishDefault; }
        }

        public int EventState
        {
            get
            {
                int value;
                if (TryGetChangedValueInt(PropertyEventState, out value))
                    return value;
                if (PropertyEventState != null)
                    return PropertyEventState.Value;
                // EventState reads as 0 when the property object is absent.
                return 0;
            }
            set
            {
                if (Instance != null && PropertyEventState != null &&
                                        PropertyEventState.PropertyId != null &&
                                        PropertyEventState.IsReadOnly == false)
                {
                    AddChangedValue(PropertyEventState, value);
                    NotifyPropertyChanged("EventState");
                }
            }
        }

        public BACnetPropertyObjectInt PropertyEventState
        {
            get { return TypedInstance.EventState; }
        }

        public List<object> PriorityArray
        {
            get
            {
                List<object> value;
                if (TryGetChangedValueListObject(PropertyPriorityArray, out value))
                    return value;
                if (PropertyPriorityArray != null)
                    return PropertyPriorityArray.Value;
                // An empty list instead of null, so CheckAndSetHigherPrio can count and index
                // without a null check.
                return new List<object>();
            }
            set
            {
                if (Instance != null && PropertyPriorityArray != null &&
                                        PropertyPriorityArray.PropertyId != null &&
                                        PropertyPriorityArray.IsReadOnly == false)
                {
                    AddChangedValue(PropertyPriorityArray, value);
                    NotifyPropertyChanged("PriorityArray");
                }
            }
        }

        public BACnetPropertyObjectListObject PropertyPriorityArray
        {
            get { return TypedInstance.PriorityArray; }
        }

        public bool IsUtc
        {
            get
            {
                bool b;
                if (TryGetChangedValueBool(PropertyIsUtc, out b))
                    return b;
                if (PropertyIsUtc != null && PropertyIsUtc.Value)
                    return true;
                return false;
            }
            set
            {
                if (Instance != null && PropertyIsUtc != null &&
                                        PropertyIsUtc.PropertyId != null &&
                                        PropertyIsUtc.IsReadOnly == false)
                {
                    AddChangedValue(PropertyIsUtc, value);
                    NotifyPropertyChanged("IsUtc");
                }
            }
        }

        public BACnetPropertyObjectBool PropertyIsUtc
        {
            get { return TypedInstance.IsUtc; }
        }

        public override void NotifyAll()
        {
            // Base notifications go first, then this type's own bound properties.
            base.NotifyAll();
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("RelinquishDefault");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("PriorityArray");
            NotifyPropertyChanged("IsUtc");
        }

        /// <summary>
        /// Gets a value indicating whether or not the prio array exists.
        /// </summary>
        /// <value><c>true</c> if [exists prio array]; otherwise, <c>false</c>.</value>
        public bool ExistsPrioArray
        {
            // Taken directly from the property object's Exists flag.
            get { return PropertyPriorityArray.Exists; }
        }

        /// <summary>
        /// Queues null as the present value at the selected priority, guarded like the other
        /// setters; in BACnet, a null written at a priority relinquishes that slot.
        /// </summary>
        public void SetPVNull()
        {
            if (Instance != null && PropertyPresentValue != null &&
                                    PropertyPresentValue.PropertyId != null &&
                                    PropertyPresentValue.IsReadOnly == false)
            {
                // Set Priority
                PropertyPresentValue.Priority = SelectedPrio;
                AddChangedValue(PropertyPresentValue, null);
                NotifyPropertyChanged("PresentValue");
            }
        }

        /// <summary>
        /// Checks the array and set visibility if a higher prio exists.
        /// </summary>
        /// <param name="prioToCheck">The prio to check.</param>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            // Reset first, so the warning is only visible when this call finds an occupied higher
            // slot.
            this.VisHigherPrio = Visibility.Hidden;
            List<object> data = PriorityArray;
            // Slot i is taken as priority i+1, so slots 0 to prioToCheck-2 are checked. Example:
            // prioToCheck 10 with 16 slots checks slots 0 to 8, and a non-null slot 3 (priority 4)
            // shows the warning. Values above the array length, or below 2, leave it hidden.
            if (data != null && prioToCheck <= data.Count)
            {
                for (int i = 0; i < prioToCheck - 1; i++)
                {
                    if (data[i] != null)
                    {
                        this.VisHigherPrio = Visibility.Visible;
                        break;
                    }
                }
            }
        }

        public int SelectedPrio
        {
            get
            {
                // Lazy default taken from the project's write priority on first read.
                if (this._selectedPrio == -1)
                    this._selectedPrio = (int)CurrentProject.WritePropertyPriority;
                return this._selectedPrio;
            }
            set
            {
                this._selectedPrio = value;

                // Ignore
                if (IsRefreshing == false)
                {
                    // Outside a refresh, if a present-value edit is already queued, only its
                    // priority changes; otherwise the current PresentValue is queued as a new edit
                    // stamped with the new priority.
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        // Only the key equal to PropertyPresentValue is touched, and ContainsKey
                        // has just confirmed that it is present.
                        foreach (BACnetPropertyObject key in ChangedValues.Keys)
                        {
                            if (key == PropertyPresentValue)
                                PropertyPresentValue.Priority = value;
                        }
                    }
                    else
                    {
                        // Set Priority
                        PropertyPresentValue.Priority = SelectedPrio;
                        // PresentValue is read before queuing, so the queued edit carries the
                        // current pending-or-device value unchanged; only its priority is new.
                        AddChangedValue(PropertyPresentValue, PresentValue);
                    }

                    // Raised in both branches, so the view rereads the present value after a
                    // priority change.
                    NotifyPropertyChanged("PresentValue");
                }

                NotifyPropertyChanged("SelectedPrio");
            }
        }

        public Visibility VisHigherPrio
        {
            get { return this._visHigherPrio; }
            set
            {
                this._visHigherPrio = value;

                NotifyPropertyChanged("VisHigherPrio");
            }
        }

        /// <summary>
        /// True only during the priority reset in RefreshData, which keeps that reset from queuing
        /// a present-value edit.
        /// </summary>
        bool IsRefreshing { get; set; }
        #endregion

        #region Methods
        public override void RefreshData()
        {
            // The reset is wrapped in IsRefreshing so the SelectedPrio setter only stores the
            // value and notifies; the base refresh then reloads the device data.
            IsRefreshing = true;
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;

            base.RefreshData();
        }
        #endregion
    }
}

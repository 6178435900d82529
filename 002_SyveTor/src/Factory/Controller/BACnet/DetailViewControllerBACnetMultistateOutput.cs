/*
 * Backs a detail view for a multistate output object, staging edits of device type, priority
 * array, relinquish default and feedback value. Getters prefer a pending edit from the
 * changed-value store, and setters add one only when the property object exists, has an id and is
 * writable. SetPVNull stages a null present value at the currently selected priority.
 * CheckAndSetHigherPrio reads the possibly edited priority array to show whether a more urgent
 * slot is occupied. NotifyAll and RefreshData keep the same notify-all and timestamp-then-reload
 * order as the input controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetMultistateOutput: DetailViewControllerBACnetMultistateObject
    {
        #region Constructor

        public DetailViewControllerBACnetMultistateOutput(BACnetObjectMultistateOutput bacObj,
            BACnetDeviceInstance deviceInstance ) :
            base(bacObj, deviceInstance)
        {
        }

        #endregion Constructor

        #region Members

        /// <summary>
        /// Null when Instance is any other object type; the Property getters below dereference it
        /// without a check.
        /// </summary>
        private BACnetObjectMultistateOutput TypedInstance { get { return Instance as BACnetObjectMultistateOutput; } }
        #endregion Members

        #region Properties

        public string DeviceType
        {
            get
            {
                string val;
                if (TryGetChangedValueString(PropertyDeviceType, out val)) return val;
                return PropertyDeviceType != null && PropertyDeviceType.Value != null ?
                   PropertyDeviceType.Value :  string.Empty;
            }
            set
            {
                if (Instance != null && PropertyDeviceType != null)
                {
                    if (PropertyDeviceType.PropertyId != null && !PropertyDeviceType.IsReadOnly)
                    {
                        AddChangedValue(PropertyDeviceType, value);
                        NotifyPropertyChanged("DeviceType");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyDeviceType
        {
            get { return TypedInstance.DeviceType; }
        }

        /// <summary>
        /// Entries may be null, which CheckAndSetHigherPrio reads as an empty slot. The getter
        /// returns a pending edited array ahead of the device's, and an empty list when the
        /// property object is missing.
        /// </summary>
        public List<object> PriorityArray
        {
            get
            {
                List<object> val;
                if (TryGetChangedValueListObject(PropertyPriorityArray, out val)) return val;
                return PropertyPriorityArray != null ? PropertyPriorityArray.Value : new List<object>();
            }
            set
            {
                if (Instance != null && PropertyPriorityArray != null) 
                {
                    if (PropertyPriorityArray.PropertyId != null && !PropertyPriorityArray.IsReadOnly)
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
        public uint RelinquishDefault
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyRelinquishDefault, out val)) return val;
                // Falls back to 0 when the property object is missing, and a caller cannot tell
                // that apart from a stored value of 0.
                return PropertyRelinquishDefault != null ? PropertyRelinquishDefault.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyRelinquishDefault  != null) 
                {
                    if (PropertyRelinquishDefault.PropertyId != null && !PropertyRelinquishDefault.IsReadOnly)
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
        #endregion Properties

        #region DetailView Properties
        public uint FeedbackValue
        {
            get
            {
                uint val;
                if (TryGetChangedValueUInt(PropertyFeedbackValue, out val)) return val;
                // Same staging and 0 fallback as RelinquishDefault.
                return PropertyFeedbackValue != null ? PropertyFeedbackValue.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyFeedbackValue != null)
                {
                    if (PropertyFeedbackValue.PropertyId != null && !PropertyFeedbackValue.IsReadOnly)
                    {
                        AddChangedValue(PropertyFeedbackValue, value);
                        NotifyPropertyChanged("FeedbackValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyFeedbackValue
        {
            get { return TypedInstance.FeedbackValue; }
        }
        #endregion

        #region methods
        private void RefreshEvent()
        {
            RefreshData();
        }
        /// <summary>
        /// Includes PriorityArray, RelinquishDefault and FeedbackValue, which are declared in this
        /// class, alongside the shared names; each string must match a property name exactly.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("Description");
            NotifyPropertyChanged("DeviceType");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("FeedbackValue");
            NotifyPropertyChanged("InstanceNumber");
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("NumberOfStates");
            NotifyPropertyChanged("ObjectType");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("PriorityArray");
            NotifyPropertyChanged("ProfileName");
            NotifyPropertyChanged("Reliability");
            NotifyPropertyChanged("RelinquishDefault");
            NotifyPropertyChanged("StatusFault");
            NotifyPropertyChanged("StatusFlags");
            NotifyPropertyChanged("StatusInAlarm");
            NotifyPropertyChanged("StatusOutOfService");
            NotifyPropertyChanged("StatusOverridden");
            NotifyPropertyChanged("TimeDelay");
            NotifyPropertyChanged("StateText");
        }

        public override void RefreshData()
        {
            // Stamped before the base reload, so it marks when the refresh started.
            DataLoadedTimeStamp = DateTime.Now;
            base.RefreshData();
        }

        /// <summary>
        /// Reads Exists on the property object with no null check, so it needs Instance to be a
        /// multistate output whose priority array property object is present.
        /// </summary>
        public bool ExistsPrioArray {
            get { return PropertyPriorityArray.Exists; }
        }

        /// <summary>
        /// Stages a null present value rather than a number. Tagging the property with SelectedPrio
        /// first ties that null to one priority slot, and in BACnet writing null at a priority
        /// relinquishes the command there. Nothing happens, and no notification is raised, when the
        /// property is absent, id-less or read-only.
        /// </summary>
        public void SetPVNull() {
            if (Instance != null && PropertyPresentValue != null)
            {
                if (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
                {
                    PropertyPresentValue.Priority = SelectedPrio;
                    AddChangedValue(PropertyPresentValue, null);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        /// <summary>
        /// Shows VisHigherPrio only when a slot more urgent than prioToCheck holds a value.
        /// Priority p sits at index p-1, so the loop scans indices 0 to prioToCheck-2. For
        /// prioToCheck 8 it checks indices 0 to 6, and a value at index 2 (priority 3) makes the
        /// indicator visible. A null array, a prioToCheck larger than the array's length, or a
        /// prioToCheck of 1 or less leaves it hidden.
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck) {
            // Reset first, so a Visible left over from an earlier check never survives a call that
            // finds nothing.
            VisHigherPrio = Visibility.Hidden;
            // Reads through the property getter, so a pending edited array is checked instead of
            // the one loaded from the device.
            var prioArr = PriorityArray;
            if (prioArr != null && prioToCheck <= prioArr.Count) {
                for (int i = 0; i < prioToCheck-1; i++) {
                    if (prioArr[i] != null) {
                        VisHigherPrio = Visibility.Visible;
                        return;
                    }
                }
            }
        }


        #endregion methods
    }
}

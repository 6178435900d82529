/*
 * Edits a BACnet analog value object for a detail view. Each value property reads a pending edit
 * first, then the value held by the device's property object, then a fixed default. Setters queue
 * edits through AddChangedValue only when the property object exists, has a PropertyId and is
 * writable, and then raise change notification. Present-value writes carry a command priority from
 * SelectedPrio, which starts at the project's WritePropertyPriority and is reset on each
 * RefreshData. CheckAndSetHigherPrio compares that priority with the priority array to toggle a
 * warning's visibility.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SyveTor.Factory.Controller;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Windows;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetAnalogValue : DetailViewControllerBACnetAnalogObject
    {
        #region Fields
        /// <summary>
        /// -1 marks that no priority has been chosen yet; the SelectedPrio getter then fills it
        /// from the project setting on first read.
        /// </summary>
        int _selectedPrio = -1;
        /// <summary>
        /// Backs VisHigherPrio; it stays hidden until CheckAndSetHigherPrio finds an occupied slot
        /// above the checked priority.
        /// </summary>
        Visibility _visHigherPrio = Visibility.Hidden;
        #endregion

        #region Constructor
        public DetailViewControllerBACnetAnalogValue(BACnetObjectAnalogValue bacObj, BACnetDeviceInstance deviceInstance) : base (bacObj, deviceInstance)
        {
            
        }
        #endregion

        #region Properties  

        /// <summary>
        /// Instance cast to the analog value type; the as-cast yields null for any other object
        /// type, and the Property* accessors below read through it.
        /// </summary>
        BACnetObjectAnalogValue TypedInstance
        {
            get
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                return Instance as BACnetObjectAnalogValue;
            }
        }

        // Read/Write

        public List<object> PriorityArray
        {
            get
            {
                List<object> value;
                // A pending edit that has not been written yet wins over the device value, so the
                // view shows what the user entered.
                if (TryGetChangedValueListObject(PropertyPriorityArray, out value))
                    return value;
                if (PropertyPriorityArray != null)
                    return PropertyPriorityArray.Value;
                // An empty list rather than null, so callers such as CheckAndSetHigherPrio can
                // count and index without a device array.
                return new List<object>();
            }
            set
            {
                // Edits are only queued for properties the device exposes with an id and that are
                // not read-only; otherwise the assignment is dropped and no notification is
                // raised.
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

        public float RelinquishDefault
        {
            get
            {
                float value;
                if (TryGetChangedValueFloat(PropertyRelinquishDefault, out value))
                    return value;
                if (PropertyRelinquishDefault != null)
                    return PropertyRelinquishDefault.Value;
                return 0f;
            }
            set
            {
                if (Instance != null && PropertyRelinquishDefault != null &&
                                        PropertyRelinquishDefault.PropertyId != null &&
                                        PropertyRelinquishDefault.IsReadOnly == false)
                {
                    AddChangedValue(PropertyRelinquishDefault, value);
                    NotifyPropertyChanged("RelinquishDefault");
                }
            }
        }

        public BACnetPropertyObjectReal PropertyRelinquishDefault
        {
            get { return TypedInstance.RelinquishDefault; }
        }

        public float PresentValue
        {
            get
            {
                float value;
                if (TryGetChangedValueFloat(PropertyPresentValue, out value))
                    return value;
                if (PropertyPresentValue != null)
                    return PropertyPresentValue.Value;
                return 0f;
            }
            set
            {
                if (Instance != null && PropertyPresentValue != null &&
                                        PropertyPresentValue.PropertyId != null &&
                                        PropertyPresentValue.IsReadOnly == false)
                {
                    // Set Priority
                    PropertyPresentValue.Priority = SelectedPrio;
                    // The priority is stamped on the property object before the value is queued,
                    // so the queued value is written with the priority selected at the moment of
                    // this edit.
                    AddChangedValue(PropertyPresentValue, value);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        public BACnetPropertyObjectReal PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }

        public int SelectedPrio
        {
            get
            {
                // Lazy default: the first read takes the project's write priority, e.g. a project
                // set to 8 gives 8 until the user picks another.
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
                    // Outside a refresh, a priority change must reach the pending present-value
                    // edit: if one is queued, its priority is updated in place; otherwise the
                    // current value is queued again so that the new priority takes effect.
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        // Only the key equal to PropertyPresentValue is touched, and ContainsKey
                        // has just confirmed that key is present, so this sets the same priority a
                        // direct assignment would.
                        foreach (BACnetPropertyObject key in ChangedValues.Keys)
                        {
                            if (key == PropertyPresentValue)
                                PropertyPresentValue.Priority = value;
                        }
                    }
                    else
                    {
                        // The self-assignment runs the PresentValue setter, which stamps the new
                        // priority and queues the current value as an edit; for a read-only or
                        // absent property nothing is queued.
                        PresentValue = PresentValue;
                    }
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
        /// Set only around the priority reset in RefreshData, so that the reset does not queue a
        /// present-value edit.
        /// </summary>
        bool IsRefreshing { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Checks the array and set visibility if a higher prio exists.
        /// </summary>
        /// <param name="prioToCheck">The prio to check.</param>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            // Reset first, so a Visible from an earlier call does not survive a call where the
            // check below fails or finds nothing.
            this.VisHigherPrio = Visibility.Hidden;
            List<object> data = PriorityArray;
            // Slot i is taken as priority i+1, so slots 0 to prioToCheck-2 are the higher
            // priorities. Example: prioToCheck 8 on a 16-entry array checks slots 0 to 6
            // (priorities 1 to 7), and any non-null entry shows the warning. A prioToCheck above
            // the array length, or of 1 or less, leaves the warning hidden.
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

        void RefreshEvent()
        {
            // Delegates straight to RefreshData.
            RefreshData();
        }

        public override void NotifyAll()
        {
            // Base notifications go first, then every name listed here, so bindings for this
            // object type reread their values.
            base.NotifyAll();
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("CovIncrement");
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("Deadband");
            NotifyPropertyChanged("Description");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("HidePVTextBox");
            NotifyPropertyChanged("HighLimit");
            NotifyPropertyChanged("HighLimitEnable");
            NotifyPropertyChanged("LowLimit");
            NotifyPropertyChanged("LowLimitEnable");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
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
            NotifyPropertyChanged("Unit");
        }

        #endregion
        public override void RefreshData()
        {
            DataLoadedTimeStamp = DateTime.Now;
            // The priority reset is wrapped in IsRefreshing so the SelectedPrio setter only stores
            // the value and notifies; the base refresh then reloads the device data.
            IsRefreshing = true;
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;

            base.RefreshData();
        }

        /// <summary>
        /// Gets a value indicating whether or not the prio array exists.
        /// </summary>
        /// <value><c>true</c> if [exists prio array]; otherwise, <c>false</c>.</value>
        public bool ExistsPrioArray
        {
            // Taken straight from the Exists flag of the priority-array property object.
            get { return PropertyPriorityArray.Exists; }
        }

        /// <summary>
        /// Queues null as the present value, stamped with the selected priority, under the same
        /// checks as the PresentValue setter; in BACnet, a null written at a priority relinquishes
        /// that slot.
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
    }
}

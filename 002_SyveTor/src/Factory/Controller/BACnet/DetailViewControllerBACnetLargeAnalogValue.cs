/*
 * Drives the detail view of a large analog value object, adding its commandable part to the
 * inherited event and limit properties: the priority array, relinquish default, present value and
 * the priority used for present-value writes. Present-value writes, including a NULL write, are
 * staged through the inherited change store after the wrapper's Priority is set to SelectedPrio.
 * Changing SelectedPrio outside a refresh either moves a staged present-value edit to the new
 * priority or stages the current value at that priority. RefreshData prevents this by setting
 * IsRefreshing while it resets the priority to the project default. CheckAndSetHigherPrio sets the
 * VisHigherPrio flag from the priority array.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetLargeAnalogValue : DetailViewControllerBACnetLargeAnalogObject
    {
        // Class members
        private int _selectedPrio = -1;
        /// <summary>
        /// Starts as Hidden, so nothing is shown until CheckAndSetHigherPrio finds an occupied
        /// higher slot.
        /// </summary>
        private Visibility _visHigherPrio = Visibility.Hidden;
        /// <summary>
        /// True only inside RefreshData while SelectedPrio is reset, which tells the SelectedPrio
        /// setter not to stage a present-value write.
        /// </summary>
        private bool IsRefreshing { get; set; }
        
        #region Constructor

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="bacObj"></param>
        /// <param name="deviceInstance"></param>
        public DetailViewControllerBACnetLargeAnalogValue(BACnetObjectLargeAnalogValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj,deviceInstance)
        {
        }       

        #endregion

        #region Properties
        
        // typedInstance property
        private BACnetObjectLargeAnalogValue TypedInstance
        {
            get
            {
                // Hides the base TypedInstance with the value-object type; it is null when
                // Instance is of another type.
                return Instance as BACnetObjectLargeAnalogValue;
            }
        }

        #region BACnet properties

        /// <summary>
        /// Priority array as a list of objects, one per slot; CheckAndSetHigherPrio treats a null
        /// entry as a free slot.
        /// </summary>
        public List<object> PriorityArray
        {
            get
            {
                // Has changes?
                List<object> changedValue;
                if (TryGetChangedValueListObject(PropertyPriorityArray,out changedValue)){
                    return changedValue;
                }
                // no changes
                if (PropertyPriorityArray == null)
                {
                    // A new empty list is returned on each call when the wrapper is missing, so
                    // adding to it changes nothing that is stored.
                    return new List<object>();
                }
                return PropertyPriorityArray.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyPriorityArray != null)
                    {
                        if (PropertyPriorityArray.PropertyId != null && PropertyPriorityArray.IsReadOnly == false)
                        {
                            AddChangedValue(PropertyPriorityArray, value);
                            NotifyPropertyChanged("PriorityArray");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectListObject PropertyPriorityArray
        {
            get
            {
                return TypedInstance.PriorityArray;
            }
        }

        public Double RelinquishDefault
        {
            get
            {
                // Has changes?
                Double changedValue;
                if (TryGetChangedValueDouble(PropertyRelinquishDefault, out changedValue))
                {
                    return changedValue;
                }
                // no changes
                if (PropertyRelinquishDefault == null)
                {
                    // 0f widens to 0.0 as a double; this default applies only when no edit is
                    // staged and the wrapper is null.
                    return 0f;
                }
                return PropertyRelinquishDefault.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyRelinquishDefault != null)
                    {
                        if (PropertyRelinquishDefault.PropertyId != null && PropertyRelinquishDefault.IsReadOnly == false)
                        {
                            AddChangedValue(PropertyRelinquishDefault, value);
                            NotifyPropertyChanged("RelinquishDefault");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectDouble PropertyRelinquishDefault
        {
            get
            {
                return TypedInstance.RelinquishDefault;
            }
        }

        public Double PresentValue
        {
            get
            {
                // Has changes?
                Double changedValue;
                if (TryGetChangedValueDouble(PropertyPresentValue,out changedValue))
                {
                    return changedValue;
                }
                // No changes
                if (PropertyPresentValue == null)
                {
                    return 0f;
                }
                return PropertyPresentValue.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyPresentValue != null)
                    {
                        if (PropertyPresentValue.PropertyId != null && PropertyPresentValue.IsReadOnly == false)
                        {
                            // The priority is set on the shared wrapper before staging, so the
                            // staged edit carries the priority selected at that moment; a later
                            // SelectedPrio change updates it again.
                            PropertyPresentValue.Priority = SelectedPrio;
                            AddChangedValue(PropertyPresentValue, value);
                            NotifyPropertyChanged("PresentValue");
                        }
                    }
                }
            }
        }
        public BACnetPropertyObjectDouble PropertyPresentValue
        {
            get
            {
                return TypedInstance.PresentValue;
            }
        }
        
        /// <summary>
        /// Lazily initialised: -1 means no priority has been chosen yet, and the first read takes
        /// the project's WritePropertyPriority cast to int. Example: with no selection and a
        /// project priority of 8, the first read stores and returns 8.
        /// </summary>
        public int SelectedPrio
        {
            get
            {
                // Assign current write priority
                if (_selectedPrio == -1)        
                {   
                    _selectedPrio = (int)(CurrentProject.WritePropertyPriority);
                }

                return _selectedPrio;
            }
            set
            {
                // The new priority is stored before the branch below, because the PresentValue
                // setter reads SelectedPrio when it stages a value.
                _selectedPrio = value;
                
                // no priority change
                if (!IsRefreshing)
                {
                    // We have a changed value
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        // Assign priority
                        foreach (BACnetPropertyObject prop in ChangedValues.Keys)
                        {
                            // Only the present-value wrapper gets the new priority; other staged
                            // edits keep the priority they already had.
                            if (prop == PropertyPresentValue)
                            {
                                PropertyPresentValue.Priority = value;
                            }
                        }
                    }                    
                    else
                    {
                        // Just set value to trigger the changed values add
                        PresentValue = PresentValue;                        
                    }
                }

                // Raised in every case, including during a refresh.
                NotifyPropertyChanged("SelectedPrio");
            }
        }

        public Visibility VisHigherPrio
        {
            get
            {
                return _visHigherPrio;
            }
            set
            {
                _visHigherPrio = value;
                NotifyPropertyChanged("VisHigherPrio");
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Shows the higher-priority marker when any slot above prioToCheck is occupied. Priority p
        /// sits at index p - 1, so the loop checks indexes 0 to prioToCheck - 2. Example:
        /// prioToCheck = 8 with a non-null entry at index 4 (priority 5) gives Visible; prioToCheck
        /// = 1 checks nothing and stays Hidden.
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            // Reset first, so a Visible left from an earlier check does not survive.
            VisHigherPrio = Visibility.Hidden;
            List<object> list = PriorityArray;
            // A missing list, or a priority larger than the list length, leaves the marker Hidden;
            // PriorityArray returns a staged edit if there is one.
            if (list != null && prioToCheck <= list.Count)
            { 
                for (int i = 0; i < (prioToCheck-1); i++)
                {
                    if (list[i] != null)
                    {
                        VisHigherPrio = Visibility.Visible;
                        return;
                    }
                }                
            }            
        }

        /// <summary>
        /// Private entry point that only reloads the data.
        /// </summary>
        private void RefreshEvent()
        {
            RefreshData();
        }

        public override void NotifyAll()
        {
            // The base notifications run first; then each property name bound in this view is
            // raised, so bindings re-read their values, including staged edits.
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

        public override void RefreshData()
        {
            // The timestamp is taken before the reload runs in base.RefreshData.
            DataLoadedTimeStamp = DateTime.Now;
            // The flag is set around the priority reset so the SelectedPrio setter skips staging a
            // write; any priority the user chose is replaced by the project default on every
            // refresh.
            IsRefreshing = true;
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;

            base.RefreshData();
        }
        
        #endregion

        #region Members

        public bool ExistsPrioArray 
        {
            get
            {
                // Forwards the wrapper's Exists flag directly.
                return PropertyPriorityArray.Exists;
            }
        }
               
        /// <summary>
        /// Stages a null present value at the selected priority; in BACnet, writing NULL to a
        /// commandable present value at a priority relinquishes that priority slot. The guards
        /// match the PresentValue setter, so a read-only wrapper or one without a PropertyId makes
        /// this a silent no-op.
        /// </summary>
        public void SetPVNull()
        {
            if (Instance != null)
            {
                if (PropertyPresentValue != null)
                {
                    if (PropertyPresentValue.PropertyId != null && PropertyPresentValue.IsReadOnly == false)
                    {

                        PropertyPresentValue.Priority = SelectedPrio;
                        AddChangedValue(PropertyPresentValue, null);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }
                
        #endregion
    }
}

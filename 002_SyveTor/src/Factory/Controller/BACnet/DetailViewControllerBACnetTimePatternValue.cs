using System;
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Windows;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// This controller is to handle/control stuff for the DetailView on display the properties for the BACNET
    /// </summary>
    public class DetailViewControllerBACnetTimePatternValue : DetailViewControllerBACnet
    {
        #region Constructor

        /// <summary>
        /// The device's read-multiple support is copied once here, so it does not follow later
        /// changes on the object.
        /// </summary>
        public DetailViewControllerBACnetTimePatternValue(BACnetObjectTimePatternValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj as Model.BACnet.BACnetObject, deviceInstance as BACnetDeviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        #endregion

        /// <summary>
        /// Returns null when Instance is not a time pattern value, and every Property accessor
        /// below then throws, so the base must hold the object passed to the constructor.
        /// </summary>
        private BACnetObjectTimePatternValue TypedInstance
        {
            get
            {
                return this.Instance as BACnetObjectTimePatternValue;
            }
        }

        #region Members

        /// <summary>
        /// Lets check, if there any changed values for this property
        /// </summary>
        public BACnetTime PresentValue
        {
            // A pending edit wins over the device value. An edit stored as null by SetPVNull also
            // comes back as null here, the same result as a missing value.
            get
            {
                BACnetTime curValue = null;

                //Ok, have a look, if there is a changed value
                if (!TryGetChangedValueBACnetTime(this.PropertyPresentValue, out curValue))
                {
                    if (this.PropertyPresentValue != null && this.PropertyPresentValue.Value != null)
                    {
                        curValue = this.PropertyPresentValue.Value;
                    }
                }

                return curValue;
            }
        }

        public BACnetPropertyObjectBACnetTime PropertyPresentValue
        {
            get
            {
                return this.TypedInstance.PresentValue;
            }
        }

        //-------------------------------------------------------

        /// <summary>
        /// Lets check, if there any changed values for this property
        /// </summary>
        public BACnetTime RelinquishDefault
        {
            get
            {
                BACnetTime curValue = null;

                //Ok, have a look, if there is a changed value
                if (!TryGetChangedValueBACnetTime(this.PropertyRelinquishDefault, out curValue))
                {
                    if (this.PropertyRelinquishDefault != null && this.PropertyRelinquishDefault.Value != null)
                    {
                        curValue = this.PropertyRelinquishDefault.Value;
                    }
                }

                return curValue;
            }

            // The value is not stored; setting only asks bindings to read the getter again.
            set
            {
                this.NotifyPropertyChanged("RelinquishDefault");
            }
        }

        public BACnetPropertyObjectBACnetTime PropertyRelinquishDefault
        {
            get
            {
                return this.TypedInstance.RelinquishDefault;
            }
        }
        //-------------------------------------------------------

        /// <summary>
        /// Lets check, if there any changed values for this property
        /// </summary>
        public bool OutOfService
        {
            get
            {
                bool curValue;

                //Ok, have a look, if there is a changed value
                if (TryGetChangedValueBool(this.PropertyOutOfService, out curValue))
                {
                    return curValue;
                }
                else
                {
                    if (this.PropertyOutOfService != null)
                    {
                        return this.PropertyOutOfService.Value;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // An edit is recorded only when the property exists, carries a property id and is
            // writable; otherwise the set is silently ignored and no notification is raised.
            set
            {
                if (this.Instance != null && this.PropertyOutOfService != null)
                {
                    //Check if there is an original ID
                    if (this.PropertyOutOfService.PropertyId.HasValue)
                    {
                        if (!this.PropertyOutOfService.IsReadOnly)
                        {
                            this.AddChangedValue(this.PropertyOutOfService, value);
                            this.NotifyPropertyChanged("OutOfService");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get
            {
                return this.TypedInstance.OutOfService;
            }
        }

        //-------------------------------------------------------

        /// <summary>
        /// Lets check, if there any changed values for this property
        /// </summary>
        public int EventState
        {
            // Falls back to 0 when the object has no event state property.
            get
            {
                int curValue;

                //Ok, have a look, if there is a changed value
                if (TryGetChangedValueInt(this.PropertyEventState, out curValue))
                {
                    return curValue;
                }
                else
                {
                    if (this.PropertyEventState != null)
                    {
                        return this.PropertyEventState.Value;
                    }
                    return 0;
                }
            }

            set
            {
                if (this.Instance != null && this.PropertyEventState != null)
                {
                    //Check if there is an original ID
                    if (this.PropertyEventState.PropertyId.HasValue)
                    {
                        if (!this.PropertyEventState.IsReadOnly)
                        {
                            this.AddChangedValue(this.PropertyEventState, value);
                            this.NotifyPropertyChanged("EventState");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyEventState
        {
            get
            {
                return this.TypedInstance.EventState;
            }
        }

        //-------------------------------------------------------
        /// <summary>
        /// Lets check, if there any changed values for this property
        /// </summary>
        public System.Collections.Generic.List<object> PriorityArray
        {
            // Never returns null: without an edit or a device value an empty list is returned,
            // which keeps callers such as CheckAndSetHigherPrio away from null.
            get
            {
                System.Collections.Generic.List<object> curValue;

                //Ok, have a look, if there is a changed value
                if (this.TryGetChangedValueListObject(this.PropertyPriorityArray, out curValue))
                {
                    return curValue;
                }
                else
                {
                    if ((this.PropertyPriorityArray != null) && (this.PropertyPriorityArray.Value != null))
                    {
                        return this.PropertyPriorityArray.Value;
                    }
                    else
                    {
                        return new List<object>();
                    }
                }
            }

            set
            {
                if (this.Instance != null && this.PropertyPriorityArray != null)
                {
                    //Check if there is an original ID
                    if (this.PropertyPriorityArray.PropertyId.HasValue)
                    {
                        if (!this.PropertyPriorityArray.IsReadOnly)
                        {
                            this.AddChangedValue(this.PropertyPriorityArray, value);
                            this.NotifyPropertyChanged("PriorityArray");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectListObject PropertyPriorityArray
        {
            get
            {
                return this.TypedInstance.PriorityArray;
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// The method used to notify the screen of changed data.  This method calls all the properties
        /// to notify so the appropriate data bindings would update on the Binding control
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            this.NotifyPropertyChanged("PresentValue");
            this.NotifyPropertyChanged("RelinquishDefault");
            this.NotifyPropertyChanged("OutOfService");
            this.NotifyPropertyChanged("EventState");
            this.NotifyPropertyChanged("PriorityArray");
        }

        /// <summary>
        /// Throws if the typed instance has no priority array property object, since Exists is read
        /// without a null check.
        /// </summary>
        public bool ExistsPrioArray
        {
            get
            {
                return this.PropertyPriorityArray.Exists;
            }
        }

        /// <summary>
        /// This method sets the "PresentValue" to null.
        /// 
        /// Note: This is for erasing a written prio
        /// </summary>
        public void SetPVNull()
        {
            // Records a null value at the selected priority, which is how an earlier write at that
            // priority is cleared. Priority is set before the change is added so that the queued
            // write carries it.
            if (this.Instance != null && this.PropertyPresentValue != null)
            {
                //Check if there is an original ID
                if (this.PropertyPresentValue.PropertyId.HasValue)
                {
                    if (!this.PropertyPresentValue.IsReadOnly)
                    {
                        this.PropertyPresentValue.Priority = this.SelectedPrio;

                        this.AddChangedValue(this.PropertyPresentValue, null);
                        this.NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }

        /// <summary>
        /// This method simply checks if there is any place at the priority array, if we would write
        /// with an higher priortity and sets the corresp. visibility
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            // Reset first, so the indicator is hidden unless a higher slot is found to be
            // occupied.
            this.VisHigherPrio = Visibility.Hidden;

            List<object> curPrioArray = this.PriorityArray;

            //On change of the PresentValue or the priority array, we have to check if there exists an higher priority (lower priotity index) signed
            if (
                curPrioArray != null &&
                prioToCheck <= curPrioArray.Count)
            {
                for (int i = 0; i < (prioToCheck - 1); i++)
                {
                    if (curPrioArray[i] != null)
                    {
                        this.VisHigherPrio = Visibility.Visible;
                        break;
                    }
                }
            }
        }

        #endregion





        #region NEW PRIORITY STUFF



        public int SelectedPrio
        {
            get
            {
                // -1 marks "not chosen yet", so the project's write priority is taken as the
                // default on first read.
                if (_selectedPrio == -1)
                {
                    _selectedPrio = (int)this.CurrentProject.WritePropertyPriority;
                }

                return _selectedPrio;
            }

            set
            {
                this._selectedPrio = value;

                // During a refresh only the stored priority changes; no edit is queued, so
                // reloading does not create a pending write.
                if (!this.IsRefreshing)
                {
                    //check if changes are applied into changedvalues --> switch priority
                    if (this.ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        foreach (BACnetPropertyObject curProp in this.ChangedValues.Keys)
                        {
                            // When the present value already has a pending edit, only its priority
                            // is moved to the new one and the edited value is kept.
                            if ((BACnetPropertyObject)curProp == PropertyPresentValue)
                            {
                                PropertyPresentValue.Priority = value;                                
                            }
                        }
                    }
                    else
                    {
                        // Without a pending edit, the current present value is queued again at the
                        // new priority, so changing the priority alone produces a write.
                        PropertyPresentValue.Priority = this.SelectedPrio;
                        this.AddChangedValue(PropertyPresentValue, this.PresentValue);
                    }
                    this.NotifyPropertyChanged("PresentValue");
                }

                this.NotifyPropertyChanged("SelectedPrio");
            }
        }

        private Visibility _visHigherPrio = Visibility.Hidden;
        /// <summary>
        /// If the above written prio is equal or less then "actualPrio" this property us set to visible
        /// </summary>
        public Visibility VisHigherPrio
        {
            get
            {
                return _visHigherPrio;
            }
            set
            {
                _visHigherPrio = value;
                this.NotifyPropertyChanged("VisHigherPrio");
            }
        }

        private bool IsRefreshing { get; set; }

        public override void RefreshData()
        {
            // The flag wraps the priority reset so its setter does not queue a write; it is
            // cleared before the base refresh runs.
            this.IsRefreshing = true;
            this.SelectedPrio = (int)this.CurrentProject.WritePropertyPriority;
            this.IsRefreshing = false;

            base.RefreshData();
        }

        private readonly bool _deviceSupportsReadPropMultiple;
        private int _selectedPrio = -1;

        #endregion
    }
}

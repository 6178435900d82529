/*
 * Exposes a BACnet date pattern value object's properties to the view and stages edits through
 * AddChangedValue. Each getter returns a staged value first and falls back to the value read from
 * the device. The present value is written at a chosen command priority: SelectedPrio starts from
 * the project's write priority, and changing it re-stages the present value at the new priority.
 * CheckAndSetHigherPrio reads the priority array to flag when a more important priority already
 * holds a value.
 */
using System.Collections.Generic;
using System.Windows;
using SyveTor.Model.BACnet;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetDatePatternValue : DetailViewControllerBACnet
    {
        private readonly bool _deviceSupportsReadPropMultiple;
        /// <summary>
        /// -1 means no priority chosen yet; the SelectedPrio getter replaces it with the project's
        /// write priority on first read.
        /// </summary>
        private int _selectedPrio = -1;
        private Visibility _visHigherPrio = Visibility.Hidden;

        public DetailViewControllerBACnetDatePatternValue(BACnetObjectDatePatternValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            this._deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;       
        }

        /// <summary>
        /// The as cast gives null for other object types, and the Property getters below use it
        /// without a null check.
        /// </summary>
        private BACnetObjectDatePatternValue TypedInstance
        { get { return base.Instance as BACnetObjectDatePatternValue; }}

        #region PresentValue
        public BACnetDate PresentValue
        {
            get
            {
                BACnetDate outVal = null;
                // The device value is used only when nothing is staged and the property holds a
                // value.
                if (!TryGetChangedValueBACnetDate(this.PropertyPresentValue,out outVal) && this.PropertyPresentValue != null && this.PropertyPresentValue.Value != null)
                {
                    outVal = this.PropertyPresentValue.Value;
                }
                return outVal;
            }
        }
        public BACnetPropertyObjectBACnetDate PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }
        #endregion

        #region RelinquishDefault
        /// <summary>
        /// There is no setter here, so this value is only shown.
        /// </summary>
        public BACnetDate RelinquishDefault
        {
            get
            {
                BACnetDate outVal = null;
                if (!TryGetChangedValueBACnetDate(this.PropertyRelinquishDefault, out outVal) && this.PropertyRelinquishDefault != null && this.PropertyRelinquishDefault.Value != null)
                {
                    outVal = this.PropertyRelinquishDefault.Value;
                }
                return outVal;
            }
        }
        public BACnetPropertyObjectBACnetDate PropertyRelinquishDefault
        {
            get { return TypedInstance.RelinquishDefault; }
        }
        #endregion

        #region OutOfService
        public bool OutOfService
        {
            get
            {
                bool outVal;
                if (TryGetChangedValueBool(this.PropertyOutOfService, out outVal))
                {
                    return outVal;
                }
                return this.PropertyOutOfService != null && this.PropertyOutOfService.Value;
            }
            set
            {
                // Assignments to a missing, id-less or read-only property are dropped without a
                // notification.
                if (Instance != null && this.PropertyOutOfService != null)
                {
                    if (this.PropertyOutOfService.PropertyId != null && !this.PropertyOutOfService.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyOutOfService, value);
                        NotifyPropertyChanged("OutOfService");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get { return TypedInstance.OutOfService; }
        }
        #endregion

        #region EventState

        public int EventState
        {
            get
            {
                int outVal;
                if (TryGetChangedValueInt(this.PropertyEventState, out outVal))
                {
                    return outVal;
                }
                if (this.PropertyEventState != null)
                {
                    return this.PropertyEventState.Value;
                }
                return 0;
            }
            set
            {
                if (Instance != null && this.PropertyEventState != null)
                {
                    if (this.PropertyEventState.PropertyId != null && !this.PropertyEventState.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyEventState, value);
                        NotifyPropertyChanged("EventState");
                    }
                }
            }
        }
        public BACnetPropertyObjectInt PropertyEventState
        {
            get { return TypedInstance.EventState; }
        }
        #endregion

        #region PriorityArray

        public List<object> PriorityArray
        {
            get
            {
                List<object> outVal;
                if (TryGetChangedValueListObject(this.PropertyPriorityArray, out outVal))
                {
                    return outVal;
                }
                if (this.PropertyPriorityArray != null)
                {
                    return this.PropertyPriorityArray.Value;
                }
                // An empty list rather than null when the property is missing.
                return new List<object>();
            }
            set
            {
                if (Instance != null && this.PropertyPriorityArray != null)
                {
                    if (this.PropertyPriorityArray.PropertyId != null && !this.PropertyPriorityArray.IsReadOnly)
                    {
                        AddChangedValue(this.PropertyPriorityArray, value);
                        NotifyPropertyChanged("PriorityArray");
                    }
                }
            }
        }
        public BACnetPropertyObjectListObject PropertyPriorityArray
        {
            get { return TypedInstance.PriorityArray; }
        }
        #endregion

        /// <summary>
        /// Adds notifications for this controller's properties after the base class raises its own.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            this.NotifyPropertyChanged("PresentValue");
            this.NotifyPropertyChanged("OutOfService");
            this.NotifyPropertyChanged("EventState");
            this.NotifyPropertyChanged("PriorityArray");
            this.NotifyPropertyChanged("RelinquishDefault");
        }

        public bool ExistsPrioArray
        { get { return PropertyPriorityArray.Exists; } }

        /// <summary>
        /// Priorities are 1-based, and lower numbers are more important, so the loop checks indexes
        /// 0 to prioToCheck-2. For prioToCheck 8 with a value at index 2 (priority 3), the flag
        /// becomes Visible; for prioToCheck 1 nothing is checked.
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            // Reset first so an earlier Visible does not linger.
            VisHigherPrio = Visibility.Hidden;
            List<object> prios = PriorityArray;
            // Keeps indexes in range; a prioToCheck above Count leaves the flag hidden.
            if (prios != null && prioToCheck <= prios.Count)
            {
                for (int i = 0; i < prioToCheck-1; i++  )
                {
                    if (prios[i] != null)
                    {
                        VisHigherPrio = Visibility.Visible;
                        break;
                    }
                }
            }            
        }

        public int SelectedPrio
        {
            get {
                if (this._selectedPrio == -1)
                {
                    this._selectedPrio = (int)CurrentProject.WritePropertyPriority;
                }
                return this._selectedPrio;
            }
            // Outside a refresh, a staged present value only gets the new Priority. Otherwise the
            // current present value is staged at that priority, so the choice takes effect on the
            // next write.
            set
            {
                this._selectedPrio = value;
                if (!IsRefreshing)
                {
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        foreach (var entry in ChangedValues.Keys)
                        {
                            if (entry == PropertyPresentValue)
                            {
                                PropertyPresentValue.Priority = value;
                            }
                        }
                        
                    }
                    else
                    {
                        // Returns the value just stored, unless it was -1, which reloads the
                        // project's write priority.
                        PropertyPresentValue.Priority = SelectedPrio;
                        AddChangedValue(PropertyPresentValue, PresentValue);
                    }
                    NotifyPropertyChanged("PresentValue");
                }
                NotifyPropertyChanged("SelectedPrio");
            }
        }

        public Visibility VisHigherPrio
        {
            get { return this._visHigherPrio; }
            set { 
                this._visHigherPrio = value;
                this.NotifyPropertyChanged("VisHigherPrio");
            }
        }

        private bool IsRefreshing { get; set; }

        /// <summary>
        /// IsRefreshing makes the SelectedPrio setter skip staging, so restoring the project
        /// default creates no pending write.
        /// </summary>
        public override void RefreshData()
        {
            IsRefreshing = true;
            this.SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;
            base.RefreshData();
             
        }

        /// <summary>
        /// Stages null at the selected priority. In BACnet, writing null relinquishes the command
        /// at that priority. The same writability checks as the setters apply.
        /// </summary>
        public void SetPVNull()
        { 
                if (Instance != null && this.PropertyPresentValue != null)
                {
                    if (this.PropertyPresentValue.PropertyId != null && !this.PropertyPresentValue.IsReadOnly)
                    {
                        this.PropertyPresentValue.Priority = SelectedPrio;
                        AddChangedValue(this.PropertyPresentValue, null);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
                   
            
        }



    }
}

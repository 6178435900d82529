/*
 * Presents one BACnet date-value object in a detail view. It exposes the present value, relinquish
 * default, out-of-service flag, event state and priority array, and a pending edit always takes
 * precedence over the value read from the object. Edits are recorded through AddChangedValue and
 * followed by a property-change notification. The priority chosen in SelectedPrio is stamped onto
 * the present-value property, and IsRefreshing lets RefreshData reset that priority without
 * recording an edit. CheckAndSetHigherPrio compares a priority against the priority array to
 * switch VisHigherPrio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetDateValue : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copied from the object once at construction, so later changes on the object are not
        /// reflected here.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;
        /// <summary>
        /// -1 means no priority chosen yet; the getter then loads the project's write priority.
        /// </summary>
        private int _selectedPrio = -1;
        private Visibility _visHigherPrio = Visibility.Hidden;

           public DetailViewControllerBACnetDateValue(BACnetObjectDateValue bacObj, BACnetDeviceInstance deviceInstance) : 
             base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            
        }

        /// <summary>
        /// The Property getters below dereference this, so Instance must be a
        /// BACnetObjectDateValue; for any other type the as-cast yields null.
        /// </summary>
        private BACnetObjectDateValue TypedInstance { get { return Instance as BACnetObjectDateValue; } }

        /// <summary>
        /// Shows VisHigherPrio when any priority-array slot ranked above prioToCheck holds a value.
        /// With prioToCheck 8 on a 16-entry array, indices 0 to 6 (priorities 1 to 7) are checked,
        /// and prioToCheck 1 checks nothing. A null array or a priority beyond the array length
        /// leaves the indicator hidden.
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
          // Reset first so an earlier result never remains when no higher slot is found.
          VisHigherPrio = Visibility.Hidden;
          var list = PriorityArray;
          if ( list!=null && prioToCheck <= list.Count )
          {
            for ( var i = 0; i < prioToCheck - 1; i++ )
            {
              if ( list[i] != null )
              {
                VisHigherPrio = Visibility.Visible;
                return;
              }
            }
          }
        }

        public int SelectedPrio
        {
            get
            {
              if (_selectedPrio == -1) { _selectedPrio = (int)(CurrentProject.WritePropertyPriority); }
              return _selectedPrio;
            }
            set
            {
              _selectedPrio = value;
              // During RefreshData only the stored priority changes; otherwise the present-value
              // property is stamped with the new priority.
              if (!IsRefreshing)
              {
                // A pending present-value edit just takes the new priority. Without one, the
                // current value is queued as an edit so that the priority change alone gets
                // written.
                if ( ChangedValues.ContainsKey(PropertyPresentValue))
                {
                  foreach (var key in ChangedValues.Keys)
                  {
                    if (key!=PropertyPresentValue) 
                      continue;
                    PropertyPresentValue.Priority = value;
                  }

                }
                else
                {
                  // Reading SelectedPrio returns the value just stored, unless it was -1, which
                  // the getter replaces with the project priority.
                  PropertyPresentValue.Priority = SelectedPrio;
                  AddChangedValue(PropertyPresentValue, PresentValue);
                }
                // Raised because the queued edit can change what the PresentValue getter returns.
                NotifyPropertyChanged("PresentValue");

              }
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

        private bool IsRefreshing { get; set; }
        public override void RefreshData()
        {
          // Set around the priority reset so the SelectedPrio setter neither stamps the property
          // nor queues an edit; it is cleared again before the base refresh runs.
          IsRefreshing = true;
          SelectedPrio = (int)(CurrentProject.WritePropertyPriority);

          IsRefreshing = false;
          base.RefreshData();
        }

        public BACnetDate PresentValue
        {
            get
            {
                // A pending edit wins over the object's value; the result is null when the
                // property or its value is missing.
                BACnetDate val;
                if (TryGetChangedValueBACnetDate(PropertyPresentValue, out val))
                    return val;

                return (PropertyPresentValue != null && PropertyPresentValue.Value != null)
                       ? PropertyPresentValue.Value
                       : null;
            }
        }

        public BACnetPropertyObjectBACnetDate PropertyPresentValue
        {
            get
            {
                return TypedInstance.PresentValue;
            }
        }
        public BACnetDate RelinquishDefault
        {
            get
            {
                BACnetDate val;
                if (TryGetChangedValueBACnetDate(PropertyRelinquishDefault, out val))
                    return val;

                return (PropertyRelinquishDefault != null && PropertyRelinquishDefault.Value != null)
                       ? PropertyRelinquishDefault.Value
                       : null;
            }
        }

        public BACnetPropertyObjectBACnetDate PropertyRelinquishDefault
        {
            get
            {
                return TypedInstance.RelinquishDefault;
            }
        }
        public bool OutOfService
        {
            get
            {
                bool val;
                if (TryGetChangedValueBool(PropertyOutOfService, out val))
                    return val;

                // False when the object has no out-of-service property.
                return PropertyOutOfService != null && PropertyOutOfService.Value;
            }
            set
            {
                // The edit is recorded only when the object, the property and its id are present
                // and the property is writable; otherwise the assignment is dropped without a
                // notification.
                if (Instance != null)
                {
                    if (PropertyOutOfService != null)
                    {
                        if (PropertyOutOfService.PropertyId != null && !PropertyOutOfService.IsReadOnly)
                        {
                            AddChangedValue(PropertyOutOfService, value);
                            NotifyPropertyChanged("OutOfService");
                        }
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
        public int EventState
        {
            get
            {
                int val;
                if (TryGetChangedValueInt(PropertyEventState, out val))
                    return val;

                // 0 when the object has no event-state property.
                return PropertyEventState != null ? PropertyEventState.Value : 0;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyEventState != null)
                    {
                        if (PropertyEventState.PropertyId != null && !PropertyEventState.IsReadOnly)
                        {
                            AddChangedValue(PropertyEventState, value);
                            NotifyPropertyChanged("EventState");
                        }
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

        public List<object> PriorityArray
        {
            get
            {
                List<object> val;
                if (TryGetChangedValueListObject(PropertyPriorityArray, out val))
                    return val;

                // Falls back to a new empty list, so callers get a non-null list when the property
                // is missing.
                return PropertyPriorityArray != null ? PropertyPriorityArray.Value
                    : new List<object>();
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyPriorityArray != null)
                    {
                        if (PropertyPriorityArray.PropertyId != null && !PropertyPriorityArray.IsReadOnly)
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


       

        /// <summary>
        /// Base notifications run first, then one for each value this view adds, so bindings
        /// re-read pending edits.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("PriorityArray");
            NotifyPropertyChanged("RelinquishDefault");
        }


        public bool ExistsPrioArray
        {
            get
            {
                return this.PropertyPriorityArray.Exists;
            }
        }

        #region button actions

        /// <summary>
        /// Queues a null for the present value at the selected priority; under BACnet command
        /// prioritization a null write releases that priority slot. A missing or read-only property
        /// leaves everything unchanged.
        /// </summary>
        public void SetPVNull()
        {
            if (Instance != null)
            {
                if (PropertyPresentValue != null)
                {
                    if (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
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

/*
 * Backs a detail view for an octet string value object by exposing its properties as bindable
 * values that combine the stored property with pending edits. Each getter first returns a pending
 * change recorded through AddChangedValue, then the property's own value, then a default; each
 * setter records a change only for a present, identified, writable property and raises a change
 * notification. Writes of the present value carry a priority, SelectedPrio, that defaults to the
 * project's write priority and is reapplied to a pending present value change whenever it changes.
 * RefreshData resets that priority without creating a pending change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

using System.Windows;
using System.Windows.Controls;

using SyveTor.Model.BACnet;
using SyveTor.Model;
using SyveTor.StringTables;

using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;


using SyveTor.Controls;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetOctetStringValue : DetailViewControllerBACnet
    {
        #region Member Variables

        private readonly bool _deviceSupportsReadPropMultiple;
        /// <summary>
        /// -1 means no priority chosen yet; SelectedPrio then loads the project's write priority on
        /// its first read.
        /// </summary>
        private int _selectedPrio = -1;
        /// <summary>
        /// Whether the higher-priority indicator is shown; CheckAndSetHigherPrio sets it.
        /// </summary>
        private Visibility _visHigherPrio = Visibility.Hidden;
        #endregion Member Variables


        #region Constructors

        public DetailViewControllerBACnetOctetStringValue(BACnetObjectOctetStringValue bacObj)
            : base(bacObj, null)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }
        #endregion Constructors

        #region Instance and Property Accessors

        private BACnetObjectOctetStringValue TypedInstance { get { return Instance as BACnetObjectOctetStringValue; } }


        /// <summary>
        /// Returns the pending edit if one exists, otherwise the stored string, or an empty string
        /// when the property or its value is missing.
        /// </summary>
        public string RelinquishDefault
        {
            get
            {
                string val;
                if (TryGetChangedValueString(PropertyRelinquishDefault, out val))
                    return val;
                return (PropertyRelinquishDefault != null && PropertyRelinquishDefault.Value != null)
                           ? PropertyRelinquishDefault.Value : string.Empty;
            }
            set
            {
                // A change is recorded only for a present, identified, writable property;
                // otherwise the assignment is dropped and no notification is raised.
                if (Instance != null && PropertyRelinquishDefault != null
                   && (PropertyRelinquishDefault.PropertyId != null && !PropertyRelinquishDefault.IsReadOnly))
                {
                    AddChangedValue(PropertyRelinquishDefault, value);
                    NotifyPropertyChanged("RelinquishDefault");
                }
            }
        }
        public BACnetPropertyObjectString PropertyRelinquishDefault { get { return TypedInstance.RelinquishDefault; } }
        public string PresentValue
        {
            get
            {
                string val;
                if (TryGetChangedValueString(PropertyPresentValue, out val))
                    return val;
                return (PropertyPresentValue != null && PropertyPresentValue.Value != null)
                           ? PropertyPresentValue.Value : string.Empty;
            }
            set
            {
                if (Instance != null && PropertyPresentValue != null
                   && (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly))
                {
                    // The priority is stamped on the property before the change is recorded, so
                    // the pending write carries the currently selected priority.
                    PropertyPresentValue.Priority = SelectedPrio;
                    AddChangedValue(PropertyPresentValue, value);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }
        public BACnetPropertyObjectString PropertyPresentValue { get { return TypedInstance.PresentValue; } }
        public bool OutOfService
        {
            get
            {
                bool val;
                if (TryGetChangedValueBool(PropertyOutOfService, out val))
                    return val;
                return PropertyOutOfService != null && PropertyOutOfService.Value;
            }
            set
            {
                if (Instance != null && PropertyOutOfService != null
                   && (PropertyOutOfService.PropertyId != null && !PropertyOutOfService.IsReadOnly))
                {
                    AddChangedValue(PropertyOutOfService, value);
                    NotifyPropertyChanged("OutOfService");
                }
            }
        }
        public BACnetPropertyObjectBool PropertyOutOfService { get { return TypedInstance.OutOfService; } }
        public List<object> PriorityArray
        {
            get
            {
                List<object> val;
                if (TryGetChangedValueListObject(PropertyPriorityArray, out val))
                    return val;
                // When there is no pending list and the property is missing, a new empty list is
                // returned.
                return (PropertyPriorityArray != null)
                           ? PropertyPriorityArray.Value : new List<object>();
            }
            set
            {
                if (Instance != null && PropertyPriorityArray != null
                   && (PropertyPriorityArray.PropertyId != null && !PropertyPriorityArray.IsReadOnly))
                {
                    AddChangedValue(PropertyPriorityArray, value);
                    NotifyPropertyChanged("PriorityArray");
                }
            }
        }
        public BACnetPropertyObjectListObject PropertyPriorityArray { get { return TypedInstance.PriorityArray; } }
        public int EventState
        {
            get
            {
                int val;
                if (TryGetChangedValueInt(PropertyEventState, out val))
                    return val;
                // Falls back to 0 when the property is missing.
                return (PropertyEventState != null)
                           ? PropertyEventState.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyEventState != null
                   && (PropertyEventState.PropertyId != null && !PropertyEventState.IsReadOnly))
                {
                    AddChangedValue(PropertyEventState, value);
                    NotifyPropertyChanged("EventState");
                }
            }
        }
        public BACnetPropertyObjectInt PropertyEventState { get { return TypedInstance.EventState; } }

        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("ShowPVTextBox");
            NotifyPropertyChanged("HidePVTextBox");
            NotifyPropertyChanged("PriorityArray");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("RelinquishDefault");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("OutOfService");
        }

        #endregion Instance and Property Accessors

        public bool ExistsPrioArray
        {
            // Forwards the priority array property's Exists flag.
            get { return PropertyPriorityArray.Exists; }
        }

        /// <summary>
        /// Records a null present value at the selected priority, under the same writability checks
        /// as the PresentValue setter.
        /// </summary>
        public void SetPVNull()
        {
            if (Instance != null && PropertyPresentValue != null
               && (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly))
            {
                PropertyPresentValue.Priority = SelectedPrio;
                AddChangedValue(PropertyPresentValue, null);
                NotifyPropertyChanged("PresentValue");
            }
        }

        /// <summary>
        /// Shows the indicator when any lower-numbered slot than prioToCheck already holds a value.
        /// Index i holds priority i + 1, so for prioToCheck 8 the indexes 0 to 6, priorities 1 to
        /// 7, are checked. The indicator is hidden first and stays hidden when the array is null or
        /// shorter than prioToCheck, or when prioToCheck is 1.
        /// </summary>
        public void CheckAndSetHigherPrio(Int32 prioToCheck)
        {
            VisHigherPrio = Visibility.Hidden;
            List<object> prioArray = PriorityArray;
            if (prioArray == null || prioToCheck > prioArray.Count)
                return;
            for (int i = 0; i < prioToCheck - 1; i++ )
            {
                if (prioArray[i] != null)
                {
                    VisHigherPrio = Visibility.Visible;
                    return;
                }
            }
        }

        public int SelectedPrio
        {
            get
            {
                // Taken from the project only once; later project changes reach this value through
                // RefreshData.
                if (_selectedPrio == -1)
                    _selectedPrio = (int)CurrentProject.WritePropertyPriority;
                return _selectedPrio;
            }
            set
            {
                _selectedPrio = value;
                // During a refresh only the stored number changes, so no pending write is created
                // or altered.
                if (IsRefreshing == false)
                {
                    // If the present value already has a pending change, only the priority on the
                    // property is updated and the recorded value stays as it is.
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        foreach (BACnetPropertyObject item in ChangedValues.Keys)
                        {
                            if (item == PropertyPresentValue)
                            {
                                PropertyPresentValue.Priority = value;
                            }

                        }
                    }
                    else
                    {
                        PresentValue = PresentValue; //Set PV to force the change indication of PV in the DataGrid, otherwiese the value is not writen
                    }

                }
                NotifyPropertyChanged("SelectedPrio");
            }
        }
        public Visibility VisHigherPrio
        {
            get { return _visHigherPrio; }
            set
            {
                _visHigherPrio = value;
                NotifyPropertyChanged("VisHigherPrio");
            }
        }

        #region Refreshing

        /// <summary>
        /// True only inside RefreshData while SelectedPrio is being reset.
        /// </summary>
        private bool IsRefreshing { get; set; }
        public override void RefreshData()
        {
            IsRefreshing = true;
            // Resetting before base.RefreshData makes the view start from the project's write
            // priority again after every refresh.
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;
            base.RefreshData();
        }

        #endregion Refreshing
    }
}

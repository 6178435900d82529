/*
 * Backs the detail view of a BACnet Multistate Value object by reading its properties from the
 * typed model and buffering user edits as pending changes. Each editable property comes in a pair.
 * A `PropertyX` getter returns the model wrapper, and a matching value property reads the pending
 * change first and falls back to the wrapper's loaded value. Setters queue a change through
 * `AddChangedValue` and raise a change notification, but only when the wrapper exists, has a
 * property id and is not read-only. `NotifyAll` and `RefreshData` drive a full view refresh.
 * `SetPVNull` and `CheckAndSetHigherPrio` support writing to the present value at a selected
 * priority.
 */
using System.Collections.Generic;
using System.Linq;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Windows;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetMultistateValue : DetailViewControllerBACnetMultistateObject
    {

        public DetailViewControllerBACnetMultistateValue(BACnetObjectMultistateValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
        }

        /// <summary>
        /// Casts the base controller's `Instance` with `as`, so it yields null when the instance is
        /// not a Multistate Value.
        /// </summary>
        private BACnetObjectMultistateValue TypedInstance
        {
            get
            {
                return Instance as BACnetObjectMultistateValue;
            }
        }

        public List<object> PriorityArray
        {
            // A pending edit wins over the loaded value, so the view keeps showing unsaved input
            // after it rebinds. With no edit and no wrapper, a new empty list is returned.
            get
            {
                List<object> result;
                if (TryGetChangedValueListObject(PropertyPriorityArray, out result))
                {
                    return result;
                }

                return PropertyPriorityArray == null ? new List<object>() : PropertyPriorityArray.Value;
            }
            // A value written to a missing, id-less or read-only property is dropped silently, and
            // no notification is raised for it.
            set
            {
                if (Instance != null && PropertyPriorityArray != null)
                {
                    if (PropertyPriorityArray.PropertyId.HasValue && PropertyPriorityArray.IsReadOnly == false)
                    {
                        AddChangedValue(PropertyPriorityArray, value);
                        NotifyPropertyChanged("PriorityArray");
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

        public uint RelinquishDefault
        {
            get
            {
                uint result;
                if (TryGetChangedValueUInt(PropertyRelinquishDefault, out result))
                {
                    return result;
                }

                // With no pending edit and no wrapper, this reports 0 rather than failing.
                return PropertyRelinquishDefault == null ? 0: PropertyRelinquishDefault.Value;
            }
            set
            {
                if (Instance != null && PropertyRelinquishDefault != null)
                {
                    if (PropertyRelinquishDefault.PropertyId.HasValue && PropertyRelinquishDefault.IsReadOnly == false)
                    {
                        AddChangedValue(PropertyRelinquishDefault, value);
                        NotifyPropertyChanged("RelinquishDefault");
                    }
                }

            }
        }

        public BACnetPropertyObjectUInt PropertyRelinquishDefault
        {
            get
            {
                return TypedInstance.RelinquishDefault;
            }
        }


        public List<uint> AlarmValues
        {
            // When a pending edit exists, that list is returned even if it is null. The item
            // source is only rebuilt for a non-null list.
            get
            {
                List<uint> result;
                if (TryGetChangedValueListUInt(PropertyAlarmValues, out result))
                {
                    if (result != null)
                    {
                        //Daten wurden evtl geändert
                        //deshalb die Datasource des Controls mit den aktuellen Daten samt Beschreibungstexten anpassen
                        var lstPrio = BACnetObjectMultistateObject.SetUIntListItemsSource(result);
                        PropertyAlarmValues.ItemsSource = lstPrio;
                    }
                    return result;
                }

                // Reached only when no edit is pending, so the item source keeps whatever the
                // model set up when it loaded.
                return PropertyAlarmValues == null ? new List<uint>() : PropertyAlarmValues.Value;
            }
            set
            {
                if (Instance != null && PropertyAlarmValues != null)
                {
                    if (PropertyAlarmValues.PropertyId.HasValue && PropertyAlarmValues.IsReadOnly == false)
                    {
                        AddChangedValue(PropertyAlarmValues, value);
                        NotifyPropertyChanged("AlarmValues");
                    }
                }

            }
        }

        public BACnetPropertyObjectListUInt PropertyAlarmValues
        {
            get
            {
                return TypedInstance.AlarmValues;
            }
        }

        public List<uint> FaultValues
        {
            // Mirrors AlarmValues: a pending, non-null list also replaces the wrapper's item
            // source, so the description texts match the edited entries.
            get
            {
                List<uint> result;
                if (TryGetChangedValueListUInt(PropertyFaultValues, out result))
                {
                    if (result != null)
                    {
                        //Daten wurden evtl geändert
                        //deshalb die Datasource des Controls mit den aktuellen Daten samt Beschreibungstexten anpassen
                        var lstPrio = BACnetObjectMultistateObject.SetUIntListItemsSource(result);
                        PropertyFaultValues.ItemsSource = lstPrio;
                    }
                    return result;
                }

                return PropertyFaultValues == null ? new List<uint>() : PropertyFaultValues.Value;
            }
            set
            {
                if (Instance != null && PropertyFaultValues != null)
                {
                    if (PropertyFaultValues.PropertyId.HasValue && PropertyFaultValues.IsReadOnly == false)
                    {
                        AddChangedValue(PropertyFaultValues, value);
                        NotifyPropertyChanged("FaultValues");
                    }
                }

            }
        }

        public BACnetPropertyObjectListUInt PropertyFaultValues
        {
            get
            {
                return TypedInstance.FaultValues;
            }
        }

        private void RefreshEvent()
        {
            RefreshData();
        }

        #region Implementation of PropertyChangedBase

        /// <summary>
        /// The base notifications run first, then one notification per binding name, so a bound
        /// view re-reads every value, including the pending-edit overlays of the getters above.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("AlarmValues");
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("Description");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("FaultValues");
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
        /// <summary>
        /// The load time is stamped before `base.RefreshData` runs, so it marks when this reload
        /// began.
        /// </summary>
        public override void RefreshData()
        {
            DataLoadedTimeStamp = System.DateTime.Now;
            base.RefreshData();
        }
        #endregion



        public bool ExistsPrioArray
        {
            get { return PropertyPriorityArray.Exists; }
        }

        /// <summary>
        /// The wrapper's priority is set to `SelectedPrio` before the null is queued, so the null
        /// change is tied to that priority. In BACnet, writing null at a priority relinquishes the
        /// command at that slot.
        /// </summary>
        public void SetPVNull()
        {
            
            if (Instance != null && PropertyPresentValue != null)
            {
                if (PropertyPresentValue.PropertyId.HasValue && PropertyPresentValue.IsReadOnly == false)
                {
                    PropertyPresentValue.Priority = SelectedPrio;
                    AddChangedValue(PropertyPresentValue, null);
                    NotifyPropertyChanged("PresentValue");
                }
            }

        }

        /// <summary>
        /// Visibility is reset to hidden first, so it becomes visible only when an occupied slot
        /// with a higher priority is found. For `prioToCheck` = 8, the loop inspects indices 0 to 6
        /// (priorities 1 to 7) and stops at the first non-null entry. If `prioToCheck` is larger
        /// than the array's count, nothing is checked and the indicator stays hidden.
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            VisHigherPrio = Visibility.Hidden;

            var tmp = PriorityArray;
            if ((tmp != null) && (prioToCheck <= tmp.Count))
            {
                // The bound `prioToCheck - 1` leaves out the checked priority's own slot at index
                // `prioToCheck - 1`.
                for (int i = 0; i < prioToCheck-1; i++)
                {
                    if (tmp[i] != null)
                    {
                        VisHigherPrio = Visibility.Visible;
                        return;
                    }
                }
            }
        }

    }
}

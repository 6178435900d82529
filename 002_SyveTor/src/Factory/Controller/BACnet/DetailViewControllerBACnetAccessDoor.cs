using System.Collections.Generic;
using System.Windows;

using SyveTor.Model.BACnet;

using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Datenquelle (DataContext) für die Detail-Anzeige des BACnetObjectAccessDoor.
    /// The present value is commandable: it is staged with the priority chosen in the view.
    /// </summary>
    public class DetailViewControllerBACnetAccessDoor : DetailViewControllerBACnet
    {
        public DetailViewControllerBACnetAccessDoor(BACnetObjectAccessDoor bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
        }

        #region Fields

        /// <summary>
        /// -1 means not yet read; the first get takes the project's write priority.
        /// </summary>
        private int _selectedPrio = -1;

        private Visibility _visHigherPrio = Visibility.Hidden;

        #endregion

        #region Properties

        private BACnetObjectAccessDoor TypedInstance
        {
            get { return Instance as BACnetObjectAccessDoor; }
        }

        private bool IsRefreshing { get; set; }

        /// <summary>
        /// The priority a present-value edit is written with. Changing it re-stages the present
        /// value at the new priority, except while a refresh resets it.
        /// </summary>
        public int SelectedPrio
        {
            get
            {
                if (_selectedPrio == -1)
                {
                    _selectedPrio = (int)CurrentProject.WritePropertyPriority;
                }
                return _selectedPrio;
            }
            set
            {
                _selectedPrio = value;
                if (!IsRefreshing)
                {
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        PropertyPresentValue.Priority = value;
                    }
                    else
                    {
                        PresentValue = PresentValue;
                    }
                }
                NotifyPropertyChanged("SelectedPrio");
            }
        }

        /// <summary>
        /// Visible when a higher priority than the selected one is already in use.
        /// </summary>
        public Visibility VisHigherPrio
        {
            get { return _visHigherPrio; }
            set
            {
                _visHigherPrio = value;
                NotifyPropertyChanged("VisHigherPrio");
            }
        }

        /// <summary>
        /// The door value as EPICS text (the property is written in that form).
        /// </summary>
        public string PresentValue
        {
            get
            {
                string changedVal;
                if (TryGetChangedValueString(PropertyPresentValue, out changedVal))
                {
                    return changedVal;
                }
                if (PropertyPresentValue != null && PropertyPresentValue.Value != null)
                {
                    return PropertyPresentValue.Value;
                }
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyPresentValue != null)
                {
                    if (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
                    {
                        PropertyPresentValue.Priority = SelectedPrio;
                        AddChangedValue(PropertyPresentValue, value);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }

        /// <summary>
        /// Returns a new empty list when the property is missing.
        /// </summary>
        public List<object> PriorityArray
        {
            get
            {
                List<object> changedVal;
                if (TryGetChangedValueListObject(PropertyPriorityArray, out changedVal))
                {
                    return changedVal;
                }
                if (PropertyPriorityArray != null && PropertyPriorityArray.Value != null)
                {
                    return PropertyPriorityArray.Value;
                }
                return new List<object>();
            }
        }

        public BACnetPropertyObjectListObjectPriorityArray PropertyPriorityArray
        {
            get { return TypedInstance.PriorityArray; }
        }

        #endregion

        #region Methods

        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("PriorityArray");
            NotifyPropertyChanged("SelectedPrio");
            NotifyPropertyChanged("VisHigherPrio");
        }

        /// <summary>
        /// Takes the project's write priority again before the base reads the object.
        /// </summary>
        public override void RefreshData()
        {
            IsRefreshing = true;
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;
            base.RefreshData();
        }

        /// <summary>
        /// Überprüft, ob eine höhere Priorität bereits benutzt wird.
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            VisHigherPrio = Visibility.Hidden;
            List<object> prioArray = PriorityArray;
            if (prioToCheck <= prioArray.Count)
            {
                for (int i = 0; i < prioToCheck - 1; i++)
                {
                    if (prioArray[i] != null)
                    {
                        VisHigherPrio = Visibility.Visible;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Hebt einen Prio auf: stages NULL at the selected priority.
        /// </summary>
        public void SetPVNull()
        {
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

        #endregion
    }
}

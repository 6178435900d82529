/*
 * Binds the properties of a BACnet DateTimeValue object to a detail view and collects edits for
 * later writing. Each readable property returns, in order, a pending edit (TryGetChangedValue*),
 * then the value read from the object, then a default of false, 0, null or an empty list. Setters
 * record an edit only for a property that exists, has a PropertyId and is not read-only, and then
 * raise change notification. The present value is queued with the priority held in SelectedPrio.
 * CheckAndSetHigherPrio shows a warning when a higher priority slot is already occupied, and
 * SetPVNull queues a null at the selected priority.
 */
using System.Collections.Generic;
using System.Windows;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Built only from a BACnetObjectDateTimeValue, which every Property* getter below reaches
    /// through TypedInstance.
    /// </summary>
    public class DetailViewControllerBACnetDateTimeValue : DetailViewControllerBACnet
    {
        private readonly bool _deviceSupportsReadPropMultiple;

        //zusätzliche Felder fürs GUI 
        int _selectedPrio = -1;
        private Visibility _visHigherPrio = Visibility.Hidden;

        #region ############## Konstruktoren ###############
        public DetailViewControllerBACnetDateTimeValue(BACnetObjectDateTimeValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        #endregion ############## Konstruktoren ###############

        #region ############## Nutzt Konstruktoren ############
        /// <summary>
        /// Provitiert auf den Controller des Basisobjektes, geht sicher, dass einer vorhanden ist
        /// </summary>
        private BACnetObjectDateTimeValue TypedInstance
        {
            // Plain as-cast of the base Instance, so it yields null if Instance is of another
            // type; the Property* getters rely on the object passed to the constructor.
            get
            {
                return Instance as BACnetObjectDateTimeValue;
            }
        }
        #endregion ############## Nutzt Konstruktoren ############

        #region other

        /// <summary>
        /// Prüft im Prioritätsarray ob noch höhere, aktive, Prio vorhanden sind
        /// </summary>
        /// <param name="prioToCheck">Zu prüfende Priorität</param>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            //setzt die höhere Prio immer auf false, damit nach einem Update der Prio wieder nur die nötigen Warnungen angezeigt werden.
            VisHigherPrio = Visibility.Hidden;

            // In BACnet, priority n sits at index n-1, with 1 as the highest, so the loop checks
            // priorities 1 to prioToCheck-1 and stops at the first occupied slot. Example:
            // prioToCheck 8 with index 2 (priority 3) set gives Visible. prioToCheck 1 checks
            // nothing and leaves Hidden, as does a value larger than the array length.
            List<object> arrayPrio = PriorityArray;

            //Ruft nur auf, wenn die entsprechene Nummer im Prioarray existier, sonst Fehler werfen sonst
            if (arrayPrio != null && prioToCheck <= arrayPrio.Count)
            {
                for (int i = 0; i < prioToCheck - 1; i++)
                {
                    if (arrayPrio[i] != null)
                    {
                        VisHigherPrio = Visibility.Visible;
                        return;
                    }
                }
            }
        }

        #endregion

        #region Handbuilded further Properties


        /// <summary>
        /// Priorität, mit der gesetzt werden soll
        /// </summary>
        public int SelectedPrio
        {
            // -1 marks an unset priority: the first read takes the project's
            // WritePropertyPriority, and RefreshData resets it the same way.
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

                // During RefreshData no edit is recorded. Otherwise, a pending present-value edit
                // only gets its priority changed. Without one, the current PresentValue is queued
                // as an edit so that the new priority is written together with it.
                if (!IsRefreshing)
                {
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {

                        foreach (BACnetPropertyObject t in ChangedValues.Keys)
                        {
                            if (t == PropertyPresentValue)
                            {
                                PropertyPresentValue.Priority = value;

                            }

                        }
                    }
                    else
                    {
                        PropertyPresentValue.Priority = SelectedPrio;
                        AddChangedValue(PropertyPresentValue, PresentValue);
                    }


                    NotifyPropertyChanged("PresentValue");
                }
                NotifyPropertyChanged("SelectedPrio");
            }
        }

        /// <summary>
        /// Visibility der Warnung über Prio höher
        /// </summary>
        public Visibility VisHigherPrio
        {
            get
            {
                return _visHigherPrio;
            }
            set
            {
                // Notifies on every assignment, even when the value is unchanged, so
                // CheckAndSetHigherPrio can raise two notifications in one call (Hidden, then
                // Visible).
                _visHigherPrio = value;
                NotifyPropertyChanged("VisHigherPrio");
            }
        }

        private bool IsRefreshing
        {
            get;
            set;
        }

        public override void RefreshData()
        {
            // IsRefreshing must be set before SelectedPrio is reset, otherwise the reset would
            // queue the present value as a change. It is cleared again before base.RefreshData
            // runs.
            IsRefreshing = true;
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;
            base.RefreshData();
        }

        #endregion

        #region ### BACnet property dependend methods ###
        /// <summary>
        /// BACnet-Property
        /// </summary>
        public bool OutOfService
        {
            get
            {
                bool result;
                if (TryGetChangedValueBool(PropertyOutOfService, out result))
                {
                    return result;
                }
                else
                {
                    if (PropertyOutOfService != null)
                    {
                        return PropertyOutOfService.Value;
                    }
                }
                return false;
            }
            set
            {
                // The write is queued only for an existing, identified, writable property.
                // Otherwise the assignment is dropped without notification, so the view keeps
                // showing the old value. The other setters below follow the same checks.
                if (Instance != null)
                {
                    if (PropertyOutOfService != null)
                    {
                        if (PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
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

        public BACnetDateTime PresentValue
        {
            get
            {
                BACnetDateTime result = null;

                // There is no setter: in this class the present value is queued only through
                // SelectedPrio and SetPVNull, so it always carries the chosen priority.
                if (TryGetChangedValueBACnetDateTime(PropertyPresentValue, out result))
                {
                    return result;
                }
                else
                {
                    if (PropertyPresentValue != null && PropertyPresentValue.Value != null)
                    {
                        result = PropertyPresentValue.Value;
                    }
                }

                return result;
            }
        }

        public BACnetPropertyObjectBACnetDateTime PropertyPresentValue
        {
            get
            {
                return TypedInstance.PresentValue;
            }
        }

        public BACnetDateTime RelinquishDefault
        {
            get
            {
                BACnetDateTime result = null;

                if (TryGetChangedValueBACnetDateTime(PropertyRelinquishDefault, out result))
                {
                    return result;
                }
                else
                {
                    if (PropertyRelinquishDefault != null && PropertyRelinquishDefault.Value != null)
                    {
                        result = PropertyRelinquishDefault.Value;
                    }
                }

                return result;
            }
        }

        public BACnetPropertyObjectBACnetDateTime PropertyRelinquishDefault
        {
            get
            {
                return TypedInstance.RelinquishDefault;
            }
        }

        /// <summary>
        /// BACnet-Property
        /// </summary>
        public int EventState
        {
            get
            {
                int result;
                if (TryGetChangedValueInt(PropertyEventState, out result))
                {
                    return result;
                }
                else
                {
                    if (PropertyEventState != null)
                    {
                        return PropertyEventState.Value;
                    }
                }
                return 0;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyEventState != null)
                    {
                        if (PropertyEventState.PropertyId.HasValue && !PropertyEventState.IsReadOnly)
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
                List<object> result;
                // Pending edit first, then the object's list, which may itself be null. An empty
                // list is returned only when the property object is missing. CheckAndSetHigherPrio
                // relies on index i holding priority i+1.
                if (TryGetChangedValueListObject(PropertyPriorityArray, out result))
                {
                    return result;
                }
                else
                {
                    if (PropertyPriorityArray != null)
                    {
                        return PropertyPriorityArray.Value;
                    }
                }
                return new List<object>();
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyPriorityArray != null)
                    {
                        if (PropertyPriorityArray.PropertyId.HasValue && !PropertyPriorityArray.IsReadOnly)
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

        public bool IsUtc
        {
            get
            {
                bool result;
                if (TryGetChangedValueBool(PropertyIsUtc, out result))
                {
                    return result;
                }
                else
                {
                    if (PropertyIsUtc != null)
                    {
                        return PropertyIsUtc.Value;
                    }
                }
                return false;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyIsUtc != null)
                    {
                        if (PropertyIsUtc.PropertyId.HasValue && !PropertyIsUtc.IsReadOnly)
                        {
                            AddChangedValue(PropertyIsUtc, value);
                            NotifyPropertyChanged("IsUtc");
                        }
                    }
                }
            }
        }

        public BACnetPropertyObjectBool PropertyIsUtc
        {
            get
            {
                return TypedInstance.IsUtc;
            }
        }

        /// <summary>
        /// All Notifies in one method
        /// </summary>
        public override void NotifyAll()
        {
            // Base notifications first, then one for each BACnet property of this object so that
            // bindings reread pending edits and device values. SelectedPrio and VisHigherPrio are
            // not included; they notify from their own setters.
            base.NotifyAll();

            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("RelinquishDefault");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("PriorityArray");
            NotifyPropertyChanged("IsUtc");
        }

        public bool ExistsPrioArray
        {
            get
            {

                return PropertyPriorityArray.Exists;
            }
        }

        #endregion

        public void SetPVNull()
        {
            if (Instance != null)
            {
                if (PropertyPresentValue != null)
                {
                    // Queues null for the present value at SelectedPrio, which in BACnet
                    // relinquishes the command at that priority. The same existence and
                    // writability checks as in the setters apply, and nothing is queued if they
                    // fail.
                    if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
                    {
                        PropertyPresentValue.Priority = SelectedPrio;
                        AddChangedValue(PropertyPresentValue, null);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }
    }
}

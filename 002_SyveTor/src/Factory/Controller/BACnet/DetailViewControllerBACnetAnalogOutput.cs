/*
 * Presents one BACnet Analog Output object to a view. Each editable property reads a pending edit
 * from ChangedValues first, then the value last read from the device, and otherwise falls back to
 * 0, an empty string or an empty list. Setters record an edit through AddChangedValue only when
 * the property has an id and is not read-only, and then notify the view. Present value writes
 * carry the priority held in SelectedPrio, which starts at the project's write priority and is
 * reset to it by RefreshData before the base refresh runs. CheckAndSetHigherPrio compares a
 * priority against the priority array to show whether a more urgent slot is occupied.
 */
namespace SyveTor.Factory.Controller.BACnet
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Windows;

    using SyveTor.Model.BACnet;

    using SolreZo.BACnet.BACnetObjectLibrary;

    #endregion Using Directives

    #region Class DetailViewControllerBACnetAnalogOutput

    /// <summary>
    /// Analog Output detail view controller
    /// </summary>
    public class DetailViewControllerBACnetAnalogOutput : DetailViewControllerBACnetAnalogObject
    {
        /// <summary>
        /// Instance must be a BACnetObjectAnalogOutput, because TypedInstance casts it back and
        /// every Property... getter below dereferences that cast.
        /// </summary>
        public DetailViewControllerBACnetAnalogOutput(BACnetObjectAnalogOutput bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
        }

        #region Private Properties

        /// <summary>
        /// True only inside RefreshData, so the SelectedPrio setter can tell a reload from a choice
        /// made by the user.
        /// </summary>
        private bool IsRefreshing { get; set; }

        /// <summary>
        /// -1 means not yet loaded; the getter replaces it with the project's write priority on
        /// first read.
        /// </summary>
        private int _selectedPrio = -1;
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
                // Stored before the branch below because the PresentValue setter reads
                // SelectedPrio back when it queues the value again.
                _selectedPrio = value;
                // On a user change the new priority has to reach the pending present value write.
                // If one is already queued, its priority is updated in place; otherwise the
                // current present value is queued again through the PresentValue setter, which
                // stamps it with this priority. During RefreshData this is skipped, so a reload
                // queues no write.
                if (!IsRefreshing)
                {
                    // benutzer ändert die prio
                    if (ChangedValues.ContainsKey(PropertyPresentValue))
                    {
                        // present value wurde geändert
                        foreach (var tmp in ChangedValues.Keys)
                        {
                            // Only the present value entry gets the new priority; other pending
                            // edits keep theirs.
                            if (tmp == PropertyPresentValue)
                            {
                                PropertyPresentValue.Priority = value;
                            }
                        }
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
        /// Stays Hidden until CheckAndSetHigherPrio finds an occupied slot above the priority it
        /// checks.
        /// </summary>
        private Visibility _visHigherPrio = Visibility.Hidden;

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

        #endregion // Private Properties

        #region Public Properties

        /// <summary>
        /// The as cast gives null when Instance is not an Analog Output, and the Property getters
        /// below would then throw.
        /// </summary>
        private BACnetObjectAnalogOutput TypedInstance
        {
            get
            {
                return Instance as BACnetObjectAnalogOutput;
            }
        }

        /// <summary>
        /// Falls back to an empty string when there is neither a pending edit nor a device value.
        /// </summary>
        public string DeviceType
        {
            get
            {
                string val;
                if (TryGetChangedValueString(PropertyDeviceType, out val))
                {
                    return val;
                }

                if (PropertyDeviceType != null && PropertyDeviceType.Value != null)
                {
                    return PropertyDeviceType.Value;
                }

                return string.Empty;
            }

            set
            {
                // Edits to a missing, id-less or read-only property are dropped silently and raise
                // no notification.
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
            get
            {
                return TypedInstance.DeviceType;
            }
        }

        /// <summary>
        /// Returns 0 when the property object is missing, so 0 can also mean the device does not
        /// expose the property.
        /// </summary>
        public float MinPresValue
        {
            get
            {
                float val;
                if (this.TryGetChangedValueFloat(this.PropertyMinPresValue, out val))
                {
                    return val;
                }

                if (PropertyMinPresValue != null)
                {
                    return this.PropertyMinPresValue.Value;
                }

                return 0;
            }

            set
            {
                if (Instance != null && PropertyMinPresValue != null)
                {
                    if (PropertyMinPresValue.PropertyId != null && !PropertyMinPresValue.IsReadOnly)
                    {
                        AddChangedValue(PropertyMinPresValue, value);
                        NotifyPropertyChanged("MinPresValue");
                    }
                }
            }
        }

        public BACnetPropertyObjectReal PropertyMinPresValue
        {
            get
            {
                return TypedInstance.MinPresValue;
            }
        }

        public float MaxPresValue
        {
            get
            {
                float val;
                if (TryGetChangedValueFloat(PropertyMaxPresValue, out val))
                {
                    return val;
                }

                if (PropertyMaxPresValue != null)
                {
                    return PropertyMaxPresValue.Value;
                }

                return 0;
            }

            set
            {
                if (Instance != null && PropertyMaxPresValue != null)
                {
                    if (PropertyMaxPresValue.PropertyId != null && !PropertyMaxPresValue.IsReadOnly)
                    {
                        AddChangedValue(PropertyMaxPresValue, value);
                        NotifyPropertyChanged("MaxPresValue");
                    }
                }
            }
        }

        public BACnetPropertyObjectReal PropertyMaxPresValue
        {
            get
            {
                return TypedInstance.MaxPresValue;
            }
        }

        public float Resolution
        {
            get
            {
                float val;
                if (TryGetChangedValueFloat(PropertyResolution, out val))
                {
                    return val;
                }

                if (PropertyResolution != null)
                {
                    return PropertyResolution.Value;
                }

                return 0;
            }

            set
            {
                if (Instance != null && PropertyResolution != null)
                {
                    if (PropertyResolution.PropertyId != null && !PropertyResolution.IsReadOnly)
                    {
                        AddChangedValue(PropertyResolution, value);
                        NotifyPropertyChanged("Resolution");
                    }
                }
            }
        }

        public BACnetPropertyObjectReal PropertyResolution
        {
            get
            {
                return TypedInstance.Resolution;
            }
        }

        /// <summary>
        /// Each element is a priority slot in order, with index 0 as priority 1 (this is how
        /// CheckAndSetHigherPrio indexes it); a null element is an empty slot. Returns a new empty
        /// list when the property is missing.
        /// </summary>
        public List<object> PriorityArray
        {
            get
            {
                List<object> val;
                if (TryGetChangedValueListObject(PropertyPriorityArray, out val))
                {
                    return val;
                }

                if (PropertyPriorityArray != null)
                {
                    return PropertyPriorityArray.Value;
                }

                return new List<object>();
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
            get
            {
                return this.TypedInstance.PriorityArray;
            }
        }

        /// <summary>
        /// In BACnet this is the value a commandable object falls back to once every priority slot
        /// is empty.
        /// </summary>
        public float RelinquishDefault
        {
            get
            {
                float val;
                if (TryGetChangedValueFloat(PropertyRelinquishDefault, out val))
                {
                    return val;
                }

                if (PropertyRelinquishDefault != null)
                {
                    return PropertyRelinquishDefault.Value;
                }

                return 0;
            }

            set
            {
                if (Instance != null && PropertyRelinquishDefault != null)
                {
                    if (PropertyRelinquishDefault.PropertyId != null && !PropertyRelinquishDefault.IsReadOnly)
                    {
                        AddChangedValue(PropertyRelinquishDefault, value);
                        NotifyPropertyChanged("RelinquishDefault");
                    }
                }
            }
        }

        public BACnetPropertyObjectReal PropertyRelinquishDefault
        {
            get
            {
                return this.TypedInstance.RelinquishDefault;
            }
        }

        public float PresentValue
        {
            get
            {
                float val;
                if (TryGetChangedValueFloat(PropertyPresentValue, out val))
                {
                    return val;
                }

                if (PropertyPresentValue != null)
                {
                    return PropertyPresentValue.Value;
                }

                return 0;
            }

            set
            {
                if (Instance != null && PropertyPresentValue != null)
                {
                    if (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
                    {
                        // The priority is set on the property object before the edit is queued, so
                        // the queued write uses the priority selected now; the SelectedPrio getter
                        // may first load it from the project.
                        PropertyPresentValue.Priority = this.SelectedPrio;
                        AddChangedValue(PropertyPresentValue, value);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }

        public BACnetPropertyObjectReal PropertyPresentValue
        {
            get
            {
                return this.TypedInstance.PresentValue;
            }
        }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// Example: with prioToCheck 8 the loop reads indices 0 to 6, which are priorities 1 to 7,
        /// and a value at index 2 (priority 3) makes VisHigherPrio Visible. The flag is reset to
        /// Hidden first. It therefore stays hidden when the list is null, when the list is shorter
        /// than prioToCheck, or when prioToCheck is 1 or less and the loop does not run.
        /// </summary>
        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            VisHigherPrio = Visibility.Hidden;
            var prios = PriorityArray;
            if (prios == null)
            {
                return;
            }

            if (prioToCheck > prios.Count)
            {
                return;
            }

            for (var i = 0; i < prioToCheck - 1; i++)
            {
                if (prios[i] != null)
                {
                    VisHigherPrio = Visibility.Visible;
                    return;
                }
            }
        }

        private void RefreshEvent()
        {
            RefreshData();
        }

        /// <summary>
        /// Notifies each bound name after the base notifications so the view reads every field
        /// again, including those backed by pending edits.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();

            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("CovIncrement");
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("Deadband");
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
            NotifyPropertyChanged("HighLimit");
            NotifyPropertyChanged("HighLimitEnable");
            NotifyPropertyChanged("LowLimit");
            NotifyPropertyChanged("LowLimitEnable");
            NotifyPropertyChanged("MaxPresValue");
            NotifyPropertyChanged("MinPresValue");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("PriorityArray");
            NotifyPropertyChanged("ProfileName");
            NotifyPropertyChanged("Reliability");
            NotifyPropertyChanged("RelinquishDefault");
            NotifyPropertyChanged("Resolution");
            NotifyPropertyChanged("StatusFault");
            NotifyPropertyChanged("StatusFlags");
            NotifyPropertyChanged("StatusInAlarm");
            NotifyPropertyChanged("StatusOutOfService");
            NotifyPropertyChanged("StatusOverridden");
            NotifyPropertyChanged("TimeDelay");
            NotifyPropertyChanged("Unit");
        }

        /// <summary>
        /// Order matters. IsRefreshing is raised before SelectedPrio is reset, so the setter queues
        /// no present value write. The priority goes back to the project value before the base
        /// refresh runs, and the time stamp records local time.
        /// </summary>
        public override void RefreshData()
        {
            this.DataLoadedTimeStamp = System.DateTime.Now;
            this.IsRefreshing = true;
            this.SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            this.IsRefreshing = false;
            base.RefreshData();
        }

        /// <summary>
        /// Reads through PropertyPriorityArray, so it needs Instance to be an Analog Output, like
        /// the other property getters.
        /// </summary>
        public bool ExistsPrioArray
        {
            get { return this.PropertyPriorityArray.Exists; }
        }

        /// <summary>
        /// Mirrors the PresentValue setter but queues null at SelectedPrio; in BACnet a null write
        /// to a commandable property relinquishes that priority slot.
        /// </summary>
        public void SetPVNull()
        {
            if (this.Instance != null && this.PropertyPresentValue != null)
            {
                if (this.PropertyPresentValue.PropertyId != null && !this.PropertyPresentValue.IsReadOnly)
                {
                    PropertyPresentValue.Priority = this.SelectedPrio;
                    AddChangedValue(PropertyPresentValue, null);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        #endregion // Public Methods
    }

    #endregion //Class DetailViewControllerBACnetAnalogOutput
}

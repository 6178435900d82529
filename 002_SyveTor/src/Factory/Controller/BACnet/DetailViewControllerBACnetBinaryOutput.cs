/*
 * Exposes the properties of a BACnet binary output object to a WPF detail view. Each value
 * property returns a pending edit first, then the value held in the wrapped object's property,
 * then a default. Its setter records an edit through AddChangedValue and raises a notification
 * only for a property that exists, has a PropertyId and is not read-only. The Property... getters
 * hand the typed property objects from the wrapped instance to the view. RefreshData stamps the
 * load time and takes the write priority from the current project before the base refresh runs.
 * CheckAndSetHigherPrio and SetPVNull work on the priority array and the present value at
 * SelectedPrio.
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
    /// Diese Klasse ist die spezialisierte Datenquelle (DataContext) für die Detail-Anzeige des BACnetObjectBinaryOutput.
    /// </summary>
    public class DetailViewControllerBACnetBinaryOutput : DetailViewControllerBACnetBinaryObject
    {
        public DetailViewControllerBACnetBinaryOutput(BACnetObjectBinaryOutput bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
        }


        #region Fields

        #endregion

        #region Properties

        /// <summary>
        /// Instance cast to the binary-output type. The cast yields null for any other type, and
        /// every Property... getter below dereferences it without a check, so they need Instance to
        /// be a BACnetObjectBinaryOutput.
        /// </summary>
        private BACnetObjectBinaryOutput TypedInstance
        {
            get { return Instance as BACnetObjectBinaryOutput;}
        }

        public string DeviceType
        {
            // A pending edit recorded for PropertyDeviceType takes precedence over the property's
            // own Value. With neither, the view gets an empty string rather than null. Every value
            // property in this class reads in the same order, falling back to 0 or a new empty
            // list.
            get
            {
                string changedVal;
                if (TryGetChangedValueString(PropertyDeviceType, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyDeviceType != null && PropertyDeviceType.Value != null)
                    {
                        return PropertyDeviceType.Value;
                    }
                }
                return string.Empty;
            }
            // The edit is only recorded when the instance and property exist, the property has a
            // PropertyId and it is not read-only. Otherwise the assignment is dropped silently and
            // no notification is raised, so the getter keeps returning the previous value. The
            // other setters here apply the same guard.
            set
            {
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
            get { return TypedInstance.DeviceType; }
        }

        public uint Polarity
        {
            get
            {
                uint changedVal;
                if (TryGetChangedValueUInt(PropertyPolarity, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyPolarity != null)
                    {
                        return PropertyPolarity.Value;
                    }
                }
                return 0;
            }
            set
            {
                if (Instance != null && PropertyPolarity != null)
                {
                    if (PropertyPolarity.PropertyId != null && !PropertyPolarity.IsReadOnly)
                    {
                        AddChangedValue(PropertyPolarity, value);
                        NotifyPropertyChanged("Polarity");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyPolarity
        {
            get { return TypedInstance.Polarity; }
        }

        public int FeedbackValue
        {
            get
            {
                int changedVal;
                if (TryGetChangedValueInt(PropertyFeedbackValue, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyFeedbackValue != null)
                    {
                        return PropertyFeedbackValue.Value;
                    }
                }
                return 0;
            }
            set
            {
                if (Instance != null && PropertyFeedbackValue != null)
                {
                    if (PropertyFeedbackValue.PropertyId != null && !PropertyFeedbackValue.IsReadOnly)
                    {
                        AddChangedValue(PropertyFeedbackValue, value);
                        NotifyPropertyChanged("FeedbackValue");
                    }
                }
            }
        }

        public BACnetPropertyObjectInt PropertyFeedbackValue
        {
            get { return TypedInstance.FeedbackValue; }
        }

        public uint MinimumOffTime
        {
            get
            {
                uint changedVal;
                if (TryGetChangedValueUInt(PropertyMinimumOffTime, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyMinimumOffTime != null)
                    {
                        return PropertyMinimumOffTime.Value;
                    }
                }
                return 0;
            }
            set
            {
                if (Instance != null && PropertyMinimumOffTime != null)
                {
                    if (PropertyMinimumOffTime.PropertyId != null && !PropertyMinimumOffTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyMinimumOffTime, value);
                        NotifyPropertyChanged("MinimumOffTime");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyMinimumOffTime
        {
            get { return TypedInstance.MinimumOffTime; }
        }

        public uint MinimumOnTime
        {
            get
            {
                uint changedVal;
                if (TryGetChangedValueUInt(PropertyMinimumOnTime, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyMinimumOnTime != null)
                    {
                        return PropertyMinimumOnTime.Value;
                    }
                }
                return 0;
            }
            set
            {
                if (Instance != null && PropertyMinimumOnTime != null)
                {
                    if (PropertyMinimumOnTime.PropertyId != null && !PropertyMinimumOnTime.IsReadOnly)
                    {
                        AddChangedValue(PropertyMinimumOnTime, value);
                        NotifyPropertyChanged("MinimumOnTime");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyMinimumOnTime
        {
            get { return TypedInstance.MinimumOnTime; }
        }

        /// <summary>
        /// The result is a pending edit, the property's own list or, with neither, a new empty list
        /// created on each read. Adding items to that fallback list therefore changes nothing that
        /// is stored.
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
            get { return TypedInstance.PriorityArray; }
        }

        public int RelinquishDefault
        {
            get
            {
                int changedVal;
                if (TryGetChangedValueInt(PropertyRelinquishDefault, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyRelinquishDefault != null)
                    {
                        return PropertyRelinquishDefault.Value;
                    }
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

        /// <summary>
        /// The item labels of the RelinquishDefault property are rewritten on every read before it
        /// is handed out. The entries keyed Inactive and Active get the current InactiveText and
        /// ActiveText, so anything showing ItemsSource uses the object's own state texts. Entries
        /// with other keys keep their values. A null property or a null ItemsSource is returned
        /// unchanged.
        /// </summary>
        public BACnetPropertyObjectInt PropertyRelinquishDefault
        {
            get
            {
                if (TypedInstance.RelinquishDefault != null && TypedInstance.RelinquishDefault.ItemsSource != null)
                {
                    foreach (KeyValueObject keyValueObject in TypedInstance.RelinquishDefault.ItemsSource)
                    {
                        switch (keyValueObject.Key)
                        {
                            // Keys are compared with the integer values of BACnetBinaryPV, so only
                            // entries keyed with those values are relabelled.
                            case (int)BACnetBinaryPV.Inactive:
                                keyValueObject.Value = InactiveText;
                                break;
                            case (int)BACnetBinaryPV.Active:
                                keyValueObject.Value = ActiveText;
                                break;
                        }
                    }
                }
                return TypedInstance.RelinquishDefault;
            }
        }

        /// <summary>
        /// Forwards to RefreshData, so a refresh through here also updates the load timestamp and
        /// the selected priority.
        /// </summary>
        void RefreshEvent()
        {
            RefreshData();
        }

        #endregion

        #region INotifyPropertyChanged Member

        /// <summary>
        /// Runs the base notifications first, then raises PropertyChanged for every name the detail
        /// view binds, including names declared in base classes. A property added to this class has
        /// to be listed here to be refreshed by NotifyAll.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("AlarmValue");
            NotifyPropertyChanged("ChangeOfStateCount");
            NotifyPropertyChanged("ChangeOfStateTime");
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("Description");
            NotifyPropertyChanged("DeviceType");
            NotifyPropertyChanged("ElapsedActiveTime");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("FeedbackValue");
            NotifyPropertyChanged("InstanceNumber");
            NotifyPropertyChanged("MinimumOffTime");
            NotifyPropertyChanged("MinimumOnTime");
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("ObjectType");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("Polarity");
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
            NotifyPropertyChanged("TimeOfActiveTimeReset");
            NotifyPropertyChanged("TimeOfStateCountReset");
            NotifyPropertyChanged("ActiveText");
            NotifyPropertyChanged("InactiveText");
        }

        #region DataRefreshing
        /// <summary>
        /// Wird beim Lesen der Daten aufgerufen. <para/>
        /// Der Zeitstempel aller gelesenen Daten wird festgehalten. <para/>
        /// Der ausgewählte Prio wird aus dem Projekt übernommen.
        /// </summary>
        public override void RefreshData()
        {
            // The timestamp is taken before the base refresh runs, so it marks the start of the
            // read rather than its end.
            DataLoadedTimeStamp = System.DateTime.Now;
            // IsRefreshing is true only while SelectedPrio is taken over from the project's
            // WritePropertyPriority. It is false again before base.RefreshData runs.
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
            // The warning is reset to hidden on each call, so an earlier result never lingers when
            // no higher slot is occupied.
            VisHigherPrio = Visibility.Hidden;
            // Reads through PriorityArray, so a pending edit of the array is checked in place of
            // the stored one.
            List<object> prioArray = PriorityArray;
            // Nothing is scanned when the array is null or prioToCheck exceeds its entry count,
            // and the warning then stays hidden.
            if (prioArray != null && prioToCheck <= prioArray.Count)
            {
                // Only the entries before slot prioToCheck are scanned, which are indices 0
                // through prioToCheck - 2. For example, prioToCheck 8 on a 16-entry array checks
                // indices 0 to 6, while prioToCheck 1 or lower checks none.
                for (int i = 0; i < prioToCheck - 1; i++)
                {
                    // Any non-null entry counts as occupied. The first one found shows the warning
                    // and ends the scan.
                    if (prioArray[i] != null)
                    {
                        VisHigherPrio = Visibility.Visible;
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gibt zurück, ob ein PrioArray vorhanden ist.
        /// </summary>
        public bool ExistsPrioArray
        {
            // Reads Exists from the property object itself, not from a pending edit, so it
            // reflects only the wrapped object.
            get { return PropertyPriorityArray.Exists; }
        }

        /// <summary>
        /// Hebt einen Prio auf.
        /// </summary>
        public void SetPVNull()
        {
            // Same guard as the value setters. When it fails, nothing is recorded and no
            // notification is raised.
            if (Instance != null && PropertyPresentValue != null)
            {
                if (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
                {
                    // The property's Priority is set to SelectedPrio before the null edit is
                    // recorded, so the edit carries the priority currently selected in the view.
                    PropertyPresentValue.Priority = SelectedPrio;
                    // In BACnet, a NULL value at a priority relinquishes that slot of a
                    // commandable object's priority array.
                    AddChangedValue(PropertyPresentValue, null);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        #endregion
    }
}

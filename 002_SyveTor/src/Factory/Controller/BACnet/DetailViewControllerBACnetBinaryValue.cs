/*
 * Adds the BinaryValue-specific properties to the binary-object detail controller: minimum on and
 * off times, priority array and relinquish default. Each getter reads a pending edit from the
 * changed-values store first, then the loaded library value, then a default. Each setter queues an
 * edit only when the property exists, has a PropertyId and is not read-only, then raises a change
 * notification. RefreshData resets the selected write priority to the project default inside an
 * IsRefreshing window before the base reload. SetPVNull and CheckAndSetHigherPrio work on the
 * present value and priority array at that priority.
 */
#region

using System;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Collections.Generic;
using System.Windows;
#endregion

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetBinaryValue : DetailViewControllerBACnetBinaryObject
    {
        public DetailViewControllerBACnetBinaryValue(BACnetObjectBinaryValue bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        { }

        /// <summary>
        /// Passes the library's Exists flag for the priority array through; it dereferences
        /// TypedInstance, so it needs a BinaryValue instance to be set.
        /// </summary>
        public bool ExistsPrioArray { get { return PropertyPriorityArray.Exists; } }

        /// <summary>
        /// The as cast yields null when Instance is null or of another type, and every Property
        /// accessor below dereferences the result, so they all assume a BinaryValue instance.
        /// </summary>
        private BACnetObjectBinaryValue TypedInstance
        {
            get { return Instance as BACnetObjectBinaryValue; }
        }

        /// <summary>
        /// Gets or sets the MinimumOffTime SyveTor.Standard.Formula.
        /// </summary>
        public uint MinimumOffTime
        {
            get
            {
                uint ret;
                // An edit already queued in the changed-values store wins over the loaded value,
                // so the view shows what the user entered rather than what was read.
                if (TryGetChangedValueUInt(PropertyMinimumOffTime, out ret))
                {
                    return ret;
                }
                if (PropertyMinimumOffTime != null)
                {
                    return PropertyMinimumOffTime.Value;
                }

                // Falls back to 0 when the object has no MinimumOffTime property at all.
                return 0;
            }
            set
            {
                // Each guard returns silently: with no instance, no such property, no PropertyId
                // or a read-only property, nothing is queued and no notification is raised.
                if (Instance == null)
                {
                    return;
                }
                if (PropertyMinimumOffTime == null)
                {
                    return;
                }
                if (PropertyMinimumOffTime.PropertyId != null && !PropertyMinimumOffTime.IsReadOnly)
                {
                    // The queued value is what the getter's first branch returns, and the
                    // notification makes bound controls read it back.
                    AddChangedValue(PropertyMinimumOffTime, value);
                    NotifyPropertyChanged("MinimumOffTime");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyMinimumOffTime { get { return TypedInstance.MinimumOffTime; } }

        /// <summary>
        /// Gets or sets the MinimumOnTime SyveTor.Standard.Formula.
        /// </summary>
        public uint MinimumOnTime
        {
            get
            {
                uint ret;
                if (TryGetChangedValueUInt(PropertyMinimumOnTime, out ret))
                {
                    return ret;
                }
                if (PropertyMinimumOnTime != null)
                {
                    return PropertyMinimumOnTime.Value;
                }

                return 0;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyMinimumOnTime == null)
                {
                    return;
                }
                if (PropertyMinimumOnTime.PropertyId != null && !PropertyMinimumOnTime.IsReadOnly)
                {
                    AddChangedValue(PropertyMinimumOnTime, value);
                    NotifyPropertyChanged("MinimumOnTime");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyMinimumOnTime { get { return TypedInstance.MinimumOnTime; } }

        /// <summary>
        /// Gets or sets the PriorityArray SyveTor.Standard.Formula.
        /// </summary>
        public List<object> PriorityArray
        {
            get
            {
                List<object> ret;
                // A queued list is returned as stored; otherwise the loaded list, whose null
                // entries CheckAndSetHigherPrio treats as unused priority levels.
                if (TryGetChangedValueListObject(PropertyPriorityArray, out ret))
                {
                    return ret;
                }
                if (PropertyPriorityArray != null) return PropertyPriorityArray.Value;

                return new List<object>();
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyPriorityArray == null)
                {
                    return;
                }
                if (PropertyPriorityArray.PropertyId != null && !PropertyPriorityArray.IsReadOnly)
                {
                    AddChangedValue(PropertyPriorityArray, value);
                    NotifyPropertyChanged("PriorityArray");
                }
            }
        }

        public BACnetPropertyObjectListObject PropertyPriorityArray { get { return TypedInstance.PriorityArray; } }

        /// <summary>
        /// Gets or sets the RelinquishDefault SyveTor.Standard.Formula.
        /// </summary>
        public Int32 RelinquishDefault
        {
            get
            {
                int ret;
                if (TryGetChangedValueInt(PropertyRelinquishDefault, out ret))
                {
                    return ret;
                }
                if (PropertyRelinquishDefault != null) return PropertyRelinquishDefault.Value;

                return 0;
            }
            set
            {
                if (Instance == null)
                {
                    return;
                }
                if (PropertyRelinquishDefault == null)
                {
                    return;
                }
                if (PropertyRelinquishDefault.PropertyId != null && !PropertyRelinquishDefault.IsReadOnly)
                {
                    AddChangedValue(PropertyRelinquishDefault, value);
                    NotifyPropertyChanged("RelinquishDefault");
                }
            }
        }

        public BACnetPropertyObjectInt PropertyRelinquishDefault
        {
            get
            {
                // Every read relabels the choice list in place: the entry with key 0 gets
                // InactiveText and key 1 gets ActiveText, so changed state texts appear the next
                // time the list is fetched; entries with other keys keep their labels.
                if (TypedInstance.RelinquishDefault != null && TypedInstance.RelinquishDefault.ItemsSource != null)
                {
                    foreach (KeyValueObject o in TypedInstance.RelinquishDefault.ItemsSource)
                    {
                        switch (o.Key)
                        {
                            case 0:
                                o.Value = InactiveText;
                                break;
                            case 1:
                                o.Value = ActiveText;
                                break;
                        }
                    }
                }
                // Returned even when ItemsSource is null, in which case no relabelling was done.
                return TypedInstance.RelinquishDefault;
            }
        }

        private void RefreshEvent()
        {
            RefreshData();
        }

        /// <summary>
        /// Notify all properties
        /// </summary>
        public override void NotifyAll()
        {
            // Base notifications go first, then each name the view binds for this object type, so
            // one call makes every binding re-read.
            base.NotifyAll();
            NotifyPropertyChanged("AckedTransitionsToFault");
            NotifyPropertyChanged("AckedTransitionsToNormal");
            NotifyPropertyChanged("AckedTransitionsToOffNormal");
            NotifyPropertyChanged("AlarmValue");
            NotifyPropertyChanged("ChangeOfStateCount");
            NotifyPropertyChanged("ChangeOfStateTime");
            NotifyPropertyChanged("CurrentProject");
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("Description");
            NotifyPropertyChanged("ElapsedActiveTime");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("InstanceNumber");
            NotifyPropertyChanged("MinimumOffTime");
            NotifyPropertyChanged("MinimumOnTime");
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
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
            NotifyPropertyChanged("TimeOfActiveTimeReset");
            NotifyPropertyChanged("TimeOfStateCountReset");
            NotifyPropertyChanged("ActiveText");
            NotifyPropertyChanged("InactiveText");
        }

        public override void RefreshData()
        {
            // Stamps the load time, then resets SelectedPrio to the project's
            // WritePropertyPriority with IsRefreshing raised, so that assignment is flagged as
            // part of a refresh rather than a user choice; the base reload runs last.
            DataLoadedTimeStamp = DateTime.Now;
            IsRefreshing = true;
            SelectedPrio = (int)CurrentProject.WritePropertyPriority;
            IsRefreshing = false;
            base.RefreshData();
        }

        public void SetPVNull()
        {
            if (Instance == null)
            {
                return;
            }
            if (PropertyPresentValue == null)
            {
                return;
            }
            if (PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
            {
                // The priority is stamped on the property before queuing, and in BACnet a null
                // written at a priority relinquishes that level of the priority array; it passes
                // the same writable checks as a normal present-value edit.
                PropertyPresentValue.Priority = SelectedPrio;
                AddChangedValue(PropertyPresentValue, null);
                NotifyPropertyChanged("PresentValue");
            }
        }

        public void CheckAndSetHigherPrio(int prioToCheck)
        {
            // Starts hidden on each call, so the indicator shows only when this scan finds
            // something.
            VisHigherPrio = Visibility.Hidden;
            var priorityArray = PriorityArray;
            if (priorityArray == null) return;
            // A priority beyond the array length leaves the indicator hidden, e.g. 17 against 16
            // entries returns here.
            if (prioToCheck > priorityArray.Count) return;

            // Index i holds priority i+1, so the loop covers priorities 1 to prioToCheck-1: with
            // prioToCheck 8 and a non-null entry at index 2 (priority 3) the indicator becomes
            // visible; with prioToCheck 1 or less the loop does not run.
            for (int i = 0; i < prioToCheck - 1; i++)
            {
                if (priorityArray[i] == null) continue;
                VisHigherPrio = Visibility.Visible;
                break;
            }
        }
    }
}

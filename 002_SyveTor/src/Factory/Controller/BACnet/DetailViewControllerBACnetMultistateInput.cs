/*
 * Backs a detail view for a multistate input object, where edits are staged on top of values read
 * from the device. Each property getter first asks for a pending edit recorded through
 * AddChangedValue and falls back to the property object on the typed instance. Each setter records
 * an edit only when that property object exists, has an id and is writable, and then raises a
 * change notification. NotifyAll lets the base class notify first and then refreshes every bound
 * name, and RefreshData stamps the load time before handing the reload to the base class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using System;
using SyveTor.Model;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetMultistateInput : DetailViewControllerBACnetMultistateObject
    {
        #region Constructor

        public DetailViewControllerBACnetMultistateInput(BACnetObjectMultistateInput bacObj,
            BACnetDeviceInstance deviceInstance ) :
            base(bacObj, deviceInstance)
        {
        }

        #endregion Constructor

        #region Members

        /// <summary>
        /// Null whenever Instance is not a BACnetObjectMultistateInput, because of the as cast; the
        /// Property getters below dereference it directly, so they need Instance to be of that
        /// type.
        /// </summary>
        private BACnetObjectMultistateInput TypedInstance { get { return Instance as BACnetObjectMultistateInput; } }
        #endregion Members

        #region Properties

        /// <summary>
        /// Edits are staged, not written: the setter only adds a pending value, and the getter
        /// returns that pending value ahead of the one loaded from the device.
        /// </summary>
        public string DeviceType
        {
            get
            {
                string val;
                if (TryGetChangedValueString(PropertyDeviceType, out val)) return val;
                // With nothing pending, a missing property object and a null value both show as an
                // empty string, so a binding never receives null from this branch.
                return PropertyDeviceType != null && PropertyDeviceType.Value != null ?
                   PropertyDeviceType.Value :  string.Empty;
            }
            set
            {
                // A write to an absent, id-less or read-only property is dropped without a
                // notification, so the view keeps showing the old value.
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
        public List<uint> AlarmValues
        {
            get
            {
                List<uint> val;
                // Reading has a side effect: a non-null pending list also rebuilds the property
                // object's ItemsSource from it, so displays bound to ItemsSource follow the edit.
                // A pending null is returned as null, unlike the empty list used when the property
                // object is missing.
                if (TryGetChangedValueListUInt(PropertyAlarmValues, out val)) {
                    if (val != null) {
                        List<KeyValueObjectUInt> KeyValues = BACnetObjectMultistateObject.SetUIntListItemsSource(val);
                        PropertyAlarmValues.ItemsSource = KeyValues;
                    }

                    return val;
                }
                return PropertyAlarmValues != null ? PropertyAlarmValues.Value : new List<uint>();
            }
            set
            {
                if (Instance != null && PropertyAlarmValues != null) 
                {
                    if (PropertyAlarmValues.PropertyId != null && !PropertyAlarmValues.IsReadOnly)
                    {
                        AddChangedValue(PropertyAlarmValues, value);
                        NotifyPropertyChanged("AlarmValues");
                    }
                }
            }
        }
        public BACnetPropertyObjectListUInt PropertyAlarmValues
        {
            get { return TypedInstance.AlarmValues; }
        }
        public List<uint> FaultValues
        {
            get
            {
                List<uint> val;
                // Same staging as AlarmValues: a non-null pending list refreshes ItemsSource
                // before it is returned.
                if (TryGetChangedValueListUInt(PropertyFaultValues, out val)) {
                    if (val != null) {
                        List <KeyValueObjectUInt> KeyValues = BACnetObjectMultistateObject.SetUIntListItemsSource(val);
                        PropertyFaultValues.ItemsSource = KeyValues;
                    }
                    return val;
                }
                return PropertyFaultValues != null ? PropertyFaultValues.Value : new List<uint>();
            }
            set
            {
                if (Instance != null && PropertyFaultValues != null) 
                {
                    if (PropertyFaultValues.PropertyId != null && !PropertyFaultValues.IsReadOnly)
                    {
                        AddChangedValue(PropertyFaultValues, value);
                        NotifyPropertyChanged("FaultValues");
                    }
                }
            }
        }
        public BACnetPropertyObjectListUInt PropertyFaultValues
        {
            get { return TypedInstance.FaultValues; }
        }

        #endregion Properties

        #region methods
        private void RefreshEvent()
        {
            RefreshData();
        }
        /// <summary>
        /// Calls the base first, then raises a notification for each name below; each string must
        /// match a bindable property name exactly, since a misspelled one raises a notification
        /// that nothing listens to.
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
            NotifyPropertyChanged("DeviceType");
            NotifyPropertyChanged("EventEnableToFault");
            NotifyPropertyChanged("EventEnableToNormal");
            NotifyPropertyChanged("EventEnableToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventState");
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("FaultValues");
            NotifyPropertyChanged("HidePVTextBox");
            NotifyPropertyChanged("InstanceNumber");
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("NotifyType");
            NotifyPropertyChanged("NumberOfStates");
            NotifyPropertyChanged("ObjectType");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("ProfileName");
            NotifyPropertyChanged("Reliability");
            NotifyPropertyChanged("ShowPVTextBox");
            NotifyPropertyChanged("StatusFault");
            NotifyPropertyChanged("StatusFlags");
            NotifyPropertyChanged("StatusInAlarm");
            NotifyPropertyChanged("StatusOutOfService");
            NotifyPropertyChanged("StatusOverridden");
            NotifyPropertyChanged("TimeDelay");
            NotifyPropertyChanged("StateText");
        }

        public override void RefreshData()
        {
            // Set before the base reload, so the timestamp records when the refresh began, not
            // when it finished.
            DataLoadedTimeStamp = DateTime.Now;
            base.RefreshData();
        }

        #endregion methods
    }
}

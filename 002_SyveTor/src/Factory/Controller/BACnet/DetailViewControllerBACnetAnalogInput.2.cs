/*
 * Exposes the properties of a BACnet analog-input object to a detail view, building on the
 * analog-object controller it derives from. Scalar getters return a recorded change if one exists,
 * otherwise the stored property value, falling back to 0 or an empty string when the property
 * object or its string is absent. The setters and SetPVNull record values through AddChangedValue
 * only for writable properties that have an identifier, then raise a change notification.
 * RefreshData stamps the load time before the base reload runs, and NotifyAll raises notifications
 * for a fixed list of names.
 */
using System;
using System.Windows;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetAnalogInput : DetailViewControllerBACnetAnalogObject
    {

        public DetailViewControllerBACnetAnalogInput(
            BACnetObjectAnalogInput bacObj,
            SolreZo.BACnet.BACnetObjectLibrary.BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
        }

        /// <summary>
        /// The `as` cast yields null for any Instance that is not an analog input, and every
        /// Property getter below dereferences it directly, so they require that type.
        /// </summary>
        private BACnetObjectAnalogInput TypedInstance
        {
            get { return Instance as BACnetObjectAnalogInput; }
        }

        public float PresentValue
        {
            get
            {
                float value;
                // A recorded change wins over the stored reading: if 21.5 was set while the
                // property object holds 20.0, the getter returns 21.5.
                if (TryGetChangedValueFloat(PropertyPresentValue, out value))
                {
                    return value;
                }

                // A missing property object reads as 0.0f, the same as a real zero reading.
                if (PropertyPresentValue == null)
                    return 0.0f;
                else
                    return PropertyPresentValue.Value;
            }
            set
            {
                // Instance is checked before PropertyPresentValue because that getter dereferences
                // Instance. Read-only properties and properties without an identifier ignore the
                // assignment and raise no notification.
                if (Instance != null) if (PropertyPresentValue != null)

                        if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
                        {
                            // The value is kept as a change against the property object rather
                            // than written into it, which is why the getter checks changes first.
                            AddChangedValue(PropertyPresentValue, value);
                            NotifyPropertyChanged("PresentValue");
                        }

            }
        }

        public BACnetPropertyObjectReal PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }

        /// <summary>
        /// Records 0 as the present value under the same guards as the PresentValue setter. No
        /// separate null marker is stored.
        /// </summary>
        public void SetPVNull()
        {
            if (Instance != null) if (PropertyPresentValue != null)

                    if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
                    {
                        AddChangedValue(PropertyPresentValue, 0);
                        NotifyPropertyChanged("PresentValue");
                    }
        }

        public string DeviceType
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyDeviceType, out value))
                {
                    return value;
                }

                // A missing property object and a null stored string both give an empty string.
                if (PropertyDeviceType == null || PropertyDeviceType.Value == null)
                    return String.Empty;
                else
                    return PropertyDeviceType.Value;
            }
            set
            {
                if (Instance != null) if (PropertyDeviceType != null)

                        if (PropertyDeviceType.PropertyId.HasValue && !PropertyDeviceType.IsReadOnly)
                        {
                            AddChangedValue(PropertyDeviceType, value);
                            NotifyPropertyChanged("DeviceType");
                        }

            }
        }

        public BACnetPropertyObjectString PropertyDeviceType
        {
            get { return TypedInstance.DeviceType; }
        }

        public uint UpdateInterval
        {
            get
            {
                uint value;
                // Recorded change first, otherwise the stored interval, or 0 when the property
                // object is absent.
                if (TryGetChangedValueUInt(PropertyUpdateInterval, out value))
                {
                    return value;
                }

                if (PropertyUpdateInterval == null)
                    return 0;
                else
                    return PropertyUpdateInterval.Value;
            }
            set
            {
                if (Instance != null) if (PropertyUpdateInterval != null)

                        if (PropertyUpdateInterval.PropertyId.HasValue && !PropertyUpdateInterval.IsReadOnly)
                        {
                            AddChangedValue(PropertyUpdateInterval, value);
                            NotifyPropertyChanged("UpdateInterval");
                        }

            }
        }

        public BACnetPropertyObjectUInt PropertyUpdateInterval
        {
            get { return TypedInstance.UpdateInterval; }
        }

        /// <summary>
        /// The minimum and maximum are stored and edited independently, and this class does not
        /// enforce any ordering between them.
        /// </summary>
        public float MinPresValue
        {
            get
            {
                float value;
                if (TryGetChangedValueFloat(PropertyMinPresValue, out value))
                {
                    return value;
                }

                if (PropertyMinPresValue == null)
                    return 0.0f;
                else
                    return PropertyMinPresValue.Value;
            }
            set
            {
                if (Instance != null) if (PropertyMinPresValue != null)

                        if (PropertyMinPresValue.PropertyId.HasValue && !PropertyMinPresValue.IsReadOnly)
                        {
                            AddChangedValue(PropertyMinPresValue, value);
                            NotifyPropertyChanged("MinPresValue");
                        }

            }
        }

        public BACnetPropertyObjectReal PropertyMinPresValue
        {
            get { return TypedInstance.MinPresValue; }
        }

        public float MaxPresValue
        {
            get
            {
                float value;
                if (TryGetChangedValueFloat(PropertyMaxPresValue, out value))
                {
                    return value;
                }

                if (PropertyMaxPresValue == null)
                    return 0.0f;
                else
                    return PropertyMaxPresValue.Value;
            }
            set
            {
                if (Instance != null) if (PropertyMaxPresValue != null)

                        if (PropertyMaxPresValue.PropertyId.HasValue && !PropertyMaxPresValue.IsReadOnly)
                        {
                            AddChangedValue(PropertyMaxPresValue, value);
                            NotifyPropertyChanged("MaxPresValue");
                        }

            }
        }

        public BACnetPropertyObjectReal PropertyMaxPresValue
        {
            get { return TypedInstance.MaxPresValue; }
        }

        public float Resolution
        {
            get
            {
                float value;
                if (TryGetChangedValueFloat(PropertyResolution, out value))
                {
                    return value;
                }

                if (PropertyResolution == null)
                    return 0.0f;
                else
                    return PropertyResolution.Value;
            }
            set
            {
                if (Instance != null) if (PropertyResolution != null)

                        if (PropertyResolution.PropertyId.HasValue && !PropertyResolution.IsReadOnly)
                        {
                            AddChangedValue(PropertyResolution, value);
                            NotifyPropertyChanged("Resolution");
                        }

            }
        }

        public BACnetPropertyObjectReal PropertyResolution
        {
            get { return TypedInstance.Resolution; }
        }

        /// <summary>
        /// Goes through the overridden RefreshData, so the load timestamp is updated as well as the
        /// base data.
        /// </summary>
        private void RefreshEvent()
        {
            RefreshData();
        }


        /// <summary>
        /// Base notifications are raised first, then each name in alphabetical order. Several
        /// names, such as HighLimit or StatusFlags, are not declared in this class, and every name
        /// has to match a property name exactly to refresh its binding.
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
            NotifyPropertyChanged("HidePVTextBox");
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
            NotifyPropertyChanged("ProfileName");
            NotifyPropertyChanged("Reliability");
            NotifyPropertyChanged("Resolution");
            NotifyPropertyChanged("StatusFault");
            NotifyPropertyChanged("StatusFlags");
            NotifyPropertyChanged("StatusInAlarm");
            NotifyPropertyChanged("StatusOutOfService");
            NotifyPropertyChanged("StatusOverridden");
            NotifyPropertyChanged("TimeDelay");
            NotifyPropertyChanged("Unit");
            NotifyPropertyChanged("UpdateInterval");
        }

        public override void RefreshData()
        {
            // The local time is recorded before the base reload starts. The timestamp therefore
            // marks when loading began, and it is already set if the base reload throws.
            DataLoadedTimeStamp = DateTime.Now;
            base.RefreshData();
        }
    }
}

/*
 * Wraps a BACnet averaging object for a detail view, exposing each of its properties as a plain
 * value that can be read and edited. Every editable value follows the same pattern: the getter
 * prefers a pending edit held by the base controller, then falls back to the live property value,
 * then to a default. The setter records the edit in the base controller and raises a change
 * notification. It does not write the new value into the property object itself. The two timestamp
 * values are read-only. NotifyAll refreshes all eleven values after the base values.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model.BACnet;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Meant to be built around a BACnetObjectAveraging instance: every Property accessor reads
    /// through TypedInstance, which casts the base Instance to that type.
    /// </summary>
    public class DetailViewControllerBACnetAveraging : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copied once from the averaging object in the constructor, so later changes to that
        /// object's flag are not seen here.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple = false;

        public DetailViewControllerBACnetAveraging(BACnetObjectAveraging bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        /// <summary>
        /// The as-cast yields null when Instance is not a BACnetObjectAveraging, and every Property
        /// accessor below dereferences this result without a check.
        /// </summary>
        private BACnetObjectAveraging TypedInstance
        {
            get { return Instance as BACnetObjectAveraging; }
        }


        /// <summary>
        /// Example: the device reports 10 and the user enters 12. The setter records 12 as a
        /// pending change, so this getter returns 12 until the base controller stops reporting that
        /// change, then returns the device value again.
        /// </summary>
        public uint AttemptedSamples
        {
            get
            {
                uint val = 0;
                // A pending edit takes precedence over the value held by the property object.
                if (TryGetChangedValueUInt(this.PropertyAttemptedSamples, out val))
                    return val;
                // Returns 0 when the averaging object has no such property, so a missing property
                // and a real zero look the same to the view.
                return this.PropertyAttemptedSamples != null ? this.PropertyAttemptedSamples.Value : 0;
            }
            set
            {
                // An assignment is dropped without any error or notification when there is no
                // wrapped object or no property to attach the edit to.
                if (Instance != null && this.PropertyAttemptedSamples != null)
                {
                    // Edits are recorded only for properties that have a property identifier and
                    // are writable; read-only values silently ignore assignment.
                    if (this.PropertyAttemptedSamples.PropertyId.HasValue && this.PropertyAttemptedSamples.IsReadOnly == false)
                    {
                        // The edit is stored as a pending change keyed by the property object, not
                        // applied to the property's Value, so the getter above sees it through
                        // TryGetChangedValueUInt.
                        AddChangedValue(this.PropertyAttemptedSamples, value);
                        NotifyPropertyChanged("AttemptedSamples");
                    }
                }
            }
        }
        /// <summary>
        /// Gives direct access to the underlying property object, whose Value is the fallback the
        /// getter above uses.
        /// </summary>
        public BACnetPropertyObjectUInt PropertyAttemptedSamples { get { return TypedInstance.AttemptedSamples; } }
        
        
        /// <summary>
        /// Same read and write rules as AttemptedSamples, for a float value with 0 as the default.
        /// </summary>
        public float AverageValue
        {
            get
            {
                float val = 0;
                // A pending float edit recorded by the setter wins over the live value.
                if (TryGetChangedValueFloat(this.PropertyAverageValue, out val))
                    return val;
                return this.PropertyAverageValue != null ? this.PropertyAverageValue.Value : 0;
            }
            set
            {
                if (Instance != null && this.PropertyAverageValue != null)
                {
                    if (this.PropertyAverageValue.PropertyId.HasValue && this.PropertyAverageValue.IsReadOnly == false)
                    {
                        AddChangedValue(this.PropertyAverageValue, value);
                        NotifyPropertyChanged("AverageValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyAverageValue { get { return TypedInstance.AverageValue; } }


        /// <summary>
        /// Follows the AverageValue pattern; only the property object it reads and edits differs.
        /// </summary>
        public float MaximumValue
        {
            get
            {
                float val = 0;
                if (TryGetChangedValueFloat(this.PropertyMaximumValue, out val))
                    return val;
                return this.PropertyMaximumValue != null ? this.PropertyMaximumValue.Value : 0;
            }
            set
            {
                if (Instance != null && this.PropertyMaximumValue != null)
                {
                    if (this.PropertyMaximumValue.PropertyId.HasValue && this.PropertyMaximumValue.IsReadOnly == false)
                    {
                        AddChangedValue(this.PropertyMaximumValue, value);
                        NotifyPropertyChanged("MaximumValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyMaximumValue { get { return TypedInstance.MaximumValue; } }


        /// <summary>
        /// Read-only in this controller: there is no setter, so a pending change can only come from
        /// elsewhere through the base controller.
        /// </summary>
        public BACnetDateTime MaximumValueTimestamp
        {
            get
            {
                BACnetDateTime val = null;
                // Falls back to the property's own value only when there is no pending change.
                if (TryGetChangedValueBACnetDateTime(this.PropertyMaximumValueTimestamp, out val) == false)
                {
                    if (this.PropertyMaximumValueTimestamp != null)
                    {
                        // Both the property wrapper and its value may be absent, in which case
                        // null is returned rather than a default timestamp.
                        if (this.PropertyMaximumValueTimestamp.Value != null)
                        {
                            val = this.PropertyMaximumValueTimestamp.Value;
                        }
                    }
                }
                return val;
            }
        }
        public BACnetPropertyObjectBACnetDateTime PropertyMaximumValueTimestamp { get { return TypedInstance.MaximumValueTimestamp; } }


        public float MinimumValue
        {
            get
            {
                float val = 0;
                if (TryGetChangedValueFloat(this.PropertyMinimumValue, out val))
                    return val;
                return this.PropertyMinimumValue != null ? this.PropertyMinimumValue.Value : 0;
            }
            set
            {
                if (Instance != null && this.PropertyMinimumValue != null)
                {
                    if (this.PropertyMinimumValue.PropertyId.HasValue && this.PropertyMinimumValue.IsReadOnly == false)
                    {
                        AddChangedValue(this.PropertyMinimumValue, value);
                        NotifyPropertyChanged("MinimumValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyMinimumValue { get { return TypedInstance.MinimumValue; } }


        /// <summary>
        /// Mirrors MaximumValueTimestamp, returning null when neither a pending change nor a stored
        /// timestamp exists.
        /// </summary>
        public BACnetDateTime MinimumValueTimestamp
        {
            get
            {
                BACnetDateTime val = null;
                if (TryGetChangedValueBACnetDateTime(this.PropertyMinimumValueTimestamp, out val) == false)
                {
                    if (this.PropertyMinimumValueTimestamp != null)
                    {
                        if (this.PropertyMinimumValueTimestamp.Value != null)
                        {
                            val = this.PropertyMinimumValueTimestamp.Value;
                        }
                    }
                }
                return val;
            }
        }
        public BACnetPropertyObjectBACnetDateTime PropertyMinimumValueTimestamp { get { return TypedInstance.MinimumValueTimestamp; } }


        /// <summary>
        /// Text form of the referenced object property, edited under the same rules as the numeric
        /// values.
        /// </summary>
        public string ObjectPropertyReference
        {
            get
            {
                string val = string.Empty;
                if (TryGetChangedValueString(this.PropertyObjectPropertyReference, out val))
                    return val;
                // A null stored string is turned into an empty string, so bound text fields never
                // receive null from the fallback path.
                return this.PropertyObjectPropertyReference != null && this.PropertyObjectPropertyReference.Value != null ? this.PropertyObjectPropertyReference.Value : string.Empty;
            }
            set
            {
                if (Instance != null && this.PropertyObjectPropertyReference != null)
                {
                    if (this.PropertyObjectPropertyReference.PropertyId.HasValue && this.PropertyObjectPropertyReference.IsReadOnly == false)
                    {
                        AddChangedValue(this.PropertyObjectPropertyReference, value);
                        NotifyPropertyChanged("ObjectPropertyReference");
                    }
                }
            }
        }
        public BACnetPropertyObjectString PropertyObjectPropertyReference { get { return TypedInstance.ObjectPropertyReference; } }


        /// <summary>
        /// Unsigned count, edited and read like AttemptedSamples.
        /// </summary>
        public uint ValidSamples
        {
            get
            {
                uint val = 0;
                if (TryGetChangedValueUInt(this.PropertyValidSamples, out val))
                    return val;
                return this.PropertyValidSamples != null ? this.PropertyValidSamples.Value : 0;
            }
            set
            {
                if (Instance != null && this.PropertyValidSamples != null)
                {
                    if (this.PropertyValidSamples.PropertyId.HasValue && this.PropertyValidSamples.IsReadOnly == false)
                    {
                        AddChangedValue(this.PropertyValidSamples, value);
                        NotifyPropertyChanged("ValidSamples");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyValidSamples { get { return TypedInstance.ValidSamples; } }


        /// <summary>
        /// Float value with the same precedence of pending edit over the live value.
        /// </summary>
        public float VarianceValue
        {
            get
            {
                float val = 0;
                if (TryGetChangedValueFloat(this.PropertyVarianceValue, out val))
                    return val;
                return this.PropertyVarianceValue != null ? this.PropertyVarianceValue.Value : 0;
            }
            set
            {
                if (Instance != null && this.PropertyVarianceValue != null)
                {
                    if (this.PropertyVarianceValue.PropertyId.HasValue && this.PropertyVarianceValue.IsReadOnly == false)
                    {
                        AddChangedValue(this.PropertyVarianceValue, value);
                        NotifyPropertyChanged("VarianceValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectReal PropertyVarianceValue { get { return TypedInstance.VarianceValue; } }


        /// <summary>
        /// Unsigned value whose missing property also reads as 0, identical to a configured zero.
        /// </summary>
        public uint WindowInterval
        {
            get
            {
                uint val = 0;
                if (TryGetChangedValueUInt(this.PropertyWindowInterval, out val))
                    return val;
                return this.PropertyWindowInterval != null ? this.PropertyWindowInterval.Value : 0;
            }
            set
            {
                if (Instance != null && this.PropertyWindowInterval != null)
                {
                    if (this.PropertyWindowInterval.PropertyId.HasValue && this.PropertyWindowInterval.IsReadOnly == false)
                    {
                        AddChangedValue(this.PropertyWindowInterval, value);
                        NotifyPropertyChanged("WindowInterval");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyWindowInterval { get { return TypedInstance.WindowInterval; } }


        /// <summary>
        /// Last editable value. It follows the same guard-then-record pattern, so a change must
        /// pass the writability check before any notification fires.
        /// </summary>
        public uint WindowSamples
        {
            get
            {
                uint val = 0;
                // Example: with no edit pending and a device value of 10, this getter returns 10;
                // if the property object is missing, it returns 0.
                if (TryGetChangedValueUInt(this.PropertyWindowSamples, out val))
                    return val;
                return this.PropertyWindowSamples != null ? this.PropertyWindowSamples.Value : 0;
            }
            set
            {
                if (Instance != null && this.PropertyWindowSamples != null)
                {
                    if (this.PropertyWindowSamples.PropertyId.HasValue && this.PropertyWindowSamples.IsReadOnly == false)
                    {
                        // The notification below is raised only when the edit was actually
                        // recorded, so listeners never refresh for an ignored assignment.
                        AddChangedValue(this.PropertyWindowSamples, value);
                        NotifyPropertyChanged("WindowSamples");
                    }
                }
            }
        }
        public BACnetPropertyObjectUInt PropertyWindowSamples { get { return TypedInstance.WindowSamples; } }
        
        /// <summary>
        /// Raises a change for each of the eleven values so bound views re-read them all, for
        /// example after the pending edits have been set or cleared in bulk.
        /// </summary>
        public override void NotifyAll()
        {
            // The base values are refreshed first, then the averaging-specific ones.
            base.NotifyAll();
            // These strings must match the property names exactly; a value added to this class but
            // left out of this list would not refresh through NotifyAll.
            NotifyPropertyChanged("AttemptedSamples");
            NotifyPropertyChanged("AverageValue");
            NotifyPropertyChanged("MaximumValue");
            NotifyPropertyChanged("MaximumValueTimestamp");
            NotifyPropertyChanged("MinimumValue");
            NotifyPropertyChanged("MinimumValueTimestamp");
            NotifyPropertyChanged("ObjectPropertyReference");
            NotifyPropertyChanged("ValidSamples");
            NotifyPropertyChanged("VarianceValue");
            NotifyPropertyChanged("WindowInterval");
            NotifyPropertyChanged("WindowSamples");
        }

    }
}

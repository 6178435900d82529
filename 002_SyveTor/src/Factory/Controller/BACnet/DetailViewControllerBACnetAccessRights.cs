/*
 * Exposes five properties of an access-rights object as plain values for binding, with pending
 * edits layered over the object's values. Each getter first asks the base for a changed value
 * recorded for that property. It then falls back to the property's own Value, and finally to 0, an
 * empty string or false. Each setter records the value through AddChangedValue and raises a change
 * event, but only when the instance and property exist and the property has an id and is not
 * read-only. Otherwise the assignment is dropped silently. NotifyAll raises the base notifications
 * and then one for each of the five values.
 */
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetAccessRights : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copied once from the object at construction, so a later change to the object's flag is
        /// not seen here.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        public DetailViewControllerBACnetAccessRights(BACnetObjectAccessRights bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        private BACnetObjectAccessRights TypedInstance
        {
            // The "as" cast gives null when Instance is null or of another type.
            get { return Instance as BACnetObjectAccessRights; }
        }

        public uint GlobalIdentifier
        {
            get
            {
                uint result;
                // A value stored by AddChangedValue wins over the property's own Value, so an edit
                // reads back right after the setter runs.
                if (TryGetChangedValueUInt(PropertyGlobalIdentifier, out result))
                    return result;

                if (PropertyGlobalIdentifier != null)
                    return PropertyGlobalIdentifier.Value;

                // Used when the object has no such property, so "absent" and a real 0 look the
                // same.
                return 0;
            }
            set
            {
                if (Instance == null || PropertyGlobalIdentifier == null)
                    return;

                // A property without an id, or marked read-only, is not editable; the assignment
                // is ignored with no error and no change event.
                if (!PropertyGlobalIdentifier.PropertyId.HasValue || PropertyGlobalIdentifier.IsReadOnly)
                    return;

                // Records the edit instead of writing into the property object; the getter returns
                // it through TryGetChangedValueUInt.
                AddChangedValue(PropertyGlobalIdentifier, value);
                NotifyPropertyChanged("GlobalIdentifier");
            }
        }

        public BACnetPropertyObjectUInt PropertyGlobalIdentifier
        {
            get { return TypedInstance.GlobalIdentifier; }
        }

        public string Accompaniment
        {
            get
            {
                string result;
                if (TryGetChangedValueString(PropertyAccompaniment, out result))
                    return result;

                // A null Value is mapped to an empty string, so bindings never receive null.
                if (PropertyAccompaniment != null && PropertyAccompaniment.Value != null)
                    return PropertyAccompaniment.Value;

                return string.Empty;
            }
            set
            {
                if (Instance == null || PropertyAccompaniment == null)
                    return;

                if (!PropertyAccompaniment.PropertyId.HasValue || PropertyAccompaniment.IsReadOnly)
                    return;

                AddChangedValue(PropertyAccompaniment, value);
                NotifyPropertyChanged("Accompaniment");
            }
        }

        public BACnetPropertyObjectString PropertyAccompaniment
        {
            get { return TypedInstance.Accompaniment; }
        }

        public bool Enable
        {
            get
            {
                bool result;
                if (TryGetChangedValueBool(PropertyEnable, out result))
                    return result;

                // A missing property reads as false, the same as a stored false.
                return PropertyEnable != null && PropertyEnable.Value;
            }
            set
            {
                if (Instance == null || PropertyEnable == null)
                    return;

                if (!PropertyEnable.PropertyId.HasValue || PropertyEnable.IsReadOnly)
                    return;

                AddChangedValue(PropertyEnable, value);
                NotifyPropertyChanged("Enable");
            }
        }

        public BACnetPropertyObjectBool PropertyEnable
        {
            get { return TypedInstance.Enable; }
        }

        public string NegativeAccessRules
        {
            get
            {
                string result;
                if (TryGetChangedValueString(PropertyNegativeAccessRules, out result))
                    return result;

                if (PropertyNegativeAccessRules != null && PropertyNegativeAccessRules.Value != null)
                    return PropertyNegativeAccessRules.Value;

                return string.Empty;
            }
            set
            {
                if (Instance == null || PropertyNegativeAccessRules == null)
                    return;

                if (!PropertyNegativeAccessRules.PropertyId.HasValue || PropertyNegativeAccessRules.IsReadOnly)
                    return;

                AddChangedValue(PropertyNegativeAccessRules, value);
                NotifyPropertyChanged("NegativeAccessRules");
            }
        }

        public BACnetPropertyObjectString PropertyNegativeAccessRules
        {
            get { return TypedInstance.NegativeAccessRules; }
        }

        public string PositiveAccessRules
        {
            get
            {
                string result;
                if (TryGetChangedValueString(PropertyPositiveAccessRules, out result))
                    return result;

                if (PropertyPositiveAccessRules != null && PropertyPositiveAccessRules.Value != null)
                    return PropertyPositiveAccessRules.Value;

                return string.Empty;
            }
            set
            {
                if (Instance == null || PropertyPositiveAccessRules == null)
                    return;

                if (!PropertyPositiveAccessRules.PropertyId.HasValue || PropertyPositiveAccessRules.IsReadOnly)
                    return;

                AddChangedValue(PropertyPositiveAccessRules, value);
                NotifyPropertyChanged("PositiveAccessRules");
            }
        }

        public BACnetPropertyObjectString PropertyPositiveAccessRules
        {
            get { return TypedInstance.PositiveAccessRules; }
        }

        /// <summary>
        /// Raises the base notifications first and then one per value here, so bound views reread
        /// every value, pending edits included.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("GlobalIdentifier");
            NotifyPropertyChanged("Accompaniment");
            NotifyPropertyChanged("Enable");
            NotifyPropertyChanged("NegativeAccessRules");
            NotifyPropertyChanged("PositiveAccessRules");
        }
    }
}

/*
 * Exposes the properties of a BACnet program object to a detail view. Each value property returns
 * a pending edit first, then the value held in the wrapped object's property, then a default.
 * Setters record edits through AddChangedValue and notify only for existing, writable properties
 * with a PropertyId. The Property... getters hand the typed property objects from the wrapped
 * instance to the view. ProgramState and ProgramChange have no setter here, and NotifyAll
 * re-announces the program-specific names after the base class's.
 */
using SyveTor.Model.BACnet;

using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Diese Klasse ist die spezialisierte Datenquelle (DataContext) für die Detail-Anzeige des BACnetObjectProgracm.
    /// </summary>
    public class DetailViewControllerBACnetProgram : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copies the device's support for multi-property reads from bacObj once, at construction.
        /// The bool is a value copy, so later changes to that flag on bacObj are not seen here.
        /// </summary>
        public DetailViewControllerBACnetProgram(BACnetObjectProgram bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }


        #region Fields

        private readonly bool _deviceSupportsReadPropMultiple;

        #endregion

        #region Properties

        /// <summary>
        /// Instance cast to the program type. It is null for any other type, and every Property...
        /// getter below dereferences it, so they need Instance to be a BACnetObjectProgram.
        /// </summary>
        private BACnetObjectProgram TypedInstance
        {
            get { return Instance as BACnetObjectProgram; }
        }

        public string DescriptionOfHalt
        {
            // Returns a pending edit first, then the property's Value when both the property and
            // its Value exist, and otherwise an empty string. The other string properties in this
            // class read in the same order.
            get
            {
                string changedVal;
                if (TryGetChangedValueString(PropertyDescriptionOfHalt, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyDescriptionOfHalt != null && PropertyDescriptionOfHalt.Value != null)
                    {
                        return PropertyDescriptionOfHalt.Value;
                    }
                }
                return string.Empty;
            }
            // The edit is only recorded and announced when the instance and property exist, the
            // property has a PropertyId and it is not read-only. Otherwise the value is dropped
            // without notice, and every setter in this class uses the same guard.
            set
            {
                if (Instance != null && PropertyDescriptionOfHalt != null)
                {
                    if (PropertyDescriptionOfHalt.PropertyId != null && !PropertyDescriptionOfHalt.IsReadOnly)
                    {
                        AddChangedValue(PropertyDescriptionOfHalt, value);
                        NotifyPropertyChanged("DescriptionOfHalt");
                    }
                }
            }
        }

        /// <summary>
        /// Hands out the typed property object that the value property above uses for its edit
        /// lookup, its guard and its fallback value.
        /// </summary>
        public BACnetPropertyObjectString PropertyDescriptionOfHalt
        {
            get { return TypedInstance.DescriptionOfHalt; }
        }

        public string InstanceOf
        {
            get
            {
                string changedVal;
                if (TryGetChangedValueString(PropertyInstanceOf, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyInstanceOf != null && PropertyInstanceOf.Value != null)
                    {
                        return PropertyInstanceOf.Value;
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyInstanceOf != null)
                {
                    if (PropertyInstanceOf.PropertyId != null && !PropertyInstanceOf.IsReadOnly)
                    {
                        AddChangedValue(PropertyInstanceOf, value);
                        NotifyPropertyChanged("InstanceOf");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyInstanceOf
        {
            get { return TypedInstance.InstanceOf; }
        }

        public string ProgramLocation
        {
            get
            {
                string changedVal;
                if (TryGetChangedValueString(PropertyProgramLocation, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyProgramLocation != null && PropertyProgramLocation.Value != null)
                    {
                        return PropertyProgramLocation.Value;
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Instance != null && PropertyProgramLocation != null)
                {
                    if (PropertyProgramLocation.PropertyId != null && !PropertyProgramLocation.IsReadOnly)
                    {
                        AddChangedValue(PropertyProgramLocation, value);
                        NotifyPropertyChanged("ProgramLocation");
                    }
                }
            }
        }

        public BACnetPropertyObjectString PropertyProgramLocation
        {
            get { return TypedInstance.ProgramLocation; }
        }

        /// <summary>
        /// A missing OutOfService property reads as false, and a pending edit still takes
        /// precedence over the stored value.
        /// </summary>
        public bool OutOfService
        {
            get
            {
                bool changedVal;
                if (TryGetChangedValueBool(PropertyOutOfService, out changedVal))
                {
                    return changedVal;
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
                if (Instance != null && PropertyOutOfService != null)
                {
                    if (PropertyOutOfService.PropertyId != null && !PropertyOutOfService.IsReadOnly)
                    {
                        AddChangedValue(PropertyOutOfService, value);
                        NotifyPropertyChanged("OutOfService");
                    }
                }
            }
        }

        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get { return TypedInstance.OutOfService; }
        }

        /// <summary>
        /// There is no setter, so ProgramState can be shown but not edited through this controller.
        /// A pending edit recorded for it elsewhere would still be returned first, and a missing
        /// property reads as 0.
        /// </summary>
        public int ProgramState
        {
            get
            {
                int changedVal;
                if (TryGetChangedValueInt(PropertyProgramState, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyProgramState != null)
                    {
                        return PropertyProgramState.Value;
                    }
                }
                return 0;
            }
        }

        public BACnetPropertyObjectInt PropertyProgramState
        {
            get { return TypedInstance.ProgramState; }
        }

        /// <summary>
        /// Also has no setter here. A pending edit is returned first, then the property's value,
        /// and 0 when the property is missing.
        /// </summary>
        public int ProgramChange
        {
            get
            {
                int changedVal;
                if (TryGetChangedValueInt(PropertyProgramChange, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyProgramChange != null)
                    {
                        return PropertyProgramChange.Value;
                    }
                }
                return 0;
            }
        }

        public BACnetPropertyObjectInt PropertyProgramChange
        {
            get { return TypedInstance.ProgramChange; }
        }

        /// <summary>
        /// ReasonForHalt is editable under the same guard as the string properties, and a missing
        /// property reads as 0.
        /// </summary>
        public uint ReasonForHalt
        {
            get
            {
                uint changedVal;
                if (TryGetChangedValueUInt(PropertyReasonForHalt, out changedVal))
                {
                    return changedVal;
                }
                else
                {
                    if (PropertyReasonForHalt != null)
                    {
                        return PropertyReasonForHalt.Value;
                    }
                }
                return 0;
            }
            set
            {
                if (Instance != null && PropertyReasonForHalt != null)
                {
                    if (PropertyReasonForHalt.PropertyId != null && !PropertyReasonForHalt.IsReadOnly)
                    {
                        AddChangedValue(PropertyReasonForHalt, value);
                        NotifyPropertyChanged("ReasonForHalt");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyReasonForHalt
        {
            get { return TypedInstance.ReasonForHalt; }
        }


        #endregion

        #region INotifyPropertyChanged Member

        /// <summary>
        /// Runs the base notifications first, then raises PropertyChanged for the seven
        /// program-specific names. A property added to this class has to be listed here to be
        /// refreshed by NotifyAll.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("DescriptionOfHalt");
            NotifyPropertyChanged("InstanceOf");
            NotifyPropertyChanged("ProgramLocation");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("ProgramState");
            NotifyPropertyChanged("ProgramChange");
            NotifyPropertyChanged("ReasonForHalt");
        }

        #endregion
    }
}

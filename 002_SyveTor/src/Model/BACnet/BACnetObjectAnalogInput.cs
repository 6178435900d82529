/*
 * Extends the shared analog-object model with six properties specific to an analog input: present
 * value, device type, update interval, minimum and maximum present value, and resolution. Each
 * value lives in a readonly wrapper created with its label and exposed through a get-only
 * property. InitExistingPropertiesDictionary lets the base class register its ids first, then adds
 * this class's six to the same ExistingProperties collection. HandlePropCall likewise passes every
 * incoming property to the base handler first and then fills the matching wrapper here. The ids
 * handled by the two classes do not overlap, so each shown id is decoded in only one of the two
 * switches.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    #region BACnetObjectAnalogInput

    /// <summary>
    /// class to handle BACnetbject AnalogInput, as a base for custom object
    /// </summary>
    public class BACnetObjectAnalogInput : BACnetObjectAnalogObject
    {
        /// <summary>
        /// private members
        /// </summary>
        private readonly BACnetPropertyObjectReal _presentValue = new BACnetPropertyObjectReal(PropertyLabel.Present_Value);
        /// <summary>
        /// The wrapper fields are readonly, so they are never replaced. HandlePropCall only changes
        /// their contents, and anything holding a reference keeps seeing current data.
        /// </summary>
        private readonly BACnetPropertyObjectString _deviceType = new BACnetPropertyObjectString(PropertyLabel.Device_Type);
        private readonly BACnetPropertyObjectUInt _updateInterval = new BACnetPropertyObjectUInt(PropertyLabel.Update_Interval);
        private readonly BACnetPropertyObjectReal _minPresValue = new BACnetPropertyObjectReal(PropertyLabel.Min_Pres_Value);
        private readonly BACnetPropertyObjectReal _maxPresValue = new BACnetPropertyObjectReal(PropertyLabel.Max_Pres_Value);
        /// <summary>
        /// Resolution is the one wrapper that HandlePropCall also marks read-only after each
        /// update.
        /// </summary>
        private readonly BACnetPropertyObjectReal _resolution = new BACnetPropertyObjectReal(PropertyLabel.Resolution);

        #region construction

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="baseObject">SolreZo.BACnet.BACnetObjectLibrary.BACnetObject</param>
        /// <param name="currentProject"></param>
        /// <param name="deviceSupportsReadPropMultiple"></param>
        public BACnetObjectAnalogInput(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        #endregion

        /// <summary>
        /// property ids which belong to ObjectType AnalogInput
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                // A new list is built on every read. Because it is private, it is separate from
                // the base class's own private PropertyIds, so each
                // InitExistingPropertiesDictionary registers only its own class's ids.
                return new List<eBACnetPropertyId>
                        {
                            eBACnetPropertyId.PresentValue,
                            eBACnetPropertyId.DeviceType,
                            eBACnetPropertyId.UpdateInterval,
                            eBACnetPropertyId.MinPresValue, 
                            eBACnetPropertyId.MaxPresValue,
                            eBACnetPropertyId.Resolution
                        };
            }
        }

        /// <summary>
        /// readOnly Property PresentValue
        /// </summary>
        public BACnetPropertyObjectReal PresentValue
        {
            get { return _presentValue; }
        }

        /// <summary>
        /// readOnly Property DeviceType
        /// </summary>
        public BACnetPropertyObjectString DeviceType
        {
            get { return _deviceType; }
        }

        /// <summary>
        /// readOnly Property UpdateInterval
        /// </summary>
        public BACnetPropertyObjectUInt UpdateInterval
        {
            get { return _updateInterval; }
        }

        /// <summary>
        /// readOnly Property MinPresValue
        /// </summary>
        public BACnetPropertyObjectReal MinPresValue
        {
            get { return _minPresValue; }
        }

        /// <summary>
        /// readOnly Property MaxPresValue
        /// </summary>
        public BACnetPropertyObjectReal MaxPresValue
        {
            get { return _maxPresValue; }
        }

        /// <summary>
        /// readOnly Property Resolution
        /// </summary>
        public BACnetPropertyObjectReal Resolution
        {
            get { return _resolution; }
        }

        /// <summary>
        /// add all the properties which belongs to ObjectType AnalogInput to the ExistingProperties-Dictionary
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // Runs first so the base class's ids are registered before the six analog-input ids
            // below.
            base.InitExistingPropertiesDictionary();
           
            foreach (var item in PropertyIds)
            {
                // Each id is marked present with the value true, the same way the base registers
                // its fifteen analog ids.
                ExistingProperties.Add(item, true);
            }
            // Raised once after the loop rather than once per id, so listeners see the finished
            // set.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// collects all the properties values which are used
        /// </summary>
        /// <param name="prop">BACnet-Property</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handler sees every property first. Ids it handles, such as limits, events
            // and units, are absent from this switch, and ids listed in neither switch change
            // nothing here.
            base.HandlePropCall(prop);
            var curProp = prop.PropertyId;
            switch (curProp.EnumValue)
            {
                case eBACnetPropertyId.PresentValue:
                    {
                        // Each case follows one order. SetProperties binds the wrapper to the raw
                        // property, its label and Obj, with no list type and no item source. Then
                        // the decoded value is stored, and then the public property name is raised
                        // so bindings re-read it.
                        PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.None, null);
                        // Present value is decoded as a float; the min, max and resolution cases
                        // use the same conversion.
                        PresentValue.Value = prop.DataToFloat;
                        NotifyPropertyChanged("PresentValue");
                        break;
                    }
                case eBACnetPropertyId.DeviceType:
                    {
                        DeviceType.SetProperties(prop, PropertyLabel.Device_Type, Obj, eListType.None, null);
                        DeviceType.Value = prop.DataToString;
                        NotifyPropertyChanged("DeviceType");
                        break;
                    }
                case eBACnetPropertyId.UpdateInterval:
                    {
                        UpdateInterval.SetProperties(prop, PropertyLabel.Update_Interval, Obj, eListType.None, null);
                        // Update interval is decoded as an unsigned integer through DataToUint.
                        UpdateInterval.Value = prop.DataToUint;
                        NotifyPropertyChanged("UpdateInterval");
                        break;
                    }
                case eBACnetPropertyId.MinPresValue:
                    {
                        MinPresValue.SetProperties(prop, PropertyLabel.Min_Pres_Value, Obj, eListType.None, null);
                        MinPresValue.Value = prop.DataToFloat;
                        NotifyPropertyChanged("MinPresValue");
                        break;
                    }
                case eBACnetPropertyId.MaxPresValue:
                    {
                        MaxPresValue.SetProperties(prop, PropertyLabel.Max_Pres_Value, Obj, eListType.None, null);
                        MaxPresValue.Value = prop.DataToFloat;
                        NotifyPropertyChanged("MaxPresValue");
                        break;
                    }
                case eBACnetPropertyId.Resolution:
                    {
                        Resolution.SetProperties(prop, PropertyLabel.Resolution, Obj, eListType.None, null);
                        Resolution.Value = prop.DataToFloat;
                        // Set after SetProperties, so this is the flag the wrapper holds when the
                        // handler returns. No other case here touches IsReadOnly.
                        Resolution.IsReadOnly = true;
                        NotifyPropertyChanged("Resolution");
                        break;
                    }
            }
        }
    }

    #endregion BACnetObjectAnalogInput
}

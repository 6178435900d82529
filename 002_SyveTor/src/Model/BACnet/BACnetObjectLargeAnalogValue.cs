/*
 * Models a BACnet large analog value object on top of the large analog object base, keeping one
 * wrapper each for the present value, priority array and relinquish default. After the base
 * initialisation, the three property ids are registered as existing. When a property read arrives,
 * the base handles it first. If the id is one of these three, the matching wrapper is filled from
 * the property data and a change notification is raised under that wrapper's name.
 */
using System.Collections.Generic;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectLargeAnalogValue : BACnetObjectLargeAnalogObject
    {
        /// <summary>
        /// The three wrappers are created once and are never reassigned, so anything bound through
        /// the getters keeps the same instances while HandlePropCall updates their contents.
        /// </summary>
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectDouble _relinquishDefault = new BACnetPropertyObjectDouble(PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectDouble _presenValue = new BACnetPropertyObjectDouble(PropertyLabel.Present_Value);

        public BACnetObjectLargeAnalogValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Builds a new three-item list on each read; only InitExistingPropertiesDictionary
        /// enumerates it.
        /// </summary>
        private IEnumerable<SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId>
                    {
                        SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PresentValue, SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PriorityArray,
                        SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.RelinquishDefault
                    };
            }
        }

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get
            {
                return _priorityArray;
            }
        }

        public BACnetPropertyObjectDouble RelinquishDefault
        {
            get
            {
                return _relinquishDefault;
            }
        }

        public BACnetPropertyObjectDouble PresentValue
        {
            get
            {
                return _presenValue;
            }
        }

        /// <summary>
        /// The base entries are registered first, then these three ids are added as true, followed
        /// by a single notification for the whole collection.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            //enable all Main properties
            base.InitExistingPropertiesDictionary();
            foreach (SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId id in PropertyIds)
                ExistingProperties.Add(id, true);
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop)
        {
            // The base handler runs before the switch, and ids other than these three fall through
            // with no further action here.
            base.HandlePropCall(prop);

            var id = prop.PropertyId;
            switch (id.EnumValue)
            {
                case SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PriorityArray:
                    // Receiving a priority array marks the present value as commandable before the
                    // two wrappers are linked.
                    PresentValue.IsCommandable = true;
                    var priority = prop.DataToPriorityArray;
                    // GetItemsSourcePriorityArray fills dgSource from the decoded array, and the
                    // result becomes the editable list's items.
                    var dgSource = new List<KeyValueObject>();
                    GetItemsSourcePriorityArray(dgSource, priority);
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, dgSource);
                    PriorityArray.Value = priority;
                    // Gives the priority array wrapper a reference to the same present value
                    // wrapper this object exposes.
                    PriorityArray.PresentValue = PresentValue;
                    //give the column information for CreatePriorityArray
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                        {
                            new DataGridColumInfo {PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true}, new DataGridColumInfo {PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true}
                        };
                    NotifyPropertyChanged("PriorityArray");
                    break;
                case SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj);
                    // The raw data is converted with DataToDouble, as it is for the present value
                    // below.
                    RelinquishDefault.Value = prop.DataToDouble;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
                    PresentValue.Value = prop.DataToDouble;
                    NotifyPropertyChanged("PresentValue");
                    break;
            }
        }
    }
}

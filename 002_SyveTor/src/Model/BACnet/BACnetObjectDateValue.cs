/*
 * Wraps a library BACnet object as a date-value model whose five typed property holders are
 * created once and then updated in place. InitExistingPropertiesDictionary marks their ids as
 * present on top of the base entries. HandlePropCall sends each incoming property, by its id, to
 * the matching holder. It decodes the data as a date, a boolean or a priority array and raises a
 * change notification named after the public accessor. When a priority array arrives, the
 * present-value holder is marked commandable and linked to the array holder.
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectDateValue : BACnetObject
    {
        /// <summary>
        /// The fields are readonly, so every accessor and the priority-array link always point at
        /// the same holder instances that HandlePropCall fills.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetDate _presentValue = new BACnetPropertyObjectBACnetDate(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectBACnetDate _relinquishDefault = new BACnetPropertyObjectBACnetDate(PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);

        public BACnetObjectDateValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple) { }

        /// <summary>
        /// A new list is built on each read; these ids are the ones this class reports as existing,
        /// beyond whatever the base registers.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds => new List<eBACnetPropertyId>
            {
                eBACnetPropertyId.PresentValue,
                eBACnetPropertyId.OutOfService,
                eBACnetPropertyId.EventState,
                eBACnetPropertyId.PriorityArray,
                eBACnetPropertyId.RelinquishDefault
            };

        public BACnetPropertyObjectBACnetDate PresentValue => _presentValue;

        public BACnetPropertyObjectBACnetDate RelinquishDefault => _relinquishDefault;

        public BACnetPropertyObjectBool OutOfService => _outOfService;

        public BACnetPropertyObjectInt EventState => _eventState;

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray => _priorityArray;

        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }
            // The notification name is a literal string and must match the ExistingProperties
            // member for bound views to refresh.
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handles its shared properties first; the switch then covers only the ids
            // specific to this object type.
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.None);
                    PresentValue.Value = prop.DataToBACnetDate;
                    NotifyPropertyChanged("PresentValue");
                    break;

                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj, eListType.None);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;

                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;

                case eBACnetPropertyId.PriorityArray:
                    // The present value counts as commandable only once a priority array has been
                    // read, whatever its contents.
                    PresentValue.IsCommandable = true;
                    var prioColl = prop.DataToPriorityArray;
                    var itemsource = new List<KeyValueObject>();
                    // Fills itemsource from prioColl so the grid rows reflect the array just
                    // decoded.
                    GetItemsSourcePriorityArray(itemsource, prioColl);
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, itemsource);
                    PriorityArray.Value = prioColl;
                    // Both holders share the same present-value instance, so a later PresentValue
                    // update is seen through the array holder too, whatever order the two
                    // properties arrive in.
                    PriorityArray.PresentValue = PresentValue;
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                            {
                                new DataGridColumInfo {PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true},
                                new DataGridColumInfo {PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true}
                            };
                    NotifyPropertyChanged("PriorityArray");
                    break;

                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj, eListType.None);
                    RelinquishDefault.Value = prop.DataToBACnetDate;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
            }
        }
    }
}

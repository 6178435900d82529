/*
 * Holds the present value, priority array and relinquish default of an analog value object as
 * display properties, on top of the analog base class. InitExistingPropertiesDictionary registers
 * these three property IDs after the base entries. HandlePropCall hands each incoming property to
 * the base first, then fills the matching field from the decoded data and raises a change
 * notification. Receiving the priority array also marks the present value as commandable and links
 * it to the array.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectAnalogValue : BACnetObjectAnalogObject
    {
        /// <summary>
        /// The fields are created once with their labels and updated in place by HandlePropCall, so
        /// the getters always return the same instances and holders of a reference see later
        /// updates.
        /// </summary>
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectReal _relinquishDefault = new BACnetPropertyObjectReal(PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectReal _presenValue = 
            new BACnetPropertyObjectReal(PropertyLabel.Present_Value);

        public BACnetObjectAnalogValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject,deviceSupportsReadPropMultiple)
        {}

        /// <summary>
        /// A new list is built on each access; every ID in it has a matching case in
        /// HandlePropCall.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                           {
                               eBACnetPropertyId.PresentValue, eBACnetPropertyId.PriorityArray,
                               eBACnetPropertyId.RelinquishDefault
                           };
            }
        }
        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        public BACnetPropertyObjectReal RelinquishDefault
        {
            get { return _relinquishDefault; }
        }

        public BACnetPropertyObjectReal PresentValue
        {
            get { return _presenValue; }
        }

        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            foreach (var propertyId in PropertyIds)
            {
                // Each ID is marked as existing with true; the entries added by the base call
                // above come first.
                ExistingProperties.Add(propertyId, true);
            }

            // One notification is raised after all additions rather than one per ID.
            NotifyPropertyChanged("ExistingProperties");
        }
        public override void HandlePropCall(SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop)
        {
            // The base handles common properties first; IDs other than the three below get only
            // that base handling.
            base.HandlePropCall(prop);

            var propertyId = prop.PropertyId;

            switch (propertyId.EnumValue)
            {
                case eBACnetPropertyId.PriorityArray:
                    // Receiving the priority array is what marks the present value as commandable.
                    // The field exists from construction, so this works even if Present_Value has
                    // not arrived yet.
                    PresentValue.IsCommandable = true;
                    var l = prop.DataToPriorityArray;
                    var list = new List<KeyValueObject>();
                    // The list starts empty, is passed with the decoded array to
                    // GetItemsSourcePriorityArray, and is then given to SetProperties as the items
                    // of an editable list.
                    GetItemsSourcePriorityArray(list, l);
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, list);
                    PriorityArray.Value = l;
                    // Gives the priority array a reference to this object's PresentValue instance.
                    PriorityArray.PresentValue = PresentValue;
                    // The grid shows two read-only columns, bound to each row's Key and Value and
                    // headed by the Prio and Wert resource strings.
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                                                              {
                                                                  new DataGridColumInfo
                                                                  {
                                                                      PropertyName = "Key",
                                                                      Header = Resources.Prio,
                                                                      IsReadOnly = true
                                                                  },
                                                                  new DataGridColumInfo
                                                                  {
                                                                      PropertyName = "Value",
                                                                      Header = Resources.Wert,
                                                                      IsReadOnly = true
                                                                  }
                                                              };
                    NotifyPropertyChanged("PriorityArray");
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj);
                    // The property data is decoded as a float, matching the real-typed field.
                    RelinquishDefault.Value = prop.DataToFloat;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
                    PresentValue.Value = prop.DataToFloat;
                    NotifyPropertyChanged("PresentValue");
                    break;
            }
        }
    }
}

/*
 * Extends the binary object model with four more properties of a binary value object: minimum off
 * and on times, a priority array and a relinquish default. InitExistingPropertiesDictionary marks
 * these four as present after the base entries. HandlePropCall passes each property read to the
 * base first. It then fills the matching wrapper with metadata for display and editing, stores the
 * decoded value and raises a change notification. A received priority array makes the present
 * value commandable and links it to the array. The relinquish default choices are labeled with
 * whatever active and inactive texts the object holds at that moment.
 */
using System.Collections.Generic;

using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectBinaryValue : BACnetObjectBinaryObject
    {
        /// <summary>
        /// Each wrapper is created once with its label and kept for the object's lifetime.
        /// HandlePropCall refills the same instance on every read, so bindings to these properties
        /// stay attached.
        /// </summary>
        private readonly BACnetPropertyObjectUInt _minimumOffTime = new BACnetPropertyObjectUInt(SyveTor.StringTables.PropertyLabel.Minimum_Off_Time);
        private readonly BACnetPropertyObjectUInt _minimumOnTime = new BACnetPropertyObjectUInt(SyveTor.StringTables.PropertyLabel.Minimum_On_Time);
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(SyveTor.StringTables.PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectInt _relinquishDefault = new BACnetPropertyObjectInt(SyveTor.StringTables.PropertyLabel.Relinquish_Default);

        public BACnetObjectBinaryValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// A new list is built on each get. Its order is the order in which
        /// InitExistingPropertiesDictionary adds the identifiers.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
						   {
							   eBACnetPropertyId.MinimumOffTime
							   , eBACnetPropertyId.MinimumOnTime
							   , eBACnetPropertyId.PriorityArray
							   , eBACnetPropertyId.RelinquishDefault
						   };
            }
        }

        public BACnetPropertyObjectUInt MinimumOffTime
        {
            get { return _minimumOffTime; }
        }

        public BACnetPropertyObjectUInt MinimumOnTime
        {
            get { return _minimumOnTime; }
        }

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        public BACnetPropertyObjectInt RelinquishDefault
        {
            get { return _relinquishDefault; }
        }

        public override void InitExistingPropertiesDictionary()
        {
            // Base entries go in first. Then each of the four identifiers is marked present, and
            // one "ExistingProperties" notification covers the whole batch.
            base.InitExistingPropertiesDictionary();
            foreach (eBACnetPropertyId propId in PropertyIds)
            {
                ExistingProperties.Add(propId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handles the properties it knows before the cases below run. An identifier
            // matched by no case needs no further work here.
            base.HandlePropCall(prop);
            BACnetPropertyId pId = prop.PropertyId;
            switch (pId.EnumValue)
            {
                case eBACnetPropertyId.MinimumOffTime:
                    MinimumOffTime.SetProperties(prop, SyveTor.StringTables.PropertyLabel.Minimum_Off_Time
                    , Obj, eListType.None, null);
                    MinimumOffTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("MinimumOffTime");
                    break;
                case eBACnetPropertyId.MinimumOnTime:
                    MinimumOnTime.SetProperties(prop, SyveTor.StringTables.PropertyLabel.Minimum_On_Time
                    , Obj, eListType.None, null);
                    MinimumOnTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("MinimumOnTime");
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // A readable priority array means the present value can be commanded, so
                    // PresentValue is flagged before it is linked to the array below.
                    PresentValue.IsCommandable = true;
                    List<object> data = prop.DataToPriorityArray;
                    List<KeyValueObject> itemSource = new List<KeyValueObject>();
                    // Builds the key-value rows for the editable list from the decoded entries.
                    // Value keeps the raw decoded list, while the rows feed a grid whose priority
                    // and value columns are both read-only.
                    GetItemsSourcePriorityArray(itemSource, data);
                    PriorityArray.SetProperties(prop, SyveTor.StringTables.PropertyLabel.Priority_Array
                        , Obj, eListType.EditableList, itemSource);
                    PriorityArray.Value = data;
                    PriorityArray.PresentValue = PresentValue;
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo{PropertyName = "Key", Header = StringTables.Resources.Prio, IsReadOnly = true},
                        new DataGridColumInfo{PropertyName = "Value", Header = StringTables.Resources.Wert, IsReadOnly = true}
                    };
                    NotifyPropertyChanged("PriorityArray");
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    // The columns are set before SetProperties, which receives every binary
                    // present value as a drop-down item.
                    RelinquishDefault.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo{PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true},
                        new DataGridColumInfo{PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true}
                    };
                    RelinquishDefault.SetProperties(prop, SyveTor.StringTables.PropertyLabel.Relinquish_Default
                        , Obj, eListType.DropDownBox, GetAllBACnetBinaryPV());
                    // Key 0 is relabeled with the inactive text and key 1 with the active text,
                    // taken as they stand when this property arrives. Any other key keeps the
                    // description it came with.
                    foreach (KeyValueObject kvo in RelinquishDefault.ItemsSource)
                    {
                        switch (kvo.Key)
                        {
                            case 0:
                                kvo.Value = InactiveText.Value;
                                break;
                            case 1:
                                kvo.Value = ActiveText.Value;
                                break;
                        }
                    }
                    // The stored value is the raw enumerated number, 0 or 1 for a binary value,
                    // which matches the Key of the relabeled items above.
                    RelinquishDefault.Value = prop.DataToEnumerated;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
            }
        }
    }
}

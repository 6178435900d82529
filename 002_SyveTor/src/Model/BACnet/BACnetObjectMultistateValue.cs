/*
 * Adds four properties to a multistate BACnet object model: priority array, relinquish default,
 * alarm values and fault values. Each property lives in a readonly wrapper created with the
 * instance and exposed through a getter. InitExistingPropertiesDictionary marks the four ids as
 * present after the base entries. HandlePropCall first lets the base class handle shared
 * properties, then sends a received property by id into the matching wrapper, sets up its grid
 * columns and list options, and raises a change notification so bindings refresh.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectMultistateValue : BACnetObjectMultistateObject
    {
        #region Private Fields

        /// <summary>
        /// The wrappers are readonly, so HandlePropCall only changes their contents and never swaps
        /// the instances that bindings hold.
        /// </summary>
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectUInt _relinquishDefault = new BACnetPropertyObjectUInt(PropertyLabel.Relinquish_Default);

        private readonly BACnetPropertyObjectListUInt _alarmValues = new BACnetPropertyObjectListUInt(PropertyLabel.Alarm_Values);
        private readonly BACnetPropertyObjectListUInt _faultValues = new BACnetPropertyObjectListUInt(PropertyLabel.Fault_Values);

        #endregion

        #region constructors

        public BACnetObjectMultistateValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        #endregion

        #region Get / Set

        /// <summary>
        /// Builds a new list on every read. It names the property ids this class adds on top of the
        /// base object.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                var returnValue = new List<eBACnetPropertyId> { eBACnetPropertyId.PriorityArray, eBACnetPropertyId.RelinquishDefault, eBACnetPropertyId.AlarmValues, eBACnetPropertyId.FaultValues };
                return returnValue;
            }
        }

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        public BACnetPropertyObjectUInt RelinquishDefault
        {
            get { return _relinquishDefault; }
        }

        public BACnetPropertyObjectListUInt AlarmValues
        {
            get { return _alarmValues; }
        }

        public BACnetPropertyObjectListUInt FaultValues
        {
            get { return _faultValues; }
        }

        #endregion

        #region public methods

        public override void InitExistingPropertiesDictionary()
        {
            // The base call comes first so the inherited entries are in place before these four
            // ids are added.
            base.InitExistingPropertiesDictionary();
            foreach (var p in PropertyIds) ExistingProperties.Add(p, true);
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop)
        {
            base.HandlePropCall(prop);

            // Any id not listed here gets only the base handling above.
            switch (prop.PropertyId.EnumValue)
            {
                //Prio-Array
                case eBACnetPropertyId.PriorityArray:
                    // A received priority array shows the present value can be commanded, so the
                    // flag is set before the wrapper is filled.
                    PresentValue.IsCommandable = true;
                    var items = prop.DataToPriorityArray;

                    var returnValue = new List<KeyValueObject>();
                    // Fills the empty returnValue list with key/value rows built from the decoded
                    // items, which become the grid's item source.
                    BACnetObject.GetItemsSourcePriorityArray(returnValue, items);
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, returnValue);

                    PriorityArray.Value = items;
                    // Gives the priority array wrapper the same PresentValue instance this object
                    // exposes, so both refer to one object.
                    PriorityArray.PresentValue = PresentValue;
                    // Both columns are read-only, so the priority and value cells cannot be edited
                    // directly in the grid.
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true },
                        new DataGridColumInfo { PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true }
                    };
                    NotifyPropertyChanged("PriorityArray");
                    break;

                //Relinquish_Default
                case eBACnetPropertyId.RelinquishDefault:
                    // A scalar value, so there is no list type and a null item source.
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default,Obj, eListType.None, null);
                    RelinquishDefault.Value = prop.DataToUint;

                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case eBACnetPropertyId.AlarmValues:
                    // Stores the decoded unsigned list, shows it in one editable column, builds
                    // the rows with SetUIntListItemsSource, and lets the user add and remove
                    // entries, each new one starting at 1.
                    var v = prop.DataToUintList;
                    AlarmValues.Value = v;
                    AlarmValues.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = Resources.Value, IsReadOnly = false }
                    };

                    var returnValue2 = SetUIntListItemsSource(v);
                    AlarmValues.SetProperties(prop, PropertyLabel.Alarm_Values, Obj, eListType.EditableList, returnValue2);
                    AlarmValues.CanAddAndRemove = true;
                    AlarmValues.DefaultEntryValue = 1;

                    NotifyPropertyChanged("AlarmValues");
                    break;
                case eBACnetPropertyId.FaultValues:
                    // Same steps as the alarm values case, applied to the fault values wrapper.
                    var v2 = prop.DataToUintList;
                    FaultValues.Value = v2;
                    FaultValues.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo { PropertyName = "Key", Header = Resources.Value, IsReadOnly = false }
                    };

                    var returnValue3 = SetUIntListItemsSource(v2);
                    FaultValues.SetProperties(prop, PropertyLabel.Fault_Values, Obj, eListType.EditableList, returnValue3);
                    FaultValues.CanAddAndRemove = true;
                    FaultValues.DefaultEntryValue = 1;

                    NotifyPropertyChanged("FaultValues");
                    break;
            }
        }

        #endregion

    }
}

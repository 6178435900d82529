/*
 * Wraps a library BACnet object as a time-pattern-value model with present value, out-of-service,
 * event state, priority array and relinquish default. These five ids are added to
 * ExistingProperties after the base entries. HandlePropCall fills the matching property object as
 * each read arrives and raises a change notification under its name. Event state goes through the
 * shared HandleEventStateIntProperty helper instead of the switch. When Priority_Array is read,
 * PresentValue is marked commandable and the priority array object is handed the present value
 * object.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectTimePatternValue : BACnetObject
    {
        #region --- Properties ---
        /// <summary>
        /// This list drives InitExistingPropertiesDictionary. EventState is in it even though the
        /// switch below has no case for it.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                           {
                               eBACnetPropertyId.PresentValue,
                               eBACnetPropertyId.OutOfService,
                               eBACnetPropertyId.EventState,
                               eBACnetPropertyId.PriorityArray,
                               eBACnetPropertyId.RelinquishDefault
                           };
            }
        }

        #region --- BACnet-Properties ---

        #region --- Present Value ---

        /// <summary>
        /// Present value and relinquish default both hold BACnet time values and are decoded with
        /// DataToBACnetTime.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetTime _presentValue = new BACnetPropertyObjectBACnetTime(PropertyLabel.Present_Value);

        public BACnetPropertyObjectBACnetTime PresentValue
        {
            get { return _presentValue;  }
        }

        #endregion

        #region --- Relinquish Default ---

        private readonly BACnetPropertyObjectBACnetTime _relinquishDefault = new BACnetPropertyObjectBACnetTime(PropertyLabel.Relinquish_Default);

        public BACnetPropertyObjectBACnetTime RelinquishDefault
        {
            get { return _relinquishDefault; }

        }

        #endregion

        #region --- Out_Of_Service ---

        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }

        }

        #endregion

        #region --- Event_State ---

        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);

        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        #endregion

        #region --- Priority_Array ---
        /// <summary>
        /// khm, this is a property of all commandable objects
        /// </summary>
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        #endregion
        #endregion --- BACnet-Properties ---

        #endregion --- Properties ---

        #region --- Construction ---

        public BACnetObjectTimePatternValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        #endregion
        #region --- Methods & Functions ---

        /// <summary>
        /// The base entries are filled first, then these five ids are added, then one notification
        /// is raised for the dictionary.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            foreach (var propId in PropertyIds)
            {
                ExistingProperties.Add(propId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);

            // Event state is handled before the switch by a shared helper that takes the target
            // property object and Obj. The switch then ignores this id.
            if (prop.PropertyId.EnumValue == eBACnetPropertyId.EventState)
            {
                HandleEventStateIntProperty(prop, _eventState, Obj);
            }

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.OutOfService:
                    _outOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj);
                    _outOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                // Present value's commandable flag is not touched here. It is set only when
                // Priority_Array arrives.
                case eBACnetPropertyId.PresentValue:
                    _presentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
                    _presentValue.Value = prop.DataToBACnetTime;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    _relinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj);
                    _relinquishDefault.Value = prop.DataToBACnetTime;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                // Receiving Priority_Array is what marks PresentValue commandable. This branch is
                // the only place in this class that sets that flag.
                case eBACnetPropertyId.PriorityArray:

                    // Set Commandable and value-dependant writable
                    _presentValue.IsCommandable = true;

                    // Read Priority_Array
                    var value = prop.DataToPriorityArray;
                    var propItemsSource = new List<KeyValueObject>();
                    // Builds the display rows from the decoded priority array into
                    // propItemsSource. This must happen before SetProperties, which takes that
                    // list as its items source.
                    GetItemsSourcePriorityArray(propItemsSource, value);
                    // Pass values to property object
                    _priorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, propItemsSource);
                    _priorityArray.Value = value;
                    _priorityArray.PresentValue = _presentValue; // Special handling while writing
                    _priorityArray.UsePattern = true;
                    // Key holds the priority level and Value the entry at that level. Both are
                    // read-only in the grid.
                    _priorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                        {
                            new DataGridColumInfo {PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true},
                            new DataGridColumInfo {PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true}
                        };
                    NotifyPropertyChanged("PriorityArray");
                    break;
            }
        }
        #endregion
    }
}

/*
 * Models a BACnet date-time value object: it holds the object's present value, relinquish default,
 * UTC flag, out-of-service flag, event state and priority array, each wrapped in a labelled
 * property object that the UI can bind to. InitExistingPropertiesDictionary registers these
 * property ids on top of the base object's own set. Each decoded property read is passed to
 * HandlePropCall, which lets the base class handle it first and then stores the value and raises a
 * change notification. Receiving a priority array also marks the present value as commandable and
 * links the two.
 */
using System.Collections;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Class BACnetObjectDateTimeValue
    /// </summary>
    public class BACnetObjectDateTimeValue : BACnetObject
    {
        //#############################--private objects--#############################
        #region Private properties
        private readonly BACnetPropertyObjectBACnetDateTime _presentValue = new BACnetPropertyObjectBACnetDateTime(StringTables.PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectBACnetDateTime _relinquishDefault = new BACnetPropertyObjectBACnetDateTime(
            StringTables.PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectBool _isUtc = new BACnetPropertyObjectBool(StringTables.PropertyLabel.Is_UTC);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(StringTables.PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(StringTables.PropertyLabel.Priority_Array);
        #endregion

        /// <summary>
        /// A new list is built on every access. The property is private, so the base class
        /// registers its own ids separately and this list only adds the ids specific to this object
        /// type.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds { get { return new List<eBACnetPropertyId>
        {
            eBACnetPropertyId.PresentValue,
            eBACnetPropertyId.OutOfService,
            eBACnetPropertyId.EventState,
            eBACnetPropertyId.PriorityArray,
            eBACnetPropertyId.RelinquishDefault,
            eBACnetPropertyId.IsUtc
        };
        }}

        //#############################--public Properties--#############################
        #region Public Properties
        /// <summary>
        /// Property PresentValue.
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime PresentValue { get { return _presentValue; } }
        /// <summary>
        /// Property RelinquishDefault.
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime RelinquishDefault { get { return _relinquishDefault; } }
        /// <summary>
        /// Property IsUtc.
        /// </summary>
        public BACnetPropertyObjectBool IsUtc { get { return _isUtc; } }
        /// <summary>
        /// Property OutOfService.
        /// </summary>
        public BACnetPropertyObjectBool OutOfService { get { return _outOfService; } }
        /// <summary>
        /// Property EventState.
        /// </summary>
        public BACnetPropertyObjectInt EventState { get { return _eventState; } }
        /// <summary>
        /// Property PriorityArray.
        /// </summary>
        public BACnetPropertyObjectListObjectPriorityArray PriorityArray { get { return _priorityArray; } }

        #endregion

        //#############################--constructors and initialize--#############################
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BACnetObjectDateTimeValue"/> class.
        /// </summary>
        /// <param name="baseObject">The BACnetObject of the base.</param>
        /// <param name="currentProject">The selected project.</param>
        /// <param name="deviceSupportsReadPropMultiple">If set to 'true' device supports the read-property-multiple service.'</param>
        public BACnetObjectDateTimeValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        #endregion
        /// <summary>
        /// Called to populate ExistingProperties. The base registration runs first, and then each
        /// id below is added with the value true.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var eBACnetPropertyId in PropertyIds)
            {
                // These ids go into the same collection as the base pass, so an id listed both
                // here and by the base class would be added twice.
                ExistingProperties.Add(eBACnetPropertyId, true);
            }
            // Raised once, after every id has been added, so bindings refresh a single time per
            // initialisation.
            NotifyPropertyChanged("ExistingProperties");
        }
        //#############################--Handle Property Call--#############################
        #region Handle Property Call
        /// <summary>
        /// Handles the single call of a property.
        /// </summary>
        /// <param name="prop">Interpreted property.</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handler runs before the switch, so common properties are already processed
            // when the type-specific ones below are handled.
            base.HandlePropCall(prop);

            // Property ids not listed in this switch are left to the base handler and change
            // nothing here.
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, StringTables.PropertyLabel.Present_Value, Obj);
                    // Present value and relinquish default are both decoded with
                    // DataToBACnetDateTime, so they share one representation.
                    PresentValue.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, StringTables.PropertyLabel.Relinquish_Default, Obj);
                    RelinquishDefault.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case eBACnetPropertyId.IsUtc:
                    IsUtc.SetProperties(prop, StringTables.PropertyLabel.Is_UTC, Obj);
                    IsUtc.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("IsUtc");
                    break;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, StringTables.PropertyLabel.Out_Of_Service, Obj);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.EventState:
                    // Event state is delegated to the shared helper, which receives the wrapper
                    // and Obj rather than having the value set here.
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // Receiving a priority array at all is what flags the present value as
                    // commandable; objects that never report Priority_Array keep the default flag.
                    if (PresentValue != null) PresentValue.IsCommandable = true;
                    var val = prop.DataToPriorityArray;
                    var items = new List<KeyValueObject>();
                    // GetItemsSourcePriorityArray fills the empty list from the decoded array, and
                    // the result becomes the editable list's item source.
                    GetItemsSourcePriorityArray(items, val);
                    PriorityArray.SetProperties(prop, StringTables.PropertyLabel.Priority_Array, Obj, eListType.EditableList, items);
                    PriorityArray.Value = val;
                    // Links the priority array to this object's present value wrapper, so the
                    // priority array property has access to the value it commands.
                    PriorityArray.PresentValue = PresentValue;
                    // Both columns are read-only: the priority slot number as Key and its content
                    // as Value.
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
						{
							new DataGridColumInfo {PropertyName = "Key", Header = StringTables.Resources.Prio, IsReadOnly = true},
							new DataGridColumInfo {PropertyName = "Value", Header = StringTables.Resources.Wert, IsReadOnly = true}
						};
                    NotifyPropertyChanged("PriorityArray");
                    break;
            }
        }
        #endregion
    }
}

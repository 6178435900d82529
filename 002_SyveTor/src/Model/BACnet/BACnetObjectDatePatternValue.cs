/*
 * Wraps a base-library BACnet object as a date-pattern value object with five BACnet properties,
 * including a present value, a relinquish default and a priority array.
 * InitExistingPropertiesDictionary adds these ids to the base set. HandlePropCall decodes each
 * incoming property into its bindable property object after the base has seen it. Receiving the
 * priority array also marks the present value as commandable. It links the array object to the
 * present-value object and sets pattern mode for it. Event state is left to an inherited helper
 * instead of being decoded here.
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectDatePatternValue : BACnetObject
    {
        /// <summary>
        /// Both the present value and the relinquish default hold BACnet dates and are decoded with
        /// DataToBACnetDate.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetDate _presentValue = new BACnetPropertyObjectBACnetDate(StringTables.PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectBACnetDate _relinquishDefault = new BACnetPropertyObjectBACnetDate(StringTables.PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(StringTables.PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Event_State);
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(StringTables.PropertyLabel.Priority_Array);


        #region Properties
        
        /// <summary>
        /// This list holds the ids flagged as existing. Each of the five has a case in
        /// HandlePropCall, with EventState routed to the inherited helper.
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

        #region BACnet Properties

        public BACnetPropertyObjectBACnetDate PresentValue
        {
            get { return _presentValue; }
        }

        public BACnetPropertyObjectBACnetDate RelinquishDefault
        {
            get { return _relinquishDefault; }
        }

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }
        #endregion

        #endregion

        #region Construction

        #region Constructor

        public BACnetObjectDatePatternValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }



        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// The base entries come first, then these five ids, each set to true, followed by one
        /// change notification for the collection.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handler runs for every property before this switch. Ids not listed below
            // are left to it alone.
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, StringTables.PropertyLabel.Out_Of_Service, Obj);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.EventState:
                    // Event state is handed, together with its property object and Obj, to an
                    // inherited helper. This case itself sets no value and raises no notification.
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;

                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, StringTables.PropertyLabel.Present_Value, Obj);
                    PresentValue.Value = prop.DataToBACnetDate;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // IsCommandable on PresentValue is set only when a priority array arrives from
                    // the device. Without one it keeps whatever value it already had.
                    PresentValue.IsCommandable = true;
                    var priorityArray = prop.DataToPriorityArray;
                    // The inherited GetItemsSourcePriorityArray fills this empty list in place
                    // from the decoded array, and the list then becomes the editable item source.
                    var itemSource = new List<KeyValueObject>();
                    GetItemsSourcePriorityArray(itemSource, priorityArray);
                    PriorityArray.SetProperties(prop, StringTables.PropertyLabel.Priority_Array, Obj, eListType.EditableList, itemSource);
                    PriorityArray.Value = priorityArray;
                    // The array object holds a reference to the PresentValue object itself, not a
                    // copy of its value. UsePattern is turned on for this array.
                    PriorityArray.PresentValue = PresentValue;
                    PriorityArray.UsePattern = true;
                    // Two read-only columns bind by name to Key and Value: the priority slot and
                    // its entry.
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                                                          {
                                                              new DataGridColumInfo
                                                              {
                                                                  PropertyName = "Key",
                                                                  Header = StringTables.Resources.Prio,
                                                                  IsReadOnly = true
                                                              },
                                                              new DataGridColumInfo
                                                              {
                                                                  PropertyName = "Value",
                                                                  Header = StringTables.Resources.Wert,
                                                                  IsReadOnly = true
                                                              }
                                                          };
                    NotifyPropertyChanged("PriorityArray");
                    break;
                // This case has the same shape as PresentValue, a date read with DataToBACnetDate
                // and notified under its own name.
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, StringTables.PropertyLabel.Relinquish_Default, Obj);
                    RelinquishDefault.Value = prop.DataToBACnetDate;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
            }
        }

        #endregion

        #endregion

    }
}

/*
 * Wraps a library BACnet object as an octet-string value model with holders for present value,
 * relinquish default, out-of-service, priority array and event state.
 * InitExistingPropertiesDictionary adds these five ids after the base entries. HandlePropCall runs
 * the base handler and then fills the matching holder. Present value and relinquish default are
 * stored as EPICS text made by CreateEpicString, and a received priority array marks the present
 * value as commandable and is linked to it.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectOctetStringValue : BACnetObject
    {
        private readonly BACnetPropertyObjectString _presentValue = new BACnetPropertyObjectString(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectString _relinquishDefault = new BACnetPropertyObjectString(PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);

        public BACnetObjectOctetStringValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject,
                                            bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// A new list is built on each read and is only enumerated when the existing-properties
        /// dictionary is set up.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.PresentValue,
                    eBACnetPropertyId.PriorityArray,
                    eBACnetPropertyId.EventState,
                    eBACnetPropertyId.RelinquishDefault,
                    eBACnetPropertyId.OutOfService
                };
            }
        }

        public BACnetPropertyObjectString PresentValue
        {
            get { return _presentValue; }
        }

        public BACnetPropertyObjectString RelinquishDefault
        {
            get { return _relinquishDefault; }
        }

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        public BACnetPropertyObjectInt EventState
        {
            get { return _eventState; }
        }

        /// <summary>
        /// Fills a Dictionary with all Properties the BACnetObject has.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // Base ids come first, then these five are marked true, and then one change notice is
            // raised.
            base.InitExistingPropertiesDictionary();
            foreach (eBACnetPropertyId id in PropertyIds)
            {
                ExistingProperties.Add(id, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// This Method is called when the Properties they are read and save to object Properties
        /// </summary>
        /// <param name="prop">Fount Properties</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handler runs first, and ids not listed below get no further handling here.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj,eListType.None,null);
                    // prop.EpicsString is filled by this call, so it must come before the value is
                    // read on the next line.
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    PresentValue.Value = prop.EpicsString;
                    PresentValue.WriteEpicsString = true;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // Present value becomes commandable only when a priority array is received; if
                    // none is read, the flag is not set here.
                    PresentValue.IsCommandable = true;
                    List<object> pa = prop.DataToPriorityArray;
                    var pas = new List<KeyValueObject>();
                    // Fills pas from the decoded priority array so the editable list has rows to
                    // show, while the raw list is kept as the value.
                    GetItemsSourcePriorityArray(pas, pa);
                    PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, pas);
                    PriorityArray.Value = pa;
                    // Links the array to the present-value holder so the priority array can reach
                    // the commandable value.
                    PriorityArray.PresentValue = PresentValue;

                    // The columns label the rows as priority and value, both read-only, and are
                    // set after SetProperties in this case.
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                                                                  {
                                                                      new DataGridColumInfo { PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true },
                                                                      new DataGridColumInfo { PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true }
                                                                  };
                    NotifyPropertyChanged("PriorityArray");
                    break;
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj,eListType.None,null);
                    // Relinquish default follows the present-value order: build the EPICS text,
                    // store it, then set the EPICS flag.
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    RelinquishDefault.Value = prop.EpicsString;
                    RelinquishDefault.WriteEpicsString = true;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj,eListType.None,null);
                    // Out-of-service is stored as the decoded boolean and announced under its own
                    // name.
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
            }
        }
    }
}

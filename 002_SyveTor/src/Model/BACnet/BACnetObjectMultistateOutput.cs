/*
 * Models a BACnet multistate output on top of the multistate object: it adds a device type,
 * priority array, relinquish default and feedback value. Registration and property handling both
 * run the base class first, and then this class adds its four ids and cases. The priority array
 * starts as an empty list. When one is read, it marks the inherited present value as commandable
 * and links to it.
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// BACnetObjectMultiStateOutput
    /// </summary>
    public class BACnetObjectMultistateOutput : BACnetObjectMultistateObject
    {

        //#############################--private objects--#############################
        #region private Objects
        private readonly BACnetPropertyObjectString _deviceType = new BACnetPropertyObjectString(StringTables.PropertyLabel.Device_Type);
        /// <summary>
        /// Relinquish default and feedback value are unsigned, matching the inherited unsigned
        /// present value they relate to.
        /// </summary>
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(StringTables.PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectUInt _relinquishDefault = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectUInt _feedbackValue = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Feedback_Value);
        #endregion
        /// <summary>
        /// These four ids do not appear in the base class's list, so both passes can add into the
        /// same ExistingProperties collection without repeating an id.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds { get { return new List<eBACnetPropertyId>
        {
            eBACnetPropertyId.DeviceType,
            eBACnetPropertyId.PriorityArray,
            eBACnetPropertyId.RelinquishDefault,
            eBACnetPropertyId.FeedbackValue
        };
        }}

        //#############################--public Properties--#############################
        #region Public Properties
        public BACnetPropertyObjectString DeviceType { get { return _deviceType; } }
        public BACnetPropertyObjectListObjectPriorityArray PriorityArray { get { return _priorityArray; } }
        public BACnetPropertyObjectUInt RelinquishDefault { get { return _relinquishDefault; } }
        public BACnetPropertyObjectUInt FeedbackValue { get { return _feedbackValue; } }
        #endregion

        //#############################--constructors and initialize--#############################
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BACnetObjectMultistateOutput"/> class.
        /// </summary>
        /// <param name="baseObject">The BACnetObject of the base.</param>
        /// <param name="currentProject">The selected project.</param>
        /// <param name="deviceSupportsReadPropMultiple">If set to 'true' device supports the read-property-multiple service.'</param>
        public BACnetObjectMultistateOutput(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
            // Gives the priority array an empty list, so its Value is non-null before any
            // Priority_Array read replaces it.
            PriorityArray.Value = new List<object>();
        }
        #endregion
        public override void InitExistingPropertiesDictionary()
        {
            // The base pass registers the common and multistate ids first, then the four
            // output-specific ids are added below.
            base.InitExistingPropertiesDictionary();
            foreach (var eBACnetPropertyId in PropertyIds)
            {
                ExistingProperties.Add(eBACnetPropertyId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }
        //#############################--Handle Prop--#############################
        #region Handle Property Call
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The multistate handler runs first, so shared ids such as PresentValue and StateText
            // are already processed. Only the output-specific cases follow.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.DeviceType:
                    DeviceType.SetProperties(prop, StringTables.PropertyLabel.Device_Type, Obj, eListType.None);
                    DeviceType.Value = prop.DataToString;
                    NotifyPropertyChanged("DeviceType");
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // PresentValue here is the inherited unsigned state value. Reading a priority
                    // array is what flags it as commandable.
                    if (PresentValue != null) PresentValue.IsCommandable = true;
                    var val = prop.DataToPriorityArray;
                    var items = new List<KeyValueObject>();
                    // The decoded priority array is turned into key/value items for the editable
                    // grid. The raw decoded value is then stored as Value.
                    GetItemsSourcePriorityArray(items, val);
                    PriorityArray.SetProperties(prop, StringTables.PropertyLabel.Priority_Array, Obj, eListType.EditableList, items);
                    PriorityArray.Value = val;
                    // Links the priority array to the inherited present value wrapper that it
                    // commands.
                    PriorityArray.PresentValue = PresentValue;
                    // Both columns are read-only, showing the priority number and the value at
                    // that slot.
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
						{
							new DataGridColumInfo {PropertyName = "Key", Header = StringTables.Resources.Prio, IsReadOnly = true},
							new DataGridColumInfo {PropertyName = "Value", Header = StringTables.Resources.Wert, IsReadOnly = true}
						};
                    NotifyPropertyChanged("PriorityArray");
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.SetProperties(prop, StringTables.PropertyLabel.Relinquish_Default, Obj, eListType.None);
                    // Decoded as an unsigned state number, the same type as the present value that
                    // falls back to it.
                    RelinquishDefault.Value = prop.DataToUint;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                case eBACnetPropertyId.FeedbackValue:
                    FeedbackValue.SetProperties(prop, StringTables.PropertyLabel.Feedback_Value, Obj, eListType.None);
                    // Also an unsigned state number, decoded like the present value and stored
                    // without a dropdown.
                    FeedbackValue.Value = prop.DataToUint;
                    NotifyPropertyChanged("FeedbackValue");
                    break;
            }
        }
        #endregion
    }
}

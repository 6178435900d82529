/*
 * Extends the binary-object view model with the properties specific to a BACnet binary output:
 * device type, polarity, priority array, feedback value, relinquish default, and minimum off and
 * on times. InitExistingPropertiesDictionary marks these seven property IDs as present, on top of
 * the base class's set. HandlePropCall receives each property value that was read. It lets the
 * base class handle the value first, then fills the matching wrapper with its label, the owning
 * Obj, an editor list type and an optional list of choices. Finally it stores the decoded value
 * and raises a change notification under the wrapper's property name.
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// The constructor passes all three arguments to BACnetObjectBinaryObject and adds no setup of
    /// its own.
    /// </summary>
    public class BACnetObjectBinaryOutput : BACnetObjectBinaryObject
    {
        /// <summary>
        /// Each wrapper is created once per instance with only its display label. SetProperties in
        /// HandlePropCall fills in everything else when the device's value arrives.
        /// </summary>
        private readonly BACnetPropertyObjectString _deviceType = new BACnetPropertyObjectString(StringTables.PropertyLabel.Device_Type);
        private readonly BACnetPropertyObjectUInt _polarity = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Polarity);
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(StringTables.PropertyLabel.Priority_Array);
        private readonly BACnetPropertyObjectInt _feedbackValue = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Feedback_Value);
        private readonly BACnetPropertyObjectInt _relinquishDefault = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Relinquish_Default);
        private readonly BACnetPropertyObjectUInt _minimumOffTime = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Minimum_Off_Time);
        private readonly BACnetPropertyObjectUInt _minimumOnTime = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Minimum_On_Time);

        public BACnetObjectBinaryOutput(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple ) : base(baseObject, currentProject, deviceSupportsReadPropMultiple ) { }

        /// <summary>
        /// A new list is built on each access. These seven IDs must match the cases in
        /// HandlePropCall that fill the wrappers.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>()
                {
                    eBACnetPropertyId.DeviceType,
                    eBACnetPropertyId.Polarity,
                    eBACnetPropertyId.FeedbackValue,
                    eBACnetPropertyId.MinimumOffTime,
                    eBACnetPropertyId.MinimumOnTime,
                    eBACnetPropertyId.PriorityArray,
                    eBACnetPropertyId.RelinquishDefault
                };
            }
        }

        public BACnetPropertyObjectString DeviceType
        {
            get { return _deviceType; }
        }

        public BACnetPropertyObjectUInt Polarity
        {
            get { return _polarity; }
        }

        public BACnetPropertyObjectListObjectPriorityArray PriorityArray
        {
            get { return _priorityArray; }
        }

        public BACnetPropertyObjectInt FeedbackValue
        {
            get { return _feedbackValue; }
        }

        public BACnetPropertyObjectInt RelinquishDefault
        {
            get { return _relinquishDefault; }
        }

        public BACnetPropertyObjectUInt MinimumOffTime
        {
            get { return _minimumOffTime; }
        }

        public BACnetPropertyObjectUInt MinimumOnTime
        {
            get { return _minimumOnTime; }
        }
        
        /// <summary>
        /// The base entries are added first, then these seven. A single ExistingProperties
        /// notification is raised after all of them are added.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var propertyId in PropertyIds)
                ExistingProperties.Add(propertyId, true);
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Property IDs without a case here are handled only by the base call.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.DeviceType:
                    DeviceType.SetProperties(prop, StringTables.PropertyLabel.Device_Type, Obj, eListType.None, null);
                    DeviceType.Value = prop.DataToString;
                    NotifyPropertyChanged("DeviceType");
                    break;
                case eBACnetPropertyId.Polarity:
                    // Polarity is shown as a drop-down of key/value pairs filled from
                    // GetAllPolarity. The raw value from the device becomes the selected key.
                    Polarity.ItemsSourceColumns = new List<DataGridColumInfo>()
                                                           {
                                                               new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true }, 
                                                               new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true}
                                                           };
                    Polarity.SetProperties(prop, StringTables.PropertyLabel.Polarity, Obj, eListType.DropDownBox, GetAllPolarity());
                    Polarity.Value = prop.DataToUint;
                    NotifyPropertyChanged("Polarity");
                    break;
                case eBACnetPropertyId.PriorityArray:
                    // A priority array is received here, so the present value is marked as
                    // commandable.
                    PresentValue.IsCommandable = true;
                    var priorityArray = prop.DataToPriorityArray;
                    var items = new List<KeyValueObject>();
                    // GetItemsSourcePriorityArray fills items from the decoded array. That list
                    // becomes the editable list for the priority array wrapper.
                    GetItemsSourcePriorityArray(items, priorityArray);
                    PriorityArray.SetProperties(prop, StringTables.PropertyLabel.Priority_Array, Obj, eListType.EditableList, items);
                    PriorityArray.Value = priorityArray;

                    // The priority array wrapper gets a link to the same PresentValue wrapper.
                    PriorityArray.PresentValue = PresentValue;
                    PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>()
                        {
                            new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.Prio, IsReadOnly = true }, 
                            new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Wert, IsReadOnly = true}
                        };
                    NotifyPropertyChanged("PriorityArray");
                    break;
                case eBACnetPropertyId.FeedbackValue:
                    FeedbackValue.ItemsSourceColumns = new List<DataGridColumInfo>()
                                                           {
                                                               new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true }, 
                                                               new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true}
                                                           };
                    FeedbackValue.SetProperties(prop, StringTables.PropertyLabel.Feedback_Value, Obj, eListType.DropDownBox, GetAllBACnetBinaryPV());
                    // Keys 0 and 1 get the object's own inactive and active texts in place of the
                    // generic labels. The texts are read when this property is handled, so they
                    // reflect whatever ActiveText and InactiveText hold at that moment. Other keys
                    // keep the labels from GetAllBACnetBinaryPV.
                    foreach (var kvalue in FeedbackValue.ItemsSource)
                    {
                        switch (kvalue.Key)
                        {
                            case 0:
                                kvalue.Value = InactiveText.Value;
                                break;
                            case 1:
                                kvalue.Value = ActiveText.Value;
                                break;
                        }
                    }

                    // The value is decoded as an enumerated type, not as uint. It selects the
                    // drop-down key relabeled above.
                    FeedbackValue.Value = prop.DataToEnumerated;
                    NotifyPropertyChanged("FeedbackValue");
                    break;
                case eBACnetPropertyId.RelinquishDefault:
                    RelinquishDefault.ItemsSourceColumns = new List<DataGridColumInfo>()
                                                           {
                                                               new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true }, 
                                                               new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true}
                                                           };
                    RelinquishDefault.SetProperties(prop, StringTables.PropertyLabel.Relinquish_Default, Obj, eListType.DropDownBox, GetAllBACnetBinaryPV());
                    // Same relabeling as for FeedbackValue. Key 0 shows InactiveText and key 1
                    // shows ActiveText, as read at this point.
                    foreach (var kvalue in RelinquishDefault.ItemsSource)
                    {
                        switch (kvalue.Key)
                        {
                            case 0:
                                kvalue.Value = InactiveText.Value;
                                break;
                            case 1:
                                kvalue.Value = ActiveText.Value;
                                break;
                        }
                    }
                    RelinquishDefault.Value = prop.DataToEnumerated;
                    NotifyPropertyChanged("RelinquishDefault");
                    break;
                // The minimum off and on times have no list of choices (eListType.None). They keep
                // the raw unsigned value read from the device.
                case eBACnetPropertyId.MinimumOffTime:
                    MinimumOffTime.SetProperties(prop, StringTables.PropertyLabel.Minimum_Off_Time, Obj, eListType.None, null);
                    MinimumOffTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("MinimumOffTime");
                    break;
                case eBACnetPropertyId.MinimumOnTime:
                    MinimumOnTime.SetProperties(prop, StringTables.PropertyLabel.Minimum_On_Time, Obj, eListType.None, null);
                    MinimumOnTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("MinimumOnTime");
                    break;
            }
        }
    }

}

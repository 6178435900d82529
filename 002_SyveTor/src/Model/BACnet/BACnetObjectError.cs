/*
 * Defines four model classes (proprietary, multistate input, file and analog output) that turn raw
 * BACnet properties read from a device into typed property objects the UI can bind to. Each class
 * holds readonly property-object fields, each created with its label.
 * InitExistingPropertiesDictionary first runs the base and then registers the class's own property
 * ids as supported. HandlePropCall receives one decoded property at a time and switches on its id.
 * For a matching id it fills the field in a fixed order: SetProperties for metadata, then Value
 * from the matching DataTo conversion, then a change notification named after the member. The
 * proprietary class does not call its base; the other three call the base before their own switch.
 */
using System;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Collections.Generic;
using SyveTor.Factory;

namespace SyveTor.Model.BACnet
{
    #region BACnetObjectProprietary

    /// <summary>
    /// Class for representing a proprietary BACnet object
    /// </summary>
    public class BACnetObjectProprietary : BACnetObject
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="baseObject">BACnet object</param>
        /// <param name="currentProject">Current project</param>
        /// <param name="deviceSupportsReadPropMultiple">true if device supports ReadPropertyMultiple</param>
        public BACnetObjectProprietary(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : 
            base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Reads the properties of the assigned object
        /// </summary>
        /// <param name="prop">The property that should be read</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The raw property is stored on the wrapped object under its id before the switch, so
            // every property is recorded there, including the object type and identifier that
            // return early below. This override does not call base.HandlePropCall, so this method
            // does all the handling for a proprietary object.
            Obj[prop.PropertyId] = prop;

            // Three standard ids are handled explicitly. Every other id, standard or
            // vendor-specific, falls to the default branch and ends up as a generic entry in
            // ProprietaryProperties.
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.ObjectName:
                    {
                        // Metadata comes from the raw property and the wrapped object.
                        // eListType.None marks it as a plain value rather than a list or
                        // drop-down, and it is set before the string value is assigned.
                        ObjectName.SetProperties(prop, PropertyLabel.Object_Name, Obj, eListType.None);
                        ObjectName.Value = prop.DataToString;
                        // The base properties count as loaded as soon as the object name arrives;
                        // no other property in this method sets this flag.
                        BasePropertiesLoaded = true;
                        NotifyPropertyChanged("ObjectName");
                        return;
                    }
                // The object type needs no typed field and is not added to ProprietaryProperties.
                // It is only kept in Obj by the store above.
                case eBACnetPropertyId.ObjectType:
                    {
                        return;
                    }
                // Handled like the object type: stored in Obj only, with no entry in
                // ProprietaryProperties.
                case eBACnetPropertyId.ObjectIdentifier:
                    {
                        return;
                    }
                default:
                    {
                        #region Description

                        // Description gets a typed field only when the wrapped object reports the
                        // File type. For any other type, a Description property is treated like
                        // any other default-branch id.
                        if (Obj.ObjectType == eBACnetObjectType.File)
                        {
                            switch (prop.PropertyId.EnumValue)
                            {
                                case eBACnetPropertyId.Description:
                                    {
                                        Description.SetProperties(prop, PropertyLabel.Description, Obj, eListType.None);
                                        Description.Value = prop.DataToString;
                                        NotifyPropertyChanged("Description");
                                        // This break leaves only the inner switch. Control then
                                        // continues to the generic handling below, so for a File
                                        // object a Description ends up both in the Description
                                        // field and as an entry in ProprietaryProperties.
                                        break;
                                    }
                            }
                        }

                        #endregion

                        // The empty label is a placeholder. The real label is passed to
                        // SetProperties on the next line.
                        var propertyObject = new BACnetPropertyObjectProprietary("");
                        // Vendor-specific ids get a label built from their numeric value, so an id
                        // of 512 is shown as "proprietary-512". Standard ids use the id's own
                        // ToString text.
                        propertyObject.SetProperties(prop, (prop.PropertyId.IsProprietary) ? $"proprietary-{prop.PropertyId.Value}" : prop.PropertyId.ToString(), Obj, eListType.None);
                        // Entries are keyed by the numeric id and assigned through the indexer, so
                        // a later read of the same id lands in the same slot as the earlier one.
                        ProprietaryProperties[prop.PropertyId.Value] = propertyObject;
                        return;
                    }
            }
        }
    }

    #endregion

    #region BACnetObjectMultistateInput

    /// <summary>
    /// Class for representing a BACnet multistate input object
    /// </summary>
    public class BACnetObjectMultistateInput : BACnetObjectMultistateObject
    {
        /// <summary>
        /// Device Type
        /// </summary>
        private readonly BACnetPropertyObjectString _deviceType = new BACnetPropertyObjectString(PropertyLabel.Device_Type);

        /// <summary>
        /// Alarm Values
        /// </summary>
        private readonly BACnetPropertyObjectListUInt _alarmValues = new BACnetPropertyObjectListUInt(PropertyLabel.Alarm_Values);
        /// <summary>
        /// Fault Values
        /// </summary>
        private readonly BACnetPropertyObjectListUInt _faultValues = new BACnetPropertyObjectListUInt(PropertyLabel.Fault_Values);

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="baseObject">BACnet object</param>
        /// <param name="currentProject">Current project</param>
        /// <param name="deviceSupportsReadPropMultiple">true if device supports ReadPropertyMultiple</param>
        public BACnetObjectMultistateInput(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : 
            base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Gets the Property Identifiers
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds => new List<eBACnetPropertyId>() { eBACnetPropertyId.DeviceType, eBACnetPropertyId.AlarmValues, eBACnetPropertyId.FaultValues };

        /// <summary>
        /// Sets or gets Device Type
        /// </summary>
        public BACnetPropertyObjectString DeviceType => _deviceType;

        /// <summary>
        /// Sets or gets Alarm Values
        /// </summary>
        public BACnetPropertyObjectListUInt AlarmValues => _alarmValues;

        /// <summary>
        /// Sets or gets Fault Values
        /// </summary>
        public BACnetPropertyObjectListUInt FaultValues => _faultValues;

        /// <summary>
        /// Initialize the list of supported properties
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // The base registers the common properties first. The loop then adds the three
            // multistate-input-specific ids, each with the value true.
            base.InitExistingPropertiesDictionary();
            // PropertyIds builds a new list on every access, so this loop always sees the same
            // three ids in the same order.
            foreach (var item in PropertyIds)
            {
                // Entries are added with Add rather than the indexer, so these ids sit alongside
                // the ones the base registered.
                ExistingProperties.Add(item, true);
            }
            // Notify the UI that support for some properties may have changed
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Reads the properties of the assigned object
        /// </summary>
        /// <param name="prop">The property that should be read</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base runs first and handles the properties shared by multistate objects. This
            // switch covers only the three ids this class declares; any other id passes through
            // without further action here.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                // The device type is a free-text string shown as a plain value.
                case eBACnetPropertyId.DeviceType:
                    {
                        DeviceType.SetProperties(prop, PropertyLabel.Device_Type, Obj, eListType.None);
                        DeviceType.Value = prop.DataToString;
                        NotifyPropertyChanged("DeviceType");
                        return;
                    }
                // The decoded uint list serves both as the stored Value and as the source for the
                // editable grid. For example, alarm states [2, 5] become two grid rows, built by
                // SetUIntListItemsSource.
                case eBACnetPropertyId.AlarmValues:
                    {
                        List<uint> list = prop.DataToUintList;
                        AlarmValues.Value = list;
                        // The grid has a single column bound to Key with the Value header. It is
                        // not read-only, so each alarm state can be edited in place.
                        AlarmValues.ItemsSourceColumns = new List<DataGridColumInfo>() { new DataGridColumInfo() { PropertyName = "Key", Header = Resources.Value, IsReadOnly = false } };
                        List<KeyValueObjectUInt> itemsSource = SetUIntListItemsSource(list);

                        // eListType.EditableList and the items source are passed together, so the
                        // grid opens already filled with the decoded values.
                        AlarmValues.SetProperties(prop, PropertyLabel.Alarm_Values, Obj, eListType.EditableList, itemsSource);
                        AlarmValues.CanAddAndRemove = true;
                        // Rows added through the UI start at 1. The U suffix keeps the default a
                        // uint, matching the element type of the list.
                        AlarmValues.DefaultEntryValue = 1U;

                        NotifyPropertyChanged("AlarmValues");

                        return;
                    }
                // Fault values follow the same steps as alarm values, with their own label and
                // notification name.
                case eBACnetPropertyId.FaultValues:
                    {
                        List<uint> list = prop.DataToUintList;
                        FaultValues.Value = list;
                        FaultValues.ItemsSourceColumns = new List<DataGridColumInfo>() { new DataGridColumInfo() { PropertyName = "Key", Header = Resources.Value, IsReadOnly = false } };
                        List<KeyValueObjectUInt> itemsSource = SetUIntListItemsSource(list);

                        FaultValues.SetProperties(prop, PropertyLabel.Fault_Values, Obj, eListType.EditableList, itemsSource);
                        FaultValues.CanAddAndRemove = true;
                        FaultValues.DefaultEntryValue = 1U;

                        NotifyPropertyChanged("FaultValues");

                        return;
                    }
            }
        }
    }

    #endregion

    #region BACnetObjectFile

    /// <summary>
    /// Class for representing a BACnet file object
    /// </summary>
    public class BACnetObjectFile : BACnetObject
    {
        /// <summary>
        /// File size
        /// </summary>
        private readonly BACnetPropertyObjectUInt _fileSize = new BACnetPropertyObjectUInt(PropertyLabel.File_Size);

        /// <summary>
        /// Number of records
        /// </summary>
        private readonly BACnetPropertyObjectUInt _recordCount = new BACnetPropertyObjectUInt(PropertyLabel.Record_Count);

        /// <summary>
        /// Is file read only
        /// </summary>
        private readonly BACnetPropertyObjectBool _isReadOnly = new BACnetPropertyObjectBool(PropertyLabel.Read_Only);

        /// <summary>
        /// Archive file
        /// </summary>
        private readonly BACnetPropertyObjectBool _archive = new BACnetPropertyObjectBool(PropertyLabel.Archive);

        /// <summary>
        /// File Access Method
        /// </summary>
        private readonly BACnetPropertyObjectInt _fileAccessMethod = new BACnetPropertyObjectInt(PropertyLabel.File_Access_Method);

        /// <summary>
        /// Last modification date
        /// </summary>
        private readonly BACnetPropertyObjectBACnetDateTime _modificationDate = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Modification_Date);

        /// <summary>
        /// File Type
        /// </summary>
        private readonly BACnetPropertyObjectString _fileType = new BACnetPropertyObjectString(PropertyLabel.File_Type);

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="baseObject">BACnet object</param>
        /// <param name="currentProject">Current project</param>
        /// <param name="deviceSupportsReadPropMultiple">true if device supports ReadPropertyMultiple</param>
        public BACnetObjectFile(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Gets the Property Identifiers
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds => new List<eBACnetPropertyId>() { eBACnetPropertyId.FileSize, eBACnetPropertyId.RecordCount, eBACnetPropertyId.ReadOnly, eBACnetPropertyId.Archive, eBACnetPropertyId.FileAccessMethod, eBACnetPropertyId.ModificationDate, eBACnetPropertyId.FileType };

        /// <summary>
        /// Sets or gets File size
        /// </summary>
        public BACnetPropertyObjectUInt FileSize => _fileSize;

        /// <summary>
        /// Sets or gets Number of records
        /// </summary>
        public BACnetPropertyObjectUInt RecordCount => _recordCount;

        /// <summary>
        /// Sets or gets Is file read only
        /// </summary>
        public BACnetPropertyObjectBool IsReadOnly => _isReadOnly;

        /// <summary>
        /// Sets or gets Archive file
        /// </summary>
        public BACnetPropertyObjectBool Archive => _archive;

        /// <summary>
        /// Sets or gets File Access Method
        /// </summary>
        public BACnetPropertyObjectInt FileAccessMethod => _fileAccessMethod;

        /// <summary>
        /// Sets or gets Last modification date
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime ModificationDate => _modificationDate;

        /// <summary>
        /// Sets or gets File Type
        /// </summary>
        public BACnetPropertyObjectString FileType => _fileType;

        /// <summary>
        /// Initialize the list of supported properties
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // The base registers the common properties first. The loop then adds the seven
            // file-specific ids, each marked as supported with true.
            base.InitExistingPropertiesDictionary();
            // PropertyIds returns a new list on each access, listing file size, record count,
            // read-only, archive, access method, modification date and file type.
            foreach (var item in PropertyIds)
            {
                ExistingProperties.Add(item, true);
            }
            // Notify the UI that support for some properties may have changed
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Reads the properties of the assigned object
        /// </summary>
        /// <param name="prop">The property that should be read</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handles the common properties first. The switch below fills only the
            // file-specific fields, and any other id leaves them unchanged.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                // The file size is decoded as an unsigned integer.
                case eBACnetPropertyId.FileSize:
                    {
                        FileSize.SetProperties(prop, PropertyLabel.File_Size, Obj, eListType.None);
                        FileSize.Value = prop.DataToUint;
                        NotifyPropertyChanged("FileSize");
                        return;
                    }
                // The record count is decoded as an unsigned integer, the same way as the file
                // size.
                case eBACnetPropertyId.RecordCount:
                    {
                        RecordCount.SetProperties(prop, PropertyLabel.Record_Count, Obj, eListType.None);
                        RecordCount.Value = prop.DataToUint;
                        NotifyPropertyChanged("RecordCount");
                        return;
                    }
                // The BACnet ReadOnly id is stored in the IsReadOnly field. The decoded boolean
                // goes into its Value.
                case eBACnetPropertyId.ReadOnly:
                    {
                        IsReadOnly.SetProperties(prop, PropertyLabel.Read_Only, Obj, eListType.None);
                        IsReadOnly.Value = prop.DataToBoolean;
                        NotifyPropertyChanged("IsReadOnly");
                        return;
                    }
                // The archive flag is decoded as a boolean, the same way as the read-only flag.
                case eBACnetPropertyId.Archive:
                    {
                        Archive.SetProperties(prop, PropertyLabel.Archive, Obj, eListType.None);
                        Archive.Value = prop.DataToBoolean;
                        NotifyPropertyChanged("Archive");
                        return;
                    }
                case eBACnetPropertyId.FileAccessMethod:
                    {
                        // The drop-down grid has two columns, the ID in Key and the description
                        // text in Value. Both are read-only, so the user picks an entry rather
                        // than editing it.
                        FileAccessMethod.ItemsSourceColumns = new List<DataGridColumInfo>()
                        {
                            new DataGridColumInfo() { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                            new DataGridColumInfo() { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true} };
                        // The list of choices comes from BACnetObject.GetAllFileAccess. The
                        // decoded integer assigned as Value next is what selects an entry from it.
                        FileAccessMethod.SetProperties(prop, PropertyLabel.File_Access_Method, Obj, eListType.DropDownBox, BACnetObject.GetAllFileAccess());
                        FileAccessMethod.Value = prop.DataToInt;
                        NotifyPropertyChanged("FileAccessMethod");
                        return;
                    }
                case eBACnetPropertyId.ModificationDate:
                    {
                        // The modification date is decoded into a BACnetDateTime and shown as a
                        // plain value.
                        ModificationDate.SetProperties(prop, PropertyLabel.Modification_Date, Obj, eListType.None);
                        ModificationDate.Value = prop.DataToBACnetDateTime;
                        NotifyPropertyChanged("ModificationDate");
                        return;
                    }
                case eBACnetPropertyId.FileType:
                    {
                        // The file type is a free-text string.
                        FileType.SetProperties(prop, PropertyLabel.File_Type, Obj, eListType.None);
                        FileType.Value = prop.DataToString;
                        NotifyPropertyChanged("FileType");
                        return;
                    }
            }
        }
    }

    #endregion

    #region BACnetObjectAnalogOutput

    /// <summary>
    /// Class for representing a BACnet analog output object
    /// </summary>
    public class BACnetObjectAnalogOutput : BACnetObjectAnalogObject
    {
        /// <summary>
        /// Device Type
        /// </summary>
        private readonly BACnetPropertyObjectString _deviceType = new BACnetPropertyObjectString(PropertyLabel.Device_Type);

        /// <summary>
        /// Min Pres Value
        /// </summary>
        private readonly BACnetPropertyObjectReal _minPresValue = new BACnetPropertyObjectReal(PropertyLabel.Min_Pres_Value);

        /// <summary>
        /// Max Pres Value
        /// </summary>
        private readonly BACnetPropertyObjectReal _maxPresValue = new BACnetPropertyObjectReal(PropertyLabel.Max_Pres_Value);

        /// <summary>
        /// Resolution
        /// </summary>
        private readonly BACnetPropertyObjectReal _resolution = new BACnetPropertyObjectReal(PropertyLabel.Resolution);

        /// <summary>
        /// Priority Array
        /// </summary>
        private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);

        /// <summary>
        /// Relinquish Default
        /// </summary>
        private readonly BACnetPropertyObjectReal _relinquishDefault = new BACnetPropertyObjectReal(PropertyLabel.Relinquish_Default);

        /// <summary>
        /// Present Value
        /// </summary>
        private readonly BACnetPropertyObjectReal _presentValue = new BACnetPropertyObjectReal(PropertyLabel.Present_Value);

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="baseObject">BACnet object</param>
        /// <param name="currentProject">Current project</param>
        /// <param name="deviceSupportsReadPropMultiple">true if device supports ReadPropertyMultiple</param>
        public BACnetObjectAnalogOutput(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Gets the Property Identifiers
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds => new List<eBACnetPropertyId>() { eBACnetPropertyId.PresentValue, eBACnetPropertyId.DeviceType, eBACnetPropertyId.MinPresValue, eBACnetPropertyId.MaxPresValue, eBACnetPropertyId.Resolution, eBACnetPropertyId.PriorityArray, eBACnetPropertyId.RelinquishDefault };

        /// <summary>
        /// Sets or gets Device Type
        /// </summary>
        public BACnetPropertyObjectString DeviceType => _deviceType;

        /// <summary>
        /// Sets or gets Min Pres Value
        /// </summary>
        public BACnetPropertyObjectReal MinPresValue => _minPresValue;

        /// <summary>
        /// Sets or gets Max Pres Value
        /// </summary>
        public BACnetPropertyObjectReal MaxPresValue => _maxPresValue;

        /// <summary>
        /// Sets or gets Resolution
        /// </summary>
        public BACnetPropertyObjectReal Resolution => _resolution;

        /// <summary>
        /// Sets or gets Priority Array
        /// </summary>
        public BACnetPropertyObjectListObjectPriorityArray PriorityArray => _priorityArray;

        /// <summary>
        /// Sets or gets Relinquish Default
        /// </summary>
        public BACnetPropertyObjectReal RelinquishDefault => _relinquishDefault;

        /// <summary>
        /// Sets or gets Present Value
        /// </summary>
        public BACnetPropertyObjectReal PresentValue => _presentValue;

        /// <summary>
        /// Initialize the list of supported properties
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // The base registers the analog properties first. Then the seven output-specific ids
            // are added, present value among them.
            base.InitExistingPropertiesDictionary();

            foreach (var item in PropertyIds)
            {
                ExistingProperties.Add(item, true);
            }

            // Listeners are notified once after the loop finishes, not once per added id.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Reads the properties of the assigned object
        /// </summary>
        /// <param name="prop">The property that should be read</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base runs first. Each case below ends with break rather than return; nothing
            // follows the switch, so the effect is the same.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.PriorityArray:
                    {
                        // Receiving a priority array marks the present value as commandable, so
                        // that flag depends on this property having been read.
                        PresentValue.IsCommandable = true;

                        // The priority array decodes into a list of plain objects.
                        List<object> listPriorityArray = prop.DataToPriorityArray;
                        var itemsSource = new List<KeyValueObject>();
                        // The helper fills the list passed to it in place, so the list must exist
                        // before SetProperties receives it as the items source.
                        GetItemsSourcePriorityArray(itemsSource, listPriorityArray);
                        PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, itemsSource);
                        // Value holds the same decoded list that the items source was built from.
                        PriorityArray.Value = listPriorityArray;
                        // The priority array keeps a reference to this class's own PresentValue
                        // property object, not a copy of its current number.
                        PriorityArray.PresentValue = PresentValue;
                        PriorityArray.IsCommandable = true;
                        // Both columns, Prio on Key and Wert on Value, are read-only even though
                        // the list type is EditableList.
                        PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>()
                        {
                            new DataGridColumInfo(){PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true},
                            new DataGridColumInfo(){PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true}
                        };
                        NotifyPropertyChanged("PriorityArray");
                        break;
                    }
                case eBACnetPropertyId.RelinquishDefault:
                    {
                        // The relinquish default is decoded as a float.
                        RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj, eListType.None);
                        RelinquishDefault.Value = prop.DataToFloat;
                        NotifyPropertyChanged("RelinquishDefault");
                        break;
                    }
                case eBACnetPropertyId.PresentValue:
                    {
                        // The present value is decoded as a float. Whether it is commandable is
                        // set separately, by the priority-array case above.
                        PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.None);
                        PresentValue.Value = prop.DataToFloat;
                        NotifyPropertyChanged("PresentValue");
                        break;
                    }
                case eBACnetPropertyId.DeviceType:
                    {
                        // The device type is a free-text string, as in the multistate input.
                        DeviceType.SetProperties(prop, PropertyLabel.Device_Type, Obj, eListType.None);
                        DeviceType.Value = prop.DataToString;
                        NotifyPropertyChanged("DeviceType");
                        break;
                    }
                case eBACnetPropertyId.MinPresValue:
                    {
                        // The minimum present value is decoded as a float.
                        MinPresValue.SetProperties(prop, PropertyLabel.Min_Pres_Value, Obj, eListType.None);
                        MinPresValue.Value = prop.DataToFloat;
                        NotifyPropertyChanged("MinPresValue");
                        break;
                    }
                case eBACnetPropertyId.MaxPresValue:
                    {
                        // The maximum present value is decoded as a float, the same way as the
                        // minimum.
                        MaxPresValue.SetProperties(prop, PropertyLabel.Max_Pres_Value, Obj, eListType.None);
                        MaxPresValue.Value = prop.DataToFloat;
                        NotifyPropertyChanged("MaxPresValue");
                        break;
                    }
                case eBACnetPropertyId.Resolution:
                    {
                        Resolution.SetProperties(prop, PropertyLabel.Resolution, Obj, eListType.None);
                        Resolution.Value = prop.DataToFloat;
                        // The read-only flag is assigned after SetProperties, so it is the last
                        // value written in this method, whatever SetProperties derives from the
                        // incoming property.
                        Resolution.IsReadOnly = true;
                        NotifyPropertyChanged("Resolution");
                        break;
                    }
            }
        }
    }

    #endregion
}

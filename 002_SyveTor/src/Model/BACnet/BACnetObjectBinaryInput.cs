/*
 * Extends the shared binary-object model with the two properties specific to a Binary Input,
 * DeviceType and Polarity. Both overrides call BACnetObjectBinaryObject first, so all the shared
 * binary ids are registered and handled before this class adds its own. DeviceType is stored as a
 * decoded string. Polarity is shown as a drop-down whose choices come from GetAllPolarity().
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
   public class BACnetObjectBinaryInput:BACnetObjectBinaryObject
    {
       private readonly BACnetPropertyObjectString _deviceType =
            new BACnetPropertyObjectString(PropertyLabel.Device_Type);

       private readonly BACnetPropertyObjectUInt _polarity =
            new BACnetPropertyObjectUInt(PropertyLabel.Polarity);

        public BACnetObjectBinaryInput(
            SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, 
            Project currentProject, 
            bool deviceSupportsReadPropMultiple) 
           : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {}

        /// <summary>
        /// Lists only the two ids added by this class. The binary ids come from the base class's
        /// own list when its method runs.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.Polarity,
                    eBACnetPropertyId.DeviceType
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

        public override void InitExistingPropertiesDictionary()
        {
            // The base method adds its ids and raises its own ExistingProperties notice before
            // returning. Listeners are therefore notified twice: once after the shared ids, and
            // again after Polarity and DeviceType are added.
            base.InitExistingPropertiesDictionary();

            foreach (eBACnetPropertyId propId in PropertyIds)
            {
                ExistingProperties.Add(propId, true);
            }

            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base switch has already handled the shared binary ids. Only DeviceType and
            // Polarity are matched here.
            base.HandlePropCall(prop);

            var propId = prop.PropertyId;

            switch (propId.EnumValue)
            {
                case eBACnetPropertyId.DeviceType:
                {
                    DeviceType.SetProperties(prop, PropertyLabel.Device_Type, Obj, eListType.None, null);
                    DeviceType.Value = prop.DataToString;

                    NotifyPropertyChanged("DeviceType");
                    break;
                }

                case eBACnetPropertyId.Polarity:
                {
                    // Columns are assigned before SetProperties, so the drop-down built from
                    // GetAllPolarity() shows a read-only Key column and a read-only Value column
                    // with localised headers.
                    Polarity.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo
                        {
                            PropertyName = "Key",
                            Header = Resources.ID,
                            IsReadOnly = true
                        },
                        new DataGridColumInfo
                        {
                            PropertyName = "Value",
                            Header = Resources.Description1,
                            IsReadOnly = true
                        }
                    };

                    // The stored value is the raw unsigned key read from the device. It selects
                    // the matching entry among the items passed here.
                    Polarity.SetProperties(prop, PropertyLabel.Polarity, Obj, eListType.DropDownBox, GetAllPolarity());
                    Polarity.Value = prop.DataToUint;

                    NotifyPropertyChanged("Polarity");
                    break;
                }
            }
        }
    }
}

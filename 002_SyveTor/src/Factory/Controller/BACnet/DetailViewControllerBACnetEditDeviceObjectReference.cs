/*
 * Backs an editor for a BACnet device-object reference: it lists the current device's objects as
 * "type, instance" labels, optionally limited to given object types, and offers a list of object
 * types for a reference to another device. Selections are held as positions in these dictionaries
 * rather than as values, and SaveData turns the positions back into an object identifier. When the
 * chosen device is the current one, SaveData takes the object at SelectedObject from ObjectList;
 * otherwise it combines the typed-in ObjectId with the type at SelectedObjectType.
 */
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Uses the base class's parameterless constructor, so no model object is attached and the
    /// inherited refresh timer is only configured, never started here.
    /// </summary>
    public class DetailViewControllerBACnetEditDeviceObjectReference : DetailViewControllerBACnet
    {
        public DetailViewControllerBACnetEditDeviceObjectReference(BACnetDevObjReference reference, BACnetDeviceInstance currentDevice, IEnumerable<BACnetObjectId> objectList, List<eBACnetObjectType> objectTypeFilter)
        {
            BACnetDevObjReferenceInstance = reference;
            _deviceId = reference.DeviceId;
            ObjectList = new Dictionary<BACnetObjectId, string>();
            // Counts only entries actually added, so SelectedObject is a position in the filtered
            // list; if the referenced object is not listed it stays 0, and a duplicate id in
            // objectList makes Dictionary.Add throw.
            int i = 0;
            foreach (BACnetObjectId obj in objectList)
            {
                // A null or empty filter lists every object.
                if (objectTypeFilter != null && objectTypeFilter.Any())
                {
                    if (objectTypeFilter.Contains((eBACnetObjectType)obj.type))
                    {
                        ObjectList.Add(obj, obj.type.EnumValue.ToString() + ", " + obj.instNumber);
                        if (reference.ObjectId == obj)
                        {
                            SelectedObject = i;
                        }
                        i++;
                    }
                }
                else
                {
                    ObjectList.Add(obj, obj.type.EnumValue.ToString() + ", " + obj.instNumber);
                    if (reference.ObjectId == obj)
                    {
                        SelectedObject = i;
                    }
                    i++;
                }
            }
            _currentDevice = currentDevice;
            // Decides whether the editor starts with the list of local objects or with free entry
            // for a foreign device.
            IsCurrentDeviceSelected = reference.DeviceId == currentDevice.DeviceObjectId;
            ObjectTypes = new Dictionary<eBACnetObjectType, string>();
            // Of the type values 0 to 1023 only LifeSafetyZone is added, so ObjectTypes holds at
            // most that one entry, and SelectedObjectType becomes 0 only when the reference
            // already points to that type.
            for (int i2 = 0; i2 < 1024; i2++)
            {
                var type = (eBACnetObjectType)i2;
                if (type == eBACnetObjectType.LifeSafetyZone)
                {
                    ObjectTypes.Add(type, type.ToString());
                    if (reference.ObjectId.type == (BACnetObjectType)type)
                    {
                        SelectedObjectType = ObjectTypes.Count - 1;
                    }
                }
            }
            ObjectId = reference.ObjectId.instNumber;
        }


        /// <summary>
        /// Same as the filtering constructor with no filter: every object in objectList is listed.
        /// </summary>
        public DetailViewControllerBACnetEditDeviceObjectReference(BACnetDevObjReference reference, BACnetDeviceInstance currentDevice, IEnumerable<BACnetObjectId> objectList)
        {
            BACnetDevObjReferenceInstance = reference;
            _deviceId = reference.DeviceId;
            ObjectList = new Dictionary<BACnetObjectId, string>();
            int i = 0;
            foreach (BACnetObjectId obj in objectList)
            {
                ObjectList.Add(obj, obj.type.EnumValue.ToString() + ", " + obj.instNumber);
                if (reference.ObjectId == obj)
                {
                    SelectedObject = i;
                }
                i++;
            }
            _currentDevice = currentDevice;
            IsCurrentDeviceSelected = reference.DeviceId == currentDevice.DeviceObjectId;
            ObjectTypes = new Dictionary<eBACnetObjectType, string>();
            for (int i2 = 0; i2 < 1024; i2++)
            {
                var type = (eBACnetObjectType)i2;
                if (type == eBACnetObjectType.LifeSafetyZone)
                {
                    ObjectTypes.Add(type, type.ToString());
                    if (reference.ObjectId.type == (BACnetObjectType)type)
                    {
                        SelectedObjectType = ObjectTypes.Count - 1;
                    }
                }
            }
            ObjectId = reference.ObjectId.instNumber;
        }

        public DetailViewControllerBACnetEditDeviceObjectReference()
        {

        }

        public uint DeviceId
        {
            get
            {
                return _deviceId.instNumber;
            }
            set
            {
                // A typed-in number becomes a Device-type identifier and is compared with the
                // current device, switching between local list and foreign entry;
                // IsForeignDeviceSelected is announced too because it is derived and raises
                // nothing itself.
                var devid = new BACnetObjectId { instNumber = value, type = (BACnetObjectType)eBACnetObjectType.Device };
                _deviceId = devid;
                IsCurrentDeviceSelected = devid == _currentDevice.DeviceObjectId;
                NotifyPropertyChanged("DeviceId");
                NotifyPropertyChanged("IsCurrentDeviceSelected");
                NotifyPropertyChanged("IsForeignDeviceSelected");
            }
        }

        public Dictionary<BACnetObjectId, string> ObjectList { get; set; }

        public int SelectedObject { get; set; }

        public Dictionary<eBACnetObjectType, string> ObjectTypes { get; set; }
        public int SelectedObjectType { get; set; }

        public bool IsCurrentDeviceSelected { get; set; }

        public bool IsForeignDeviceSelected
        {
            get
            {
                return !IsCurrentDeviceSelected;
            }
        }

        public uint ObjectId { get; set; }
        public BACnetDevObjReference BACnetDevObjReferenceInstance;


        /// <summary>
        /// The device id is written as it stands and the object id is rebuilt from the positions:
        /// with ObjectList entries A, B, C and SelectedObject 2, C is saved. A position past the
        /// end matches nothing and leaves the default identifier, with only the instance number
        /// filled in for a foreign device.
        /// </summary>
        public void SaveData()
        {

            BACnetDevObjReferenceInstance.DeviceId = _deviceId;
            var objId = default(BACnetObjectId);
            int i = 0;
            if (IsForeignDeviceSelected)
            {
                objId.instNumber = ObjectId;
                foreach (var pair in ObjectTypes)
                {
                    if (i == SelectedObjectType)
                    {
                        objId.type = (BACnetObjectType)pair.Key;
                        break;
                    }
                    i++;
                }
            }
            else
            {
                i = 0;
                foreach (var pair in ObjectList)
                {
                    if (i == SelectedObject)
                    {
                        objId = pair.Key;
                        break;
                    }
                    i++;
                }
            }
            BACnetDevObjReferenceInstance.ObjectId = objId;
        }

        private readonly BACnetDeviceInstance _currentDevice;
        private BACnetObjectId _deviceId;
    }
}

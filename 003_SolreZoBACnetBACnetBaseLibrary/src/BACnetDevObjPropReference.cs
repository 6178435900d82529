namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Reference to a property of an object, optionally in another device and to one array
    /// element. DeviceId counts only when IsDeviceIdValid; ArrayIndex is
    /// BACnetConstants.ArrayVoidIndex when no element is meant.
    /// </summary>
    public class BACnetDevObjPropReference
    {
        public BACnetDevObjPropReference()
        {
            ArrayIndex = BACnetConstants.ArrayVoidIndex;
        }

        public BACnetDevObjPropReference(BACnetObjectId objectId, BACnetPropertyId propertyId)
            : this(objectId, propertyId, BACnetConstants.ArrayVoidIndex)
        {
        }

        public BACnetDevObjPropReference(BACnetObjectId objectId, BACnetPropertyId propertyId, int arrayIndex)
        {
            ObjectId = objectId;
            PropertyId = propertyId;
            ArrayIndex = arrayIndex;
        }

        public BACnetDevObjPropReference(BACnetObjectId deviceId, BACnetObjectId objectId, BACnetPropertyId propertyId)
            : this(deviceId, objectId, propertyId, BACnetConstants.ArrayVoidIndex, true)
        {
        }

        public BACnetDevObjPropReference(BACnetObjectId deviceId, BACnetObjectId objectId, BACnetPropertyId propertyId, int arrayIndex, bool isDeviceIdValid)
            : this(objectId, propertyId, arrayIndex)
        {
            DeviceId = deviceId;
            IsDeviceIdValid = isDeviceIdValid;
        }

        public BACnetObjectId DeviceId { get; set; }
        public BACnetObjectId ObjectId { get; set; }
        public BACnetPropertyId PropertyId { get; set; }
        public int ArrayIndex { get; set; }
        public bool IsDeviceIdValid { get; set; }
    }
}

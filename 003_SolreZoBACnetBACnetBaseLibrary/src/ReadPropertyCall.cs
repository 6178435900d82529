namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// One property of a ReadPropertyMultiple request. The answer fills Result, or Error when
    /// this property could not be read.
    /// </summary>
    public class ReadPropertyCall
    {
        /// <summary>
        /// Reads propertyId of obj in the device obj belongs to.
        /// </summary>
        public ReadPropertyCall(BACnetObjectBase obj, BACnetPropertyId propertyId)
            : this(obj.Device, obj.ObjectId, propertyId)
        {
        }

        public ReadPropertyCall(BACnetDeviceInstanceBase device, BACnetObjectId objectId, BACnetPropertyId propertyId)
        {
            Device = device;
            ObjectId = objectId;
            PropertyId = propertyId;
        }

        public BACnetDeviceInstanceBase Device { get; private set; }
        public BACnetObjectId ObjectId { get; private set; }
        public BACnetPropertyId PropertyId { get; private set; }
        public BACnetPropertyBase Result { get; set; }
        public BACnetErrorReply Error { get; set; }
    }
}

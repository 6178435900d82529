namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Reference to an object, optionally in another device; DeviceId counts only when
    /// IsDeviceIdValid.
    /// </summary>
    public class BACnetDevObjReference
    {
        public BACnetObjectId DeviceId { get; set; }
        public BACnetObjectId ObjectId { get; set; }
        public bool IsDeviceIdValid { get; set; }
    }
}

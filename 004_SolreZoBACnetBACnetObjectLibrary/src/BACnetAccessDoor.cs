using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AccessDoor.
    /// </summary>
    public class BACnetAccessDoor : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAccessDoor(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AccessDoor.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AccessDoor;
        }
    }
}

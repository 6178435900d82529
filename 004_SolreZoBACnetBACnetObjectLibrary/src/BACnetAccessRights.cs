using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AccessRights.
    /// </summary>
    public class BACnetAccessRights : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAccessRights(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AccessRights.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AccessRights;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AccessZone.
    /// </summary>
    public class BACnetAccessZone : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAccessZone(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AccessZone.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AccessZone;
        }
    }
}

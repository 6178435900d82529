using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AccessPoint.
    /// </summary>
    public class BACnetAccessPoint : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAccessPoint(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AccessPoint.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AccessPoint;
        }
    }
}

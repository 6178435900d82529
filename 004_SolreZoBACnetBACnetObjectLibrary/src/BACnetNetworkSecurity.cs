using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type NetworkSecurity.
    /// </summary>
    public class BACnetNetworkSecurity : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetNetworkSecurity(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type NetworkSecurity.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.NetworkSecurity;
        }
    }
}

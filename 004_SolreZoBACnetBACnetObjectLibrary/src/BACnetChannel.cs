using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Channel.
    /// </summary>
    public class BACnetChannel : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetChannel(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Channel.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Channel;
        }
    }
}

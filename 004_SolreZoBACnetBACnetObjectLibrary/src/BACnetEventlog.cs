using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Eventlog.
    /// </summary>
    public class BACnetEventlog : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetEventlog(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Eventlog.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Eventlog;
        }
    }
}

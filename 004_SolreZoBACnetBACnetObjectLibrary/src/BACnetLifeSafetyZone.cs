using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type LifeSafetyZone.
    /// </summary>
    public class BACnetLifeSafetyZone : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetLifeSafetyZone(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type LifeSafetyZone.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.LifeSafetyZone;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type LifeSafetyPoint.
    /// </summary>
    public class BACnetLifeSafetyPoint : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetLifeSafetyPoint(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type LifeSafetyPoint.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.LifeSafetyPoint;
        }
    }
}

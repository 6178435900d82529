using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type NotificationForwarder.
    /// </summary>
    public class BACnetNotificationForwarder : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetNotificationForwarder(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type NotificationForwarder.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.NotificationForwarder;
        }
    }
}

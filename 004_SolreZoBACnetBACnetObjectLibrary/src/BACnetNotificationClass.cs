using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type NotificationClass.
    /// </summary>
    public class BACnetNotificationClass : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetNotificationClass(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type NotificationClass.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.NotificationClass;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AlertEnrollment.
    /// </summary>
    public class BACnetAlertEnrollment : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAlertEnrollment(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AlertEnrollment.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AlertEnrollment;
        }
    }
}

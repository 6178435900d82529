using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Event_Enrollment.
    /// </summary>
    public class BACnetEvent_Enrollment : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetEvent_Enrollment(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Event_Enrollment.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Event_Enrollment;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Calendar.
    /// </summary>
    public class BACnetCalendar : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetCalendar(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Calendar.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Calendar;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type DateValue.
    /// </summary>
    public class BACnetDateValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetDateValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type DateValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.DateValue;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type DatetimeValue.
    /// </summary>
    public class BACnetDatetimeValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetDatetimeValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type DatetimeValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.DatetimeValue;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type PositiveIntegerValue.
    /// </summary>
    public class BACnetPositiveIntegerValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetPositiveIntegerValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type PositiveIntegerValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.PositiveIntegerValue;
        }
    }
}

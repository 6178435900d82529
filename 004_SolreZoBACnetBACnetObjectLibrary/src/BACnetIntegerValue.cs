using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type IntegerValue.
    /// </summary>
    public class BACnetIntegerValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetIntegerValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type IntegerValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.IntegerValue;
        }
    }
}

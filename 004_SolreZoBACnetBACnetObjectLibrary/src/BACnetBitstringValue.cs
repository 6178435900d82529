using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type BitstringValue.
    /// </summary>
    public class BACnetBitstringValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetBitstringValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type BitstringValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.BitstringValue;
        }
    }
}

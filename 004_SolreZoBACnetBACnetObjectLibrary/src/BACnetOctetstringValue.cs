using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type OctetstringValue.
    /// </summary>
    public class BACnetOctetstringValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetOctetstringValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type OctetstringValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.OctetstringValue;
        }
    }
}

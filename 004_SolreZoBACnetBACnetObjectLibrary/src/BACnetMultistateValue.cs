using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type MultistateValue.
    /// </summary>
    public class BACnetMultistateValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetMultistateValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type MultistateValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.MultistateValue;
        }
    }
}

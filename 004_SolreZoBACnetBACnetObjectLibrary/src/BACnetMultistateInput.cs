using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type MultistateInput.
    /// </summary>
    public class BACnetMultistateInput : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetMultistateInput(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type MultistateInput.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.MultistateInput;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type MultistateOutput.
    /// </summary>
    public class BACnetMultistateOutput : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetMultistateOutput(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type MultistateOutput.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.MultistateOutput;
        }
    }
}

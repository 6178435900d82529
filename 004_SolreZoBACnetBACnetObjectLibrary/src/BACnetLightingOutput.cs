using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type LightingOutput.
    /// </summary>
    public class BACnetLightingOutput : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetLightingOutput(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type LightingOutput.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.LightingOutput;
        }
    }
}

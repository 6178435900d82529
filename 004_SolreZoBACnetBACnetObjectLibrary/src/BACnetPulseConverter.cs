using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type PulseConverter.
    /// </summary>
    public class BACnetPulseConverter : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetPulseConverter(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type PulseConverter.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.PulseConverter;
        }
    }
}

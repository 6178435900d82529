using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type LargeAnalogValue.
    /// </summary>
    public class BACnetLargeAnalogValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetLargeAnalogValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type LargeAnalogValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.LargeAnalogValue;
        }
    }
}

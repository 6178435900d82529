using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AnalogValue.
    /// </summary>
    public class BACnetAnalogValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAnalogValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AnalogValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AnalogValue;
        }
    }
}

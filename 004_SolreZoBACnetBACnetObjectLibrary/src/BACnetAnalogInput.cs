using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AnalogInput.
    /// </summary>
    public class BACnetAnalogInput : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAnalogInput(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AnalogInput.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AnalogInput;
        }
    }
}

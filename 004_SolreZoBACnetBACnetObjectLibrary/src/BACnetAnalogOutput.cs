using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AnalogOutput.
    /// </summary>
    public class BACnetAnalogOutput : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAnalogOutput(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AnalogOutput.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AnalogOutput;
        }
    }
}

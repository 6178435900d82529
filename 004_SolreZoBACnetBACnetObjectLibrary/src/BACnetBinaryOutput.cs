using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type BinaryOutput.
    /// </summary>
    public class BACnetBinaryOutput : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetBinaryOutput(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type BinaryOutput.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.BinaryOutput;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type BinaryInput.
    /// </summary>
    public class BACnetBinaryInput : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetBinaryInput(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type BinaryInput.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.BinaryInput;
        }
    }
}

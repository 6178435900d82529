using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type BinaryValue.
    /// </summary>
    public class BACnetBinaryValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetBinaryValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type BinaryValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.BinaryValue;
        }
    }
}

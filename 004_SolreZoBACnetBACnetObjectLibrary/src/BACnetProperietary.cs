using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of a type that has no class of its own (proprietary and unknown types); BACnetObject.GetInstanceType falls back to it.
    /// </summary>
    public class BACnetProperietary : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetProperietary(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Keeps the type the object was created with: a proprietary type has no fixed value.
        /// </summary>
        protected override void SetObjectType()
        {
            // Nothing to set.
        }
    }
}

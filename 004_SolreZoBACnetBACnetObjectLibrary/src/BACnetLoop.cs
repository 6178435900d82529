using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Loop.
    /// </summary>
    public class BACnetLoop : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetLoop(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Loop.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Loop;
        }
    }
}

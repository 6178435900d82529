using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type GlobalGroup.
    /// </summary>
    public class BACnetGlobalGroup : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetGlobalGroup(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type GlobalGroup.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.GlobalGroup;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Group.
    /// </summary>
    public class BACnetGroup : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetGroup(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Group.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Group;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Command.
    /// </summary>
    public class BACnetCommand : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetCommand(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Command.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Command;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type File.
    /// </summary>
    public class BACnetFile : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetFile(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type File.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.File;
        }
    }
}

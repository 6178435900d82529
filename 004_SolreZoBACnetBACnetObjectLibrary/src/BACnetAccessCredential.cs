using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type AccessCredential.
    /// </summary>
    public class BACnetAccessCredential : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAccessCredential(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type AccessCredential.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.AccessCredential;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type CredentialDataInput.
    /// </summary>
    public class BACnetCredentialDataInput : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetCredentialDataInput(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type CredentialDataInput.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.CredentialDataInput;
        }
    }
}

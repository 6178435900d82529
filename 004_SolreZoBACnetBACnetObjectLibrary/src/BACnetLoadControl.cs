using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type LoadControl.
    /// </summary>
    public class BACnetLoadControl : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetLoadControl(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type LoadControl.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.LoadControl;
        }
    }
}

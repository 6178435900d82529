using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type StructuredView.
    /// </summary>
    public class BACnetStructuredView : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetStructuredView(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type StructuredView.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.StructuredView;
        }
    }
}

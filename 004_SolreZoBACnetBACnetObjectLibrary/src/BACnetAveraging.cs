using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Averaging.
    /// </summary>
    public class BACnetAveraging : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAveraging(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Averaging.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Averaging;
        }
    }
}

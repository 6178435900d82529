using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Trendlog.
    /// </summary>
    public class BACnetTrendlog : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetTrendlog(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Trendlog.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Trendlog;
        }
    }
}

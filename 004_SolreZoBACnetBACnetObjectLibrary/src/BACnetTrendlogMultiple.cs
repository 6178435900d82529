using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type TrendlogMultiple.
    /// </summary>
    public class BACnetTrendlogMultiple : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetTrendlogMultiple(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type TrendlogMultiple.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.TrendlogMultiple;
        }
    }
}

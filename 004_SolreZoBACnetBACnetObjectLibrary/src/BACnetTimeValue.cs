using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type TimeValue.
    /// </summary>
    public class BACnetTimeValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetTimeValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type TimeValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.TimeValue;
        }
    }
}

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type DatetimePatternValue.
    /// </summary>
    public class BACnetDatetimePatternValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetDatetimePatternValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type DatetimePatternValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.DatetimePatternValue;
        }
    }
}

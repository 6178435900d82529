using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type DatePatternValue.
    /// </summary>
    public class BACnetDatePatternValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetDatePatternValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type DatePatternValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.DatePatternValue;
        }
    }
}

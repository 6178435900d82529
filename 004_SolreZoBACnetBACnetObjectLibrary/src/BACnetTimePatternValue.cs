using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type TimePatternValue.
    /// </summary>
    public class BACnetTimePatternValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetTimePatternValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type TimePatternValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.TimePatternValue;
        }
    }
}

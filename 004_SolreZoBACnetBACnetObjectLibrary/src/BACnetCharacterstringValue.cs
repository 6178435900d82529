using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type CharacterstringValue.
    /// </summary>
    public class BACnetCharacterstringValue : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetCharacterstringValue(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type CharacterstringValue.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.CharacterstringValue;
        }
    }
}

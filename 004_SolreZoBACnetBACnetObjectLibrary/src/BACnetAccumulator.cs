using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Accumulator.
    /// </summary>
    public class BACnetAccumulator : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetAccumulator(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Accumulator.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Accumulator;
        }
    }
}

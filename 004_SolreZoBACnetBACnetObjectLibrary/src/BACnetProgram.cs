using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// BACnet object of type Program.
    /// </summary>
    public class BACnetProgram : BACnetObject
    {
        /// <summary>
        /// Internal constructor; objects are created by BACnetDeviceInstance.CreateNewBaseObject.
        /// </summary>
        internal BACnetProgram(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Sets the type Program.
        /// </summary>
        protected override void SetObjectType()
        {
            ObjectType = eBACnetObjectType.Program;
        }
    }
}

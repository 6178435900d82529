using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// One entry of a device's Active_VT_Sessions list.
    /// </summary>
    public class BACnetVtSession
    {
        /// <summary>
        /// Local VT session id.
        /// </summary>
        public uint LocalVtSessionID { get; set; }

        /// <summary>
        /// Remote VT session id.
        /// </summary>
        public uint RemoteVtSessionID { get; set; }

        /// <summary>
        /// Address of the remote VT peer.
        /// </summary>
        public BACnetAddress RemoteVtAddress { get; set; }
    }
}

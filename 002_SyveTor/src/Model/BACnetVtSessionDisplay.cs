using System;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model
{
    /// <summary>
    /// A BACnetVtSession adapter for the device's active VT sessions grid.
    /// </summary>
    public class BACnetVtSessionDisplay
    {
        public BACnetVtSessionDisplay(BACnetVtSession vtSession)
        {
            VtSession = vtSession;
        }

        public BACnetVtSession VtSession { get; private set; }

        public uint LocalVtSessionID => VtSession.LocalVtSessionID;

        public uint RemoteVtSessionID => VtSession.RemoteVtSessionID;

        /// <summary>
        /// "(net) hex", e.g. "(5) 0A1B".
        /// </summary>
        public string RemoteVtAddress => string.Format("({0}) {1}", VtSession.RemoteVtAddress.net,
                                                       BitConverter.ToString(VtSession.RemoteVtAddress.adr ?? new byte[0]).Replace("-", ""));
    }
}

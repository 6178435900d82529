using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// EventArgs for the reply of a ReadProperty request.
    /// </summary>
    public class BACnetReceiveReadPropertyAnswerEventArgs : EventArgs
    {
        internal BACnetReceiveReadPropertyAnswerEventArgs(BACnetPropertyBase prop, BACnetErrorReply err, int arrayIndex, int arraySize)
        {
            PropertyReceived = prop;
            Error = err;
            ArrayIndex = arrayIndex;
            ArraySize = arraySize;
        }

        /// <summary>
        /// GET: The property as received.
        /// </summary>
        public BACnetPropertyBase PropertyReceived { get; private set; }

        /// <summary>
        /// GET: Error message, or null.
        /// </summary>
        public BACnetErrorReply Error { get; private set; }

        /// <summary>
        /// GET: The array index read, or -1 when the whole property was read.
        /// </summary>
        public int ArrayIndex { get; private set; }

        /// <summary>
        /// GET: Number of elements of the array, once index 0 has been read.
        /// </summary>
        public int ArraySize { get; private set; }
    }
}

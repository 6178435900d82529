using System;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// Thrown by the object library when a request cannot be made at all, for example when an object
    /// has no device or an invoke id is already in use.
    /// </summary>
    public class BACnetObjectLibraryException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Text of the fault.</param>
        public BACnetObjectLibraryException(string message) : base(message) { }
    }
}

using System;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A BACnet octet string.
    /// </summary>
    public class BACnetOctetString
    {
        public byte[] Value { get; set; }

        /// <summary>
        /// Hex digits without separators, e.g. bytes 0x1A, 0x2B give "1A2B".
        /// </summary>
        public override string ToString()
        {
            return Value == null ? string.Empty : BitConverter.ToString(Value).Replace("-", string.Empty);
        }
    }
}

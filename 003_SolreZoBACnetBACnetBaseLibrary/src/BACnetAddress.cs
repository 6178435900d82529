/*
 * Holds a BACnet network number, a MAC length and MAC bytes, and compares two addresses by value
 * over the first len bytes. The fields are plain get and set properties with no checks between
 * them, so len and adr.Length can differ.
 */
using System;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// BACNET-ADDRESS value
    /// </summary>
    public struct BACnetAddress
    {
        /// <summary>
        /// Network number
        /// </summary>
        private ushort _net;

        /// <summary>
        /// Length of MAC adr. If 0 then address broadcast
        /// </summary>
        private byte _len;

        /// <summary>
        /// The actual MAC adr
        /// </summary>
        private byte[] _adr;

        public ushort net
        {
            get { return _net; }
            set { _net = value; }
        }

        public byte len
        {
            get { return _len; }
            set { _len = value; }
        }

        public byte[] adr
        {
            get { return _adr; }
            set { _adr = value; }
        }

        public override bool Equals(object obj)
        {
            // Starts from the default struct equality. That result stands when obj is not a
            // BACnetAddress, or when the byte test below cannot run because an array is null or
            // shorter than len. Otherwise equal len and net plus matching first len bytes decide,
            // and bytes past len are ignored: with len 1, adr {5,9} and adr {5,7} are equal.
            bool retval = base.Equals(obj);
            if(obj is BACnetAddress)
            {
                BACnetAddress b = (BACnetAddress)obj;

                if (b.len == this.len && b.net == this.net && b.adr != null && this.adr != null
                    && this.adr.Length >= this.len && b.adr.Length >= this.len)
                {
                    retval = true;

                    for (int i = 0; i < this.len; i++)
                    {
                        if (b.adr[i] != this.adr[i])
                        {
                            retval = false;
                            break;
                        }
                    }
                }
            }

            return retval;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

using System;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// APDU properties.
    /// </summary>
    public struct BACnetApduProperties
    {
        /// <summary>
        /// 
        /// </summary>
        public UInt32 mask;

        /// <summary>
        /// 
        /// </summary>
        public UInt32 nMaxLength;

        /// <summary>
        /// 
        /// </summary>
        public UInt32 eSegmentation;

        /// <summary>
        /// 
        /// </summary>
        public UInt32 nMaxSegments;

        /// <summary>
        /// 
        /// </summary>
        public UInt32 nWindowSize;

        /// <summary>
        /// 
        /// </summary>
        public UInt32 nSegmentTimeout;

        /// <summary>
        /// 
        /// </summary>
        public UInt32 nTimeout;

        /// <summary>
        /// 
        /// </summary>
        public UInt32 nRetryCount;

        /// <summary>
        /// 
        /// </summary>
        public UInt32 nMaxSegmentsToSend;

        /// <summary>
        /// Default APDU properties.
        /// </summary>
        public static BACnetApduProperties Default
        {
            get
            {
                // A new struct is built on each read, so a caller changing its copy never alters
                // the defaults others get. 0x7F is 127 segments.
                return new BACnetApduProperties()
                {
                    mask = 255,
                    nMaxLength = 1024,
                    eSegmentation = 0,
                    nMaxSegments = 0x7F,
                    nWindowSize = 16,
                    nSegmentTimeout = 2000,
                    nTimeout = 3000,
                    nRetryCount = 5,

                    nMaxSegmentsToSend = 16
                };
            }
        }
    }

    /// <summary>
    /// Represnets a BACnet Recipient.
    /// </summary>
    public struct BACnetRecipient
    {
        /// <summary>
        /// This is a struct, so FromByteArray fills only the instance it is called on; calling it
        /// on a copy, such as a list element read by index, leaves the stored value unchanged.
        /// </summary>
        private object _recipient;
        private UInt32 _tag;

        /// <summary>
        /// The content depends of Tag. Tag = 0 uint, Tag = 1 BACnetAddress.
        /// </summary>
        public object Recipient
        {
            get { return this._recipient; }
            set { this._recipient = value; }
        }

        /// <summary>
        /// Tag = 0 uint, Tag = 1 BACnetAddress.
        /// </summary>
        public UInt32 Tag
        {
            get { return this._tag; }
            set { this._tag = value; }
        }

        /// <summary>
        /// From bytes.( Position at BACnet Tag )
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="startIndex"></param>
        public void FromByteArray(byte[] arr, int startIndex)
        {
            Tag = BitConverter.ToUInt32(arr, 4 + startIndex);
            // Tag values other than 0 and 1 leave Recipient unchanged.
            if (Tag == 1) //context-specific -Tag.BACnetAddress
            {
                // At least 6 bytes are needed from startIndex: the length sits at startIndex+1 and
                // net at startIndex+2 and +3. On a short array the method returns with Recipient
                // as it was.
                if (startIndex < 0 || arr.Length - startIndex < 6)
                    return;
                int len = arr[1 + startIndex];
                // Address bytes start at startIndex+6. For example, startIndex 0 and len 4 need
                // arr.Length of at least 10 and copy arr[6] through arr[9].
                if (arr.Length - startIndex - 6 < len)
                    return;
                byte[] adr = new byte[len];
                for (int i = 1; i <= len; i++)
                    adr[i-1] = arr[i + 5 + startIndex];
                // BitConverter uses the machine's byte order, so net is read little-endian on x86.
                BACnetAddress bacadr = new BACnetAddress() { len = (byte)len, net = BitConverter.ToUInt16(arr, 2 + startIndex), adr = adr };
                Recipient = bacadr;                
            }
            else if (Tag == 0) //BACnetObjectIdentifier
            {
                BACnetObjectId objId = new BACnetObjectId();
                objId.FromByteArray(arr, 1 + startIndex);
                Recipient = objId;
            }            
        }
        
    }

    /// <summary>
    /// Represent a BACnet AddressBinding object.
    /// </summary>
    public class BACnetAddressBinding
    {
        private BACnetObjectId _deviceObjectIdentifier;
        /// <summary>
        /// Device object identifier.
        /// </summary>
        public BACnetObjectId DeviceObjectIdentifier
        {
            get { return this._deviceObjectIdentifier; }
            set { this._deviceObjectIdentifier = value; }
        }

        private BACnetAddress _deviceAddress;
        /// <summary>
        /// Device address. Actually IP address.
        /// </summary>
        public BACnetAddress DeviceAddress
        {
            get { return this._deviceAddress; }
            set { this._deviceAddress = value; }
        }
    }
}

using System;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Idetifies a device object in a BAC net device
    /// </summary>
    public struct BACnetObjectId
    {
        public BACnetObjectType type;
        public uint instNumber;

        /// <summary>
        /// Constructs a object identifier
        /// </summary>
        /// <param name="tp">Type of object</param>
        /// <param name="number">The instanse number of the device</param>
        public BACnetObjectId(BACnetObjectType tp, uint number)
        {
            type = tp;
            instNumber = number;
        }

        /// <summary>
        /// Reads a byte array where this object id is packed
        /// </summary>
        /// <param name="arr">The array that is to be decoded</param>
        /// <param name="startIndex">Index of the first byte of the object id</param>
        public void FromByteArray(byte[] arr, int startIndex)
        {
            // Reads two 4-byte integers in machine byte order, type at startIndex and instance
            // number at startIndex+4. With fewer than 8 bytes left, both fields keep their old
            // values and no error is raised.
            if( (arr.Length - startIndex)>=8)
            {
                type = (BACnetObjectType)BitConverter.ToUInt32(arr, startIndex);
                instNumber = BitConverter.ToUInt32(arr, startIndex+4);
            }
        }

        /// <summary>
        /// Gets a string representation of this value
        /// </summary>
        /// <returns>The object as a string</returns>
        public override string ToString()
        {
            // Doubled braces print as literal braces, so type T with instance 3 prints as {T,3}.
            return string.Format("{{{0},{1}}}", type, instNumber);
        }

        /// <summary>
        /// Gets a beacnet object id without valid values
        /// </summary>
        public static BACnetObjectId Undefined
        {
            get
            {
                return new BACnetObjectId(BACnetObjectType.Undefined, 0);
            }
        }

        /// <summary>
        /// Equals implememtation
        /// </summary>
        /// <param name="a">Bac net object id</param>
        /// <param name="b">Other Bac Net object id</param>
        /// <returns>retuens true if the BAC net object ids are same</returns>
        public static bool operator ==(BACnetObjectId a, BACnetObjectId b)
        {
            return (a.type == b.type && a.instNumber == b.instNumber);
        }

        /// <summary>
        /// Not Equals implememtation
        /// </summary>
        /// <param name="a">Bac net object id</param>
        /// <param name="b">Other Bac Net object id</param>
        /// <returns>retuens false if the BAC net object ids are same</returns>
        public static bool operator !=(BACnetObjectId a, BACnetObjectId b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Equality covers type and instance number only; any object that is not a BACnetObjectId,
        /// including null, compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool retVal = false;
            if (obj is BACnetObjectId)
            {
                retVal = this == (BACnetObjectId)obj;
            }
            return retVal;
        }
    }
}

/*
 * Wraps an eBACnetDataType in a struct that compares and hashes by its number; enum members
 * convert in implicitly, while the enum out and ints in either direction need explicit casts.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// The data type of a property. An enum member converts to it implicitly; the way back is an
    /// explicit cast.
    /// </summary>
    public struct BACnetDataType
    {
        /// <summary>
        /// A default-constructed instance holds 0 here, not the Undefined value of -1.
        /// </summary>
        private eBACnetDataType _value;

        public BACnetDataType(eBACnetDataType value)
        {
            _value = value;
        }

        public eBACnetDataType EnumValue
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// No valid type: -1, which no data type has.
        /// </summary>
        public static BACnetDataType Undefined
        {
            get { return new BACnetDataType((eBACnetDataType)(-1)); }
        }

        public static implicit operator BACnetDataType(eBACnetDataType value)
        {
            return new BACnetDataType(value);
        }

        public static explicit operator eBACnetDataType(BACnetDataType type)
        {
            return type._value;
        }

        /// <summary>
        /// No range check: any int, such as 999, becomes a data type even with no matching member.
        /// </summary>
        public static explicit operator BACnetDataType(int value)
        {
            return new BACnetDataType((eBACnetDataType)value);
        }

        public static explicit operator int(BACnetDataType type)
        {
            return (int)type._value;
        }

        public static bool operator ==(BACnetDataType a, BACnetDataType b)
        {
            return a._value == b._value;
        }

        public static bool operator !=(BACnetDataType a, BACnetDataType b)
        {
            return a._value != b._value;
        }

        public override bool Equals(object obj)
        {
            // A boxed bare eBACnetDataType gives false, since the implicit conversion does not
            // apply to object.
            return obj is BACnetDataType && this == (BACnetDataType)obj;
        }

        public override int GetHashCode()
        {
            // Equal values hash alike because both use the enum number.
            return (int)_value;
        }
    }
}

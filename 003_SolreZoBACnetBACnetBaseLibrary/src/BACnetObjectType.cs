namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// An object type. It holds the number, so proprietary types, which have no
    /// member in eBACnetObjectType, keep their value. An enum member converts to it implicitly;
    /// the way back is an explicit cast.
    /// </summary>
    public struct BACnetObjectType
    {
        private uint _value;

        public BACnetObjectType(uint value)
        {
            _value = value;
        }

        public uint Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public eBACnetObjectType EnumValue
        {
            get { return (eBACnetObjectType)_value; }
            set { _value = (uint)value; }
        }

        /// <summary>
        /// True from ProprietaryMin (128) to ProprietaryMax (1023).
        /// </summary>
        public bool IsProprietary
        {
            get { return _value >= (uint)eBACnetObjectType.ProprietaryMin && _value <= (uint)eBACnetObjectType.ProprietaryMax; }
        }

        /// <summary>
        /// No valid type: 0xFFFFFFFF lies above every standard and proprietary number.
        /// </summary>
        public static BACnetObjectType Undefined
        {
            get { return new BACnetObjectType(uint.MaxValue); }
        }

        public static implicit operator BACnetObjectType(eBACnetObjectType value)
        {
            return new BACnetObjectType((uint)value);
        }

        public static explicit operator eBACnetObjectType(BACnetObjectType type)
        {
            return type.EnumValue;
        }

        public static explicit operator BACnetObjectType(int value)
        {
            return new BACnetObjectType((uint)value);
        }

        public static explicit operator BACnetObjectType(uint value)
        {
            return new BACnetObjectType(value);
        }

        public static explicit operator int(BACnetObjectType type)
        {
            return (int)type._value;
        }

        public static bool operator ==(BACnetObjectType a, BACnetObjectType b)
        {
            return a._value == b._value;
        }

        public static bool operator !=(BACnetObjectType a, BACnetObjectType b)
        {
            return a._value != b._value;
        }

        public override bool Equals(object obj)
        {
            return obj is BACnetObjectType && this == (BACnetObjectType)obj;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        /// <summary>
        /// The member name, or the number where no member has it.
        /// </summary>
        public override string ToString()
        {
            return EnumValue.ToString();
        }
    }
}

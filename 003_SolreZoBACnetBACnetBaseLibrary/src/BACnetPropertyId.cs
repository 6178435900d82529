namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A property identifier. It holds the number, so proprietary identifiers, which have no
    /// member in eBACnetPropertyId, keep their value. An enum member converts to it implicitly;
    /// the way back is an explicit cast.
    /// </summary>
    public struct BACnetPropertyId
    {
        private uint _value;

        public BACnetPropertyId(uint value)
        {
            _value = value;
        }

        public uint Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public eBACnetPropertyId EnumValue
        {
            get { return (eBACnetPropertyId)_value; }
            set { _value = (uint)value; }
        }

        /// <summary>
        /// True from ProprietaryMin (512) to ProprietaryMax (4194303).
        /// </summary>
        public bool IsProprietary
        {
            get { return _value >= (uint)eBACnetPropertyId.ProprietaryMin && _value <= (uint)eBACnetPropertyId.ProprietaryMax; }
        }

        /// <summary>
        /// No valid identifier: 0xFFFFFFFF lies above every standard and proprietary number.
        /// </summary>
        public static BACnetPropertyId Undefined
        {
            get { return new BACnetPropertyId(uint.MaxValue); }
        }

        public static implicit operator BACnetPropertyId(eBACnetPropertyId value)
        {
            return new BACnetPropertyId((uint)value);
        }

        public static explicit operator eBACnetPropertyId(BACnetPropertyId id)
        {
            return id.EnumValue;
        }

        public static explicit operator BACnetPropertyId(int value)
        {
            return new BACnetPropertyId((uint)value);
        }

        public static explicit operator BACnetPropertyId(uint value)
        {
            return new BACnetPropertyId(value);
        }

        public static explicit operator int(BACnetPropertyId id)
        {
            return (int)id._value;
        }

        public static bool operator ==(BACnetPropertyId a, BACnetPropertyId b)
        {
            return a._value == b._value;
        }

        public static bool operator !=(BACnetPropertyId a, BACnetPropertyId b)
        {
            return a._value != b._value;
        }

        public override bool Equals(object obj)
        {
            return obj is BACnetPropertyId && this == (BACnetPropertyId)obj;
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

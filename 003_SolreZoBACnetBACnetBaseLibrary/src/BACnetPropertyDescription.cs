namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// This struct is a description of an BACnet property off an BACnetObject.
    /// The infomation is extraced from BACnetPropertyDesTable  object.
    /// The PropertyDescriptions is frd'ed with the bacnet standard, chapter 24
    /// </summary>
    public struct BACnetPropertyDescription
    {
        /// <summary>
        /// Tells wich properti I'm about
        /// </summary>
        public BACnetPropertyId propertyId;

        /// <summary>
        /// The datatype of the property
        /// </summary>
        public BACnetDataType dataType;

        /// <summary>
        /// Various structural flags for this property such as:
        /// I is array, if so, it is max one dimantional and the size is the nummber of properties inside
        /// I is  list, if so, it has far maximum lenght lenght
        /// I is constructed of other properties with no value preceding
        /// I is optionaly in this object
        /// I need to be II for compliancy
        /// I has variable size inside of it self
        /// </summary>
        public uint structFlags;

        /// <summary>
        /// The size of the proerty in bytes
        /// </summary>
        public uint size;

        /// <summary>
        /// If array the this is the size of the array
        /// </summary>
        public uint itemNumber;

        /// <summary>
        /// Alignede size in bytes.
        /// To thells how many bytes that are occupide. i.e The occupued space could be bigger than size. 
        /// * * * OBS: This property is Server dependent  * * * *
        /// </summary>
        public uint alignedSize;

        /// <summary>
        /// Ttells if this object is an array, i.e has an size
        /// </summary>
        public bool IsArray
        {
            // Flag bits of structFlags: 0x01 array, 0x02 list, 0x04 constructed, 0x08 constant
            // array size, 0x10 optional, 0x20 variable size, 0x40 required intrinsic. Several can
            // be set at once, and each property tests exactly one bit.
            get { return ((structFlags & 0x01) != 0); }
        }

        /// <summary>
        /// If true the array has an maximum size as described in the protocol standard
        /// </summary>
        public bool IsList
        {
            get { return ((structFlags & 0x02) != 0); }

        }

        /// <summary>
        /// Generlay tells if structure or modifier object, such as out-of-sevice or status-flags
        /// </summary>
        public bool IsConstructed
        {
            get { return ((structFlags & 0x04) != 0); }
        }

        /// <summary>
        /// If true the array has an maximum size as described in the protocol standard
        /// </summary>
        public bool HasConstArraySize
        {
            // Tests bit 0x08 on its own, independent of the 0x02 bit behind IsList.
            get { return ((structFlags & 0x08) != 0); }

        }

        /// <summary>
        /// If true there exists a property id bit in the protocol unit. i.e it does not allways have to be in the packet
        /// </summary>
        public bool IsOptional
        {
            get { return ((structFlags & 0x10) != 0); }
        }
        /// <summary>
        /// If true if has to be implemeted for compatibility
        /// as required intrinsic in BACnet protocol standard
        /// </summary>
        public bool IsRequiredIntrinsic
        {
            // Required intrinsic is 0x40, while 0x20 is the variable-size bit tested in
            // HasVariableSize; the properties are not listed in bit order.
            get { return ((structFlags & 0x40) != 0); }
        }

        /// <summary>
        /// if true the structural size is variable. For instance the PRESNT_VALUE can take on any data type and would therefore
        /// have different size from time to time
        /// </summary>
        public bool HasVariableSize
        {
            get { return ((structFlags & 0x20) != 0); }
        }

        /// <summary>
        /// Gets a property description with no valid values
        /// </summary>
        public static BACnetPropertyDescription Undefined
        {
            get
            {
                // Both identifiers Undefined and every number zero, so IsUndefined is true for
                // this value.
                return new BACnetPropertyDescription
                       {
                           propertyId = BACnetPropertyId.Undefined,
                           dataType = BACnetDataType.Undefined,
                           structFlags = 0,
                           size = 0,
                           itemNumber = 0,
                           alignedSize = 0
                       };
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is undefined.
        /// </summary>
        public bool IsUndefined
        {
            get
            {
                // Only propertyId and dataType are checked; a description with both Undefined
                // still counts as undefined even if its flags or sizes are non-zero.
                return (propertyId == BACnetPropertyId.Undefined && dataType == BACnetDataType.Undefined );
            }
        }
    }
}

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Data type of a property value. 0 to 12 are the application tags of ASHRAE 135-2012, 20.2.1.4;
    /// the constructed types after them are the stack's own.
    /// </summary>
    public enum eBACnetDataType
    {
        Null             = 0,
        Boolean          = 1,
        Unsigned         = 2,
        Signed           = 3,
        Real             = 4,
        Double           = 5,
        OctetString      = 6,
        CharString       = 7,
        BitString        = 8,
        Enumerated       = 9,
        Date             = 10,
        Time             = 11,
        ObjectIdentifier = 12,
        DateRange        = 13,
        ArrayCharString  = 14,
        ArrayTimeStamp   = 15,
        ArrayLogRecord   = 16
    }
}

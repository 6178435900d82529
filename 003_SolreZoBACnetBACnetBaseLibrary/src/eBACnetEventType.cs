/*
 * Names the event types as numbers that can be cast to and from. Values 7 and 12 have no name:
 * casting either gives an unnamed value, and its ToString yields only the number.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Event type of an event notification (ASHRAE 135-2012, 21 BACnetEventType).
    /// </summary>
    public enum eBACnetEventType
    {
        ChangeOfBitstring       = 0,
        ChangeOfState           = 1,
        ChangeOfValue           = 2,
        CommandFailure          = 3,
        FloatingLimit           = 4,
        OutOfRange              = 5,
        ComplexEventType        = 6,
        /// <summary>
        /// 7 is skipped; ChangeOfLifeSafety follows ComplexEventType.
        /// </summary>
        ChangeOfLifeSafety      = 8,
        Extended                = 9,
        BufferReady             = 10,
        UnsignedRange           = 11,
        /// <summary>
        /// 12 is skipped.
        /// </summary>
        AccessEvent             = 13,
        DoubleOutOfRange        = 14,
        SignedOutOfRange        = 15,
        UnsignedOutOfRange      = 16,
        ChangeOfCharacterstring = 17,
        ChangeOfStatusFlags     = 18,
        ChangeOfReliability     = 19,
        /// <summary>
        /// None is 20, so default(eBACnetEventType) is ChangeOfBitstring, not None.
        /// </summary>
        None                    = 20
    }
}

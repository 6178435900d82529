namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Reason of a BACnet abort (ASHRAE 135-2012, 21 BACnetAbortReason). Reasons without a name keep
    /// their number.
    /// </summary>
    public enum eBACnetAbortReason
    {
        BufferOverflow           = 1,
        SegmentationNotSupported = 4,
        OutOfResources           = 9,
        ApduTooLong              = 11
    }
}

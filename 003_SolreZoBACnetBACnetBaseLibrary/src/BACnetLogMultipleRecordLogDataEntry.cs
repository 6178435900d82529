namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// One datum of a trend log multiple record; the subclass that EntryType names carries it.
    /// </summary>
    public class BACnetLogMultipleRecordLogDataEntry
    {
        public BACnetLogMultipleRecordLogDataEntry(eBACnetLogMultipleRecordDataEntryType entryType)
        {
            EntryType = entryType;
        }

        public eBACnetLogMultipleRecordDataEntryType EntryType { get; private set; }
    }
}

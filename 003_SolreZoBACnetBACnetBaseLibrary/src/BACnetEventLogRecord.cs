namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// One record of an event log buffer, in the EPICS text the stack prints it as.
    /// </summary>
    public class BACnetEventLogRecord
    {
        public string EPICString { get; set; }
    }
}

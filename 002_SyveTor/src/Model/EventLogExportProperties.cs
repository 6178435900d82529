using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model
{
    /// <summary>
    /// Exporteigenschaften Eventlog-Record: der Record als EPICS-Text
    /// </summary>
    public class EventLogExportProperties
    {
        public EventLogExportProperties(BACnetEventLogRecord rec)
        {
            EPICsString = rec.EPICString;
        }

        public string EPICsString { get; private set; }
    }
}

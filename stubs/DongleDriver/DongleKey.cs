// Stand-in for the driver of the USB licence dongle (a device, not rebuilt here). No dongle can
// be attached to this machine, so the driver finds none, as the real one does without the key.
namespace DongleDriver
{
    /// <summary>
    /// Calls of the dongle driver.
    /// </summary>
    public static class DongleKey
    {
        /// <summary>
        /// Reads the serial number of the attached dongle. Returns false, with a null number,
        /// when no dongle is attached.
        /// </summary>
        public static bool ReadSerialNumber(out string serialNumber)
        {
            serialNumber = null;
            return false;
        }
    }
}

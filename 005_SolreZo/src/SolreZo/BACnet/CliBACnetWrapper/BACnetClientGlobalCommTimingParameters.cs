using System;

namespace SolreZo.BACnet.CliBACnetWrapper
{
    /// <summary>
    /// Timing of the client's confirmed requests, as BACnetClient.ClientGlobalTimingParameters
    /// hands it to the stack. A timeout, segment timeout or retry count of -1 keeps the stack's
    /// defaults.
    /// </summary>
    public struct BACnetClientGlobalCommTimingParameters
    {
        public int Timeout;
        public int RetryCount;
        public int SegmentTimeout;
        public int AliveCheckInterval;
        public bool ReportErrors;
        public bool ExtendedDeviceInfo;

        public static BACnetClientGlobalCommTimingParameters Default
        {
            get
            {
                return new BACnetClientGlobalCommTimingParameters
                {
                    Timeout = -1,
                    RetryCount = -1,
                    SegmentTimeout = -1,
                    AliveCheckInterval = 1000,
                    ReportErrors = true,
                    ExtendedDeviceInfo = false
                };
            }
        }
    }
}

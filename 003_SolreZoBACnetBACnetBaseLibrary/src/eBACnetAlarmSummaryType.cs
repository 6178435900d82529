namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Which service reads the pending alarms of a device.
    /// </summary>
    public enum eBACnetAlarmSummaryType
    {
        BACNET_GET_EVENT_INFORMATION = 0,
        BACNET_GET_ENROLLMENT        = 1,
        BACNET_GET_LIFESAFETY        = 2
    }
}

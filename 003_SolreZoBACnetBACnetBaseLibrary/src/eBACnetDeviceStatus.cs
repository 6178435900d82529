namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// System status of a device (ASHRAE 135-2012, 21 BACnetDeviceStatus). _maxSize is no status.
    /// </summary>
    public enum eBACnetDeviceStatus
    {
        Operational         = 0,
        OperationalReadOnly = 1,
        DownloadRequired    = 2,
        DownloadInProgress  = 3,
        NonOperational      = 4,
        BackupInProgress    = 5,
        _maxSize            = 0x7fffffff
    }
}

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Backup and restore state of a device (ASHRAE 135-2012, 21 BACnetBackupState). _maxSize is no
    /// state.
    /// </summary>
    public enum eBACnetBackupState
    {
        Idle                = 0,
        PreparingForBackup  = 1,
        PreparingForRestore = 2,
        PerformingABackup   = 3,
        PerformingARestore  = 4,
        BackupFailure       = 5,
        RestoreFailure      = 6,
        _maxSize            = 0x7fffffff
    }
}

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// Steps of a device backup or restore, reported through BACnetBackupRestoreProgressEventArgs.Step.
    /// </summary>
    public enum eBackupRestoreSteps
    {
        eUndefined,
        eBackupInit,
        eBackupReadFileList,
        eBackupReadFile,
        eBackupDeinit,
        eBackupCompleted,
        eBackupCancelled,
        eBackupFailed,
        eRequestingFilesList,
        eRestoreInit,
        eRestoreWriteFile,
        eRestoreDeinit,
        eRestoreComplete,
        eRestoreCancelling,
        eRestoreCancelled,
        eRestoreFailed,
        eSuccessfull
    }
}

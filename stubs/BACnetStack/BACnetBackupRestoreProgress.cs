// Stand-in for the native BACnet stack's callback with the progress of a backup or restore; it
// returns 0 to stop the procedure.

public unsafe delegate byte BACnetBackupRestoreProgress(void* hTransaction, uint deviceInstance, tagBACNET_STRING* pFileObjectName, tagBACNET_STRING* pFileObjectDescription, uint fileInstance, uint totalFileCount, uint actualFileNumber, uint totalFileSize, uint actualFileSize, tagBACNET_STATUS status, tagBACNET_ERROR* pError, byte bProcedureFinished);

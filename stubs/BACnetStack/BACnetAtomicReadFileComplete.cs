// Stand-in for the native BACnet stack's completion of an atomic-read-file request: the data
// read (a chunk of a stream, or one record) at position start.

public unsafe delegate void BACnetAtomicReadFileComplete(void* hTransaction, tagBACNET_STATUS status, byte bEndOfFile, int start, tagBACNET_OCTET_STRING* pData, tagBACNET_ERROR* pError);

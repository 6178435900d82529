// Stand-in for the native BACnet stack's BACnetReadRangeComplete: completion of a read-range request

public unsafe delegate void BACnetReadRangeComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_READ_RANGE_RESULT* pResult, tagBACNET_ERROR* pError);

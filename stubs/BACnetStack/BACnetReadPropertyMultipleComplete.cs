// Stand-in for the native BACnet stack's BACnetReadPropertyMultipleComplete: completion of a read-property-multiple request

public unsafe delegate void BACnetReadPropertyMultipleComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_READ_RAW_RESULT_LIST* pResult, tagBACNET_ERROR* pError);

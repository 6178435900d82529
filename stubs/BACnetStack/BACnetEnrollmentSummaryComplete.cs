// Stand-in for the native BACnet stack's BACnetEnrollmentSummaryComplete: completion of an enrollment summary request

public unsafe delegate void BACnetEnrollmentSummaryComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_ENROLLMENT_INFO* pInfo, tagBACNET_ERROR* pError);

// Stand-in for the native BACnet stack's BACnetCOVNotificationHook: hook for a received COV notification

public unsafe delegate tagBACNET_CB_STATUS BACnetCOVNotificationHook(void* hTransaction, tagBACNET_ADDRESS* pSrcAddr, tagBACNET_ADDRESS* pDestAddr, tagBACNET_COV_NOTIF_INFO* pInfo);

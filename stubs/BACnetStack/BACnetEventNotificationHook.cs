// Stand-in for the native BACnet stack's BACnetEventNotificationHook: hook for a received event notification

public unsafe delegate tagBACNET_CB_STATUS BACnetEventNotificationHook(void* hTransaction, tagBACNET_ADDRESS* pSrcAddr, tagBACNET_ADDRESS* pDestAddr, tagBACNET_EVENT_NOTIF_INFO* pInfo);

// Stand-in for the native BACnet stack's BACnetIAmHook: hook for a received I-Am

public unsafe delegate tagBACNET_CB_STATUS BACnetIAmHook(void* hTransaction, tagBACNET_ADDRESS* pSrcAddr, tagBACNET_ADDRESS* pDestAddr, tagBACNET_I_AM_INFO* pInfo);

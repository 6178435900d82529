// Stand-in for the native BACnet stack's BACnetIHaveHook: hook for a received I-Have

public unsafe delegate tagBACNET_CB_STATUS BACnetIHaveHook(void* hTransaction, tagBACNET_ADDRESS* pSrcAddr, tagBACNET_ADDRESS* pDestAddr, tagBACNET_I_HAVE_INFO* pInfo);

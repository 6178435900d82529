// Stand-in for the native BACnet stack's BACnetSimpleAckComplete: completion of a request answered by a simple ack

public unsafe delegate void BACnetSimpleAckComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_ERROR* pError);

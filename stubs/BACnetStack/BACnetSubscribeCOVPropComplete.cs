// Stand-in for the native BACnet stack's BACnetSubscribeCOVPropComplete: callback when a COV property subscription ends

public unsafe delegate void BACnetSubscribeCOVPropComplete(uint deviceInstance, tagBACNET_OBJECT_ID* pObjectId, byte bIsUnsubscribeFromEventNotif, tagBACNET_PROPERTY_ID propertyId, uint index, tagBACNET_STATUS status, void* pUserArg);

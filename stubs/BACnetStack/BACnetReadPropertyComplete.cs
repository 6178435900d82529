// Stand-in for the native BACnet stack's BACnetReadPropertyComplete: completion of a read-property request

public unsafe delegate void BACnetReadPropertyComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_OBJECT_ID* pObjectId, tagBACNET_PROPERTY_ID propertyId, int arrayIndex, tagBACNET_PROPERTY_CONTENTS* pContents, tagBACNET_ERROR* pError);

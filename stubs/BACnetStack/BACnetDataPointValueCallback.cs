// Stand-in for the native BACnet stack's BACnetDataPointValueCallback: callback with a new value of a watched data point

public unsafe delegate void BACnetDataPointValueCallback(RegisteredDataPoint* pDataPoint, tagBACNET_STATUS status, tagBACNET_PROPERTY_CONTENTS* pContents, tagBACNET_ERROR* pError, byte bPolled);

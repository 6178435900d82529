// Stand-in for the native BACnet stack's BACnetAlarmSummaryComplete: completion of an alarm summary or event information request

public unsafe delegate void BACnetAlarmSummaryComplete(void* hTransaction, tagBACNET_STATUS status, tagBACNET_ALARM_INFO* pInfo, tagBACNET_ERROR* pError);

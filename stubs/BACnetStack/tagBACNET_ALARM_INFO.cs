// Stand-in for the native BACnet stack's tagBACNET_ALARM_INFO: one entry of an alarm summary or of event information, chained by pNext
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_ALARM_INFO
{
    public tagBACNET_OBJECT_ID objectId;
    public int alarmState;
    public tagBACNET_DATE_TIME timeStamp;
    public int pNext;
}

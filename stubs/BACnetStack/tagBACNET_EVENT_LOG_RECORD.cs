// Stand-in for the native BACnet stack's tagBACNET_EVENT_LOG_RECORD: an event log record (68 bytes; logDatumType 0 log status, 1 notification)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 68)]
public struct tagBACNET_EVENT_LOG_RECORD
{
    public uint sequenceNumber;
    public tagBACNET_DATE_TIME timeStamp;
    public int logDatumType;
    public uint logStatus;
    public tagBACNET_OBJECT_ID eventObject;
    public int fromState;
    public int toState;
    public int notifyType;
    public int eventType;
    public int priority;
    public uint notificationClass;
    public tagBACNET_STRING message;
}

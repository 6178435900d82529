// Stand-in for the native BACnet stack's tagBACNET_ENROLLMENT_INFO: one entry of an enrollment summary, chained by pNext
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_ENROLLMENT_INFO
{
    public tagBACNET_OBJECT_ID objectId;
    public int eventType;
    public int eventState;
    public int priority;
    public uint notificationClass;
    public int pNext;
}

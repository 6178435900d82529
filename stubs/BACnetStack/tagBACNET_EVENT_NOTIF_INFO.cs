// Stand-in for the native BACnet stack's tagBACNET_EVENT_NOTIF_INFO: the contents of an event notification
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_EVENT_NOTIF_INFO
{
    public uint processId;
    public uint initiatingDevice;
    public tagBACNET_OBJECT_ID eventObject;
    public tagBACNET_TIME_STAMP timeStamp;
    public uint notificationClass;
    public int priority;
    public int eventType;
    public tagBACNET_STRING messageText;
    public int notifyType;
    public int ackRequired;
    public int fromState;
    public int toState;
}

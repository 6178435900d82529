// Stand-in for the native BACnet stack's tagBACNET_COV_NOTIF_INFO: the contents of a COV notification: valueCount property values at pValues
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_COV_NOTIF_INFO
{
    public uint processId;
    public uint initiatingDevice;
    public tagBACNET_OBJECT_ID monitoredObject;
    public uint timeRemaining;
    public int valueCount;
    public int pValues;
}

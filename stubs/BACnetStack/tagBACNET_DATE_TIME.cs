// Stand-in for the native BACnet stack's tagBACNET_DATE_TIME: a date and a time
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_DATE_TIME
{
    public tagBACNET_DATE date;
    public tagBACNET_TIME time;
}

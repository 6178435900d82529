// Stand-in for the native BACnet stack's tagBACNET_TIME: a time of day
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_TIME
{
    public byte hour;
    public byte minute;
    public byte second;
    public byte hundredths;
}

// Stand-in for the native BACnet stack's tagBACNET_DAILY_SCHEDULE: one day of a weekly schedule (8 bytes): valueCount time values at time
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct tagBACNET_DAILY_SCHEDULE
{
    public uint valueCount;
    public int time;
}

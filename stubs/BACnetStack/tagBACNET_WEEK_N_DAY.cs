// Stand-in for the native BACnet stack's tagBACNET_WEEK_N_DAY: month (13 odd, 14 even), week of month and day of week (1 Monday); 255 is any
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_WEEK_N_DAY
{
    public byte month;
    public byte weekOfMonth;
    public byte dayOfWeek;
}

// Stand-in for the native BACnet stack's tagBACNET_CALENDAR_ENTRY: a date (tag 0), a date range (1) or a week and day (2) (12 bytes)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 12)]
public struct tagBACNET_CALENDAR_ENTRY
{
    [FieldOffset(0)] public int tag;
    [FieldOffset(4)] public tagBACNET_DATE date;
    [FieldOffset(4)] public tagBACNET_DATE_RANGE dateRange;
    [FieldOffset(4)] public tagBACNET_WEEK_N_DAY weekNDay;
}

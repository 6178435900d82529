// Stand-in for the native BACnet stack's tagBACNET_SPECIAL_EVENT: an exception schedule's entry (28 bytes): its period, a calendar entry (periodTag 0) or a calendar's identifier (1), then valueCount time values at timeValues and the event priority
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 28)]
public struct tagBACNET_SPECIAL_EVENT
{
    [FieldOffset(0)] public int periodTag;
    [FieldOffset(4)] public tagBACNET_CALENDAR_ENTRY calendarEntry;
    [FieldOffset(4)] public tagBACNET_OBJECT_ID calendarReference;
    [FieldOffset(16)] public uint valueCount;
    [FieldOffset(20)] public int timeValues;
    [FieldOffset(24)] public uint priority;
}

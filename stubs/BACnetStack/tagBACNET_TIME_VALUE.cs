// Stand-in for the native BACnet stack's tagBACNET_TIME_VALUE: a time and value of a daily schedule (16 bytes)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct tagBACNET_TIME_VALUE
{
    [FieldOffset(0)] public tagBACNET_TIME time;
    [FieldOffset(4)] public int dataType;
    [FieldOffset(8)] public double doubleValue;
    [FieldOffset(8)] public float realValue;
    [FieldOffset(8)] public uint unsignedValue;
}

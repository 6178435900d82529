// Stand-in for the native BACnet stack's tagBACNET_STRING: a character string (16 bytes; the text lies in stack memory at pData)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct tagBACNET_STRING
{
    [FieldOffset(0)] public int encoding;
    [FieldOffset(4)] public short codePage;
    [FieldOffset(8)] public int length;
    [FieldOffset(12)] public int pData;
}

// Stand-in for the native BACnet stack's tagBACNET_BIT_STRING: a bit string: the bit count, then the bits, most significant bit first
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct tagBACNET_BIT_STRING
{
    public int bitCount;
    public fixed byte bits[32];
}

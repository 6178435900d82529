// Stand-in for the native BACnet stack's octet string: length bytes at pData (the wrapper keeps
// them in the same block, right after the struct).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_OCTET_STRING
{
    public int length;
    public int pData;
}

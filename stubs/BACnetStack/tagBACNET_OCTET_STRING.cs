// Stand-in for the native BACnet stack's tagBACNET_OCTET_STRING: an octet string
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_OCTET_STRING
{
    public int length;
    public int pData;
}

// Stand-in for the native BACnet stack's tagBACNET_ADDRESS: a network address (network number and MAC address)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct tagBACNET_ADDRESS
{
    public ushort net;
    public byte len;
    public fixed byte adr[8];
}

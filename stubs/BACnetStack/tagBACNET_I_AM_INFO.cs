// Stand-in for the native BACnet stack's tagBACNET_I_AM_INFO: the contents of an I-Am
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_I_AM_INFO
{
    public uint deviceIdentifier;
    public uint maxAPDULengthAccepted;
    public int segmentationSupported;
    public uint vendorId;
}

// Stand-in for the native BACnet stack's tagBACNET_I_HAVE_INFO: the contents of an I-Have
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_I_HAVE_INFO
{
    public uint deviceIdentifier;
    public int objectType;
    public uint objectIdentifier;
    public tagBACNET_STRING objectName;
    public int pServiceData;
}

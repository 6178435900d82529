// Stand-in for the native BACnet stack's tagBACNET_OBJECT_ID: an object identifier
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_OBJECT_ID
{
    public tagBACNET_OBJECT_TYPE type;
    public uint instance;
}

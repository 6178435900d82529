// Stand-in for the native BACnet stack's tagBACNET_READ_RAW_RESULT_LIST: the result of a read-property-multiple: one result list per object
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_READ_RAW_RESULT_LIST
{
    public int iNumObjects;
    public int pElements;
}

// Stand-in for the native BACnet stack's tagBACNET_READ_RESULT_LIST: the results for one object of a read-property-multiple (20 bytes)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 20)]
public struct tagBACNET_READ_RESULT_LIST
{
    public tagBACNET_OBJECT_ID objectID;
    public int listCount;
    public int pResults;
}

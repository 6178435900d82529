// Stand-in for the native BACnet stack's tagBACNET_PROPERTY_DESCRIPTION_LIST: the database entries of an object type: count descriptions at pItems
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_PROPERTY_DESCRIPTION_LIST
{
    public int count;
    public int pItems;
}

// Stand-in for the native BACnet stack's tagBACNET_READ_RANGE_RESULT: the result of a read-range: log records at pElements
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_READ_RANGE_RESULT
{
    public tagBACNET_OBJECT_ID objectID;
    public tagBACNET_PROPERTY_ID propertyID;
    public int arrayIndex;
    public int resultElementCount;
    public uint firstSequenceNumber;
    public int pElements;
}

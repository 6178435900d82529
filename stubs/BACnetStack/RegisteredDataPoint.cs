// Stand-in for the native BACnet stack's RegisteredDataPoint: a data point the stack watches for the wrapper (by subscription or polling)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct RegisteredDataPoint
{
    public uint deviceInstance;
    public tagBACNET_OBJECT_ID objectId;
    public tagBACNET_PROPERTY_ID propertyId;
    public int arrayIndex;
}

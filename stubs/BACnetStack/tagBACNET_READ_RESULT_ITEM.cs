// Stand-in for the native BACnet stack's tagBACNET_READ_RESULT_ITEM: one property of a read-property-multiple result (36 bytes; the error replaces the contents when bOk is 0)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 36)]
public struct tagBACNET_READ_RESULT_ITEM
{
    [FieldOffset(0)] public tagBACNET_PROPERTY_ID propertyID;
    [FieldOffset(4)] public int arrayIndex;
    [FieldOffset(8)] public int bOk;
    [FieldOffset(12)] public tagBACNET_PROPERTY_CONTENTS contents;
    [FieldOffset(12)] public tagBACNET_ERROR error;
}

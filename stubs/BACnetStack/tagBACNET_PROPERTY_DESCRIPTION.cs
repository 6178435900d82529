// Stand-in for the native BACnet stack's tagBACNET_PROPERTY_DESCRIPTION: the database entry of a property (40 bytes)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 40)]
public struct tagBACNET_PROPERTY_DESCRIPTION
{
    [FieldOffset(0)] public tagBACNET_PROPERTY_ID propertyId;
    [FieldOffset(4)] public uint structFlags;
    [FieldOffset(8)] public uint size;
    [FieldOffset(12)] public uint itemNumber;
    [FieldOffset(16)] public int dataType;
    [FieldOffset(36)] public uint alignedSize;
}

// Stand-in for the native BACnet stack's tagBACNET_PROPERTY_CONTENTS: a property value (24 bytes): contentsCount elements of dataType at pData, NULL elements marked in the byte array at pNullMask
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct tagBACNET_PROPERTY_CONTENTS
{
    public int dataType;
    public int contentsCount;
    public int pData;
    public int bufferLength;
    public int pNullMask;
}

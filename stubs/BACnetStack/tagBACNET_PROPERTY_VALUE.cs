// Stand-in for the native BACnet stack's tagBACNET_PROPERTY_VALUE: one property value of a COV notification
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_PROPERTY_VALUE
{
    public tagBACNET_PROPERTY_ID propertyID;
    public int arrayIndex;
    public tagBACNET_PROPERTY_CONTENTS contents;
}

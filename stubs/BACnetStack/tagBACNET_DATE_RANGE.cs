// Stand-in for the native BACnet stack's tagBACNET_DATE_RANGE: a start and an end date (8 bytes)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_DATE_RANGE
{
    public tagBACNET_DATE startDate;
    public tagBACNET_DATE endDate;
}

// Stand-in for the native BACnet stack's tagBACNET_DATE: a date (year since 1900; 255 is unspecified)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_DATE
{
    public byte year;
    public byte month;
    public byte day;
    public byte dayOfWeek;
}

// Stand-in for the native BACnet stack's tagBACNET_TIME_STAMP: a time stamp (tag 0 time, 1 sequence number, 2 date and time)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_TIME_STAMP
{
    public int tag;
    public uint seqNumber;
    public tagBACNET_DATE_TIME dateTime;
}

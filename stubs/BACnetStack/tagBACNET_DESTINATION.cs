// Stand-in for the native BACnet stack's tagBACNET_DESTINATION: an entry of a notification class's recipient list (32 bytes): valid days (Monday 0x80) and transitions (to-offnormal 0x80) as bits, the times, the process, and the recipient, a device (recipientTag 0) or an address (1)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 32)]
public struct tagBACNET_DESTINATION
{
    [FieldOffset(0)] public byte validDays;
    [FieldOffset(1)] public byte transitions;
    [FieldOffset(2)] public byte issueConfirmedNotifications;
    [FieldOffset(4)] public tagBACNET_TIME fromTime;
    [FieldOffset(8)] public tagBACNET_TIME toTime;
    [FieldOffset(12)] public uint processId;
    [FieldOffset(16)] public int recipientTag;
    [FieldOffset(20)] public tagBACNET_OBJECT_ID device;
    [FieldOffset(20)] public tagBACNET_ADDRESS address;
}

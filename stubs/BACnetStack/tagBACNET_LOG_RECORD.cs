// Stand-in for the native BACnet stack's tagBACNET_LOG_RECORD: a trend log record (the sequence number first; logDatumType as 003's eBACnetLogRecordType)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 32)]
public struct tagBACNET_LOG_RECORD
{
    [FieldOffset(0)] public uint sequenceNumber;
    [FieldOffset(4)] public tagBACNET_DATE_TIME timeStamp;
    [FieldOffset(12)] public int logDatumType;
    [FieldOffset(16)] public float realValue;
    [FieldOffset(16)] public uint unsignedValue;
    [FieldOffset(16)] public int signedValue;
    [FieldOffset(24)] public uint statusFlags;
}

// Stand-in for the native BACnet stack's tagBACNET_LOG_MULTIPLE_RECORD: a trend log multiple record (logDatumType as 003's eBACnetLogMultipleRecordType: 0 log status, 1 log data, 2 time change; the log data is logDataCount property contents at pLogData, one per logged property)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_LOG_MULTIPLE_RECORD
{
    public uint sequenceNumber;
    public tagBACNET_DATE_TIME timeStamp;
    public int logDatumType;
    public uint logStatus;
    public float timeChange;
    public int logDataCount;
    public int pLogData;
}

// Stand-in for the native BACnet stack's InvokeHelper: the wrapper's per-request block (its
// address is the invoke id). The fields hold a file transfer's state: access mode (0 stream,
// 1 record), device and file, position, the open local file and the data to write.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct InvokeHelper
{
    public int fileAccessMode;
    public int numberOfRecords;
    public int bufferLength;
    public int filePosition;
    public uint deviceInstance;
    public tagBACNET_OBJECT_ID fileId;
    public void* hFile;
    public void* pReadFileBuffer;
    public void* ppRecData;
}

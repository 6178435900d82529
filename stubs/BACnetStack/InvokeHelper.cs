// Stand-in for the native BACnet stack's InvokeHelper: the wrapper's per-request block (its address is the invoke id); the file fields belong to file transfers
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct InvokeHelper
{
    public int fileAccessMode;
    public int numberOfRecords;
    public void* hFile;
    public void* pReadFileBuffer;
    public void* ppRecData;
}

// Stand-in for the native BACnet stack's tagBACNET_ERROR: the error of a reply (kind 0 abort, 1 reject, 2 error; then reason or class, then code)
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagBACNET_ERROR
{
    public int errorType;
    public int errorClass;
    public int errorCode;
}

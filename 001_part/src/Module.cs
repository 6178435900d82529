internal partial class Module
{
    /// <summary>
    /// Most of the native entry points below return an HRESULT, a Win32 status or a BOOL as a plain
    /// int, and the callers in this class test the sign or compare against zero. PreserveSig keeps
    /// the runtime from turning those values into exceptions. IsEqualGUID uses this import to
    /// compare the 16 bytes of two GUIDs.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "memcmp")]
    public static extern unsafe int memcmp(void* p0, void* p1, uint p2);

    /// <summary>
    /// Not called by any method in this class. Lock and Unlock use the increment and decrement
    /// imports further down instead.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "InterlockedExchange")]
    public static extern unsafe int InterlockedExchange(int* p0, int p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetACP")]
    public static extern uint GetACP();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetLocaleInfoA")]
    public static extern unsafe int GetLocaleInfoA(uint p0, uint p1, sbyte* p2, int p3);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetThreadLocale")]
    public static extern uint GetThreadLocale();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetVersionExA")]
    public static extern unsafe int GetVersionExA(_OSVERSIONINFOA* p0);

    /// <summary>
    /// AtlA2WHelper uses this import and WideCharToMultiByte below, passing -1 as the source length
    /// so that the terminating zero is converted along with the text.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "MultiByteToWideChar")]
    public static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, ushort* p4, int p5);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "WideCharToMultiByte")]
    public static extern unsafe int WideCharToMultiByte(uint p0, uint p1, ushort* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "lstrlenW")]
    public static extern unsafe int lstrlenW(ushort* p0);

    /// <summary>
    /// ocscpy uses this import and returns its result, which is the destination pointer passed in.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "memcpy")]
    public static extern unsafe void* memcpy(void* p0, void* p1, uint p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_CxxThrowException")]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "memset")]
    public static extern unsafe void* memset(void* p0, int p1, uint p2);

    /// <summary>
    /// EnterCritSec wraps this call and InitCriticalSection wraps the initialisation call below.
    /// Each catches a structured exception raised from inside and maps it to an HRESULT rather than
    /// letting it propagate.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "EnterCriticalSection")]
    public static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "LeaveCriticalSection")]
    public static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "InitializeCriticalSection")]
    public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "DeleteCriticalSection")]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// The char, wide and byte auto buffers and ClearMap pair this allocator with free. MapAdd
    /// grows its arrays with realloc, which accepts the null pointer left by ClearMap or
    /// ConstructExpansionVector.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "malloc")]
    public static extern unsafe void* malloc(uint p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "free")]
    public static extern unsafe void free(void* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetLastError")]
    public static extern uint GetLastError();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLEAUT32.DLL", EntryPoint = "SysFreeString")]
    public static extern unsafe void SysFreeString(ushort* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("ADVAPI32.DLL", EntryPoint = "RegDeleteKeyA")]
    public static extern unsafe int RegDeleteKeyA(HKEY__* p0, sbyte* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("ADVAPI32.DLL", EntryPoint = "RegDeleteValueA")]
    public static extern unsafe int RegDeleteValueA(HKEY__* p0, sbyte* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("ADVAPI32.DLL", EntryPoint = "RegCloseKey")]
    public static extern unsafe int RegCloseKey(HKEY__* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("ADVAPI32.DLL", EntryPoint = "RegCreateKeyExA")]
    public static extern unsafe int RegCreateKeyExA(HKEY__* p0, sbyte* p1, uint p2, sbyte* p3, uint p4, uint p5, _SECURITY_ATTRIBUTES* p6, HKEY__** p7, uint* p8);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("ADVAPI32.DLL", EntryPoint = "RegOpenKeyExA")]
    public static extern unsafe int RegOpenKeyExA(HKEY__* p0, sbyte* p1, uint p2, uint p3, HKEY__** p4);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("ADVAPI32.DLL", EntryPoint = "RegSetValueExA")]
    public static extern unsafe int RegSetValueExA(HKEY__* p0, sbyte* p1, uint p2, uint p3, byte* p4, uint p5);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "lstrlenA")]
    public static extern unsafe int lstrlenA(sbyte* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "lstrcmpiA")]
    public static extern unsafe int lstrcmpiA(sbyte* p0, sbyte* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("USER32.dll", EntryPoint = "CharNextA")]
    public static extern unsafe sbyte* CharNextA(sbyte* p0);

    /// <summary>
    /// The three CoTaskMem imports form one allocator family, and DestroyParseBuffer releases its
    /// pointer with CoTaskMemFree. A parse buffer's storage must therefore come from this family
    /// and not from malloc.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLE32.DLL", EntryPoint = "CoTaskMemAlloc")]
    public static extern unsafe void* CoTaskMemAlloc(uint p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLE32.DLL", EntryPoint = "CoTaskMemFree")]
    public static extern unsafe void CoTaskMemFree(void* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLE32.DLL", EntryPoint = "CoTaskMemRealloc")]
    public static extern unsafe void* CoTaskMemRealloc(void* p0, uint p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("ADVAPI32.DLL", EntryPoint = "RegQueryInfoKeyA")]
    public static extern unsafe int RegQueryInfoKeyA(HKEY__* p0, sbyte* p1, uint* p2, uint* p3, uint* p4, uint* p5, uint* p6, uint* p7, uint* p8, uint* p9, uint* p10, _FILETIME* p11);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLEAUT32.DLL", EntryPoint = "SysAllocString")]
    public static extern unsafe ushort* SysAllocString(ushort* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "lstrcpyA")]
    public static extern unsafe sbyte* lstrcpyA(sbyte* p0, sbyte* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLEAUT32.DLL", EntryPoint = "LoadTypeLib")]
    public static extern unsafe int LoadTypeLib(ushort* p0, ITypeLib** p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "lstrcatA")]
    public static extern unsafe sbyte* lstrcatA(sbyte* p0, sbyte* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("SHLWAPI.dll", EntryPoint = "PathFindExtensionA")]
    public static extern unsafe sbyte* PathFindExtensionA(sbyte* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetModuleFileNameA")]
    public static extern unsafe uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);

    /// <summary>
    /// Binds by its C++-decorated export name in msvcrt.dll rather than by a plain C name, so the
    /// entry point string must match the decorated name exactly.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "??3@YAXPAX@Z")]
    public static extern unsafe void delete(void* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("ADVAPI32.DLL", EntryPoint = "RegEnumKeyExA")]
    public static extern unsafe int RegEnumKeyExA(HKEY__* p0, uint p1, sbyte* p2, uint* p3, uint* p4, sbyte* p5, uint* p6, _FILETIME* p7);

    /// <summary>
    /// Bound by export ordinal 289 of SHLWAPI.dll rather than by name, so the call depends on that
    /// ordinal staying at the same export.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("SHLWAPI.dll", EntryPoint = "#289")]
    public static extern unsafe void ReleaseBlock(void* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "lstrcpynA")]
    public static extern unsafe sbyte* lstrcpynA(sbyte* p0, sbyte* p1, int p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLEAUT32.DLL", EntryPoint = "UnRegisterTypeLib")]
    public static extern unsafe int UnRegisterTypeLib(_GUID* p0, ushort p1, ushort p2, uint p3, int p4);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLEAUT32.DLL", EntryPoint = "RegisterTypeLib")]
    public static extern unsafe int RegisterTypeLib(ITypeLib* p0, ushort* p1, ushort* p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLE32.DLL", EntryPoint = "StringFromGUID2")]
    public static extern unsafe int StringFromGUID2(_GUID* p0, ushort* p1, int p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLE32.DLL", EntryPoint = "CoCreateInstance")]
    public static extern unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "realloc")]
    public static extern unsafe void* realloc(void* p0, uint p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxUnregisterExceptionObject")]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxRegisterExceptionObject")]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "??2@YAPAXI@Z")]
    public static extern unsafe void* AllocateBlock(uint p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxQueryExceptionSize")]
    public static extern int __CxxQueryExceptionSize();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxDetectRethrow")]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxExceptionFilter")]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("OLEAUT32.DLL", EntryPoint = "VarUI4FromStr")]
    public static extern unsafe int VarUI4FromStr(ushort* p0, uint p1, uint p2, uint* p3);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "IsDBCSLeadByte")]
    public static extern int IsDBCSLeadByte(byte p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "InterlockedIncrement")]
    public static extern unsafe int InterlockedIncrement(int* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "InterlockedDecrement")]
    public static extern unsafe int InterlockedDecrement(int* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "FreeLibrary")]
    public static extern unsafe int FreeLibrary(HINSTANCE__* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "SizeofResource")]
    public static extern unsafe uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "LoadResource")]
    public static extern unsafe void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "FindResourceA")]
    public static extern unsafe HRSRC__* FindResourceA(HINSTANCE__* p0, sbyte* p1, sbyte* p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "LoadLibraryExA")]
    public static extern unsafe HINSTANCE__* LoadLibraryExA(sbyte* p0, void* p1, uint p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "??2@YAPAXI@Z")]
    public static extern unsafe void* @new(uint p0);

    /// <summary>
    /// The HL_ and HLM_ imports all load from aksh.dll. The CHL methods at the end of this class
    /// call HL_SELECT with the CHL block before each library call, so that call works on that
    /// block.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_MEMINF")]
    public static extern ushort HL_MEMINF();

    /// <summary>
    /// HL_SELECT takes the first 256 bytes of a CHL object, the region that ConstructHL zeroes, and
    /// treats it as an hl_api block.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_SELECT")]
    public static extern unsafe ushort HL_SELECT(hl_api* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_ABORT")]
    public static extern ushort HL_ABORT();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_ERRMSG")]
    public static extern unsafe sbyte* HL_ERRMSG(ushort p0, uint p1, byte** p2, byte** p3);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_LOGIN")]
    public static extern unsafe ushort HL_LOGIN(ushort p0, ushort p1, byte* p2, byte* p3);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_LOGOUT")]
    public static extern ushort HL_LOGOUT();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_AVAIL")]
    public static extern ushort HL_AVAIL();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_PORTINF")]
    public static extern ushort HL_PORTINF();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_ACCINF")]
    public static extern ushort HL_ACCINF();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_USERINF")]
    public static extern ushort HL_USERINF();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_MAXUSER")]
    public static extern ushort HL_MAXUSER();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_CODE")]
    public static extern unsafe ushort HL_CODE(void* p0, ushort p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_WRITE")]
    public static extern ushort HL_WRITE(ushort p0, ushort p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_READ")]
    public static extern unsafe ushort HL_READ(ushort p0, ushort* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_READBL")]
    public static extern unsafe ushort HL_READBL(byte* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_WRITEBL")]
    public static extern unsafe ushort HL_WRITEBL(byte* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_VERSION")]
    public static extern ushort HL_VERSION();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_HLSVERS")]
    public static extern ushort HL_HLSVERS();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_READID")]
    public static extern unsafe ushort HL_READID(ushort* p0, ushort* p1);

    /// <summary>
    /// The HLM_ group passes sizes as ushort and counters and slots as uint through pointers.
    /// Callers own those out-buffers and must size them for the library to write into.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_GETRUSINFO")]
    public static extern unsafe ushort HLM_GETRUSINFO(uint* p0, byte* p1, ushort p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_WRITELICENSE")]
    public static extern unsafe ushort HLM_WRITELICENSE(uint p0, byte* p1, ushort p2, byte* p3, ushort p4);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_LOGIN")]
    public static extern unsafe ushort HLM_LOGIN(ushort p0, ushort p1, byte* p2, byte* p3, byte* p4, uint p5, byte* p6);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_LOGOUT")]
    public static extern ushort HLM_LOGOUT();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_ISRUSHL")]
    public static extern unsafe ushort HLM_ISRUSHL(uint* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_CHECKEXPDATE")]
    public static extern unsafe ushort HLM_CHECKEXPDATE(uint p0, ushort* p1, ushort* p2, ushort* p3);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_CHECKCOUNTER")]
    public static extern unsafe ushort HLM_CHECKCOUNTER(ushort p0, uint* p1, uint* p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_CHECKSLOT")]
    public static extern unsafe ushort HLM_CHECKSLOT(uint p0, uint* p1, uint* p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_OCCUPYSLOT")]
    public static extern ushort HLM_OCCUPYSLOT(uint p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_FREESLOT")]
    public static extern ushort HLM_FREESLOT(uint p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HLM_CHECKALLSLOTS")]
    public static extern unsafe ushort HLM_CHECKALLSLOTS(uint* p0, HL_LIS* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "API_HL_CSTACK")]
    public static extern unsafe ushort API_HL_CSTACK(hl_api* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_SERVERLICENSES")]
    public static extern unsafe ushort HL_SERVERLICENSES(ushort* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "HL_SERVERADDR")]
    public static extern unsafe ushort HL_SERVERADDR(sbyte* p0, uint* p1);

    /// <summary>
    /// Takes two untyped pointers and a uint length and returns an int. No method in this class
    /// calls it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.InteropServices.DllImport("aksh.dll", EntryPoint = "decodeHLkey")]
    public static extern unsafe int decodeHLkey(void* p0, uint p1, void* p2);

    /// <summary>
    /// Returns 0 only when dwReason is 1 (process attach) and ConstructAtlModule has set initFailed
    /// after the module critical section failed to initialise. A 0 here makes the loader refuse the
    /// DLL. Every other reason, and an attach after a successful construction, returns 1.
    /// </summary>
    public static unsafe int DllMain(HINSTANCE__* hInstance, uint dwReason, void* lpReserved)
    {
        int RUSTemp1;
        if (dwReason == 1 && initFailed)
        {
            // Attach with a failed critical section. The module must not be used, so the load is
            // refused.
            RUSTemp1 = 0;
        }
        else
        {
            RUSTemp1 = 1;
        }

        return RUSTemp1;
    }

    /// <summary>
    /// Runs teardown by viewing the derived module as its CAtlDllModuleT base and passing it to ev.
    /// No cleanup of its own happens here.
    /// </summary>
    public static unsafe void DestroyModule(CValdaFenModule* _this)
    {
        ev(((ATL.CAtlDllModuleT*)(_this)));
    }

    /// <summary>
    /// Two steps in a fixed order: eq is called with 1 first, and only if that HRESULT is not
    /// negative does fc get the same object (as CAtlModuleT), the bRegTypeLib flag and 0. The first
    /// failing HRESULT is returned unchanged, so the second step never runs after a failure.
    /// </summary>
    public static unsafe int RegisterServer(ATL.CAtlDllModuleT* _this, int bRegTypeLib)
    {
        int RUSTemp2 = eq(1);
        if (RUSTemp2 >= 0)
        {
            RUSTemp2 = fc(((ATL.CAtlModuleT*)(_this)), bRegTypeLib, 0);
        }

        return RUSTemp2;
    }

    /// <summary>
    /// Runs the steps of RegisterServer in reverse: fd with bUnRegTypeLib and 0 first, then eq with
    /// 0 only if fd did not fail. The result is the last HRESULT produced.
    /// </summary>
    public static unsafe int UnregisterServer(ATL.CAtlDllModuleT* _this, int bUnRegTypeLib)
    {
        int RUSTemp3 = fd(((ATL.CAtlModuleT*)(_this)), bUnRegTypeLib, 0);
        if (RUSTemp3 >= 0)
        {
            RUSTemp3 = eq(0);
        }

        return RUSTemp3;
    }

    /// <summary>
    /// Forwards to gl after viewing the object as its CAtlModule base. DestroyAtlModule further
    /// down makes the same call.
    /// </summary>
    public static unsafe void DestroyAtlModuleT(ATL.CAtlModuleT* _this)
    {
        gl(((ATL.CAtlModule*)(_this)));
    }

    /// <summary>
    /// The lock count is the int at byte offset 8 of CAtlModule, set to 0 in ConstructAtlModule. It
    /// is a plain read with no interlock, so it can be stale by the time the caller looks at it.
    /// </summary>
    public static unsafe int GetLockCount(ATL.CAtlModule* _this)
    {
        return *((int*)((nint)_this + 8));
    }

    /// <summary>
    /// Decrements the same int atomically and returns the new count. For example, a count of 1
    /// becomes 0 and 0 is returned.
    /// </summary>
    public static unsafe int Unlock(ATL.CAtlModule* _this)
    {
        return InterlockedDecrement(((int*)((nint)_this + 8)));
    }

    /// <summary>
    /// Atomic increment of the counter at offset 8. It returns the value after the increment, so
    /// the first Lock after construction returns 1.
    /// </summary>
    public static unsafe int Lock(ATL.CAtlModule* _this)
    {
        return InterlockedIncrement(((int*)((nint)_this + 8)));
    }

    /// <summary>
    /// Compares the two 16-byte GUIDs as four 32-bit words at offsets 0, 4, 8 and 12 and stops at
    /// the first difference. The result is 1 for equal and 0 otherwise, the same answer IsEqualGUID
    /// gets through memcmp.
    /// </summary>
    public static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        int RUSTemp4;
        if (*((int*)(rguid1)) == *((int*)(rguid2)) && *((int*)((nint)rguid1 + 4)) == *((int*)((nint)rguid2 + 4)) && *((int*)((nint)rguid1 + 8)) == *((int*)((nint)rguid2 + 8)) && *((int*)((nint)rguid1 + 12)) == *((int*)((nint)rguid2 + 12)))
        {
            RUSTemp4 = 1;
        }
        else
        {
            RUSTemp4 = 0;
        }

        return RUSTemp4;
    }

    public static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        // memcmp returns 0 only when all 16 bytes match, which maps to 1. Any difference maps to
        // 0.
        return memcmp(rguid1, rguid2, 16) == 0 ? 1 : 0;
    }

    /// <summary>
    /// Teardown consists only of handing the object, viewed as its CComObjectRootEx base, to fk.
    /// </summary>
    public static unsafe void DestroyComObjectGlobal(ATL.CComObjectGlobal* _this)
    {
        fk(((ATL.CComObjectRootEx_CComObjectGlobal__CritSec*)(_this)));
    }

    /// <summary>
    /// The constant 3 is CP_THREAD_ACP, so conversions given this value use the calling thread's
    /// ANSI code page rather than the system one.
    /// </summary>
    public static uint GetConversionACP()
    {
        return 3;
    }

    /// <summary>
    /// A null destination returns null without converting. Otherwise the first byte is zeroed
    /// before converting, so the caller gets an empty string rather than stale bytes if the
    /// conversion writes nothing. The return value of WideCharToMultiByte is ignored, so a result
    /// truncated at nChars bytes is not reported.
    /// </summary>
    public static unsafe sbyte* AtlW2AHelper(sbyte* lpa, ushort* lpw, int nChars, uint acp)
    {
        if (lpa == null)
        {
            return null;
        }

        *lpa = 0;
        // -1 makes the source length run to and include the wide terminator. nChars is the
        // destination capacity in bytes, and the two null pointers ask for no default character
        // and no used-default flag.
        WideCharToMultiByte(acp, 0, lpw, -1, lpa, nChars, ((sbyte*)0), ((int*)0));
        return lpa;
    }

    /// <summary>
    /// Teardown consists only of closing the key. Because CloseRegKey zeroes the handle, destroying
    /// a key that was already closed makes no second RegCloseKey call.
    /// </summary>
    public static unsafe void DestroyRegKey(ATL.CRegKey* _this)
    {
        CloseRegKey(_this);
    }

    /// <summary>
    /// The key handle sits in the first 32 bits of CRegKey. A null handle returns 0 without any
    /// call. Otherwise RegCloseKey's status is returned and the stored handle is zeroed whatever
    /// that status is, so repeated calls are harmless.
    /// </summary>
    public static unsafe int CloseRegKey(ATL.CRegKey* _this)
    {
        int RUSTemp5 = 0;
        HKEY__* hKey = (HKEY__*)(*((int*)(_this)));
        if (hKey != null)
        {
            RUSTemp5 = RegCloseKey(hKey);
            *((int*)(_this)) = 0;
        }

        return RUSTemp5;
    }

    public static unsafe void FreeBstr(ATL.CComBSTR* _this)
    {
        // The first 32 bits of CComBSTR hold the BSTR pointer. The field is not cleared
        // afterwards, so the object must not be freed twice or used after this call.
        SysFreeString((ushort*)(*((int*)(_this))));
    }

    public static unsafe void DestroyRegMapEntry(ATL._ATL_REGMAP_ENTRY* _this)
    {
        // Viewed as tagATL_REGMAP_ENTRY, the entry is passed to fu for teardown.
        fu(((ATL.tagATL_REGMAP_ENTRY*)(_this)));
    }

    /// <summary>
    /// Maps the thread's last Win32 error to an HRESULT. Values that are 0 or negative as a signed
    /// int, such as an error code already in HRESULT form, pass through unchanged.
    /// </summary>
    public static int HResultFromLastError()
    {
        uint nErrCode = GetLastError();
        uint RUSTemp6;
        if ((int)nErrCode <= 0)
        {
            RUSTemp6 = ((uint)(nErrCode));
        }
        else
        {
            // A positive code keeps only its low 16 bits and gains 0x80070000, the Win32 facility
            // with the failure bit set. For example, 5 becomes 0x80070005, and 0x12345 becomes
            // 0x80072345 because the upper bits are dropped.
            RUSTemp6 = (uint)(nErrCode & unchecked((uint)(65535))) | 2147942400;
        }

        return (int)(RUSTemp6);
    }

    /// <summary>
    /// Mirror of AtlW2AHelper for narrow-to-wide conversion. A null destination returns null, the
    /// first wide char is zeroed before converting, and nChars counts wide characters of capacity.
    /// The return value of MultiByteToWideChar is not checked.
    /// </summary>
    public static unsafe ushort* AtlA2WHelper(ushort* lpw, sbyte* lpa, int nChars, uint acp)
    {
        if (lpw == null)
        {
            return null;
        }

        *((short*)(lpw)) = 0;
        MultiByteToWideChar(acp, 0, lpa, -1, lpw, nChars);
        return lpw;
    }

    public static unsafe ushort* ocscpy(ushort* dest, ushort* src)
    {
        // Copies the wide string with its terminator in one block: lstrlenW(src)*2+2 bytes. For
        // "ab" that is 2*2+2 = 6 bytes. The areas must not overlap, and dest must hold that many
        // bytes.
        return ((ushort*)(memcpy(dest, src, ((uint)(lstrlenW(src) * 2 + 2)))));
    }

    /// <summary>
    /// Finds where the file name starts by remembering the position just past the last '\', '/' or
    /// ':' seen. The result is that position measured in wide chars from the start. For
    /// "C:\dir\f.txt" the last backslash is at index 6, so 7 is returned. An empty string or a name
    /// with no separator returns 0.
    /// </summary>
    public static unsafe uint GetFileNameOffset(ushort* lpszPathName)
    {
        ushort* RUSTemp7 = lpszPathName;
        ushort* lpsz = lpszPathName;
        if (*(lpszPathName) != 0)
        {
            ushort* lpszNext;
            ushort ch;
            do
            {
                // CharNextO never moves past the terminator, so lpszNext is safe to dereference in
                // the loop test. The position it gives is the one just after the current char,
                // which is where a name would start.
                lpszNext = (ushort*)CharNextO(lpsz);
                ch = *(lpsz);
                switch (ch)
                {
                    case 92:
                    {
                        RUSTemp7 = lpszNext;
                        break;
                    }

                    case 47:
                    {
                        RUSTemp7 = lpszNext;
                        break;
                    }

                    default:
                    {
                        // Character 58 is ':', as after a drive letter. It is checked in the
                        // default branch but has the same effect as the two slash cases.
                        if (ch == 58)
                        {
                            RUSTemp7 = lpszNext;
                        }

                        break;
                    }
                }

                lpsz = lpszNext;
            }
            while (*(lpszNext) != 0);
        }

        // The difference is in bytes, and the shift by 1 halves it to a count of UTF-16 units.
        return (uint)(((int)((nint)RUSTemp7 - (nint)lpszPathName)) >> 1);
    }

    /// <summary>
    /// Wide-char counterpart of CharNextA: advances one 2-byte unit unless the current unit is the
    /// terminator. A pointer at the end of the string stays where it is, which keeps loops such as
    /// GetFileNameOffset from running past it.
    /// </summary>
    public static unsafe ushort* CharNextO(ushort* lp)
    {
        nint RUSTemp8;
        if (*(lp) != 0)
        {
            RUSTemp8 = ((nint)lp + 2);
        }
        else
        {
            RUSTemp8 = ((nint)lp);
        }

        return ((ushort*)(RUSTemp8));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe ATL.CAtlModule* ConstructAtlModule(ATL.CAtlModule* _this)
    {
        // The _ATL_MODULE70 part starts 4 bytes into the object. ConstructModule70 zeroes 24 bytes
        // from pBase+12, which is _this+16 to _this+39, the same 24 bytes that InitCriticalSection
        // fills below. The zeroing must therefore run first or it would wipe an initialised
        // critical section.
        ATL.CAtlModule* pBase = ((ATL.CAtlModule*)(((nint)_this + 4)));
        ConstructModule70(((ATL._ATL_MODULE70*)(pBase)));
        *((int*)(pBase)) = 36;
        *((uint*)((nint)_this + 12)) = 0;
        *((int*)((nint)_this + 8)) = 0;
        // Stores this instance in the shared _pModule field. Every call to this constructor
        // replaces the previous value.
        _pModule = _this;
        // Initialises the critical section at offset 16. A negative HRESULT only sets initFailed;
        // construction still finishes. DllMain later reads initFailed and refuses a process
        // attach.
        if (InitCriticalSection(((ATL.CComCriticalSection*)(((nint)_this + 16)))) < 0)
        {
            initFailed = true;
        }

        *((int*)((nint)_this + 40)) = 0;
        return ((ATL.CAtlModule*)(_this));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe ATL._ATL_MODULE70* ConstructModule70(ATL._ATL_MODULE70* _this)
    {
        memset(((void*)((nint)_this + 12)), 0, 24);
        return ((ATL._ATL_MODULE70*)(_this));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe ATL.CComCriticalSection* ConstructCriticalSection(ATL.CComCriticalSection* _this)
    {
        memset(((void*)(_this)), 0, 24);
        return ((ATL.CComCriticalSection*)(_this));
    }

    /// <summary>
    /// Returns 0 on success. A structured exception raised inside InitializeCriticalSection is
    /// caught and mapped to an HRESULT, so the failure reaches ConstructAtlModule as a negative
    /// value rather than unwinding through it.
    /// </summary>
    public static unsafe int InitCriticalSection(ATL.CComCriticalSection* _this)
    {
        int RUSTemp9 = 0;
        try
        {
            InitializeCriticalSection(((_RTL_CRITICAL_SECTION*)(_this)));
        }

        catch when (true)
        {
            int hr;
            // -1073741801 is STATUS_NO_MEMORY (0xC0000017) and maps to E_OUTOFMEMORY (0x8007000E).
            // Every other exception code maps to the generic E_FAIL (0x80004005).
            if (-1073741801 != System.Runtime.InteropServices.Marshal.GetExceptionCode())
            {
                hr = -2147467259;
            }
            else
            {
                hr = -2147024882;
            }

            RUSTemp9 = ((int)(hr));
        }

        return RUSTemp9;
    }

    /// <summary>
    /// The byte at offset 4 records whether LockCritSec entered the section. The pointer in the
    /// first 32 bits is left only when that flag is set, and the flag is then cleared, so a second
    /// unlock or an unlock after a failed lock does nothing.
    /// </summary>
    public static unsafe void UnlockCritSec(ATL._ATL_CRITICAL_SECTION* _this)
    {
        if (*((byte*)((nint)_this + 4)) != 0)
        {
            LeaveCriticalSection(((_RTL_CRITICAL_SECTION*)(*((int*)(_this)))));
            *((sbyte*)((nint)_this + 4)) = 0;
        }
    }

    /// <summary>
    /// Enters the section whose pointer is stored in the first 32 bits. The locked flag at offset 4
    /// is set only after EnterCritSec succeeds, so UnlockCritSec never leaves a section that was
    /// not entered. Failure returns EnterCritSec's HRESULT.
    /// </summary>
    public static unsafe int LockCritSec(ATL._ATL_CRITICAL_SECTION* _this)
    {
        int hr = EnterCritSec(((ATL.CComCriticalSection*)(*((int*)(_this)))));
        if (hr < 0)
        {
            return hr;
        }

        *((sbyte*)((nint)_this + 4)) = 1;
        return 0;
    }

    /// <summary>
    /// Same exception-to-HRESULT mapping as InitCriticalSection, applied to EnterCriticalSection.
    /// It returns 0 once the section is held and a negative HRESULT if entering raised an
    /// exception.
    /// </summary>
    public static unsafe int EnterCritSec(ATL.CComCriticalSection* _this)
    {
        int RUSTemp10 = 0;
        try
        {
            EnterCriticalSection(((_RTL_CRITICAL_SECTION*)(_this)));
        }

        catch when (true)
        {
            int hr;
            if (-1073741801 != System.Runtime.InteropServices.Marshal.GetExceptionCode())
            {
                hr = -2147467259;
            }
            else
            {
                hr = -2147024882;
            }

            RUSTemp10 = ((int)(hr));
        }

        return RUSTemp10;
    }

    public static unsafe void DestroyAtlModule(ATL.CAtlModule* this_obj)
    {
        gl(this_obj);
    }

    /// <summary>
    /// The interface ID is ignored and pp is left unwritten. Every query gets E_NOTIMPL
    /// (0x80004001), so no interface can be obtained through this object.
    /// </summary>
    public static unsafe int RegObjectQueryInterface(ATL.CRegObject* _this, _GUID* __unnamed000, void** pp)
    {
        return -2147467263;
    }

    public static unsafe uint RegObjectAddRef(ATL.CRegObject* _this)
    {
        // Always returns 1 and RegObjectRelease always returns 0. No count is kept, so these calls
        // neither keep the object alive nor release it.
        return ((uint)(1));
    }

    public static unsafe uint RegObjectRelease(ATL.CRegObject* _this)
    {
        return ((uint)(0));
    }

    public static unsafe int RegObjectClearReplacements(ATL.CRegObject* _this)
    {
        // Hands the expansion vector at offset 4 of CRegObject to gu and returns its result as an
        // int.
        return ((int)(gu(((ATL.CExpansionVector*)(((nint)_this + 4))))));
    }

    /// <summary>
    /// A map is three ints: the key array pointer at 0, the value array pointer at 4 and the count
    /// at 8. Both arrays are freed and nulled and the count is zeroed. The keys and values they
    /// point to are not touched, and the map can be filled again because realloc accepts the null
    /// pointers.
    /// </summary>
    public static unsafe void ClearMap(ATL.CAtlMap* _this)
    {
        void* pv = ((void*)(*((int*)(_this))));
        if (pv != null)
        {
            free(pv);
            *((int*)(_this)) = 0;
        }

        pv = ((void*)(*((int*)((nint)_this + 4))));
        if (pv != null)
        {
            free(pv);
            *((int*)((nint)_this + 4)) = 0;
        }

        *((int*)((nint)_this + 8)) = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe ATL.CExpansionVector* ConstructExpansionVector(ATL.CExpansionVector* _this)
    {
        *((int*)(_this)) = 0;
        *((int*)((nint)_this + 4)) = 0;
        *((int*)((nint)_this + 8)) = 0;
        return ((ATL.CExpansionVector*)(_this));
    }

    /// <summary>
    /// Teardown is the same as ClearMap, so both arrays are freed while the entries they referenced
    /// are left alone.
    /// </summary>
    public static unsafe void DestroyMap(ATL.CAtlMap* _this)
    {
        ClearMap(_this);
    }

    /// <summary>
    /// Copies a wide string and writes every apostrophe (39) twice, so "it's" becomes "it''s". The
    /// destination must hold up to twice the source length plus one terminator. An empty source
    /// writes only the terminator.
    /// </summary>
    public static unsafe void CopyDoublingQuotes(ushort* lpDest, ushort* lp)
    {
        ushort ch = *(lp);
        if (ch != 0)
        {
            do
            {
                *(lpDest) = ch;
                lpDest = (ushort*)((nint)lpDest + 2);
                if (*(lp) == 39)
                {
                    *((short*)(lpDest)) = 39;
                    lpDest = (ushort*)((nint)lpDest + 2);
                }

                lp = (ushort*)((nint)lp + 2);
                ch = *(lp);
            }
            while (ch != 0);
        }

        *((short*)(lpDest)) = 0;
    }

    /// <summary>
    /// Adds one pair by growing both arrays to count+1 four-byte slots. For example, with a count
    /// of 2 each array is reallocated to 12 bytes, the count becomes 3, and he fills index 2. It
    /// returns 1 on success and 0 when either realloc fails, with the count unchanged.
    /// </summary>
    public static unsafe int MapAdd(ATL.CAtlMap* _this, sbyte** key, ushort** val)
    {
        sbyte** pTempKey = ((sbyte**)(realloc(((void*)(*((int*)(_this)))), ((uint)(*((int*)((nint)_this + 8)) * 4 + 4)))));
        if (pTempKey == null)
        {
            return ((int)(0));
        }

        *((int*)(_this)) = ((int)(pTempKey));
        ushort** pTempVal = ((ushort**)(realloc(((void*)(*((int*)((nint)_this + 4)))), ((uint)(*((int*)((nint)_this + 8)) * 4 + 4)))));
        if (pTempVal == null)
        {
            return ((int)(0));
        }

        *((int*)((nint)_this + 4)) = ((int)(pTempVal));
        *((int*)((nint)_this + 8)) = *((int*)((nint)_this + 8)) + 1;
        int nIndex = *((int*)((nint)_this + 8));
        he(_this, nIndex - 1, key, val);
        return ((int)(1));
    }

    /// <summary>
    /// Empty, as is DestroyMapValue below. Removing or clearing entries therefore never releases
    /// the strings the map points to.
    /// </summary>
    public static unsafe void DestroyMapKey(void* __unnamed000, sbyte** k1)
    {
    }

    public static unsafe void DestroyMapValue(void* __unnamed000, ushort** v1)
    {
    }

    /// <summary>
    /// The first 32 bits hold the data pointer, and inline storage starts at offset 4. Only a
    /// pointer that is not the inline storage came from malloc, so only that case is freed.
    /// </summary>
    public static unsafe void DestroyCharBuffer(ATL._ATLMINCRT_AUTO_PTR__char_* _this)
    {
        if (!(*((int*)(_this)) == ((nint)_this + 4)))
        {
            FreeCharBuffer(_this);
        }
    }

    public static unsafe void FreeCharBuffer(ATL._ATLMINCRT_AUTO_PTR__char_* _this)
    {
        free(((void*)(*((int*)(_this)))));
    }

    /// <summary>
    /// Requests of up to 1024 bytes use the inline storage at offset 4. Larger ones go to the heap,
    /// so 1024 bytes stays inline while 1025 calls malloc. The returned pointer is the one stored
    /// in the first 32 bits.
    /// </summary>
    public static unsafe sbyte* AllocateCharBuffer(ATL._ATLMINCRT_AUTO_PTR__char_* _this, uint nBytes)
    {
        if (nBytes > 1024)
        {
            AllocateCharBufferHeap(_this, nBytes);
        }
        else
        {
            *((int*)(_this)) = ((int)((nint)_this + 4));
        }

        return ((sbyte*)(*((int*)(_this))));
    }

    /// <summary>
    /// On a null malloc result, gg is called with E_OUTOFMEMORY (0x8007000E). The pointer is then
    /// stored whatever the result was.
    /// </summary>
    public static unsafe void AllocateCharBufferHeap(ATL._ATLMINCRT_AUTO_PTR__char_* _this, uint nBytes)
    {
        sbyte* p = ((sbyte*)(malloc(nBytes)));
        if (p == null)
        {
            gg(-2147024882);
        }

        *((int*)(_this)) = ((int)(p));
    }

    /// <summary>
    /// Releases the pointer held at offset 8 with CoTaskMemFree, so that block must have come from
    /// CoTaskMemAlloc or CoTaskMemRealloc.
    /// </summary>
    public static unsafe void DestroyParseBuffer(ATL.CRegParser.CParseBuffer* this_obj)
    {
        CoTaskMemFree(((void*)(*((int*)((nint)this_obj + 8)))));
    }

    /// <summary>
    /// Steps through the narrow string with CharNextA, so a double-byte character counts as one
    /// unit and its trail byte is never matched against ch. It returns a pointer to the first
    /// match, or null when the terminator is reached first, which includes searching for 0.
    /// </summary>
    public static unsafe sbyte* FindChar(sbyte* lpsz, sbyte ch)
    {
        sbyte* res = null;
        sbyte ch2 = *(lpsz);
        while (ch2 != 0)
        {
            if (ch2 == ch)
            {
                res = lpsz;
                break;
            }

            lpsz = CharNextA(lpsz);
            ch2 = *(lpsz);
        }

        return res;
    }

    public static unsafe int AddCharToBuffer(ATL.CRegParser.CParseBuffer* this_obj, sbyte* pch)
    {
        // The byte width of the character at pch, 1 or 2 for a double-byte pair, is measured with
        // CharNextA. The pointer and that width then go to hw, so a whole character is appended at
        // once.
        int RUSTemp11 = ((int)((nint)CharNextA(pch) - (nint)pch));
        return hw(this_obj, pch, RUSTemp11);
    }

    /// <summary>
    /// Returns 1 for tab (9), line feed (10), carriage return (13) and space (32), and 0 for
    /// everything else. That includes vertical tab (11), form feed (12) and any byte that is
    /// negative as an sbyte.
    /// </summary>
    public static unsafe int IsSpace(ATL.CRegParser* _this, sbyte ch)
    {
        int intch = ((int)(ch));
        if (intch >= 9 && (intch <= 10 || intch == 13 || intch == 32))
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// The byte count passed is lstrlenA+1, so the stored data includes the terminator. The key
    /// handle comes from the first 32 bits of CRegKey and the value type is whatever the caller
    /// passes.
    /// </summary>
    public static unsafe int SetStringValue(ATL.CRegKey* _this, sbyte* pszValueName, sbyte* pszValue, uint dwType)
    {
        return RegSetValueExA(((HKEY__*)(*((int*)(_this)))), pszValueName, 0, dwType, ((byte*)(pszValue)), ((uint)(lstrlenA(pszValue) + 
            1)));
    }

    public static unsafe void DestroyWideBuffer(ATL._ATLMINCRT_AUTO_PTR__unsigned_short_* _this)
    {
        if (!(*((int*)(_this)) == ((nint)_this + 4)))
        {
            FreeWideBuffer(_this);
        }
    }

    public static unsafe void FreeWideBuffer(ATL._ATLMINCRT_AUTO_PTR__unsigned_short_* _this)
    {
        free(((void*)(*((int*)(_this)))));
    }

    public static unsafe sbyte* AllocateWideBuffer(ATL._ATLMINCRT_AUTO_PTR__unsigned_short_* _this, uint nBytes)
    {
        if (nBytes > 256)
        {
            AllocateWideBufferHeap(_this, nBytes);
        }
        else
        {
            *((int*)(_this)) = ((int)((nint)_this + 4));
        }

        return ((sbyte*)(*((int*)(_this))));
    }

    public static unsafe void AllocateWideBufferHeap(ATL._ATLMINCRT_AUTO_PTR__unsigned_short_* _this, uint nBytes)
    {
        sbyte* p = ((sbyte*)(malloc(nBytes)));
        if (p == null)
        {
            gg(-2147024882);
        }

        *((int*)(_this)) = ((int)(p));
    }

    /// <summary>
    /// Measures a list of strings that ends with an empty string, adding each length plus its
    /// terminator. The loop stops after the empty string, whose length is 1. For "a\0bc\0\0" the
    /// total is 2+3+1 = 6 bytes, written as type 7, REG_MULTI_SZ. An input that is only an empty
    /// string gives 1.
    /// </summary>
    public static unsafe int SetMultiStringValue(ATL.CRegKey* _this, sbyte* pszValueName, sbyte* pszValue)
    {
        uint nElementLen;
        sbyte* pszTemp = pszValue;
        uint nTotalLen = 0;
        do
        {
            nElementLen = ((uint)(lstrlenA(pszTemp) + 1));
            pszTemp = ((sbyte*)(((int)nElementLen + (nint)pszTemp)));
            nTotalLen += nElementLen;
        }
        while (nElementLen != 1);
        return RegSetValueExA(((HKEY__*)(*((int*)(_this)))), pszValueName, 0, 7, ((byte*)(pszValue)), nTotalLen);
    }

    /// <summary>
    /// Same rule as the char and wide buffers: heap memory is freed only when the stored pointer
    /// differs from the inline storage at offset 4.
    /// </summary>
    public static unsafe void DestroyByteBuffer(ATL._ATLMINCRT_AUTO_PTR__unsigned_char_* _this)
    {
        if (!(*((int*)(_this)) == ((nint)_this + 4)))
        {
            FreeByteBuffer(_this);
        }
    }

    public static unsafe void FreeByteBuffer(ATL._ATLMINCRT_AUTO_PTR__unsigned_char_* _this)
    {
        free(((void*)(*((int*)(_this)))));
    }

    /// <summary>
    /// Unlike the char buffer's 1024-byte limit, wide and byte buffers spill to the heap above 256
    /// bytes. A request of 256 stays inline and 257 calls malloc.
    /// </summary>
    public static unsafe byte* AllocateByteBuffer(ATL._ATLMINCRT_AUTO_PTR__unsigned_char_* _this, uint nBytes)
    {
        if (nBytes > 256)
        {
            AllocateByteBufferHeap(_this, nBytes);
        }
        else
        {
            *((int*)(_this)) = ((int)((nint)_this + 4));
        }

        return ((byte*)(*((int*)(_this))));
    }

    public static unsafe void AllocateByteBufferHeap(ATL._ATLMINCRT_AUTO_PTR__unsigned_char_* _this, uint nBytes)
    {
        byte* p = ((byte*)(malloc(nBytes)));
        if (p == null)
        {
            gg(-2147024882);
        }

        *((int*)(_this)) = ((int)(p));
    }

    /// <summary>
    /// Converts one hex digit through byte wrap-around: adding 208 subtracts 48, so '7' (55) gives
    /// 7. Adding 201 subtracts 55, so 'C' (67) gives 12. Adding 169 subtracts 87, so 'f' (102)
    /// gives 15. Any other character returns 0, which callers cannot tell apart from '0'.
    /// </summary>
    public static byte HexCharToByte(sbyte ch)
    {
        int intCh = ((int)(ch));
        if (intCh >= '0' && intCh <= '9')
        {
            return (byte)(ch + 208);
        }

        if (intCh >= 'A' && intCh <= 'F')
        {
            return (byte)(ch + 201);
        }

        if (intCh >= 'a' && intCh <= 'f')
        {
            return (byte)(ch + 169);
        }

        return 0;
    }

    /// <summary>
    /// Same mapping as HResultFromLastError but for a supplied code. For example, 2 becomes
    /// 0x80070002, while 0 and values with the high bit set are returned as given.
    /// </summary>
    public static int HResultFromWin32(uint nError)
    {
        uint RUSTemp12;
        if ((int)nError <= 0)
        {
            RUSTemp12 = ((uint)(nError));
        }
        else
        {
            RUSTemp12 = (uint)(nError & unchecked((uint)(65535))) | 2147942400;
        }

        return (int)(RUSTemp12);
    }

    /// <summary>
    /// The first 256 bytes form the hl_api block handed to HL_SELECT and are zeroed. The int at
    /// offset 256 is set to 1, the same value ResetHL restores.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe CHL* ConstructHL(CHL* _this)
    {
        *((int*)((nint)_this + 256)) = 1;
        memset(((void*)(_this)), 0, 256);
        return ((CHL*)(_this));
    }

    /// <summary>
    /// Puts only the int at offset 256 back to 1. The 256-byte hl_api block and the cached value at
    /// offset 260 keep their contents.
    /// </summary>
    public static unsafe void ResetHL(CHL* _this)
    {
        *((int*)((nint)_this + 256)) = 1;
    }

    /// <summary>
    /// Selects this object's hl_api block before asking the library, so the answer refers to it.
    /// The result is returned and also cached at offset 260. The status returned by HL_SELECT is
    /// ignored.
    /// </summary>
    public static unsafe ushort GetMemInfo(CHL* _this)
    {
        HL_SELECT(((hl_api*)(_this)));
        ushort RUSTemp13 = HL_MEMINF();
        *((ushort*)((nint)_this + 260)) = RUSTemp13;
        return RUSTemp13;
    }

    /// <summary>
    /// Selects this object's block and then passes the arguments straight to HL_ERRMSG, returning
    /// the library's string pointer. The HL_SELECT status is not checked.
    /// </summary>
    public static unsafe sbyte* GetErrorMessage(CHL* _this, ushort num, uint options, byte** errdefine, byte** errextmsg)
    {
        HL_SELECT(((hl_api*)(_this)));
        return HL_ERRMSG(num, options, errdefine, errextmsg);
    }

    /// <summary>
    /// Stores the error code as the object's first ushort and does nothing else.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe CHLException* ConstructHLException(CHLException* _this, ushort err_code)
    {
        *((ushort*)(_this)) = err_code;
        return ((CHLException*)(_this));
    }
}

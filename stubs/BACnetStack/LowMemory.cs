// Stand-in for the C runtime heap of the native stack: the wrapper keeps native addresses in
// Int32 (it was written for a 32-bit process), so every block handed out lies below 2 GB, in an
// arena mapped with MAP_32BIT on x86-64 Linux, at a low fixed address on other 64-bit Linux
// machines (Arm64), and at a low address with VirtualAlloc on Windows.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class LowMemory
{
    [DllImport("libc", SetLastError = true)]
    static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    [DllImport("libc")]
    static extern int munmap(IntPtr addr, UIntPtr length);

    [DllImport("kernel32")]
    static extern IntPtr VirtualAlloc(IntPtr addr, UIntPtr size, int allocationType, int protect);

    const int ProtReadWrite = 0x3;
    const int MapPrivateAnonymous = 0x02 | 0x20;
    const int MapNoReserve = 0x4000;
    const int Map32Bit = 0x40;
    const int MapFixedNoReplace = 0x100000;
    const long ArenaSize = 256L << 20;

    static readonly object _lock = new object();
    static byte* _arena;
    static long _used;
    // Free blocks by size class: class k holds blocks of 16 << k bytes, header included.
    static readonly Stack<IntPtr>[] _free = new Stack<IntPtr>[24];

    static byte* Arena
    {
        get
        {
            if (_arena == null)
                _arena = MapArena();
            return _arena;
        }
    }

    static byte* MapArena()
    {
        if (IntPtr.Size == 4)
            return (byte*)Marshal.AllocHGlobal((IntPtr)ArenaSize);
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            // Windows: reserve and commit at the first free low address.
            for (long hint = 0x10000000; hint + ArenaSize < 0x80000000; hint += 0x10000000)
            {
                IntPtr p = VirtualAlloc(new IntPtr(hint), (UIntPtr)(ulong)ArenaSize, 0x3000, 0x04);
                if (p != IntPtr.Zero)
                    return (byte*)p;
            }
            throw new OutOfMemoryException("No address space below 2 GB for the BACnet stack.");
        }
        IntPtr failed = new IntPtr(-1);
        if (RuntimeInformation.ProcessArchitecture == Architecture.X64)
        {
            IntPtr p = mmap(IntPtr.Zero, (UIntPtr)(ulong)ArenaSize, ProtReadWrite, MapPrivateAnonymous | MapNoReserve | Map32Bit, -1, IntPtr.Zero);
            if (p != failed)
                return (byte*)p;
        }
        // Other machines have no MAP_32BIT: try low hint addresses until one is free. A kernel that
        // ignores MAP_FIXED_NOREPLACE may map elsewhere, which the check below refuses.
        for (long hint = 0x10000000; hint + ArenaSize < 0x80000000; hint += 0x10000000)
        {
            IntPtr p = mmap(new IntPtr(hint), (UIntPtr)(ulong)ArenaSize, ProtReadWrite, MapPrivateAnonymous | MapNoReserve | MapFixedNoReplace, -1, IntPtr.Zero);
            if (p == failed)
                continue;
            if (p.ToInt64() + ArenaSize <= 0x80000000)
                return (byte*)p;
            munmap(p, (UIntPtr)(ulong)ArenaSize);
        }
        throw new OutOfMemoryException("No address space below 2 GB for the BACnet stack.");
    }

    /// <summary>
    /// Returns a zeroed block of at least size bytes.
    /// </summary>
    public static void* Alloc(uint size)
    {
        int k = 0;
        while ((16L << k) < size + 8L)
            k++;
        if (k >= _free.Length)
            throw new OutOfMemoryException();
        byte* block;
        lock (_lock)
        {
            if (_free[k] != null && _free[k].Count > 0)
                block = (byte*)_free[k].Pop();
            else
            {
                if (_used + (16L << k) > ArenaSize)
                    throw new OutOfMemoryException();
                block = Arena + _used;
                _used += 16L << k;
            }
        }
        *(int*)block = k;
        byte* p = block + 8;
        for (long i = 0; i < (16L << k) - 8; i++)
            p[i] = 0;
        return p;
    }

    public static void Free(void* p)
    {
        if (p == null)
            return;
        byte* block = (byte*)p - 8;
        int k = *(int*)block;
        lock (_lock)
        {
            if (_free[k] == null)
                _free[k] = new Stack<IntPtr>();
            _free[k].Push((IntPtr)block);
        }
    }
}

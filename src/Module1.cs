using System;
using System.Runtime.InteropServices;
using SQLitePCL;

/// <summary>
/// The handle of the results database: a pinned reference to the open connection and an open flag.
/// DatabaseSession allocates 12 bytes for it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct DbHandle
{
    public IntPtr Connection;
    public int Open;
}

/// <summary>
/// The native helpers: powers and absolute values, unmanaged memory, and the results database handle.
/// </summary>
internal static unsafe class Module1
{
    public static double Power(double x, double n)
    {
        return Math.Pow(x, n);
    }

    public static double Abs(double x)
    {
        return Math.Abs(x);
    }

    /// <summary>
    /// Allocates size bytes of zeroed unmanaged memory.
    /// </summary>
    public static void* Allocate(uint size)
    {
        void* memory = (void*)Marshal.AllocHGlobal((int)size);
        new Span<byte>(memory, (int)size).Clear();
        return memory;
    }

    /// <summary>
    /// Frees memory from Allocate; a null pointer is left alone.
    /// </summary>
    public static void Free(void* memory)
    {
        Marshal.FreeHGlobal((IntPtr)memory);
    }

    /// <summary>
    /// Makes a closed database handle in the given memory.
    /// </summary>
    public static DbHandle* InitializeHandle(DbHandle* handle)
    {
        Batteries_V2.Init();
        handle->Connection = IntPtr.Zero;
        handle->Open = 0;
        return handle;
    }

    /// <summary>
    /// Opens the database at path, creating the file if it is missing, after closing any open one.
    /// </summary>
    public static int Open(DbHandle* handle, sbyte* path)
    {
        Close(handle);
        int result = raw.sqlite3_open(new string(path), out sqlite3 connection);
        if (result != raw.SQLITE_OK)
        {
            throw new InvalidOperationException(raw.sqlite3_errstr(result).utf8_to_string());
        }
        handle->Connection = GCHandle.ToIntPtr(GCHandle.Alloc(connection));
        handle->Open = 1;
        return result;
    }

    /// <summary>
    /// Closes the open database, if any.
    /// </summary>
    public static void Close(DbHandle* handle)
    {
        if (handle->Open != 0)
        {
            GCHandle pinned = GCHandle.FromIntPtr(handle->Connection);
            raw.sqlite3_close_v2((sqlite3)pinned.Target);
            pinned.Free();
            handle->Connection = IntPtr.Zero;
            handle->Open = 0;
        }
    }

    public static sqlite3 Connection(DbHandle* handle)
    {
        if (handle->Open == 0)
        {
            throw new InvalidOperationException("The results database is not open.");
        }
        return (sqlite3)GCHandle.FromIntPtr(handle->Connection).Target;
    }
}

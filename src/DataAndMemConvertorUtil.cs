/*
 * Both directions go through a block of unmanaged memory of Marshal.SizeOf bytes, which is freed
 * in finally even when a copy throws.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Copies a value of fixed layout to its bytes and back.
/// </summary>
public class DataAndMemConvertorUtil
{
    public static byte[] StructToBytes(object structure)
    {
        int size = Marshal.SizeOf(structure);
        byte[] bytes = new byte[size];
        IntPtr buffer = Marshal.AllocHGlobal(size);
        try
        {
            // false is passed because the block is freshly allocated and holds no earlier value to
            // release.
            Marshal.StructureToPtr(structure, buffer, false);
            Marshal.Copy(buffer, bytes, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
        return bytes;
    }

    public static object BytesToStuct(byte[] bytes, Type type)
    {
        int size = Marshal.SizeOf(type);
        IntPtr buffer = Marshal.AllocHGlobal(size);
        try
        {
            // Only the first size bytes of bytes are read; a shorter array makes Marshal.Copy
            // throw.
            Marshal.Copy(bytes, 0, buffer, size);
            return Marshal.PtrToStructure(buffer, type);
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
    }
}

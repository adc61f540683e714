using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;

/// <summary>
/// Named blocks of memory shared between processes. .NET has no named shared memory on Linux, so each block
/// is a memory map of a file under the temp folder, named after the block. Init picks the block that Read
/// and Write use next; one instance serves every name.
/// </summary>
public class ShareMemUtil
{
    private Dictionary<string, MemoryMappedViewAccessor> m_accessors = new Dictionary<string, MemoryMappedViewAccessor>();
    private MemoryMappedViewAccessor m_accessor;

    /// <summary>
    /// Returns 0 on success.
    /// </summary>
    public int Init<T>(string shareMemName, int size)
    {
        try
        {
            if (!m_accessors.TryGetValue(shareMemName, out m_accessor))
            {
                string path = Path.Combine(Path.GetTempPath(), "ShareMem_" + shareMemName);
                MemoryMappedFile file = MemoryMappedFile.CreateFromFile(path, FileMode.OpenOrCreate, null, size, MemoryMappedFileAccess.ReadWrite);
                m_accessor = file.CreateViewAccessor(0, size);
                m_accessors.Add(shareMemName, m_accessor);
            }
            return 0;
        }
        catch (Exception e)
        {
            LogUtilServer.All.Error("ShareMemUtil.Init() error. shareMemName = " + shareMemName + " type = " + typeof(T), e);
            return -1;
        }
    }

    /// <summary>
    /// Reads count bytes from offset in the block into bytes.
    /// </summary>
    public void Read(ref byte[] bytes, int offset, int count)
    {
        m_accessor.ReadArray(offset, bytes, 0, count);
    }

    /// <summary>
    /// Writes count bytes of bytes to offset in the block.
    /// </summary>
    public void Write(byte[] bytes, int offset, int count)
    {
        m_accessor.WriteArray(offset, bytes, 0, count);
        m_accessor.Flush();
    }
}

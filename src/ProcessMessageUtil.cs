/*
 * Copies a fixed-layout value to and from a named shared-memory block so that separate processes
 * can exchange it. Both methods size the block with Marshal.SizeOf, call Init on the one static
 * ShareMemUtil with that name and size, then convert through DataAndMemConvertorUtil. A non-zero
 * Init result counts as failure, and GetShareMem answers every failure with a fresh default T.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 对共享内存共有的方法
/// </summary>
static public class ProcessMessageUtil
{
    private static ShareMemUtil Data = new ShareMemUtil();

    /// <summary>
    /// 得到共享内存中的数据
    /// </summary>
    /// <typeparam name="T"> 泛型 </typeparam>
    /// <param name="shareMemName"> 共享内存名字 </param>
    /// <returns> 返回一个类型实例 </returns>
    public static T GetShareMem<T>(string shareMemName) where T:new() 
    {
        // Marshal.SizeOf runs outside the try, so a T without a marshalable layout throws to the
        // caller instead of yielding a default instance.
        int size = Marshal.SizeOf(typeof(T));
        byte[] message;

        if (Data.Init<T>(shareMemName, size) != 0)
        {
            return new T();
        }

        message = new byte[size];

        try
        {
            Data.Read(ref message, 0, message.Length);
            return (T)DataAndMemConvertorUtil.BytesToStuct(message, typeof(T));
        }
        catch (Exception)
        {
            // 只有new一个新对象才能保证类型安全性
            return new T();
        }
    }

    /// <summary>
    /// 将一个实例写入共享内存
    /// </summary>
    /// <typeparam name="T"> 泛型 </typeparam>
	/// <param name="shareMemName"> 共享内存名字 </param>
    /// <param name="data"> 泛型k对象 </param>
    /// <returns> 返回写入是否成功 </returns>
	public static bool SetShareMem<T>(string shareMemName, T data) where T : new()
    {
		int size = Marshal.SizeOf(typeof(T));
        if (Data.Init<T>(shareMemName, size) != 0)
        {
            return false;
        }

        try
        {
            byte[] message = DataAndMemConvertorUtil.StructToBytes(data);
            Data.Write(message, 0, message.Length);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}

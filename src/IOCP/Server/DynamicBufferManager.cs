/*
 * Keeps a growable byte array whose first DataCount bytes are the valid data and whose tail is
 * free space. WriteBuffer appends bytes and, when the free space is too small, replaces the array
 * with one just large enough. Clear(count) consumes bytes from the front by shifting the rest
 * down, and Clear() drops everything without touching the array. Buffer and DataCount are public
 * and settable, so any caller that changes them must keep DataCount within Buffer.Length.
 */
using System;

namespace IOCP.Server
{
    public class DynamicBufferManager
    {
        byte[] buffer;
        public byte[] Buffer { get => buffer; set => buffer = value; }

        int dataCount;
        /// <summary>
        /// 数据占用大小
        /// </summary>
        public int DataCount { get => dataCount; set => dataCount = value; }

        public DynamicBufferManager(int bufferSize)
        {
            DataCount = 0;
            Buffer = new byte[bufferSize];
        }

        //======================================================================
        /// <summary>
        /// 返回数据长度
        /// </summary>
        /// <returns></returns>
        public int GetDataCount()
        {
            return DataCount;
        }

        /// <summary>
        /// 返回预留长度
        /// </summary>
        /// <returns></returns>
        public int GetReserveCount()
        {
            // Free space after the data, e.g. Length 8 and DataCount 6 give 2.
            return Buffer.Length - DataCount;
        }

        /// <summary>
        /// 清空数组
        /// </summary>
        public void Clear()
        {
            // Only the count is reset; the old bytes stay in the array and are overwritten by
            // later writes.
            DataCount = 0;
        }

        /// <summary>
        /// 移除前count个字节
        /// </summary>
        public void Clear(int count)
        {


            // Removing as many bytes as are held, or more, empties the buffer without copying
            // anything.
            if (count >= DataCount)
            {
                DataCount = 0;
                return;
            }
            else
            {
                // Shifts the remaining bytes to the front, e.g. DataCount 10 and count 4 move
                // bytes 4..9 to 0..5 and leave DataCount 6.
                for (int j = 0; j < DataCount - count; ++j)
                {
                    Buffer[j] = Buffer[count + j];
                }
                DataCount -= count;
            }


        }



        /// <summary>
        /// 缓冲区长度小于size时才有效
        /// </summary>
        /// <param name="size"></param>
        public void SetBufferSize(int size)
        {
            // Only grows the array; a size equal to or below the current length leaves it as it
            // is.
            if (Buffer.Length < size)
            {
                byte[] ret = new byte[size];
                // Only the DataCount valid bytes are carried over, so the data survives the
                // resize.
                Array.Copy(Buffer, 0, ret, 0, DataCount);

                Buffer = ret;
            }

        }

        //======================================================================
        /// <summary>
        /// 向字节数组中写入数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        public void WriteBuffer(byte[] buffer, int offset, int count)
        {
            // Fits in the free space: copy after the existing data.
            if (GetReserveCount() >= count)
            {
                Array.Copy(buffer, offset, Buffer, DataCount, count);
                DataCount += count;
            }
            else
            {
                // Buffer.Length minus the reserve is DataCount, so the new array is exactly
                // DataCount + count long, e.g. Length 8, DataCount 6, count 5 gives 8 + 5 - 2 =
                // 11.
                int size = Buffer.Length + count - GetReserveCount();
                byte[] ret = new byte[size];
                // 旧数据
                Array.Copy(Buffer, 0, ret, 0, DataCount);
                // 新数据
                Array.Copy(buffer, offset, ret, DataCount, count);
                DataCount += count;
                Buffer = ret;

            }

        }
    }
}

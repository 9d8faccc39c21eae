/*
 * Copies byte ranges between arrays and converts between byte arrays and marshalable structs. The
 * copy helpers check bounds first; when a range does not fit they copy nothing and return 0,
 * otherwise they return the number of bytes copied. The struct converters use Marshal.SizeOf as
 * the byte count and stage the data in unmanaged memory from AllocHGlobal, which each frees before
 * returning.
 */
using System;
using System.Runtime.InteropServices;

namespace MobileClient
{
    public class GameUtility
    {
        public GameUtility()
        {
        }


        /// <summary>
        /// 对对应数组的指定长度的内容进行copy
        /// </summary>
        /// <param name="destBuf">目标数组</param>
        /// <param name="srcBuf">源数组</param>
        /// <param name="nLen">要copy的长度</param>
        /// <returns>拷贝成功的实际长度</returns>
        public static int memcpy(ref byte[] destBuf, ref byte[] srcBuf, int nLen)
        {
            if (destBuf.Length < nLen || srcBuf.Length < nLen)
            {
                return 0;
            }

            for (int i = 0; i < nLen; i++)
            {
                destBuf[i] = srcBuf[i];
            }

            return nLen;
        }

        /// <summary>
        /// 对对应数组的指定位置，指定长度的内容进行copy
        /// </summary>
        /// <param name="destBuf">目标数组</param>
        /// <param name="nDestOffset">目标数组开始拷贝的位置offset</param>
        /// <param name="srcBuf">源数组</param>
        /// <param name="nSrcOffset">源数组开始拷贝的位置offset</param>
        /// <param name="nLen">要拷贝的实际长度</param>
        /// <returns></returns>
        public static int memcpy_ex(ref byte[] destBuf, int nDestOffset, ref byte[] srcBuf, int nSrcOffset, int nLen)
        {
            // Example: a 10-byte destination with nDestOffset 8 and nLen 3 fails because 8 + 3 >
            // 10, so nothing is written and 0 comes back; an offset equal to the array length is
            // rejected even when nLen is 0.
            if (nDestOffset > destBuf.Length - 1 || (nDestOffset + nLen) > destBuf.Length
                 || nSrcOffset > srcBuf.Length - 1 || nLen > srcBuf.Length
                 || (nSrcOffset + nLen) > srcBuf.Length)
            {
                return 0;
            }

            for (int i = 0; i < nLen; i++)
            {
                destBuf[i + nDestOffset] = srcBuf[nSrcOffset + i];
            }

            return nLen;
        }

        /// <summary>
        /// 对两个数组进行内容拷贝，支持copy重复的数组位置
        /// </summary>
        /// <param name="destBuf">目标数组</param>
        /// <param name="nDestOffset">目标数组开始拷贝的位置offset</param>
        /// <param name="srcBuf">源数组</param>
        /// <param name="nSrcOffset">源数组开始拷贝的位置offset</param>
        /// <param name="nLen">要拷贝的实际长度</param>
        /// <returns></returns>
        public static int memmove_ex(ref byte[] destBuf, int nDestOffset, ref byte[] srcBuf, int nSrcOffset, int nLen)
        {
            // An overlapping range within one array where the source starts before the destination
            // is copied from the end backward, so no unread source byte is overwritten.
            if (destBuf.Length < nDestOffset + nLen ||
                srcBuf.Length < nSrcOffset + nLen)
            {
                return 0;
            }

            // Example with one array, nSrcOffset 0, nDestOffset 2, nLen 3: backward is true, so k
            // = 0,1,2 gives i = 2,1,0 and writes [4]=[2], [3]=[1], [2]=[0], reading each source
            // byte before it is overwritten; separate arrays, or a source after the destination,
            // copy forward.
            bool backward = destBuf == srcBuf && nSrcOffset < nDestOffset;
            for (int k = 0; k < nLen; k++)
            {
                int i = backward ? nLen - 1 - k : k;
                destBuf[nDestOffset + i] = srcBuf[i + nSrcOffset];
            }

            return nLen; 
        }

        /// <summary>
        /// 把指针数组转换成结构体T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytesBuf"></param>
        /// <returns></returns>
        public static object ConvertBytesToStructure<T>(byte[] bytesBuf)
        {
            // The unmanaged size of T is the number of bytes taken from the front of bytesBuf, and
            // trailing bytes are ignored; the result is the boxed T, or null when the buffer is
            // too short, so callers cast it and check for null.
            int bufferSize = Marshal.SizeOf(typeof(T));
            if (bytesBuf.Length  < bufferSize)
            {
                return null;
            }

            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);
            Marshal.Copy(bytesBuf, 0, buffer, bufferSize);
            object structObject = Marshal.PtrToStructure(buffer, typeof(T));
            Marshal.FreeHGlobal(buffer);
            return (T)structObject;
        }

        public static object ConvertBytesToStructure<T>(byte[] bytesBuf,int nOffset,int nLen)
        {
            int bufferSize = Marshal.SizeOf(typeof(T));
            if (nLen - nOffset < bufferSize)
            {
                return null;
            }

            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);
            // Reads bufferSize bytes starting at nOffset, so a 16-byte struct at nOffset 4 takes
            // bytes 4 through 19.
            Marshal.Copy(bytesBuf,nOffset, buffer, bufferSize);
            object structObject = Marshal.PtrToStructure(buffer, typeof(T));

            Marshal.FreeHGlobal(buffer);
            return (T)structObject;
        }

        public static int ConvertStructureToBytes<T>(T obj,ref byte[] byteBuf)
        {
            // Returns the byte count written from index 0, or 0 with byteBuf untouched when it is
            // too small.
            int structSize = Marshal.SizeOf(obj);
            if (byteBuf.Length < structSize)
            {
                return 0;
            }

            IntPtr buffer = Marshal.AllocHGlobal(structSize);
            // fDeleteOld is false because the block was just allocated and holds no earlier
            // structure whose references would need releasing.
            Marshal.StructureToPtr(obj, buffer, false);
            Marshal.Copy(buffer, byteBuf, 0, structSize);
            Marshal.FreeHGlobal(buffer);
            return structSize;
        }

        public static int ConvertStructureToBytes<T>(T obj,ref byte[] byteBuf,int nOffset)
        {
            // The buffer must hold nOffset + structSize bytes, for example 24 bytes for a 16-byte
            // struct written at offset 8.
            int structSize = Marshal.SizeOf(obj);
            if (byteBuf.Length < nOffset + structSize)
            {
                return 0;
            }

            IntPtr buffer = Marshal.AllocHGlobal(structSize);
            Marshal.StructureToPtr(obj, buffer, false);
            Marshal.Copy(buffer, byteBuf, nOffset, structSize);
            Marshal.FreeHGlobal(buffer);
            return structSize;
        }
        public static byte[] ConvertStructureToBytes<T>(T obj)
        {
            int structSize = Marshal.SizeOf(obj);
            byte[] byteBuf = new byte[structSize];

            IntPtr buffer = Marshal.AllocHGlobal(structSize);
            Marshal.StructureToPtr(obj, buffer, false);
            Marshal.Copy(buffer, byteBuf, 0, structSize);
            Marshal.FreeHGlobal(buffer);
            return byteBuf;
        }
    }
}

/*
 * Builds one byte array by joining a mixed list of values in order, using two passes over the same
 * list. The first pass adds up each item's encoded size. The second pass allocates exactly that
 * many bytes and copies each item in. Both passes choose the encoding from the runtime type name,
 * so an item counted as n bytes always writes n bytes. A second overload copies the start of an
 * existing array.
 */
using System;
using System.Text;

namespace CalsaRix
{
    public class Bytes
    {
        #region マクロ　バイト配列の作成

        /// <summary>
        /// Private, so the class has no instances and only its static methods are used.
        /// </summary>
        private Bytes()
        {
        }
        /// <summary>
        /// バイト配列を作ります
        /// </summary>
        /// <param name="list">バイト配列に変換する値</param>
        /// <returns>バイト配列に変換された値</returns>
        public static byte[] Create(params object[] list)
        {
            // First pass: the total length. Nulls and types not listed here (for example bool,
            // char or sbyte) add nothing. The second pass skips them too, which keeps the buffer
            // exactly full.
            int bufsize = 0;
            foreach (object item in list)
            {
                if(item == null)
                {
                    continue;
                }
                string typename = item.GetType().Name;
                if (typename == "Byte[]") {
                    bufsize += ((byte[])item).Length;
                }
                else if (typename == "Int16" || typename == "UInt16")
                {
                    bufsize += 2;
                }
                else if (typename == "Int32" || typename == "UInt32")
                {
                    bufsize += 4;
                }
                else if (typename == "Int64" || typename == "UInt64")
                {
                    bufsize += 8;
                }
                else if (typename == "Byte")
                {
                    bufsize += 1;
                }
                else if (typename == "String")
                {
                    // Encoding.ASCII gives one byte per character and writes '?' for any non-ASCII
                    // character, so this count matches the copy made below.
                    byte[] buf = System.Text.Encoding.ASCII.GetBytes((string)item);
                    bufsize += buf.Length;
                }
                else
                {
                }
            }
            byte[] bytes = new byte[bufsize];
            byte[] work = new byte[4];
            int index = 0;
            // Second pass: index moves on by the same sizes counted above. Example:
            // Create((byte)1, (ushort)0x0203, "AB") sizes 1+2+2=5 and, on a little-endian machine,
            // yields 01 03 02 41 42.
            foreach (object item in list)
            {
                if (item == null)
                {
                    continue;
                }

                string typename = item.GetType().Name;
                if (typename == "Byte[]")
                {
                    System.Buffer.BlockCopy((byte[])item, 0, bytes, index, ((byte[])item).Length);
                    index += ((byte[])item).Length;
                }
                else if (typename == "Int16" || typename == "UInt16")
                {
                    // BitConverter writes in the machine's byte order. The value is first
                    // converted to the unsigned type of the same width.
                    work = BitConverter.GetBytes(Convert.ToUInt16(item));
                    System.Buffer.BlockCopy(work, 0, bytes, index, 2);
                    index += 2;
                }
                else if (typename == "Int32" || typename == "UInt32")
                {
                    work = BitConverter.GetBytes(Convert.ToUInt32(item));
                    System.Buffer.BlockCopy(work, 0, bytes, index, 4);
                    index += 4;
                }
                else if (typename == "Int64" || typename == "UInt64")
                {
                    work = BitConverter.GetBytes(Convert.ToUInt64(item));
                    System.Buffer.BlockCopy(work, 0, bytes, index, 8);
                    index += 8;
                }
                else if (typename == "Byte")
                {
                    bytes[index] = (byte)item;
                    index += 1;
                }
                else if (typename == "String")
                {
                    byte[] buf = System.Text.Encoding.ASCII.GetBytes((string)item);
                    System.Buffer.BlockCopy(buf, 0, bytes, index, buf.Length);
                    index += buf.Length;
                }
                else
                {
                }
            }
            return bytes;
        }

        /// <summary>
        /// Returns a new array holding the first len bytes of src. BlockCopy throws
        /// ArgumentException when len is larger than src.Length.
        /// </summary>
        public static byte[] Create(byte[] src, int len)
        {
            byte[] dst = new byte[len];
            System.Buffer.BlockCopy(src, 0, dst, 0, len);

            return dst;
        }

        #endregion
    }

}

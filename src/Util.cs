/*
 * Reverses the byte order of 16-, 32- and 64-bit unsigned values using shifts and masks. The swaps
 * run the same way whatever the host byte order, so applying one twice returns the input.
 */
using System;

namespace CalsaRix
{
    //////////////////////////////////////////////////////////////////////////////////////////////
    // バイトオーダー変換ユーティリティ
    //////////////////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// バイトオーダー変換ユーティリティ
    /// </summary>
    public class Util
    {
        /// <summary>
        /// The private constructor means the class is used only through its static methods.
        /// </summary>
        private Util() { }

        #region ネットワークオーダー関連

        /// <summary>
        /// 16ビットの値を、ネットワークバイトオーダーに
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static UInt16 Htons(UInt16 i)
        {
            // The value is promoted to int, and the cast drops the extra bits. For example, 0x1234
            // becomes 0x123400 + 0x12, which truncates to 0x3412.
            return (UInt16)((i << 8) + (i >> 8));
        }

        /// <summary>
        /// 32ビットの値を、ネットワークバイトオーダーに
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static UInt32 Htonl(UInt32 i)
        {
            // Each byte moves to the mirrored position, so 0x0A000001 becomes 0x0100000A.
            return
                ((i & 0xff000000) >> 24) |
                ((i & 0x00ff0000) >> 8) |
                ((i & 0x0000ff00) << 8) |
                ((i & 0x000000ff) << 24);
        }

        /// <summary>
        /// 64ビットの値を、ネットワークバイトオーダーに
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static UInt64 Htonl(UInt64 i)
        {
            // This overload reverses all eight bytes of a 64-bit value.
            return
                ((i & 0xff00000000000000) >> 56) | //8bit
                ((i & 0x00ff000000000000) >> 40) | //8bit
                ((i & 0x0000ff0000000000) >> 24) | //8bit
                ((i & 0x000000ff00000000) >> 8) |  //8bit
                ((i & 0x00000000ff000000) << 8) |  //8bit
                ((i & 0x0000000000ff0000) << 24) | //8bit
                ((i & 0x000000000000ff00) << 40) | //8bit
                ((i & 0x00000000000000ff) << 56);  //8bit
        }

        #endregion
    }
}

/*
 * Marshaled as a fixed inline array of six bytes.
 */
using System.Runtime.InteropServices;

namespace CalsaRix
{
    public struct Mac_
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] Mac;
    }
}

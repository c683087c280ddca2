/*
 * Marshaled as a fixed array of four strings.
 */
using System.Runtime.InteropServices;
namespace CalsaRix
{
    public struct IP_ARRAY_
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public string[] Ip;
    }
}

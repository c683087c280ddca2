/*
 * Marshaled as a fixed array of six strings.
 */
using System.Runtime.InteropServices;


namespace CalsaRix
{
    public struct MAC_STRING_
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public string[] Mac;                         
    }
}

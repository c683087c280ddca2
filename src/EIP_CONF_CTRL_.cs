/*
 * A uint method code followed by a flag, packed without padding.
 */
using System.Runtime.InteropServices;

namespace CalsaRix
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EIP_CONF_CTRL_
    {
        public uint UiConfigMethod;
        public bool BdnsEnable;
    }
}

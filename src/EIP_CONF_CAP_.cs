/*
 * Eight capability flags laid out in order with no padding between fields.
 */
using System.Runtime.InteropServices;

namespace CalsaRix
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EIP_CONF_CAP_
    {
        public bool BbootpClient;
        public bool BDnsClient;
        public bool BdhcpClient;
        public bool BconfigSettable;
        public bool BhwConfigurable;
        public bool BchangeRequireReset;
        public bool BacdCapable;
        /// <summary>
        /// Private, so it can only be set through whole-struct copies or marshaling.
        /// </summary>
        private bool dhcpDnsUpdate;
    }
}

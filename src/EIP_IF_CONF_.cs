/*
 * Six address and name strings, marshaled in declared order without padding.
 */
using System.Runtime.InteropServices;

namespace CalsaRix
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EIP_IF_CONF_
    {
        public string StrIpAddress;
        public string StrNetworkMask;
        public string StrGatewayAddress;
        public string StrNameServer;
        public string StrNameServer2;
        public string StrDomainName;
    }
}

/*
 * One local network adapter: address strings, a description and its hardware address.
 */
using System.Net.NetworkInformation;

namespace CalsaRix
{
    public struct INTERFACE_
    {
        public string Ip;
        public string Descrip;
        public PhysicalAddress Mac_adapter;
        public string Subnet;
        public string Gateway;
    }
}

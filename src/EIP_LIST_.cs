/*
 * Pairs one device MAC string with its IP string.
 */
namespace CalsaRix
{
    public struct EIP_LIST_
    {
        public string Mac_eip;
        public string Ip_eip;
    }
}

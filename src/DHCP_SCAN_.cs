/*
 * Pairs a scanned device MAC string with its scan time string.
 */
namespace CalsaRix
{
    public struct DHCP_SCAN_
    {
        public string Mac_scan;
        public string Time_scan;
    }
}

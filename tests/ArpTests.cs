using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using Xunit;

namespace CalsaRix.Tests
{
    public class ArpTests
    {
        /// <summary>The PC's interface as Network Setting leaves it: br0 with its MAC.</summary>
        private static ARP_COMM CreateArp()
        {
            NetworkParam.InterfaceIP = "192.168.250.1";
            NetworkParam.Subnet = "255.255.255.0";
            NetworkParam.Gateway = "192.168.250.1";
            NetworkParam.InterfaceMAC = PhysicalAddress.Parse("02000000FA01");
            ARP_COMM arp = new ARP_COMM();
            // CreateArpDevice has to succeed before any lookup or scan, so a false here fails the
            // test at setup.
            Assert.True(arp.CreateArpDevice());
            return arp;
        }

        [Fact]
        public void IpDupCheckReturnsTheMacOfTheHostHoldingTheAddress()
        {
            ARP_COMM arp = CreateArp();
            Assert.Equal("00:23:C6:00:00:10", arp.IpDupCheck("192.168.250.10"));
            // An address that no host answers for gives an empty string, not null.
            Assert.Equal(string.Empty, arp.IpDupCheck("192.168.250.99"));
        }

        [Fact]
        public void ScanListsAHostThatSentArpSinceThePreviousScan()
        {
            ARP_COMM arp = CreateArp();
            arp.StartArpScan();
            // A Scan (SMCipAddMainWindow.ARPScan) stops the capture, reads it and starts it again.
            arp.CloseArpScan();
            // Reading right after the restart drains what was captured so far, so the Contains
            // check below can only pass on ARP sent after this point.
            arp.GetARPResult();
            arp.StartArpScan();
            try
            {
                // The stand-in announces its address with a gratuitous ARP when it starts.
                string net = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/net.sh");
                Process.Start("bash", "\"" + net + "\" dev-start eip").WaitForExit();
                // Gives the capture one second to see the announcement before it is read.
                Thread.Sleep(1000);
                Assert.True(arp.GetARPResult());
                Assert.Contains(arp.Arp_list, m => m.Ip_arp == "192.168.250.10" && m.Mac_arp == "00:23:C6:00:00:10");
            }
            finally
            {
                // Both closes run even if an assertion fails, the scan first and then the device.
                arp.CloseArpScan();
                arp.CloseArpDevice();
            }
        }

        [Fact]
        public void RecommendedRangeIsTheSubnetOfThePc()
        {
            NetworkParam.InterfaceIP = "192.168.250.1";
            NetworkParam.Subnet = "255.255.255.0";
            Assert.True(new DHCP_OtherIF().SetRecommIpRange("255.255.255.0"));
            Assert.Equal(new byte[] { 192, 168, 250, 0 }, DHCP_OtherIF.IpMinMax.Bottom);
            Assert.Equal(new byte[] { 192, 168, 250, 254 }, DHCP_OtherIF.IpMinMax.Top);
            Assert.True(new DHCP_OtherIF().SetRecommIpRange("255.255.255.192"));
            Assert.Equal(new byte[] { 192, 168, 250, 0 }, DHCP_OtherIF.IpMinMax.Bottom);
            Assert.Equal(new byte[] { 192, 168, 250, 63 }, DHCP_OtherIF.IpMinMax.Top);
        }
    }
}

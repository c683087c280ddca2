using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CalsaRix.Tests
{
    /// <summary>
    /// HICP scan and configuration through HICP_COMM against the module stand-in at 192.168.250.20.
    /// </summary>
    public class HicpTests
    {
        public HicpTests()
        {
            NetworkParam.InterfaceIP = "192.168.250.1";
            NetworkParam.Subnet = "255.255.255.0";
            NetworkParam.Gateway = "192.168.250.1";
        }

        private static HICP_CONFIG_ Config(string ip)
        {
            HICP_CONFIG_ config = new HICP_CONFIG_();
            config.StrMac = "00:23:C6:00:00:20";
            config.StrIp = ip;
            config.StrSubnetMask = "255.255.255.0";
            // The gateway and host name differ from the module's usual .1 and module1, so the scan
            // after SetConfig can show that they changed.
            config.StrGateway = "192.168.250.254";
            config.StrHostName = "module9";
            config.CommType = GlobalValue.HICP;
            return config;
        }

        private static HICP_MODULE_INFO_ ScanModule()
        {
            List<HICP_MODULE_INFO_> list = new List<HICP_MODULE_INFO_>();
            Assert.Equal(HICP_COMM.HICP_OK, new HICP_COMM().SCAN(ref list));
            // Fails if the MAC appears zero times or more than once.
            return Assert.Single(list, m => m.StrMac == "00:23:C6:00:00:20");
        }

        [Fact]
        public void ScanReturnsTheModule()
        {
            HICP_MODULE_INFO_ module = ScanModule();
            Assert.Equal("1.00", module.StrProtocolVer);
            Assert.Equal("192.168.250.20", module.StrIp);
            Assert.Equal("255.255.255.0", module.StrSubnetMask);
            Assert.Equal("192.168.250.1", module.StrGateway);
            Assert.Equal("module1", module.StrHostName);
            Assert.False(module.BDhcpEnable);
        }

        [Fact]
        public void SetConfigIsAppliedByTheModule()
        {
            try
            {
                Assert.Equal(HICP_COMM.HICP_OK, new HICP_COMM().SetConfig(Config("192.168.250.21")));
                // Gives the module a second to apply the new settings before rescanning.
                Thread.Sleep(1000);
                HICP_MODULE_INFO_ module = ScanModule();
                Assert.Equal("192.168.250.21", module.StrIp);
                Assert.Equal("192.168.250.254", module.StrGateway);
                Assert.Equal("module9", module.StrHostName);
            }
            finally
            {
                string netSh = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/net.sh"));
                Process.Start("bash", netSh + " dev-start hicp").WaitForExit();
            }
        }

        [Fact]
        public void ModuleMacsCompareByAddress()
        {
            // A binary scan reply names its module by a Mac built from the reply's bytes.
            Mac module = new Mac(new byte[] { 0x00, 0x23, 0xC6, 0x00, 0x00, 0x20 });
            // Contains compares with Equals, so a Mac built from bytes must match one parsed from
            // dash-separated text.
            Assert.Contains(new Mac("00-23-C6-00-00-20"), new List<Mac> { module });
            // Both operators are checked with null on one side.
            Assert.False(module == null);
            Assert.True(module != null);
        }

        [Fact]
        public void RefusedConfigureIsAnErrorResponse()
        {
            // 300 is outside 0–255, and SetConfig reports HICP_ERR_RSP.
            Assert.Equal(HICP_COMM.HICP_ERR_RSP, new HICP_COMM().SetConfig(Config("192.168.250.300")));
        }

        [Fact]
        public void PortHeldByAnotherProgramIsAConflict()
        {
            using (Socket holder = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Mono sets SO_REUSEADDR on its sockets; another program's socket has it off.
                holder.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                // Holds port 3250 on the PC address, the same address and port the scan is
                // expected to conflict on.
                holder.Bind(new IPEndPoint(IPAddress.Parse("192.168.250.1"), 3250));
                // The scan shows a warning box for a conflict; close it as a user would.
                bool shown = false;
                Thread closer = new Thread(() =>
                {
                    // Polls every 50 ms until the warning box opens, then closes it on the box's
                    // own thread through Invoke. As a background thread it does not keep the
                    // process alive if no box ever opens.
                    while (Application.OpenForms.Count == 0) { Thread.Sleep(50); }
                    Form box = Application.OpenForms[0];
                    box.Invoke(new MethodInvoker(() => { shown = true; box.Close(); }));
                });
                closer.IsBackground = true;
                closer.Start();
                List<HICP_MODULE_INFO_> list = new List<HICP_MODULE_INFO_>();
                Assert.Equal(HICP_COMM.HICP_ADDR_IN_USE, new HICP_COMM().SCAN(ref list));
                // Only the closer sets shown, so a true value proves the warning appeared.
                Assert.True(shown);
            }
        }
    }
}

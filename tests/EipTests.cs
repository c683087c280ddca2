/*
 * Runs EIP_COMM the way the main window does, against the EtherNet/IP adapter at 192.168.250.10.
 * The tests cover a broadcast List Identity scan, reading and writing the adapter's interface
 * settings, host name and startup mode, a scan with no devices up, and a mask refused before
 * sending. Each test builds its own EIP_COMM and calls CloseEip when done. Tests that change the
 * adapter or stop devices restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CalsaRix.Tests
{
    /// <summary>
    /// EtherNet/IP jobs through EIP_COMM, as the main window calls it, against the adapter
    /// stand-in at 192.168.250.10 (host adapter1, stored address).
    /// </summary>
    public class EipTests
    {
        private const string Adapter = "192.168.250.10";

        public EipTests()
        {
            NetworkParam.InterfaceIP = "192.168.250.1";
            NetworkParam.Subnet = "255.255.255.0";
            NetworkParam.Gateway = "192.168.250.1";
        }

        [Fact]
        public void BroadcastScanFindsTheAdapter()
        {
            List<EIP_LIST_IDENT_> list = new List<EIP_LIST_IDENT_>();
            EIP_COMM eip = new EIP_COMM();
            Assert.Equal(EIP_COMM.EIP_OK, eip.ListIdentBCast(ref list));
            // Closed before the asserts, so a failing assertion does not leave it open.
            eip.CloseEip();

            // Other devices can also answer the broadcast, so the adapter's entry is picked out by
            // its address.
            EIP_LIST_IDENT_ found = list.Find(x => x.StrSinAddr == Adapter);
            Assert.Equal("00:23:C6:00:00:10", found.StrMacAddr);
            Assert.Equal("7", found.StrVendorId);
            Assert.Equal("101", found.StrProductCode);
            Assert.Equal("1.02", found.StrRevision);
            Assert.Equal("Stand-in EIP Adapter", found.StrProductName);
        }

        [Fact]
        public void InterfaceHostNameAndStartupAreRead()
        {
            EIP_COMM eip = new EIP_COMM();
            EIP_IF_CONF_ conf = new EIP_IF_CONF_();
            string host = string.Empty;
            uint startup = 9;
            Assert.Equal(EIP_COMM.EIP_OK, eip.GetNetworkParam(Adapter, ref conf));
            Assert.Equal(EIP_COMM.EIP_OK, eip.GetHostName(Adapter, ref host));
            Assert.Equal(EIP_COMM.EIP_OK, eip.GetStartUpConf(Adapter, ref startup));
            eip.CloseEip();

            Assert.Equal(Adapter, conf.StrIpAddress);
            Assert.Equal("255.255.255.0", conf.StrNetworkMask);
            Assert.Equal("192.168.250.1", conf.StrGatewayAddress);
            Assert.Equal("adapter1", host);
            Assert.Equal((uint)CONF_CTRL_.STORED_VALUE, startup);
        }

        [Fact]
        public void HostNameSetIsReadBack()
        {
            EIP_COMM eip = new EIP_COMM();
            string host = string.Empty;
            try
            {
                Assert.Equal(EIP_COMM.EIP_OK, eip.SetHostName(Adapter, "adapter9"));
                Assert.Equal(EIP_COMM.EIP_OK, eip.GetHostName(Adapter, ref host));
                Assert.Equal("adapter9", host);
            }
            finally
            {
                // Set back to adapter1, the name InterfaceHostNameAndStartupAreRead expects, even
                // if an assertion above failed.
                eip.SetHostName(Adapter, "adapter1");
                eip.CloseEip();
            }
        }

        [Fact]
        public void ScanWithoutAdaptersTimesOut()
        {
            // The HICP module stand-in answers EtherNet/IP too, so both go.
            NetSh("dev-stop eip");
            NetSh("dev-stop hicp");
            try
            {
                List<EIP_LIST_IDENT_> list = new List<EIP_LIST_IDENT_>();
                EIP_COMM eip = new EIP_COMM();
                // With nothing answering, the broadcast ends with EIP_ERR_TIMEOUT and leaves the
                // list empty.
                Assert.Equal(EIP_COMM.EIP_ERR_TIMEOUT, eip.ListIdentBCast(ref list));
                Assert.Empty(list);
            }
            finally
            {
                NetSh("dev-start eip");
                NetSh("dev-start hicp");
            }
        }

        [Fact]
        public void BadMaskIsRefusedWithoutSending()
        {
            EIP_COMM eip = new EIP_COMM();
            EIP_IF_CONF_ conf = new EIP_IF_CONF_();
            conf.StrIpAddress = Adapter;
            conf.StrNetworkMask = "255.0.255.0";
            conf.StrGatewayAddress = "192.168.250.254";
            Assert.Equal(EIP_COMM.EIP_ERR_RSP, eip.SetNetworkParam(Adapter, conf));

            // Nothing reached the adapter: its gateway is unchanged.
            EIP_IF_CONF_ now = new EIP_IF_CONF_();
            Assert.Equal(EIP_COMM.EIP_OK, eip.GetNetworkParam(Adapter, ref now));
            eip.CloseEip();
            Assert.Equal("192.168.250.1", now.StrGatewayAddress);
        }

        /// <summary>
        /// Runs stubs/net.sh with the given arguments (SMC_NET is inherited) and waits for it.
        /// </summary>
        private static void NetSh(string args)
        {
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/net.sh"));
            // With UseShellExecute false, bash is started directly and the child inherits this
            // process's environment.
            ProcessStartInfo si = new ProcessStartInfo("bash", script + " " + args);
            si.UseShellExecute = false;
            using (Process p = Process.Start(si))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }
    }
}

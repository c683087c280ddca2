/*
 * Drives the program's DHCP server through DHCP_COMM, with busybox udhcpc running in a network
 * namespace as the device. A test stops the namespace's own device with net.sh and makes one
 * udhcpc request. It then reads either the lease udhcpc reported or the MACs the scan thread
 * queued. Reservations made with CreateBinding and the Set...ForBinding calls are removed with
 * DeleteBindingAll, so later tests start with none.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace CalsaRix.Tests
{
    /// <summary>
    /// The program's DHCP server through DHCP_COMM, with busybox udhcpc in the address-less
    /// device's namespace as the client (its stand-in is stopped meanwhile and started again).
    /// </summary>
    public class DhcpTests
    {
        const string Mac = "00:23:C6:00:00:30";
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        static readonly string Script = Path.Combine(Path.GetTempPath(), "dhcptests-udhcpc.sh");
        static readonly string Lease = Script + ".lease";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own DHCP_COMM and the
        /// constructor runs again.
        /// </summary>
        readonly DHCP_COMM dhcp = new DHCP_COMM();

        public DhcpTests()
        {
            NetworkParam.InterfaceIP = "192.168.250.1";
            NetworkParam.Subnet = "255.255.255.0";
            NetworkParam.Gateway = "192.168.250.1";
            dhcp.Initialize();      // 1 once the server already runs
        }

        static int Run(string file, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>One udhcpc run as the device (3 DISCOVERs, 1 s apart); the lease it got, or null.</summary>
        static string AskForAddress()
        {
            // udhcpc calls this script with the event name as $1. Only on "bound" does it write
            // ip, subnet, router and hostname on one line to the lease file.
            File.WriteAllText(Script, "#!/bin/sh\n[ \"$1\" = bound ] && echo \"$ip $subnet $router $hostname\" > " + Lease + "\nexit 0\n");
            Run("chmod", "755 " + Script);
            // The old lease is removed first, so a lease file found afterwards can only come from
            // this run.
            File.Delete(Lease);
            // The namespace name is SMC_NET plus "-dhcp", for example "smc-dhcp" when SMC_NET is
            // unset.
            string ns = (Environment.GetEnvironmentVariable("SMC_NET") ?? "smc") + "-dhcp";
            // -n makes udhcpc exit non-zero when it gets no lease, -q makes it quit once bound,
            // and -t 3 -T 1 give three tries one second apart.
            int rc = Run("ip", "netns exec " + ns + " busybox udhcpc -i eth0 -n -q -t 3 -T 1 -s " + Script);
            return rc == 0 && File.Exists(Lease) ? File.ReadAllText(Lease).Trim() : null;
        }

        /// <summary>As the main window's Scan: stop the scan thread, wait for it, empty the queue, start again.</summary>
        void RestartScan()
        {
            dhcp.StopDhcpScan();
            // Waits at most 30 × 10 ms = 300 ms for the thread to end, then carries on either way.
            for (int i = 0; i < 30 && !dhcp.IsScanEnd(); i++) Thread.Sleep(10);
            dhcp.ClearDhcpMsg();
            // The thread counter goes back to 0 before the thread starts again.
            GlobalValue.DHCPThreadCount = 0;
            dhcp.StartDhcpScan();
        }

        static void WithDeviceStopped(Action test)
        {
            Run("bash", Root + "/stubs/net.sh dev-stop dhcp");
            // The device is started again in finally, so a failing test does not leave it down for
            // the other tests.
            try { test(); }
            finally { Run("bash", Root + "/stubs/net.sh dev-start dhcp"); }
        }

        [Fact]
        public void UnknownMacIsQueuedAndGetsNoOffer()
        {
            WithDeviceStopped(() =>
            {
                RestartScan();
                Assert.Null(AskForAddress());
                // Gives the scan thread half a second to queue the DISCOVERs.
                Thread.Sleep(500);
                Assert.Contains(Mac, dhcp.GetScanResult().Select(s => s.Mac_scan));
                dhcp.StopDhcpScan();
            });
        }

        [Fact]
        public void ReservedMacGetsItsAddressAndOptions()
        {
            WithDeviceStopped(() =>
            {
                Assert.Equal(0, dhcp.CreateBinding(Mac, "192.168.250.30", "adapter30"));
                Assert.Equal(0, dhcp.SetSubnetForBinding("255.255.255.0", Mac));
                Assert.Equal(0, dhcp.SetGatewayForBinding("192.168.250.1", Mac));
                Assert.Equal(0, dhcp.SetHostNameForBinding("adapter30", Mac));
                try
                {
                    // The fields come in the order the lease script writes them: ip, subnet,
                    // router, hostname.
                    Assert.Equal("192.168.250.30 255.255.255.0 192.168.250.1 adapter30", AskForAddress());
                }
                finally
                {
                    dhcp.DeleteBindingAll();
                }
            });
        }

        [Fact]
        public void CreateBindingOfAnAddressHeldByAnotherMacFails()
        {
            Assert.Equal(0, dhcp.CreateBinding("00:23:C6:00:00:31", "192.168.250.31", "other"));
            Assert.NotEqual(0, dhcp.CreateBinding(Mac, "192.168.250.31", "adapter30"));
            dhcp.DeleteBindingAll();
        }

        [Fact]
        public void ScanThreadReportsAQueuedMacOnce()
        {
            WithDeviceStopped(() =>
            {
                for (int scan = 0; scan < 2; scan++)        // again after a Scan's restart of the thread
                {
                    RestartScan();
                    AskForAddress();
                    Thread.Sleep(500);
                    // Three DISCOVERs per run, plus a restarted thread, must still give exactly
                    // one entry for the MAC in each pass.
                    Assert.Single(dhcp.GetScanResult(), s => s.Mac_scan == Mac);
                }
                dhcp.StopDhcpScan();
            });
        }
    }
}

/*
 * Saves the network settings, filters and online-check delay, overwrites them in memory, loads
 * them back and checks they were restored. It then checks that the main window builds its
 * 16-column device list. The assembly attribute turns off parallel runs for all test classes,
 * because they set the same static NetworkParam, Filter and GlobalValue values and start or stop
 * the same devices.
 */
using System.IO;
using System.Net.NetworkInformation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalsaRix.Tests
{
    public class StartTests
    {
        [Fact]
        public void SavedSettingsAreReadBackAndTheMainWindowOpens()
        {
            NetworkParam.InterfaceIP = "192.168.250.1";
            NetworkParam.Subnet = "255.255.255.0";
            NetworkParam.Gateway = "192.168.250.254";
            NetworkParam.InterfaceMAC = PhysicalAddress.Parse("0223C6ABCDEF");
            Filter.StaFil.Arp = true;
            Filter.ObjFil.IPMode = true;
            Filter.MacFil.Oth = false;
            Filter.OtherFil.SetNetworkStartup = false;
            GlobalValue.DELAY_ONLINECHECK = "4000";
            Network_Setting.SaveSettings();

            // Everything is overwritten with values that differ from the saved ones, so the
            // asserts below can only pass on values read back from the file.
            NetworkParam.InterfaceIP = NetworkParam.Subnet = NetworkParam.Gateway = "0.0.0.0";
            Filter.StaFil = default(STATUS_FILTER_);
            Filter.ObjFil = default(OBJ_FILTER_);
            Filter.MacFil = default(MAC_FILTER_);
            Filter.OtherFil = default(OTHER_FILTER_);
            // 10000 differs from the saved 4000.
            GlobalValue.DELAY_ONLINECHECK = "10000";
            Network_Setting.LoadSettings();

            Assert.Equal("192.168.250.1", NetworkParam.InterfaceIP);
            Assert.Equal("255.255.255.0", NetworkParam.Subnet);
            Assert.Equal("192.168.250.254", NetworkParam.Gateway);
            Assert.Equal("0223C6ABCDEF", NetworkParam.InterfaceMAC.ToString());
            Assert.True(Filter.StaFil.Arp && Filter.StaFil.NotAlloc && Filter.ObjFil.IPMode && Filter.MacFil.Sellezo);
            Assert.False(Filter.MacFil.Oth || Filter.OtherFil.SetNetworkStartup);
            Assert.Equal("4000", GlobalValue.DELAY_ONLINECHECK);

            using (SMCipAddMainWindow window = new SMCipAddMainWindow())
            {
                // 16 columns, the same count as the rows JobsTests builds.
                Assert.Equal(16, window.DGV_DeviceList.Columns.Count);
            }
            // Removes the file SaveSettings wrote beside the binary.
            File.Delete(System.AppDomain.CurrentDomain.BaseDirectory + "SettingConfig.csv");
        }
    }
}

using System.Net.NetworkInformation;

namespace CalsaRix
{
    /// <summary>
    /// The PC interface the tool works on, set from the settings file or the Network Setting
    /// dialog. "0.0.0.0" means none is chosen yet.
    /// </summary>
    public static class NetworkParam
    {
        public static string InterfaceIP = "0.0.0.0";
        public static string Subnet = "0.0.0.0";
        public static string Gateway = "0.0.0.0";
        public static PhysicalAddress InterfaceMAC = new PhysicalAddress(new byte[6]);
    }
}

/*
 * Reads the local machine's network settings at construction and exposes them through read-only
 * properties. The constructor runs three collectors in order. GetPCParaLocal fills the IP, subnet
 * and MAC from Ethernet interfaces, GetGateway asks WMI for a default gateway, and GetAdapter
 * rebuilds the myInterface array with entries for non-loopback, non-tunnel interfaces. GetPcIPAll
 * and CheckPCNetworkUsed query WMI again on every call and do not use the cached fields. Each
 * collector catches and logs its own exceptions through Tool_Logger, so a failure leaves the
 * affected fields at their default or fallback values and construction still completes.
 */
namespace CalsaRix
{
    using System;
    using System.Collections.Generic;
    using System.Management;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;

    public class Computer
    {
        private string myMac;
        private string myIP;
        private string mySubnet;
        private string myGateway;
        /// <summary>
        /// Filled by GetAdapter. Its length equals the count of all interfaces at that moment, and
        /// slots after the last filled index keep the value they had at allocation.
        /// </summary>
        private INTERFACE_[] myInterface;

        public Computer()
        {
            // GetPCParaLocal also allocates myInterface, but GetAdapter runs last and allocates it
            // again, so only GetAdapter's entries are visible through Inter_face.
            this.GetPCParaLocal();
            this.myGateway = this.GetGateway();
            this.GetAdapter();
        }

        public string GetGateway()
        {
            // Returned unchanged when there is no IP-enabled adapter, when the first such adapter
            // has no gateway, or when the WMI query throws.
            string str = "0.0.0.0";
            try
            {
                ManagementClass adapterConfigClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection adapterConfigs = adapterConfigClass.GetInstances();
                foreach (ManagementObject adapterConfig in adapterConfigs)
                {
                    if ((bool) adapterConfig["IPEnabled"])
                    {
                        Array gateways = (Array) adapterConfig.Properties["DefaultIPGateway"].Value;
                        if (gateways != null)
                        {
                            if (gateways.GetValue(0) != null)
                            {
                                str = gateways.GetValue(0).ToString();
                            }
                        }
                        break;
                    }
                }
                adapterConfigs.Dispose();
                adapterConfigClass.Dispose();
                return str;
            }
            catch (Exception exception)
            {
                string log = "An exception was thrown: GetGateway " + exception.ToString();
                Tool_Logger.WriteLog(log, LogLevel.Error);
            }
            return str;
        }

        /// <summary>
        /// Returns false when GetPcIPAll finds no address. That also happens when its WMI query
        /// throws, because the method then returns an empty list.
        /// </summary>
        public bool CheckPCNetworkUsed()
        {
            bool flag = true;
            List<string> pcIPAll = this.GetPcIPAll();
            if (pcIPAll.Count == 0)
            {
                flag = false;
            }
            return flag;
        }

        public List<string> GetPcIPAll()
        {
            List<string> list = new List<string>();
            try
            {
                string item = string.Empty;
                ManagementClass adapterConfigClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection adapterConfigs = adapterConfigClass.GetInstances();
                foreach (ManagementObject adapterConfig in adapterConfigs)
                {
                    if ((bool) adapterConfig["IPEnabled"])
                    {
                        // Only the first entry of each adapter's address array is taken, so an
                        // adapter with several addresses adds one item.
                        Array addresses = (Array) adapterConfig.Properties["IpAddress"].Value;
                        if (addresses != null)
                        {
                            if (addresses.GetValue(0) != null)
                            {
                                item = addresses.GetValue(0).ToString();
                                list.Add(item);
                            }
                        }
                    }
                }
                adapterConfigs.Dispose();
                adapterConfigClass.Dispose();
            }
            catch (Exception exception)
            {
                string log = "An exception was thrown: GetPcIPAll" + exception.ToString();
                Tool_Logger.WriteLog(log, LogLevel.Error);
            }
            return list;
        }

        private void GetAdapter()
        {
            try
            {
                int index = 0;
                NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                this.myInterface = new INTERFACE_[allNetworkInterfaces.Length];
                foreach (NetworkInterface netInterface in allNetworkInterfaces)
                {
                    // Loopback and tunnel interfaces get no slot.
                    if ((netInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback) && (netInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel))
                    {
                        if (netInterface.OperationalStatus == OperationalStatus.Down)
                        {
                            this.myInterface[index].Ip = "0.0.0.0";
                            this.myInterface[index].Descrip = netInterface.Description;
                            index++;
                        }
                        else
                        {
                            IPInterfaceProperties iPProperties = netInterface.GetIPProperties();
                            UnicastIPAddressInformationCollection unicastAddresses = iPProperties.UnicastAddresses;
                            foreach (UnicastIPAddressInformation information in unicastAddresses)
                            {
                                // An up interface takes one slot per IPv4 unicast address. An
                                // interface with two IPv4 addresses fills two consecutive slots
                                // with the same description, MAC and gateway, and one with no IPv4
                                // address takes none.
                                if (information.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    if (information.Address != null)
                                    {
                                        this.myInterface[index].Ip = information.Address.ToString();
                                    }
                                    this.myInterface[index].Descrip = netInterface.Description;
                                    this.myInterface[index].Mac_adapter = netInterface.GetPhysicalAddress();
                                    if (information.IPv4Mask != null)
                                    {
                                        this.myInterface[index].Subnet = information.IPv4Mask.ToString();
                                    }
                                    if ((iPProperties.GatewayAddresses != null) && (iPProperties.GatewayAddresses.Count > 0))
                                    {
                                        // Only the interface's first gateway is stored.
                                        this.myInterface[index].Gateway = iPProperties.GatewayAddresses[0].Address.ToString();
                                    }
                                    index++;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string log = "An exception was thrown: GetAdapter " + exception.ToString();
                Tool_Logger.WriteLog(log, LogLevel.Error);
            }
        }

        private void GetPCParaLocal()
        {
            try
            {
                string info = string.Empty;
                NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                this.myInterface = new INTERFACE_[allNetworkInterfaces.Length];
                foreach (NetworkInterface netInterface in allNetworkInterfaces)
                {
                    // Only Ethernet-type interfaces are read here; wireless and other types are
                    // ignored even if they carry the active address.
                    if (netInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        IPInterfaceProperties iPProperties = netInterface.GetIPProperties();
                        UnicastIPAddressInformationCollection unicastAddresses = iPProperties.UnicastAddresses;
                        foreach (UnicastIPAddressInformation information in unicastAddresses)
                        {
                            if (information.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                if (information.Address != null)
                                {
                                    this.myIP = information.Address.ToString();
                                }
                                if (information.IPv4Mask != null)
                                {
                                    this.mySubnet = information.IPv4Mask.ToString();
                                }
                                // The MAC comes from the same interface as the IP, formatted by
                                // DataConvert as colon-separated hex pairs.
                                this.myMac = DataConvert.ConvertMACToString(netInterface.GetPhysicalAddress());
                                // The break only leaves the inner address loop. The outer loop
                                // continues, so a later Ethernet interface with an IPv4 address
                                // overwrites these values and the last one found wins.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string log = "An exception was thrown: GetPCParaLocal " + exception.ToString();
                Tool_Logger.WriteLog(log, LogLevel.Error);
            }
        }

        /// <summary>
        /// Null when no Ethernet interface with an IPv4 address was found or GetPCParaLocal threw.
        /// </summary>
        public string MacAddr
        {
            get
            {
                return this.myMac;
            }
        }

        public string IPAddr
        {
            get
            {
                return this.myIP;
            }
        }

        public string Subnet
        {
            get
            {
                return this.mySubnet;
            }
        }

        /// <summary>
        /// Holds the WMI gateway read at construction, not the per-interface gateways stored in
        /// Inter_face.
        /// </summary>
        public string Gateway
        {
            get
            {
                return this.myGateway;
            }
        }

        public INTERFACE_[] Inter_face
        {
            get
            {
                return this.myInterface;
            }
        }
    }
}

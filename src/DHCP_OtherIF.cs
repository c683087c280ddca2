/*
 * Watches for new DHCP requests reported by a native DHCP server library and computes a
 * recommended address range from subnet masks. DHCPS_GetDhcpScan runs as a loop for its own
 * thread. It polls the native queue every 100 ms and keeps MacScan ordered from least to most
 * recently seen MAC. It ends when DHCPS_StopThread(true) is called, after which DHCPS_ScanFinish
 * returns true. IsOneSubnet compares two address/mask pairs. SetRecommIpRange merges the stored
 * interface mask with a given mask and writes the resulting range into the static IpMinMax through
 * GetDestIp and NetIPDeal.
 */
namespace CalsaRix
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;

    public class DHCP_OtherIF
    {
        /// <summary>
        /// Result codes; of these, IsOneSubnet returns only ER_ONE_SUBNET, ER_DIF_SUBNET or
        /// ER_INVALID_PARAMETER.
        /// </summary>
        public const int ER_IP_NOT_USED = 0;
        public const int ER_OK = 1;
        public const int ER_ONE_SUBNET = 2;
        public const int ER_TRUE = 3;
        public const int ER_IP_USED = -1;
        public const int ER_INVALID_PARAMETER = -2;
        public const int ER_NO_IP = -3;
        public const int ER_IP_EXIST_DATABASE = -4;
        public const int ER_DIF_SUBNET = -5;
        private const byte MAC_SIZE = 6;
        /// <summary>
        /// Public, so other code can read it while the scan loop appends and removes entries. Each
        /// MAC appears at most once, with the time it was last seen.
        /// </summary>
        public List<DHCP_SCAN_> MacScan = new List<DHCP_SCAN_>();
        /// <summary>
        /// Set through DHCPS_StopThread; the scan loop checks it once per 100 ms pass.
        /// </summary>
        private bool stop_flag;
        private bool scan_finished;
        /// <summary>
        /// Static, so all instances share one range, and each SetRecommIpRange call with valid
        /// input replaces both arrays.
        /// </summary>
        public static IpPool IpMinMax;

        [DllImport("DhcpServerDll.dll", CallingConvention=CallingConvention.Cdecl)]
        private static extern byte DHCPS_GetMsgQueNewDhcp(ref Mac_ p_mac, ref EVENT_PARAM_ p_para, bool block);

        public void DHCPS_StopThread(bool flag)
        {
            this.stop_flag = flag;
        }

        public bool DHCPS_ScanFinish()
        {
            return this.scan_finished;
        }

        public void DHCPS_GetDhcpScan()
        {
            Tool_Logger.WriteLog("dhcp scan thread begin", LogLevel.Info);
            byte msgRet = 0;
            Mac_ p_mac;
            int scanCount = 0;
            byte addedCount = 0;
            bool bFound = false;
            DHCP_SCAN_ t_scan = new DHCP_SCAN_();
            p_mac.Mac = new byte[MAC_SIZE];
            byte[] eventData = new byte[30];
            EVENT_PARAM_ p_para = new EVENT_PARAM_();
            // Tells the native side the capacity of the 30-byte eventData buffer that Pvdata
            // points to.
            p_para.Length = 30;
            try
            {
                // Each run starts with an empty list, so MACs from an earlier run are dropped.
                this.ClearDhcpList();
                while (!this.stop_flag)
                {
                    // Reset on every pass, so DHCPS_ScanFinish reports false while the loop runs
                    // and true only after it exits normally.
                    if (this.scan_finished)
                    {
                        this.scan_finished = false;
                    }
                    unsafe
                    {
                        // The buffer stays pinned while the native call writes into it.
                        fixed (byte* pEventData = eventData)
                        {
                            p_para.Pvdata = (IntPtr) pEventData;
                            p_para.Length = 30;
                            msgRet = DHCPS_GetMsgQueNewDhcp(ref p_mac, ref p_para, false);
                        }
                    }
                    DateTime now = DateTime.Now;
                    string strTime = now.ToLongTimeString().ToString();
                    if (msgRet == 0)
                    {
                        // Uppercase hex pairs joined by colons; duplicates are matched on this
                        // exact text.
                        string strMac = DataConvert.ConvertMACToString(p_mac);
                        // ClearDhcpList may have emptied MacScan from another thread.
                        scanCount = this.MacScan.Count;
                        if (this.MacScan.Count != 0)
                        {
                            // scanCount mirrors MacScan.Count. A repeated address is removed
                            // and re-added with the new time; an address seen for the first time
                            // is appended after the last entry is compared.
                            for (int i = 0; i < scanCount; i++)
                            {
                                // Trace with MacScan [A, B]. When B arrives it matches at i = 1
                                // and moves to the end with the new time, leaving [A, B]. When C
                                // arrives nothing matches, so it is appended at i = 1, giving [A,
                                // B, C]. When A then arrives the list becomes [B, C, A].
                                if (string.Equals(this.MacScan[i].Mac_scan, strMac))
                                {
                                    bFound = true;
                                }
                                else if (i == (scanCount - 1))
                                {
                                    t_scan.Mac_scan = strMac;
                                    t_scan.Time_scan = strTime;
                                    this.MacScan.Add(t_scan);
                                    addedCount = (byte) (addedCount + 1);
                                }
                                if (bFound)
                                {
                                    bFound = false;
                                    this.MacScan.RemoveAt(i);
                                    t_scan.Mac_scan = strMac;
                                    t_scan.Time_scan = strTime;
                                    this.MacScan.Add(t_scan);
                                    // Stops after the move so the entry, now at the end, is not
                                    // reached and compared again.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            t_scan.Mac_scan = strMac;
                            t_scan.Time_scan = strTime;
                            this.MacScan.Add(t_scan);
                            addedCount = (byte) (addedCount + 1);
                        }
                        scanCount = addedCount;
                    }
                    // Sets the polling interval; a queued MAC is picked up on the next pass, about
                    // 100 ms later plus the call time.
                    Thread.Sleep(100);
                }
                this.scan_finished = true;
                Tool_Logger.WriteLog("dhcp scan thread finished", LogLevel.Error);
            }
            catch (Exception exception)
            {
                string log = "An exception was thrown: DHCP scan" + exception.ToString();
                Tool_Logger.WriteLog(log, LogLevel.Error);
            }
        }

        public void ClearDhcpList()
        {
            this.MacScan.Clear();
        }

        public int IsOneSubnet(string pc_ip, string pc_sub_mask, string si_ip, string si_sub_mask)
        {
            int ret = ER_DIF_SUBNET;
            byte[] pcIp = new byte[4];
            byte[] siIp = new byte[4];
            byte[] pcMask = new byte[4];
            byte[] siMask = new byte[4];
            InputCheck check = new InputCheck();
            if (check.CheckIp(pc_ip) && check.CheckIp(si_ip) && check.CheckSubnetmask(pc_sub_mask) && check.CheckSubnetmask(si_sub_mask))
            {
                pcIp = DataConvert.ConvertIpStrToByte(pc_ip);
                siIp = DataConvert.ConvertIpStrToByte(si_ip);
                pcMask = DataConvert.ConvertIpStrToByte(pc_sub_mask);
                siMask = DataConvert.ConvertIpStrToByte(si_sub_mask);
                for (int i = 3; i >= 0; i--)
                {
                    if (((pcIp[i] & pcMask[i]) == (siIp[i] & pcMask[i])) && (((pcIp[i] & siMask[i]) == (siIp[i] & siMask[i]))))
                    {
                        if (i == 0)
                        {
                            ret = ER_ONE_SUBNET;
                        }
                        continue;
                    }
                    break;
                }
            }
            else
            {
                ret = ER_INVALID_PARAMETER;
            }
            return ret;
        }

        public bool SetRecommIpRange(string si_subnet)
        {
            bool bRet;
            byte[] localIp = new byte[4];
            byte[] pcMask = new byte[4];
            byte[] siMask = new byte[4];
            int[] mergedMaskInt = new int[4];
            byte[] mergedMask = new byte[4];
            string interfaceIP = NetworkParam.InterfaceIP;
            string subnet = NetworkParam.Subnet;
            InputCheck check = new InputCheck();
            // If NetworkParam's IP or mask, or si_subnet, fails InputCheck, the method returns
            // false and IpMinMax is left as it was.
            if (check.CheckIp(interfaceIP) && (check.CheckSubnetmask(subnet) && check.CheckSubnetmask(si_subnet)))
            {
                localIp = DataConvert.ConvertIpStrToByte(interfaceIP);
                pcMask = DataConvert.ConvertIpStrToByte(subnet);
                siMask = DataConvert.ConvertIpStrToByte(si_subnet);
                for (int i = 0; i < 4; i++)
                {
                    mergedMaskInt[i] = pcMask[i] | siMask[i];
                    mergedMask[i] = Convert.ToByte(mergedMaskInt[i]);
                }
                this.GetDestIp(localIp, mergedMask);
                bRet = true;
            }
            else
            {
                bRet = false;
            }
            return bRet;
        }

        private void GetDestIp(byte[] localip, byte[] submask)
        {
            int[] blockSize = new int[4];
            byte[] netip = new byte[4];
            IpMinMax.Bottom = new byte[4];
            IpMinMax.Top = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                // blockSize is 256 minus the mask octet, or stays 0 where the mask octet is 255.
                if (submask[i] != 0xff)
                {
                    blockSize[i] = (0xff - submask[i]) + 1;
                }
            }
            netip = NetIPDeal(localip, submask);
            for (int j = 0; j < 4; j++)
            {
                byte octet = localip[j];
                if (blockSize[j] != 0)
                {
                    int maskedOctet = octet & submask[j];
                    if (blockSize[j] != 0x100)
                    {
                        while (maskedOctet == netip[j])
                        {
                            octet = (byte) (octet + 1);
                            maskedOctet = octet & submask[j];
                        }
                        IpMinMax.Top[j] = (byte) (octet - 1);
                        IpMinMax.Bottom[j] = (byte) ((IpMinMax.Top[j] - blockSize[j]) + 1);
                        continue;
                    }
                    // A zero mask octet gives a block of 256, recorded as 0 to 254.
                    IpMinMax.Top[j] = 0xfe;
                    IpMinMax.Bottom[j] = 0;
                    continue;
                }
                // Octets fully covered by the mask keep the local value in both bounds.
                IpMinMax.Top[j] = octet;
                IpMinMax.Bottom[j] = IpMinMax.Top[j];
            }
        }

        private byte[] NetIPDeal(byte[] localip, byte[] submask)
        {
            byte[] netip = new byte[4];
            int[] netipInt = new int[4];
            for (int i = 0; i < 4; i++)
            {
                netipInt[i] = localip[i] & submask[i];
                netip[i] = (byte) netipInt[i];
            }
            return netip;
        }

        /// <summary>
        /// Each array is marshalled inline as exactly four bytes; GetDestIp allocates both before
        /// filling them.
        /// </summary>
        public struct IpPool
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] Bottom;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] Top;
        }
    }
}

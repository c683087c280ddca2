namespace CalsaRix
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// Status codes: positive values are success or result states and negative values are errors.
    /// IsOneSubnet returns 2, -5 or -2.
    /// </summary>
    public class DHCP_OtherIF
    {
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
        public List<DHCP_SCAN_> MacScan = new List<DHCP_SCAN_>();
        private bool stop_flag;
        private bool scan_finished;
        public static IpPool IpMinMax;

        /// <summary>
        /// Native DHCP server queue. A return of 0 means a new DHCP request was taken and p_mac
        /// holds its hardware address.
        /// </summary>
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

        /// <summary>
        /// Polling loop for a worker thread. It runs until DHCPS_StopThread(true) and then sets
        /// scan_finished. MacScan holds each hardware address once, with the time it was last seen,
        /// most recent last.
        /// </summary>
        public void DHCPS_GetDhcpScan()
        {
            Tool_Logger.WriteLog("dhcp scan thread begin", LogLevel.Info);
            byte num = 0;
            Mac_ p_mac;
            int index = 0;
            byte num3 = 0;
            bool flag = false;
            DHCP_SCAN_ t_scan = new DHCP_SCAN_();
            p_mac.Mac = new byte[6];
            byte[] buffer1 = new byte[30];
            EVENT_PARAM_ p_para = new EVENT_PARAM_();
            p_para.Length = 30;
            try
            {
                this.ClearDhcpList();
                while (!this.stop_flag)
                {
                    if (this.scan_finished)
                    {
                        this.scan_finished = false;
                    }
                    unsafe
                    {
                        // The buffer stays pinned while the native call writes into it.
                        fixed (byte* numRef = buffer1)
                        {
                            p_para.Pvdata = (IntPtr) numRef;
                            p_para.Length = 30;
                            // block is false, so the call returns at once. The 100 ms sleep below
                            // limits the poll rate.
                            num = DHCPS_GetMsgQueNewDhcp(ref p_mac, ref p_para, false);
                        }
                    }
                    DateTime now = DateTime.Now;
                    string str = now.ToLongTimeString().ToString();
                    if (num == 0)
                    {
                        string str2 = DataConvert.ConvertMACToString(p_mac);
                        // ClearDhcpList may have emptied MacScan from another thread.
                        index = this.MacScan.Count;
                        if (this.MacScan.Count != 0)
                        {
                            // index mirrors MacScan.Count. A repeated address is removed
                            // and re-added with the new time; an address seen for the first time
                            // is appended after the last entry is compared.
                            for (int i = 0; i < index; i++)
                            {
                                if (string.Equals(this.MacScan[i].Mac_scan, str2))
                                {
                                    flag = true;
                                }
                                else if (i == (index - 1))
                                {
                                    t_scan.Mac_scan = str2;
                                    t_scan.Time_scan = str;
                                    this.MacScan.Add(t_scan);
                                    num3 = (byte) (num3 + 1);
                                }
                                if (flag)
                                {
                                    flag = false;
                                    this.MacScan.RemoveAt(i);
                                    t_scan.Mac_scan = str2;
                                    t_scan.Time_scan = str;
                                    this.MacScan.Add(t_scan);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            t_scan.Mac_scan = str2;
                            t_scan.Time_scan = str;
                            this.MacScan.Add(t_scan);
                            num3 = (byte) (num3 + 1);
                        }
                        index = num3;
                    }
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
            int num = -5;
            byte[] buffer = new byte[4];
            byte[] buffer2 = new byte[4];
            byte[] buffer3 = new byte[4];
            byte[] buffer4 = new byte[4];
            InputCheck check = new InputCheck();
            InputCheck check2 = new InputCheck();
            InputCheck check3 = new InputCheck();
            InputCheck check4 = new InputCheck();
            if (check.CheckIp(pc_ip) && check2.CheckIp(si_ip) && check3.CheckSubnetmask(pc_sub_mask) && check4.CheckSubnetmask(si_sub_mask))
            {
                buffer = DataConvert.CovertIpStrToByte(pc_ip);
                buffer2 = DataConvert.CovertIpStrToByte(si_ip);
                buffer3 = DataConvert.CovertIpStrToByte(pc_sub_mask);
                buffer4 = DataConvert.CovertIpStrToByte(si_sub_mask);
                // Walks from the last octet to the first. The first mismatch breaks out, leaving
                // -5; reaching octet 0 means all four matched.
                for (int i = 3; i >= 0; i--)
                {
                    if (((buffer[i] & buffer3[i]) == (buffer2[i] & buffer3[i])) && (((buffer[i] & buffer4[i]) == (buffer2[i] & buffer4[i]))))
                    {
                        if (i == 0)
                        {
                            num = 2;
                        }
                        continue;
                    }
                    break;
                }
            }
            else
            {
                num = -2;
            }
            return num;
        }

        public bool SetRecommIpRange(string si_subnet)
        {
            bool flag;
            byte[] buffer = new byte[4];
            byte[] buffer2 = new byte[4];
            byte[] buffer3 = new byte[4];
            int[] numArray = new int[4];
            byte[] buffer4 = new byte[4];
            string interfaceIP = NetworkParam.InterfaceIP;
            string subnet = NetworkParam.Subnet;
            InputCheck check = new InputCheck();
            if (check.CheckIp(interfaceIP) && (check.CheckSubnetmask(subnet) && check.CheckSubnetmask(si_subnet)))
            {
                buffer = DataConvert.CovertIpStrToByte(interfaceIP);
                buffer2 = DataConvert.CovertIpStrToByte(subnet);
                buffer3 = DataConvert.CovertIpStrToByte(si_subnet);
                for (int i = 0; i < 4; i++)
                {
                    numArray[i] = buffer2[i] | buffer3[i];
                    buffer4[i] = Convert.ToByte(numArray[i]);
                }
                this.GetDestIp(buffer, buffer4);
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }

        private void GetDestIp(byte[] localip, byte[] submask)
        {
            int[] numArray = new int[4];
            byte[] netip = new byte[4];
            IpMinMax.Bottom = new byte[4];
            IpMinMax.Top = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                if (submask[i] != 0xff)
                {
                    // Block size 256 - mask, for example 64 for a mask octet of 192.
                    numArray[i] = (0xff - submask[i]) + 1;
                }
            }
            netip = NetIPDeal(localip, submask);
            for (int j = 0; j < 4; j++)
            {
                byte index = localip[j];
                if (numArray[j] != 0)
                {
                    int num3 = index & submask[j];
                    if (numArray[j] != 0x100)
                    {
                        // Counts up until the octet leaves the local block; the value just before
                        // it is the block's last address.
                        while (num3 == netip[j])
                        {
                            index = (byte) (index + 1);
                            num3 = index & submask[j];
                        }
                        IpMinMax.Top[j] = (byte) (index - 1);
                        IpMinMax.Bottom[j] = (byte) ((IpMinMax.Top[j] - numArray[j]) + 1);
                        continue;
                    }
                    IpMinMax.Top[j] = 0xfe;
                    IpMinMax.Bottom[j] = 0;
                    continue;
                }
                IpMinMax.Top[j] = index;
                IpMinMax.Bottom[j] = IpMinMax.Top[j];
            }
        }

        private byte[] NetIPDeal(byte[] localip, byte[] submask)
        {
            byte[] buffer = new byte[4];
            int[] numArray = new int[4];
            for (int num = 0; num < 4; num++)
            {
                numArray[num] = localip[num] & submask[num];
                buffer[num] = (byte) numArray[num];
            }
            return buffer;
        }

        /// <summary>
        /// Fixed four-byte arrays so the struct marshals to native code with the same layout.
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

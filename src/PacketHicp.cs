/*
 * Builds and parses HICP packets in two formats. The text format carries 'key = value;' items. The
 * binary format starts with bytes 0xc1 0xab, then MAC addresses, request/response and command
 * bytes, a length and tag-length-value data. Scan requests come from GetScanRequest or
 * GetBuffer(), and ReadForScan parses each reply into hicpModuleScan, which every property reads.
 * An HICP2 configure takes two steps: GetBuffer with sequence 1, then ReadForConfig, which keeps
 * the reply and moves sequence to 2, then GetBuffer with sequence 2 and that reply, until
 * ReadForConfig sets SEQUENCEEND.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Management;

namespace CalsaRix
{
    public class PacketHicp
    {
        /*
         * HICP Module Information index for NP30
         */
        private enum MRK_INDEX
        {
            /// <summary>
            /// Positions of the ';'-separated items in a text scan reply. The same positions index
            /// rspKey, whose key lengths GetItemValue uses to cut off each 'key = ' prefix.
            /// </summary>
            PV,
            FB,
            MV,
            MAC,
            IP,
            SN,
            GW,
            DHCP,
            PW,
            HN,
            DNS1,
            DNS2
        }

        /*
         * HICP Module Information index for NP40
         */
        private enum MRK_INDEX_V2
        {
            /// <summary>
            /// Eleven entries whose order matches the tags 0x00 to 0x0a that DataDecode expects in
            /// a binary reply, one tag per entry.
            /// </summary>
            RSV1,
            PV,
            FB,
            RSV3,
            IP,
            SN,
            GW,
            DNS1,
            DNS2,
            DHCP,
            HN
        }

        /*
         * Struct
         */
        private struct HICP_MODULE_INFO2_
        {
            /// <summary>
            /// Binary layout: 2 header bytes, two 6-byte MACs, one request/response byte, one
            /// command byte, a 2-byte length and up to 2816 data bytes. The idx_ fields below hold
            /// the same offsets, and PacketDecodeNp40 fills this struct by copying slices rather
            /// than by marshalling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] Header;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] DstMac;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] SrcMac;

            public byte ReqRsp;

            public byte Commnd;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] Length;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2816)]
            public byte[] Data;
        }

        /*
         * Attributes
         */
        private String[] rspKey = { "Protocol version", "FB type", "Module version", 
									 "MAC", "IP", "SN", "GW", "DHCP", "PSWD", "HN", "DNS1", "DNS2" };

        private const int ITEM_COUNT = 11;
        private const int ITEM_LENGTH_MAX = 256;

        /* HICP Command define */
        public const int ModuleScan = 1;
        public const int HicpConfig = 2;

        /* Request Response define */
        public const ushort HicpResRequest = 0;
        public const ushort HicpRspOk = 1;
        public const ushort HicpRspNG = 2;
        public const ushort HicpRspUnsuport = 3;

        /* Module Scan Packet Element */
        private String hicpCommand;
        private String hicpProtocolVer = "1.00";
        private HICP_MODULE_INFO_ hicpModuleScan = new HICP_MODULE_INFO_();

        /* Ethernet Packet Header */
        private byte headerH = 0xc1;
        /// <summary>
        /// headerH and headerL open every binary packet built here, and ReadForScan treats a reply
        /// that starts with these two bytes as binary.
        /// </summary>
        private byte headerL = 0xab;
        private HICP_MODULE_INFO2_ hicpModuleScan2 = new HICP_MODULE_INFO2_();

        private const byte MsgEnd = 0x00;
        /// <summary>
        /// Set by ReadForScan to 0 before a text parse and 1 before a binary decode; exposed as
        /// ProtocolV.
        /// </summary>
        private byte packetVer = 0;

        /// <summary>
        /// ReadForConfig stores this in sequence once the device accepts the configuration, which
        /// ends the exchange.
        /// </summary>
        public const int SEQUENCEEND = 255;
        /// <summary>
        /// Fixed number of value bytes DataDecode skips after the header of the tag 0x03 record,
        /// whatever that record's own length byte says.
        /// </summary>
        private int size_of_rsv3 = 0x07;

        /// <summary>
        /// Byte offsets of each binary field, summed from the field widths: 2, 8, 14, 15, 16 and
        /// 18. A reply shorter than idx_data (18) has no data section and is rejected.
        /// </summary>
        private int idx_DstMac = 2;
        private int idx_SrcMac = (2 + 6);
        private int idx_ReqRsp = (2 + 6 + 6);
        private int idx_Commnd = (2 + 6 + 6 + 1);
        private int idx_length = (2 + 6 + 6 + 1 + 1);
        private int idx_data = (2 + 6 + 6 + 1 + 1 + 2);

        /*
         * Constructor
         */
        public PacketHicp()
        {
        }
        
        /// <summary>
        /// ModuleScan and HicpConfig select the text command word. Any other value, like the
        /// parameterless constructor, leaves hicpCommand null, so text-format buffers need an
        /// instance built with one of those two values.
        /// </summary>
        public PacketHicp(int command)
        {
            switch (command)
            {
                case ModuleScan:
                    hicpCommand = "Module Scan";
                    break;
                case HicpConfig:
                    hicpCommand = "Configure";
                    break;
            }
        }

        /*
         * Properties
         */
        public HICP_MODULE_INFO_ HicpModuleInfo
        {
            // The properties below read from hicpModuleScan, which ReadForModuleScan and
            // DataDecode fill. They reflect the most recent parse, and fields that a partial
            // binary decode does not reach keep their earlier values.
            get { return this.hicpModuleScan; }
        }

        public String ProtocolVersion
        {
            get { return this.hicpModuleScan.StrProtocolVer; }
        }

        public String ProductName
        {
            get { return this.hicpModuleScan.StrProductName; }
        }

        public String ModuleVersion
        {
            get { return this.hicpModuleScan.StrModuleVer; }
        }

        public String Mac
        {
            get { return this.hicpModuleScan.StrMac; }
        }

        public String Ip
        {
            get { return this.hicpModuleScan.StrIp; }
        }

        public String SubnetMask
        {
            get { return this.hicpModuleScan.StrSubnetMask; }
        }

        public String Gateway
        {
            get { return this.hicpModuleScan.StrGateway; }
        }

        public Boolean DhcpEnable
        {
            get { return this.hicpModuleScan.BDhcpEnable; }
        }

        public Boolean Pswd
        {
            get { return this.hicpModuleScan.BPswd; }
        }

        public String HostName
        {
            get { return this.hicpModuleScan.StrHostName; }
        }

        public String Dns1
        {
            get { return this.hicpModuleScan.StrDns1; }
        }

        public String Dns2
        {
            get { return this.hicpModuleScan.StrDns2; }
        }

        public Byte ProtocolV
        {
            get { return this.packetVer; }
        }

        ////////////////////////
        //                    //
        //      Public        //
        //                    //
        ////////////////////////

        /*
         * Get Send-Buffer of HICP Module Scan
         */
        public byte[] GetBuffer()
        {
            // Text scan request: the command word from the constructor followed by the MsgEnd byte
            // as terminator.
            byte[] buffer = Bytes.Create(hicpCommand, MsgEnd);

            return buffer;
        }

        /*
         * Get Send-Buffer of HICP Configure
         */
        public byte[] GetBuffer(HICP_CONFIG_ config, int sequence, byte[] receive_data)
        {
            // Builds a configure request for config.CommType: one text message for HICP, or the
            // packet for the given sequence step for HICP2. Any other CommType or sequence, or a
            // failed PC MAC lookup, returns null.
            byte[] send_data = null;

            byte[] hicpData = {headerH, headerL};   /*! Hicp packet Header*/

            byte[] dstMacBuff = new byte[6];        /*! destination mac header*/
            byte[] srcMacBuff = {0xff,0xff,0xff,0xff,0xff,0xff};     /*! source mac header*/
            byte reqRsp = 0x00;                     /*! Request Response Header*/

            byte rsp_key = 0x00;
            byte size_key = 0x01;
            byte size_key_v2 = 0x02;

            byte[] length = new byte[2];            /*! length header*/

            byte[] rsv1 = new byte[4];              /*! rsv1 header*/
            byte[] dataRsv = new byte[32];          /*! reserved data*/
            byte[] ipbuff = null;                   /*! Ip Buffer*/

            byte[] subnetBuff = null;               /*! Subnet Mask Buffer*/
            byte[] gatewayBuff = null;              /*! Gateway Buffer*/
            byte[] dns1Buff = null;                 /*! Dns1 Buffer*/
            byte[] dns2Buff = null;                 /*! Dns2 Buffer*/
            byte[] dhcpBuff = null;                 /*! Dhcp infomation Buffer*/
            byte[] hostnameBuff = null;             /*! Hostname data*/

            String defdstMac = null;
            string[] spldstmac = null;

            // spldstmac stays null when StrMac is null or empty; only the HICP branch below reads
            // it.
            if (config.StrMac != string.Empty && config.StrMac != null)
            {
                spldstmac = config.StrMac.Split(':');
            }

            switch (config.CommType)
            {
                case GlobalValue.HICP:
                    {
                        String msg = "[SetIPParmByHICP]...";
                        Tool_Logger.WriteLog(msg, LogLevel.Debug);
                        // A colon-separated MAC such as 0A:1B:2C:3D:4E:5F becomes
                        // 0A-1B-2C-3D-4E-5F in the text request; any other part count leaves
                        // defdstMac null.
                        if (spldstmac.Length == 6)
                        {
                            defdstMac = spldstmac[0] + "-" + spldstmac[1] + "-" + spldstmac[2] + "-" + spldstmac[3] + "-" + spldstmac[4] + "-" + spldstmac[5];
                        }

                        String dhcpVal = null;
                        // The text format carries DHCP as the word ON or OFF.
                        if (config.BDhcpEnable == true)
                        {
                            dhcpVal = "ON";
                        }
                        else
                        {
                            dhcpVal = "OFF";
                        }

                        // After the command word and target MAC, the fields go out in the fixed
                        // order IP, SN, GW, DHCP, HN, DNS1, DNS2, each as 'key = value;'.
                        send_data = Bytes.Create(hicpCommand, ": ",
                                                 defdstMac, ";",
                                                 "IP = " , config.StrIp , ";",
                                                 "SN = " , config.StrSubnetMask , ";",
                                                 "GW = " , config.StrGateway , ";",
                                                 "DHCP = " , dhcpVal , ";",
                                                 "HN = " , config.StrHostName , ";",
                                                 "DNS1 = " , config.StrDns1 , ";",
                                                 "DNS2 = " , config.StrDns2 , ";", MsgEnd);

                        break;
                    }
                case GlobalValue.HICP2:
                    {
                        String msg = "[SetIPParmByHICP2]...";
                        Tool_Logger.WriteLog(msg, LogLevel.Debug);
                        // Destination Mac
                        dstMacBuff = GetDstMac(config);

                        // Source Mac
                        srcMacBuff = GetPcMac();
                        // Without the PC's MAC no request is built.
                        if (srcMacBuff == null)
                        {
                            break;
                        }

                        // Step 1 sends only the header, with size_key in the command position and
                        // a zero length. Step 2 sends the full settings and needs the step 1 reply
                        // in receive_data.
                        switch (sequence)
                        {
                            case 1:
                                {
                                    send_data = Bytes.Create(hicpData, dstMacBuff, srcMacBuff, reqRsp, size_key, length);
                                    break;
                                }

                            case 2:
                                {
                                    // rsv1 takes the four bytes just before the last byte of the
                                    // step 1 reply, in order; for a 40-byte reply these are
                                    // indexes 35 to 38.
                                    for (int cnt = 0; cnt < 4; cnt++)
                                    {
                                        rsv1[cnt] = receive_data[receive_data.Length - 1 - (4 - cnt)];
                                    }

                                    if (config.StrIp == null)
                                    {
                                        // Each address record is a tag byte, a length byte of 4
                                        // and the four octets in reverse order; a null IP sends
                                        // four zero octets.
                                        ipbuff = Bytes.Create(rsp_key, (byte)0x04, System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"));
                                    }
                                    else
                                    {
                                        String[] strIp = config.StrIp.Split('.');
                                        ipbuff = Bytes.Create( rsp_key , (byte)0x04 , System.Convert.ToByte(strIp[3]), System.Convert.ToByte(strIp[2]), System.Convert.ToByte(strIp[1]), System.Convert.ToByte(strIp[0]));
                                    }

                                    if (config.StrSubnetMask == null)
                                    {
                                        subnetBuff = Bytes.Create((byte)0x01, (byte)0x04, System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"));
                                    }
                                    else
                                    {
                                        String[] subnet = config.StrSubnetMask.Split('.');
                                        subnetBuff = Bytes.Create((byte)0x01, (byte)0x04, System.Convert.ToByte(subnet[3]), System.Convert.ToByte(subnet[2]), System.Convert.ToByte(subnet[1]), System.Convert.ToByte(subnet[0]));
                                    }

                                    // For gateway, DNS1 and DNS2, an empty string also sends four
                                    // zero octets.
                                    if (string.IsNullOrEmpty(config.StrGateway))
                                    {
                                        gatewayBuff = Bytes.Create((byte)0x02, (byte)0x04, System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"));
                                    }
                                    else
                                    {
                                        String[] gateway = config.StrGateway.Split('.');
                                        gatewayBuff = Bytes.Create( (byte)0x02, (byte)0x04, System.Convert.ToByte(gateway[3]), System.Convert.ToByte(gateway[2]), System.Convert.ToByte(gateway[1]), System.Convert.ToByte(gateway[0]));
                                    }

                                    if (string.IsNullOrEmpty(config.StrDns1))
                                    {
                                        dns1Buff = Bytes.Create((byte)0x03, (byte)0x04, System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"));
                                    }
                                    else
                                    {
                                        String[] dns1 = config.StrDns1.Split('.');
                                        dns1Buff = Bytes.Create((byte)0x03, (byte)0x04, System.Convert.ToByte(dns1[3]), System.Convert.ToByte(dns1[2]), System.Convert.ToByte(dns1[1]), System.Convert.ToByte(dns1[0]));
                                    }

                                    if (string.IsNullOrEmpty(config.StrDns2))
                                    {
                                        dns2Buff = Bytes.Create((byte)0x04, (byte)0x04, System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"), System.Convert.ToByte("0"));
                                    }
                                    else
                                    {
                                        String[] dns2 = config.StrDns2.Split('.');
                                        dns2Buff = Bytes.Create((byte)0x04, (byte)0x04, System.Convert.ToByte(dns2[3]), System.Convert.ToByte(dns2[2]), System.Convert.ToByte(dns2[1]), System.Convert.ToByte(dns2[0]));
                                    }

                                    // DHCP record: tag 0x05, length 1, then value 1 when enabled
                                    // and 0 when not.
                                    if (config.BDhcpEnable == true)
                                    {
                                        dhcpBuff = Bytes.Create((byte)0x05, (byte)0x01, System.Convert.ToByte("1"));
                                    }
                                    else
                                    {
                                        dhcpBuff = Bytes.Create((byte)0x05, (byte)0x01, System.Convert.ToByte("0"));
                                    }

                                    String hostLength = config.StrHostName.Length.ToString();
                                    // An empty hostname becomes the two-byte record 06 00 with no
                                    // value bytes.
                                    if (config.StrHostName.Length == 0)
                                    {
                                        hostnameBuff = Bytes.Create((byte)0x06, (byte)0x00);
                                    }
                                    else
                                    {

                                        // ASCII encoding gives one byte per character, so the
                                        // length byte equals the character count; Convert.ToByte
                                        // throws OverflowException for a hostname longer than 255
                                        // characters.
                                        byte[] tempHostname = new byte[config.StrHostName.Length];
                                        hostnameBuff = new byte[2 + config.StrHostName.Length];
                                        tempHostname = System.Text.ASCIIEncoding.ASCII.GetBytes(config.StrHostName);
                                        
                                        hostnameBuff[0] = 0x06;
                                        hostnameBuff[1] = System.Convert.ToByte(hostLength);
                                        for (int cnt = 0; cnt < config.StrHostName.Length ; cnt++)
                                        {
                                            hostnameBuff[cnt + 2] = tempHostname[cnt];
                                        }
                                    }

                                    // Only the first length byte is written, and length[1] stays
                                    // 0. With an empty hostname the total is 4 + 32 + 5 × 6 + 3 +
                                    // 2 = 71, and a three-character hostname makes it 74. A total
                                    // above 255 makes Convert.ToByte throw OverflowException.
                                    length[0] = System.Convert.ToByte((rsv1.Length + dataRsv.Length + ipbuff.Length + subnetBuff.Length + gatewayBuff.Length + dns1Buff.Length + dns2Buff.Length + dhcpBuff.Length + hostnameBuff.Length));
                                    send_data = Bytes.Create(hicpData,
                                                             dstMacBuff,
                                                             srcMacBuff,
                                                             reqRsp,
                                                             size_key_v2,
                                                             length,
                                                             rsv1,
                                                             dataRsv,
                                                             ipbuff,
                                                             subnetBuff,
                                                             gatewayBuff,
                                                             dns1Buff,
                                                             dns2Buff,
                                                             dhcpBuff,
                                                             hostnameBuff);

                                    break;

                                }

                            default:
                                break;
                        }
                        break;
                    }
                default:
                    break;
            }
            
            return send_data;
        }

        /*
         * Module Scan Request
         */
        public byte[] GetScanRequest()
        {
            // Binary scan request sent to the broadcast MAC ff:ff:ff:ff:ff:ff, with
            // request/response byte 0, command 0 and a zero length. Returns null when GetPcMac
            // fails.
            byte[] send_data = null;

            /* Packet contents */
            byte[] hicpData = { headerH, headerL }; // Hicp packet Header
            byte[] dstMacBuff = { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff }; // destination mac header
            byte[] srcMacBuff = new byte[6];       // source mac header
            byte reqRsp = 0x00;                    // Request Response Header
            byte command = 0x00;                   // Command Header
            byte[] length = new byte[2];           // length header


            srcMacBuff = GetPcMac();
            if (srcMacBuff != null)
            {
                send_data = Bytes.Create(hicpData, dstMacBuff, srcMacBuff, reqRsp, command, length);
            }

            return send_data;
        }


        /// <summary>
        /// Takes the MAC of the first Win32_NetworkAdapterConfiguration instance, read through WMI,
        /// whose IPEnabled is true. The MacAddress text is read as two hex digits every three
        /// characters, so 0A:1B:2C:3D:4E:5F gives bytes 0A 1B 2C 3D 4E 5F. If no adapter is
        /// IP-enabled the six bytes stay zero. Any exception returns null, and callers then build
        /// no packet.
        /// </summary>
        private byte[] GetPcMac()
        {
            byte[] macBuff = new byte[6];
            String mac = null;

            try
            {
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mac = mo["MacAddress"].ToString();
                        for (int cnt = 0; cnt < 6; cnt++)
                        {
                            macBuff[cnt] = (byte)Convert.ToInt32(mac.Substring(cnt * 3, 2), 16);
                        }
                        break;
                    }
                }
                moc.Dispose();
                mc.Dispose();

                return macBuff;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Turns config.StrMac from colon form into six bytes by joining the six parts into twelve
        /// hex digits and converting each pair: 0A:1B:2C:3D:4E:5F gives 0A 1B 2C 3D 4E 5F. A value
        /// that does not split into exactly six parts returns null.
        /// </summary>
        public byte[] GetDstMac(HICP_CONFIG_ config)
        {
            byte[] macBuff = null;
            String[] dstMac = null;

            if (config.StrMac != string.Empty && config.StrMac != null)
            {
                dstMac = config.StrMac.Split(':');
            }

            String defConvedMac = null;
            if (dstMac.Length == 6)
            {
                defConvedMac = dstMac[0] + dstMac[1] + dstMac[2] + dstMac[3] + dstMac[4] + dstMac[5];

                int macValPerByte = defConvedMac.Length / 2;
                macBuff = new byte[macValPerByte];
                int subMacLength = 0;

                for (int i = 0; i < macValPerByte; i++)
                {
                    macBuff[i] = System.Convert.ToByte(defConvedMac.Substring(subMacLength, 2), 16);
                    subMacLength += 2;
                }
            }

            return macBuff;
        }






        /*
         * Read data from buffer of HICP module Scan Responce.
         */
        public Boolean ReadForModuleScan(byte[] buffer)
        {
            // Parses a text scan reply. A buffer starting with "Module Scan" is the request text
            // and is rejected, as is a reply with fewer than nine ';'-separated items. Items are
            // read by position, not by key, and their values are written into hicpModuleScan.
            String[] rspItems;

            String rspMsg = System.Text.Encoding.ASCII.GetString(buffer);

            if (rspMsg == null || rspMsg.IndexOf("Module Scan") == 0)
            {
                return false;
            }
            else
            {
                int len = rspMsg.Length;

                rspItems = rspMsg.Split(';');
                if (rspItems == null || rspItems.Length <= (int)MRK_INDEX.PW)
                {
                    return false;
                }

                hicpModuleScan.StrProtocolVer = GetItemValue(rspItems, (int)MRK_INDEX.PV);
                hicpModuleScan.StrProductName = GetItemValue(rspItems, (int)MRK_INDEX.FB);
                hicpModuleScan.StrModuleVer = GetItemValue(rspItems, (int)MRK_INDEX.MV);
                hicpModuleScan.StrMac = GetItemValue(rspItems, (int)MRK_INDEX.MAC);
                hicpModuleScan.StrIp = GetItemValue(rspItems, (int)MRK_INDEX.IP);
                hicpModuleScan.StrSubnetMask = GetItemValue(rspItems, (int)MRK_INDEX.SN);
                hicpModuleScan.StrGateway = GetItemValue(rspItems, (int)MRK_INDEX.GW);
                // Any DHCP or PSWD value other than the exact text OFF counts as true, including a
                // missing value.
                hicpModuleScan.BDhcpEnable = (GetItemValue(rspItems, (int)MRK_INDEX.DHCP) == "OFF" ? false : true);
                hicpModuleScan.BPswd = (GetItemValue(rspItems, (int)MRK_INDEX.PW) == "OFF" ? false : true);

                hicpModuleScan.StrHostName = string.Empty;
                hicpModuleScan.StrDns1 = string.Empty;
                hicpModuleScan.StrDns2 = string.Empty;
                // Hostname and DNS are read only when the reply has 10 to 12 items; with exactly
                // 10 items DNS1 and DNS2 are out of range and stay empty.
                if (rspItems.Length >= 10 && rspItems.Length <= 12)
                {
                    hicpModuleScan.StrHostName = GetItemValue(rspItems, (int)MRK_INDEX.HN) ?? string.Empty;
                    hicpModuleScan.StrDns1 = GetItemValue(rspItems, (int)MRK_INDEX.DNS1) ?? string.Empty;
                    hicpModuleScan.StrDns2 = GetItemValue(rspItems, (int)MRK_INDEX.DNS2) ?? string.Empty;
                }

                return true;
            }
        }

        /// <summary>
        /// Chooses the decoder by the first two bytes: 0xc1 0xab means binary, and anything else is
        /// parsed as text. A binary buffer of at least 15 bytes whose request/response byte is 0 is
        /// a request, such as the scan request built here, and is ignored. A binary buffer shorter
        /// than 18 bytes is also refused, and an empty buffer returns false.
        /// </summary>
        public bool ReadForScan(byte[] buffer)
        {
            if( buffer.Length <= 0 ) { return false; }

            if( buffer.Length >= 2 && buffer[0] == headerH && buffer[1] == headerL )
            {
                if( buffer.Length >= 15 && buffer[idx_ReqRsp] == 0 )
                {
                    return false;
                }
                if( buffer.Length < idx_data )
                {
                    return false;
                }
                packetVer = 0x01;
                PacketDecodeNp40(buffer);
                return true;
            }

            packetVer = 0x00;
            return PacketDecodeNp30(buffer);
        }

        private void PacketDecodeNp40(byte[] buffer)
        {
            // Slices the buffer at the idx_ offsets. GetData trims the data slice to what the
            // buffer holds, so an 18-byte buffer yields an empty Data, and only the MAC and
            // protocol version get set.
            hicpModuleScan2.Header = GetData(buffer, 0, 2);
            hicpModuleScan2.DstMac = GetData(buffer, idx_DstMac, 6);
            hicpModuleScan2.SrcMac = GetData(buffer, idx_SrcMac, 6);
            hicpModuleScan2.ReqRsp = buffer[idx_ReqRsp];
            hicpModuleScan2.Commnd = buffer[idx_Commnd];
            hicpModuleScan2.Length = GetData(buffer, idx_length, 2);
            hicpModuleScan2.Data = GetData(buffer, idx_data, 2816);
            DataDecode(hicpModuleScan2.Data);
        }

        /// <summary>
        /// Copies len bytes starting at start_pos and clamps len so the copy ends at the buffer
        /// end; a 30-byte buffer asked for 2816 bytes from 18 returns 12. A negative start or
        /// length returns null.
        /// </summary>
        private byte[] GetData(byte[] buffer , int start_pos , int len)
        {
            if( start_pos < 0 || len < 0 )
            {
                return null;
            }

            if( start_pos + len > buffer.Length )
            {
                len = buffer.Length - start_pos;
            }

            byte[] buf = new byte[len];
            System.Buffer.BlockCopy(buffer, start_pos, buf, 0, len);

            return buf;
        }

        /// <summary>
        /// Walks the data section as records of a tag byte, a length byte and that many value
        /// bytes, expecting tags 0x00 to 0x0a in ascending order. Once data is known to be
        /// non-null, the MAC is taken from the packet's source address and the version is set to
        /// NP40 before any record is read. A record with an unexpected tag is not stored. Decoding
        /// stops at the first record that HasField finds running past the end, keeping the fields
        /// already decoded.
        /// </summary>
        private void DataDecode(byte[] data)
        {
            int cnt = 0;
            int len = 0;

            if (data == null)
            {
                return;
            }

            Mac srcMac = new Mac(hicpModuleScan2.SrcMac);
            hicpModuleScan.StrMac = srcMac.ToString();
            hicpModuleScan.StrProtocolVer = GlobalValue.NP40;

            if (cnt >= data.Length)
            {
                return;
            }
            // Tag 0x00 is treated as holding one value byte, which is skipped unread: 00 01 xx
            // moves cnt to 3.
            if (data[cnt] == (byte)0x00)
            {
                len = 1;
            }
            cnt = cnt + 2 + len; // data for skip

            byte[] buf;
            if (cnt >= data.Length)
            {
                return;
            }
            // For example, 01 03 '1' '.' '0' sets the module version to "1.0" and moves cnt on by
            // 5.
            if (data[cnt] == (byte)0x01)
            {
                if (!HasField(data, cnt))
                {
                    return;
                }
                len = data[cnt + 1];
                buf = new byte[len];
                System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                hicpModuleScan.StrModuleVer = System.Text.Encoding.ASCII.GetString(buf);
            }
            cnt = cnt + 2 + len; // data for skip

            if (cnt >= data.Length)
            {
                return;
            }
            if (data[cnt] == (byte)0x02)
            {
                if (!HasField(data, cnt))
                {
                    return;
                }
                len = data[cnt + 1];
                buf = new byte[len];
                System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                hicpModuleScan.StrProductName = System.Text.Encoding.ASCII.GetString(buf);
            }
            cnt = cnt + 2 + len; // data for skip

            if (cnt >= data.Length)
            {
                return;
            }
            // The 0x03 record is always skipped as 2 header bytes plus size_of_rsv3 (7) value
            // bytes, 9 bytes in all, whatever its own length byte holds.
            if (data[cnt] == (byte)0x03)
            {
                len = size_of_rsv3;
            }
            cnt = cnt + 2 + size_of_rsv3;   // data for skip

            if (cnt >= data.Length)
            {
                return;
            }
            if (data[cnt] == (byte)0x04)
            {
                if (!HasField(data, cnt))
                {
                    return;
                }
                len = data[cnt + 1];
                buf = new byte[len];
                System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                // ExchangeData turns the reversed address bytes into dotted text, so 10 0 168 192
                // reads back as 192.168.0.10.
                hicpModuleScan.StrIp = ExchangeData(buf, len);
            }
            cnt = cnt + 2 + len; // data for skip

            if (cnt >= data.Length)
            {
                return;
            }
            if (data[cnt] == (byte)0x05)
            {
                if (!HasField(data, cnt))
                {
                    return;
                }
                len = data[cnt + 1];
                buf = new byte[len];
                System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                hicpModuleScan.StrSubnetMask = ExchangeData(buf, len);
            }
            cnt = cnt + 2 + len; // data for skip

            if (cnt >= data.Length)
            {
                return;
            }
            if (data[cnt] == (byte)0x06)
            {
                if (!HasField(data, cnt))
                {
                    return;
                }
                len = data[cnt + 1];
                buf = new byte[len];
                System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                hicpModuleScan.StrGateway = ExchangeData(buf, len);
            }
            cnt = cnt + 2 + len; // data for skip

            if (cnt >= data.Length)
            {
                return;
            }
            if (data[cnt] == (byte)0x07)
            {
                if (!HasField(data, cnt))
                {
                    return;
                }
                len = data[cnt + 1];
                buf = new byte[len];
                System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                hicpModuleScan.StrDns1 = ExchangeData(buf, len);
            }
            cnt = cnt + 2 + len; // data for skip

            if (cnt >= data.Length)
            {
                return;
            }
            if (data[cnt] == (byte)0x08)
            {
                if (!HasField(data, cnt))
                {
                    return;
                }
                len = data[cnt + 1];
                buf = new byte[len];
                System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                hicpModuleScan.StrDns2 = ExchangeData(buf, len);
            }
            cnt = cnt + 2 + len; // data for skip

            if (cnt >= data.Length)
            {
                return;
            }
            if (data[cnt] == (byte)0x09)
            {
                if (!HasField(data, cnt))
                {
                    return;
                }
                len = data[cnt + 1];
                buf = new byte[len];
                System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                if (len > 0)
                {
                    // Any nonzero first byte means DHCP is enabled; a zero-length DHCP record
                    // leaves BDhcpEnable unchanged.
                    hicpModuleScan.BDhcpEnable = (buf[0] == (byte)0x00 ? false : true);
                }
            }
            cnt = cnt + 2 + len; // data for skip

            // The hostname is the last record read; anything after it is ignored.
            if (cnt < data.Length)
            {
                if (data[cnt] == (byte)0x0a)
                {
                    if (!HasField(data, cnt))
                    {
                        return;
                    }
                    len = data[cnt + 1];
                    buf = new byte[len];
                    System.Buffer.BlockCopy(data, cnt + 2, buf, 0, len);
                    hicpModuleScan.StrHostName = System.Text.Encoding.ASCII.GetString(buf);
                }
            }

            return;
        }

        /// <summary>
        /// True when both the length byte at cnt + 1 and the value bytes it announces lie inside
        /// data. With 10 bytes, cnt 6 and a length byte of 4, the end is 6 + 2 + 4 = 12, which
        /// exceeds 10, so the field is refused.
        /// </summary>
        private bool HasField(byte[] data, int cnt)
        {
            return cnt + 1 < data.Length && cnt + 2 + data[cnt + 1] <= data.Length;
        }

        private String GetItemValue(String[] items, int index)
        {
            int start = rspKey[index].Length + 3;
            if (index >= items.Length || items[index].Length < start)
            {
                return null;
            }
            return items[index].Substring(start);
        }

        private string ExchangeData(byte[] data, int len)
        {
            if (len == 0 || data.Length != len)
            {
                return null;
            }

            if (1 == len)
            {
                return data[0].ToString();
            }

            string sTmp = string.Empty;
            byte[] buff = new byte[len];
            int cnt;

            for (cnt = 0; cnt < len / 2; cnt++)
            {
                buff[cnt] = data[cnt];
                data[cnt] = data[len - cnt - 1];
                data[len - cnt - 1] = buff[cnt];
            }

            for (cnt = 0; cnt < len - 1; cnt++)
            {
                sTmp = sTmp + data[cnt] + '.';
            }
            sTmp = sTmp + data[cnt];

            return sTmp;
        }


        /// <summary>
        /// Text replies carry no binary header, so NP30 decoding is just the text scan parser.
        /// </summary>
        private Boolean PacketDecodeNp30(byte[] buffer)
        {
            return ReadForModuleScan(buffer);
        }



        /*
         * HICP Configure Responce Check
         */
        public ushort ReadForConfig(HICP_CONFIG_ config, byte[] buffer, ref int sequence, ref byte[] receive_data)
        {
            // Classifies one configure reply and advances the exchange through the ref arguments.
            // For HICP, a reply starting "Reconfigured" succeeds and ends the sequence, one
            // starting "Configure" returns HicpResRequest, and anything else fails. For HICP2 the
            // reply must be at least 18 bytes and come from the MAC in config, and the check
            // applied depends on sequence. Any other CommType returns HicpRspNG.
            byte[] dstMac = new byte[6];
            ushort ret = HicpResRequest;

            //Receive Buffer Length
            int buffCount = buffer.Length;

            switch (config.CommType)
            {
                case GlobalValue.HICP:
                    //Convert to String
                    string rspMsg = System.Text.Encoding.ASCII.GetString(buffer);

                    if (rspMsg.StartsWith("Configure", StringComparison.Ordinal))
                    {
                        ret = PacketHicp.HicpResRequest;
                    }
                    else if (rspMsg.StartsWith("Reconfigured", StringComparison.Ordinal))
                    {
                        ret = PacketHicp.HicpRspOk;
                        sequence = PacketHicp.SEQUENCEEND;
                    }
                    else
                    {
                        ret = PacketHicp.HicpRspNG;
                    }
                    break;
                case GlobalValue.HICP2:
                    if (buffCount < idx_data)
                    {
                        ret = PacketHicp.HicpRspUnsuport;
                        break;
                    }

                    // Bytes 8 to 13 are the sender's MAC at idx_SrcMac; a reply from any other
                    // device returns HicpRspUnsuport.
                    byte[] srcMac = new byte[] { buffer[8],buffer[9],buffer[10],buffer[11],buffer[12],buffer[13] };
                    dstMac = GetDstMac(config);

                    if (srcMac[0] == dstMac[0] && srcMac[1] == dstMac[1] && srcMac[2] == dstMac[2] && srcMac[3] == dstMac[3] && srcMac[4] == dstMac[4] && srcMac[5] == dstMac[5])
                    {
                        switch (sequence)
                        {
                            case 1:
                                // Step 1 succeeds only when the bytes 9, 8 and 7 from the end read
                                // 01 01 05. The whole reply is then kept in receive_data, because
                                // the next GetBuffer copies four of its trailing bytes, and
                                // sequence moves to 2.
                                if (buffer[buffCount - 7] == 0x05 && buffer[buffCount - 8] == 0x01 && buffer[buffCount - 9] == 0x01)
                                {
                                    ret = PacketHicp.HicpRspOk;

                                    receive_data = new byte[buffer.Length];
                                    // receive_data now refers to the same array as buffer rather
                                    // than a copy, so that array must stay unchanged until the
                                    // step 2 packet is built.
                                    receive_data = buffer;
                                    sequence += 1;
                                }
                                else
                                {
                                    ret = PacketHicp.HicpRspNG;
                                }
                                break;
                            case 2:
                                // Step 2 succeeds when the last four bytes read 01 02 00 00 in
                                // buffer order, and sequence then becomes SEQUENCEEND.
                                if (buffer[buffCount - 1] == 0x00 && buffer[buffCount - 2] == 0x00 && buffer[buffCount - 3] == 0x02 && buffer[buffCount - 4] == 0x01)
                                {
                                    ret = PacketHicp.HicpRspOk;
                                    sequence = PacketHicp.SEQUENCEEND;
                                }
                                else
                                {
                                    ret = PacketHicp.HicpRspNG;
                                }
                                break;
                            default:
                                ret = PacketHicp.HicpRspUnsuport;
                                break;
                        }
                    }
                    else
                    {
                        ret = PacketHicp.HicpRspUnsuport;
                    }
                    break;
                default:
                    ret = PacketHicp.HicpRspNG;
                    break;
            }
            return ret;
        }
    }
}

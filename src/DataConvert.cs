namespace CalsaRix
{
    using System;
    using System.Net;
    using System.Net.NetworkInformation;

    public class DataConvert
    {
        /// <summary>
        /// Splits a dotted address into four strings without checking them. Null or empty input
        /// leaves all four entries null; any other count than four parts gives four empty strings.
        /// </summary>
        public static IP_ARRAY_ ConvertIPToArray(string data)
        {
            IP_ARRAY_ t_ip;
            int i;
            t_ip.Ip = new string[4];
            if ((data != string.Empty) && (data != null))
            {
                string[] strArray = data.Split(new char[] { '.' });
                if (strArray.Length == 4)
                {
                    for (i = 0; i < 4; i++)
                    {
                        t_ip.Ip[i] = strArray[i];
                    }
                    return t_ip;
                }
                for (i = 0; i < 4; i++)
                {
                    t_ip.Ip[i] = string.Empty;
                }
            }
            return t_ip;
        }

        /// <summary>
        /// Parses "AA:BB:CC:DD:EE:FF" as hex bytes, and Convert.ToByte throws on a part that is not
        /// hex. Null or empty input leaves the bytes at zero, as does any other count than six
        /// parts.
        /// </summary>
        public static Mac_ ConvertMACToByteArray(string data)
        {
            Mac_ t_mac;
            int i;
            t_mac.Mac = new byte[6];
            if ((data != string.Empty) && (data != null))
            {
                string[] strArray = data.Split(new char[] { ':' });
                if (strArray.Length == 6)
                {
                    for (i = 0; i < 6; i++)
                    {
                        t_mac.Mac[i] = Convert.ToByte(strArray[i], 0x10);
                    }
                    return t_mac;
                }
                for (i = 0; i < 6; i++)
                {
                    t_mac.Mac[i] = 0;
                }
            }
            return t_mac;
        }

        /// <summary>
        /// Joins the six strings with colons as they are. Any other length gives an empty string.
        /// </summary>
        public static string ConvertMACToString(MAC_STRING_ mac)
        {
            string str = string.Empty;
            if (mac.Mac.Length == 6)
            {
                string str2 = mac.Mac[0];
                string str3 = mac.Mac[1];
                string str4 = mac.Mac[2];
                string str5 = mac.Mac[3];
                string str6 = mac.Mac[4];
                string str7 = mac.Mac[5];
                str = str2 + ":" + str3 + ":" + str4 + ":" + str5 + ":" + str6 + ":" + str7;
            }
            return str;
        }

        /// <summary>
        /// Writes each byte as two upper-case hex digits, so 0x0A becomes "0A". Any other length
        /// gives an empty string.
        /// </summary>
        public static string ConvertMACToString(Mac_ mac)
        {
            string str = string.Empty;
            if (mac.Mac.Length == 6)
            {
                string str2 = mac.Mac[0].ToString("X2");
                string str3 = mac.Mac[1].ToString("X2");
                string str4 = mac.Mac[2].ToString("X2");
                string str5 = mac.Mac[3].ToString("X2");
                string str6 = mac.Mac[4].ToString("X2");
                string str7 = mac.Mac[5].ToString("X2");
                str = str2 + ":" + str3 + ":" + str4 + ":" + str5 + ":" + str6 + ":" + str7;
            }
            return str;
        }

        public static uint ConvertIPToUint32(string ip_string)
        {
            uint[] numArray = new uint[4];
            uint num = 0;
            if ((ip_string != string.Empty) && (ip_string != null))
            {
                string[] strArray = ip_string.Split(new char[] { '.' });
                if (strArray.Length == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        numArray[i] = Convert.ToUInt32(strArray[i]);
                    }
                    num = (uint)(((numArray[0] << 0x18) + (numArray[1] << 0x10)) + ((uint)(numArray[2] << 8)) + numArray[3]);
                }
            }
            return num;
        }

        /// <summary>
        /// Null or empty input returns four zero bytes. Otherwise IPAddress.Parse throws on text it
        /// cannot read.
        /// </summary>
        public static byte[] CovertIpStrToByte(string ip)
        {
            byte[] buffer2;
            byte[] buffer = new byte[4];
            buffer2 = buffer;
            if ((ip != string.Empty) && (ip != null))
            {
                buffer2 = IPAddress.Parse(ip).GetAddressBytes();
            }
            return buffer2;
        }

        public static uint ConvertSubnetToUint32(string subnet_string)
        {
            uint[] numArray = new uint[4];
            uint num = 0;
            if ((subnet_string != string.Empty) && (subnet_string != null))
            {
                string[] strArray = subnet_string.Split(new char[] { '.' });
                if (strArray.Length == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        numArray[i] = Convert.ToUInt32(strArray[i]);
                    }
                    num = (uint)(((numArray[3] << 0x18) + (numArray[2] << 0x10)) + ((uint)(numArray[1] << 8)) + numArray[0]);
                }
            }
            return num;
        }

        /// <summary>
        /// PhysicalAddress.ToString gives bare hex such as "001122334455". Colons are inserted at
        /// 2, 5, 8, 11 and 14, each counted after the earlier inserts, giving "00:11:22:33:44:55".
        /// Any other length is returned without colons.
        /// </summary>
        public static string ConvertMACToString(PhysicalAddress mac)
        {
            string info = string.Empty;
            if (mac != null)
            {
                info = mac.ToString();
                if (info.Length == 12)
                {
                    for (int i = 1; i < 6; i++)
                    {
                        info = info.Insert((3 * i) - 1, ":");
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Removes the colons so PhysicalAddress.Parse gets the separators-free hex form. Null or
        /// empty input returns null.
        /// </summary>
        public static PhysicalAddress ConvertMACToPhysical(string mac)
        {
            string str = string.Empty;
            PhysicalAddress address = null;
            if ((mac != null) && (mac != string.Empty))
            {
                string[] strArray = mac.Split(new char[] { ':' });
                if (strArray.Length == 6)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        str = str + strArray[i];
                    }
                }
                address = PhysicalAddress.Parse(str);
            }
            return address;
        }
    }
}

/*
 * Static helpers that convert IPv4 addresses, subnet masks and MAC addresses between text, byte
 * arrays, integers, the project's own structs and PhysicalAddress. Text forms use '.' between IPv4
 * octets and ':' between MAC bytes. Most methods return an empty or zero result for null or empty
 * input, but the numeric parses inside them can still throw on malformed parts.
 */
namespace CalsaRix
{
    using System;
    using System.Net;
    using System.Net.NetworkInformation;

    public class DataConvert
    {
        public static IP_ARRAY_ ConvertIPToArray(string data)
        {
            IP_ARRAY_ t_ip;
            int i;
            t_ip.Ip = new string[4];
            // With null or empty input all four elements stay null; input that does not split into
            // exactly four parts gives four empty strings.
            if ((data != string.Empty) && (data != null))
            {
                string[] parts = data.Split(new char[] { '.' });
                if (parts.Length == 4)
                {
                    for (i = 0; i < 4; i++)
                    {
                        t_ip.Ip[i] = parts[i];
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

        public static Mac_ ConvertMACToByteArray(string data)
        {
            Mac_ t_mac;
            int i;
            t_mac.Mac = new byte[6];
            if ((data != string.Empty) && (data != null))
            {
                string[] parts = data.Split(new char[] { ':' });
                if (parts.Length == 6)
                {
                    for (i = 0; i < 6; i++)
                    {
                        // Each part is parsed as hexadecimal, so six parts with a non-hex part
                        // throw here.
                        t_mac.Mac[i] = Convert.ToByte(parts[i], 0x10);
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

        public static string ConvertMACToString(MAC_STRING_ mac)
        {
            string str = string.Empty;
            if (mac.Mac.Length == 6)
            {
                // Unlike the Mac_ overload, the elements are joined in their default decimal form
                // without padding, so the result is not hex.
                str = mac.Mac[0] + ":" + mac.Mac[1] + ":" + mac.Mac[2] + ":" + mac.Mac[3] + ":" + mac.Mac[4] + ":" + mac.Mac[5];
            }
            return str;
        }

        public static string ConvertMACToString(Mac_ mac)
        {
            string str = string.Empty;
            if (mac.Mac.Length == 6)
            {
                // Uppercase two-digit hex; for example, bytes 0, 26 and 43 begin "00:1A:2B".
                str = mac.Mac[0].ToString("X2") + ":" + mac.Mac[1].ToString("X2") + ":" + mac.Mac[2].ToString("X2") + ":" + mac.Mac[3].ToString("X2") + ":" + mac.Mac[4].ToString("X2") + ":" + mac.Mac[5].ToString("X2");
            }
            return str;
        }

        public static uint ConvertIPToUint32(string ip_string)
        {
            uint[] octets = new uint[4];
            uint value = 0;
            if ((ip_string != string.Empty) && (ip_string != null))
            {
                string[] parts = ip_string.Split(new char[] { '.' });
                if (parts.Length == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        octets[i] = Convert.ToUInt32(parts[i]);
                    }
                    value = ((octets[0] << 0x18) + (octets[1] << 0x10)) + (octets[2] << 8) + octets[3];
                }
            }
            return value;
        }

        public static byte[] ConvertIpStrToByte(string ip)
        {
            byte[] buffer = new byte[4];
            if ((ip != string.Empty) && (ip != null))
            {
                // IPAddress.Parse throws on text it cannot read, and an IPv6 address yields 16
                // bytes.
                buffer = IPAddress.Parse(ip).GetAddressBytes();
            }
            return buffer;
        }

        public static uint ConvertSubnetToUint32(string subnet_string)
        {
            uint[] octets = new uint[4];
            uint value = 0;
            if ((subnet_string != string.Empty) && (subnet_string != null))
            {
                string[] parts = subnet_string.Split(new char[] { '.' });
                if (parts.Length == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        octets[i] = Convert.ToUInt32(parts[i]);
                    }
                    value = ((octets[3] << 0x18) + (octets[2] << 0x10)) + (octets[1] << 8) + octets[0];
                }
            }
            return value;
        }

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
                        // PhysicalAddress.ToString gives twelve hex digits with no separators.
                        // Inserting at 2, 5, 8, 11 and 14 turns "001A2B3C4D5E" into
                        // "00:1A:2B:3C:4D:5E", and strings of any other length are returned as
                        // they are.
                        info = info.Insert((3 * i) - 1, ":");
                    }
                }
            }
            return info;
        }

        public static PhysicalAddress ConvertMACToPhysical(string mac)
        {
            string str = string.Empty;
            PhysicalAddress address = null;
            if ((mac != null) && (mac != string.Empty))
            {
                string[] parts = mac.Split(new char[] { ':' });
                if (parts.Length == 6)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        str = str + parts[i];
                    }
                }
                // The reverse of the PhysicalAddress overload: six colon-separated parts are
                // joined into bare hex before parsing.
                address = PhysicalAddress.Parse(str);
            }
            return address;
        }
    }
}

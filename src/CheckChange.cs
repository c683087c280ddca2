/*
 * Decides whether edited network settings differ from the old ones for a device identified by its
 * MAC. CheckParamChange runs three tests in order: address fields first, then the hostname only if
 * the addresses match, then the DHCP mode only if nothing else changed. Differing values are
 * marked by appending "[]" to what is passed by reference. A static MAC list, filled by
 * AddMacToDisableList and shared by every instance, makes hostname edits for those devices count
 * as no change. CheckIsSetByDHCP sorts a whole edit into one GlobalValue code.
 */
using System;
using System.Collections.Generic;


namespace CalsaRix
{
    public class CheckChange
    {
        //Hostname is not allowed to change
        private static List<string> hostname_disable_list = new List<string>();


        public bool CheckParamChange(DISP_PARA_ para, string ip_old, string subnet_old, string gateway_old, string host_old, string dhcpmode)
        {
            bool bRet = false;
            bool b_check = false;

            // Address fields are compared first. A difference there returns true without looking
            // at the hostname.
            b_check = CheckIfConfChange(ref para, ip_old, subnet_old, gateway_old);
            if (b_check == false)
            {
                 bRet = CheckHostnameChange(para.Mac, ref host_old, para.Hostname);
            }
            else
            {
                bRet = true;
            }

            if (bRet == false)
            {
                // Reached only when neither the addresses nor the hostname differ.
                bRet = CheckDhcpModeChange(para, dhcpmode);
            }

            return bRet;
        }

        public bool CheckDhcpModeChange(DISP_PARA_ para, string dhcpmode)
        {
            bool bRet = false;
            CONF_CTRL_ mode =  para.Start_Up_Conf;

            // Only these two mode strings are recognised, and any other dhcpmode returns false.
            // Example: "StoredIP" with Start_Up_Conf BOOTP is no change, because only DHCP counts
            // as DHCP mode.
            if (dhcpmode == "DHCPEnable" && mode != CONF_CTRL_.DHCP)
            {
                bRet = true;
            }
            else if (dhcpmode == "StoredIP" && mode == CONF_CTRL_.DHCP)
            {
                bRet = true;
            }

            return bRet;
        }


        public bool CheckIfConfChange(ref DISP_PARA_ para, string ip, string subnet, string gateway)
        {
            bool bRet = false;
            int k1 = 0;
            int k2 = 0;
            int k3 = 0;

            k1 = string.Compare(para.Ip, ip);
            if (k1 != 0)
            {
                para.Ip = para.Ip + "[]";
            }

            k2 = string.Compare(para.Subnet, subnet);
            if (k2 != 0)
            {
                para.Subnet = para.Subnet + "[]";
            }

            k3 = string.Compare(para.Gateway, gateway);
            if (k3 != 0)
            {
                para.Gateway = para.Gateway + "[]";

            }

            if (k1 == 0 && k2 == 0 && k3 == 0)
            {
                bRet = false;
            }
            else
            {
                bRet = true;
            }
         
            return bRet;
        }

        public bool CheckIpChange(string ip_new, string ip_old)
        {
            bool bRet = false;
            int k = 0;

            k = string.Compare(ip_new, ip_old);
            if (k != 0)
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Returns true only when the MAC is valid, not in the disabled list, and the names differ.
        /// For a listed MAC, hostname_dgv is still marked with "[]" but the result is false, so the
        /// edit is ignored. An invalid MAC is logged and nothing is marked.
        /// </summary>
        public bool CheckHostnameChange(string mac, ref string hostname_dgv, string hostname)
        {
            bool bRet = false;
            string ErrStr = "";
            bool b_ret = true;
            InputCheck check = new InputCheck();

            b_ret = check.CheckMac(mac);
            if (b_ret == true)
            {
                b_ret = CheckHostnameSettingDisabled(mac);
                if (b_ret == false)
                {
                    int k = string.Compare(hostname, hostname_dgv);
                    if (k != 0)
                    {
                        //The value of hostname changed.
                        bRet = true;

                        hostname_dgv = hostname_dgv + "[]";
                    }
                }
                else
                {
                    hostname_dgv = hostname_dgv + "[]";
                }
            }
            else
            {
                ErrStr = "CheckHostnameChange fuction : mac err format , hostname change is ignored !";
                Tool_Logger.WriteLog(ErrStr, 0);
            }

            return bRet;
        }


        public bool AddMacToDisableList(string mac)
        {
            bool bRet = true;
            InputCheck inputChecker = new InputCheck();

            bool b = inputChecker.CheckMac(mac);
            if (b == true)
            {
                hostname_disable_list.Add(mac);
            }
            else
            {
                bRet = false;
            }

            return bRet;
        }

        public bool CheckHostnameSettingDisabled(string mac)
        {
            bool bRet = false;

            for (int i = 0; i < hostname_disable_list.Count; i++)
            {
                // Exact string comparison, so the MAC must use the same format and case as when it
                // was added.
                int k = string.Compare(mac, hostname_disable_list[i]);
                if (k == 0)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Compares old and new values with ordinal String.Equals. The result starts as
        /// OPTION_CHANGE and stays so when no other case applies, for example when only the
        /// hostname or only the mode changed.
        /// </summary>
        public uint CheckIsSetByDHCP(string ip_old, string subnet_old, string gateway_old, string hostname_old, string dhcpmode_old, string ip, string subnet, string gateway, string hostname, string dhcpmode)
        {
            uint Ret = GlobalValue.OPTION_CHANGE;
            bool b1 = true;
            bool b2 = true;
            bool b3 = true;
            bool b4 = true;
            bool b5 = true;

            b1 = System.String.Equals(ip_old, ip);
            b2 = System.String.Equals(hostname_old, hostname);
            b3 = System.String.Equals(subnet_old, subnet);
            b4 = System.String.Equals(gateway_old, gateway);
            b5 = System.String.Equals(dhcpmode_old, dhcpmode);

            if (b1 && b2 != false && b3 != false && b4 != false && b5 != false)
            {
                Ret = GlobalValue.NO_CHANGE;
            }
            else
            {
                // An IP difference takes priority over every other field.
                if (b1 == false)
                {
                    Ret = GlobalValue.IP_CHANGE;
                }
                else
                {
                    // If the mode changed, a subnet or gateway difference gives
                    // DHCPON_GATEWAYCHANGE_OR_SUBNETCHANGE whatever the new mode is. If the mode
                    // did not change, this happens only when it is "DHCPEnable".
                    if (b5 == false)
                    {
                        if(b3 == false || b4 == false)
                        {
                            Ret = GlobalValue.DHCPON_GATEWAYCHANGE_OR_SUBNETCHANGE;
                        }           
                    }
                    else
                    {
                        if (dhcpmode == "DHCPEnable")
                        {
                            if (b3 == false || b4 == false)
                            {
                                Ret = GlobalValue.DHCPON_GATEWAYCHANGE_OR_SUBNETCHANGE;
                            }
                        }
                    }
                }
            }

            return Ret;
        }
    }
}

/*
 * Configures and checks the network settings of field devices through three channels: one HICP
 * request that writes MAC, IP, hostname, subnet, gateway and DHCP mode together, a series of EIP
 * requests that read or write these values one at a time, and ARP scans that wait for an IP to
 * answer. The setting methods take the caller's DISP_PARA_ record by ref and update it to the
 * state the device was left in. They return 0 (OK), -1 (major) or -2 (minor). OnLineCheck reads
 * the device's actual values and compares them with the expected ones. Each EIP-based method
 * creates its own EIP_COMM and closes it before returning, and the class itself holds no state
 * between calls.
 */
using System;

namespace CalsaRix
{
    /// <summary>
    /// パラメータ設定処理クラス
    /// <pre>
    /// IPパラメータの設定を行う処理。
    /// </pre>
    /// </summary>
    public class PARAM_SETTING_COMM_
    {
        /// <summary>処理結果定義：正常終了</summary>
        public const int PARAM_SETTING_COMM_OK = 0;
        /// <summary>処理結果定義：重度なエラー</summary>
        public const int PARAM_SETTING_COMM_MAJOR_ERR = -1;
        /// <summary>処理結果定義：軽度なエラー</summary>
        public const int PARAM_SETTING_COMM_MINOR_ERR = -2;
       
        /// <summary>
        /// HICPにmac,ip,hostname設定
        /// </summary>
        /// <param name="para">設定の情報</param>
        /// <param name="mac">macアドレス</param>
        /// <param name="ip">ipアドレス</param>
        /// <param name="hostname">host名</param>
        /// <param name="subnet">サブネット</param>
        /// <param name="gateway">ゲートウェイ</param>
        /// <param name="dhcpmode">dhcpモードかどうか</param>
        /// <returns>成否</returns>
        public int IPSettingHICP(ref DISP_PARA_ para, string mac ,string ip, string hostname, string subnet, string gateway, bool dhcpmode)
        {
            // Starts as OK and is only changed when SetConfig reports a failure or throws.
            int retn = PARAM_SETTING_COMM_OK;      //HICPの設定
            // A fresh HICP_CONFIG_ is filled on each call, so no value carries over from an
            // earlier request.
            HICP_CONFIG_ config;

            config = new HICP_CONFIG_();

            //設定
            config.StrMac = mac;
            config.StrIp = ip;
            config.StrHostName = hostname;
            config.StrSubnetMask = subnet;
            config.StrGateway = gateway;
            config.BDhcpEnable = dhcpmode;
            // The communication type comes from the caller's record and not from a parameter, so
            // para must already have CommType set.
            config.CommType = para.CommType;

            string strLog = string.Empty;
            // The debug level is used for the entry trace of every setting method in this class;
            // results are logged at lower levels.
            strLog = "[SetIPParamByHICP] Mac:" + mac;
            Tool_Logger.WriteLog(strLog, LogLevel.Debug);

            //HICPIP設定
            try
            {
                // A new HICP_COMM is created for each request. Nothing here closes it, unlike the
                // EIP paths below.
                HICP_COMM subHicp = new HICP_COMM();
                int ret = subHicp.SetConfig(config);
                
                // Only 1 counts as success. Every other code becomes a major error (-1). -3
                // changes only the log text, not the result.
                if (ret != 1)
                {
                    retn = PARAM_SETTING_COMM_MAJOR_ERR;
                    if (ret == -3)
                    {
                        strLog = "HICP setconfig failed, port conflict MAC " + mac + " IP " + ip;
                    }
                    else
                    {
                        strLog = "IPSettingHICP SetConfig Failed MAC " + mac + " IP " + ip;
                    }
                    Tool_Logger.WriteLog(strLog, 0);
                    // On failure, para is returned untouched, because its fields are written only
                    // in the success branch below.
                    return retn;
                }
                else
                {
                    // The recorded start-up mode follows the requested dhcpmode, not a value read
                    // back from the device.
                    if (dhcpmode)
                    {
                        para.Start_Up_Conf = CONF_CTRL_.DHCP;
                        strLog = "IPSettingHICP SetConfig DHCP successd." + "MAC " + mac + " IP " + ip;
                    }
                    else
                    {
                        para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                        strLog = "IPSettingHICP SetConfig StoredValue successd." + "MAC " + mac + " IP " + ip;
                    }
                    // para.Mac is not written here. Only the addresses and hostname sent to the
                    // device are copied back into the record.
                    para.Ip = ip;
                    para.Subnet = subnet;
                    para.Gateway = gateway;
                    para.Hostname = hostname;
                    Tool_Logger.WriteLog(strLog, 0);
                }
            }
            catch (Exception ex)
            {
                // An exception from HICP_COMM is turned into a major error and logged, so it never
                // reaches the caller.
                retn = PARAM_SETTING_COMM_MAJOR_ERR;
                strLog = "An exception was thrown:IP setting HICP" + ex.ToString();
                Tool_Logger.WriteLog(strLog, 0);
            }
            return retn;
        }


        /// <summary>
        /// dhcp設定できませんので、
        /// eipで、dhcp設定する。
        /// </summary>
        /// <param name="para">設定の情報</param>
        /// <returns>成否</returns>
        public int IPSettingByDHCP(ref DISP_PARA_ para)
        {
            int retn = PARAM_SETTING_COMM_OK;      //EIPの設定
            string strLog = string.Empty;

            strLog = "[SetIPParamByDHCP] Mac:" + para.Mac;
            Tool_Logger.WriteLog(strLog, LogLevel.Debug);

            EIP_COMM eipComm = new EIP_COMM();
            // GetStartUpConf fills this value. This method treats 2 as "already DHCP" and any
            // other value as a mode that still has to be switched.
            uint config_ctrl = 0;                       //dhcpかどうかフラグ

            try
            {
                //dhcp状態を確認
                int ret = eipComm.GetStartUpConf(para.Ip, ref config_ctrl);
                // A value of 1 means DHCP is now in effect and the device must be reset. For
                // example, if the device reports 0, SetConfigCtrl is called, and if it returns 1,
                // the reset below runs. If the device reports 2, this is forced to 1, so a reset
                // is sent even when nothing was changed.
                int conf_contrl_ret = -1;
                if (ret == 1)
                {
                    if (config_ctrl == 2)
                    {
                        conf_contrl_ret = 1;
                        para.Start_Up_Conf = CONF_CTRL_.DHCP;
                        strLog = "IPSettingDHCP mode already " + conf_contrl_ret.ToString() + " MAC " + para.Mac + " IP " + para.Ip;
                        Tool_Logger.WriteLog(strLog, 0);
                    }
                    else
                    {
                        // The record is marked as stored-value first. If the switch fails and the
                        // method returns, the caller therefore sees the mode the device still has.
                        para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;

                        //EIPでdhcp有効に設定
                        conf_contrl_ret = eipComm.SetConfigCtrl(para.Ip, CONF_CTRL_.DHCP);
                        strLog = "IPSettingDHCP enable setting " + conf_contrl_ret.ToString() + " MAC " + para.Mac + " IP " + para.Ip;
                        Tool_Logger.WriteLog(strLog, 0);
                        if (conf_contrl_ret == 1)
                        {
                            para.Start_Up_Conf = CONF_CTRL_.DHCP;
                        }
                        else
                        {
                            // Returning from inside the try still runs the finally, so the EIP
                            // connection is closed on this path too.
                            retn = PARAM_SETTING_COMM_MAJOR_ERR;
                            return retn;
                        }
                    }
                }
                else
                {
                    retn = PARAM_SETTING_COMM_MAJOR_ERR;
                    strLog = "IPSettingGet start up config failed MAC " + para.Mac + " IP " + para.Ip;
                    Tool_Logger.WriteLog(strLog, 0);
                    // The device's start-up mode could not be read, so nothing is written to it
                    // and the method ends with a major error.
                    return retn;
                }

                //リセット
                if (conf_contrl_ret == 1)
                {
                    // The reset is sent to para.Ip, the address the device had before the change.
                    int resetRet = eipComm.Reset(para.Ip);
                    if (resetRet != 1)
                    {
                        retn = PARAM_SETTING_COMM_MAJOR_ERR;
                        strLog = "IPSettingReset failed MAC " + para.Mac + " IP " + para.Ip;
                        Tool_Logger.WriteLog(strLog, 0);
                        // After a failed reset, the record's status is set to "Lost" so the caller
                        // can show that the device's state is unknown.
                        para.Status = "Lost";

                        return retn;
                    }
                    else
                    {
                        strLog = "IPSettingReset success MAC " + para.Mac + " IP " + para.Ip;
                        Tool_Logger.WriteLog(strLog, 0);
                    }
                    
                }
                else
                {
                    retn = PARAM_SETTING_COMM_MAJOR_ERR;
                    strLog = "IPSettingEIP DHCP enable setting failed MAC" + para.Mac + " IP " + para.Ip;
                    Tool_Logger.WriteLog(strLog, 0);
                }

            }
            finally
            {
                // No catch is present, so an exception from any EIP call still closes the
                // connection and then reaches the caller.
                eipComm.CloseEip();
            }
           
            return retn;
        }


        /// <summary>
        /// EIPにmac,ip,hostname設定
        /// </summary>
        /// <param name="para">設定の情報</param>
        /// <param name="subnet">サブネット</param>
        /// <param name="gateway">ゲートウェイ</param>
        /// <param name="hostname">host名</param>
        /// <param name="dhcpmode">dhcpモードかどうか</param>
        /// <returns>成否</returns>
        public int IPSettingByEIP(ref DISP_PARA_ para, string subnet, string gateway, string hostname, bool dhcpmode)
        {
            // Each of the three stages below runs only while this is still OK, so the first
            // failure skips every later write.
            int retn = PARAM_SETTING_COMM_OK;      //EIPの処理戻り値

            EIP_COMM eipComm = new EIP_COMM();

            try
            {
                string strLog = string.Empty;

                strLog = "[SetIPParamByEIP] Mac:" + para.Mac;
                Tool_Logger.WriteLog(strLog, LogLevel.Debug);

                // One CheckChange instance decides, for both the interface settings and the
                // hostname, whether a write is needed at all.
                CheckChange check = new CheckChange();
                if (retn == PARAM_SETTING_COMM_OK)
                {
                    // para.Ip itself is passed as the wanted IP, so this stage never moves the
                    // device to another address. Only a change reported by the check leads to a
                    // write.
                    bool bIfConfChange = check.CheckIfConfChange(ref para, para.Ip, subnet, gateway);
                    if (bIfConfChange)
                    {
                        EIP_IF_CONF_ eip_if_conf = new EIP_IF_CONF_();
                        eip_if_conf.StrGatewayAddress = gateway;
                        eip_if_conf.StrNetworkMask = subnet;
                        eip_if_conf.StrIpAddress = para.Ip;
                        // For every EIP write in this method, 1 means success, -2 (timeout)
                        // becomes a major error and any other code becomes a minor error.
                        int ret = eipComm.SetNetworkParam(para.Ip, eip_if_conf);
                        if (ret == 1)
                        {
                            strLog = "IPSettingByEIP:TcpIpInterfaceConfiguration Setting OK. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                        else if (ret == -2)
                        {
                            retn = PARAM_SETTING_COMM_MAJOR_ERR;
                            strLog = "IPSettingByEIP:TcpIpInterfaceConfiguration Setting Timout. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                        else
                        {
                            retn = PARAM_SETTING_COMM_MINOR_ERR;
                            strLog = "IPSettingByEIP:TcpIpInterfaceConfiguration Setting NG. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                    }
                }

                //Hostname checkと設定
                if (retn == PARAM_SETTING_COMM_OK)
                {
                    // para.Hostname is passed by ref, so the check may update the record's
                    // hostname as it compares it with the requested one.
                    bool bHostnameChange = check.CheckHostnameChange(para.Mac, ref para.Hostname, hostname);
                    if (bHostnameChange)
                    {
                        // The hostname is sent to para.Ip, the same address used for the interface
                        // write above.
                        int ret = eipComm.SetHostName(para.Ip, hostname);
                        if (ret == 1)
                        {
                            strLog = "IPSettingByEIP:TcpIpHostName Setting OK. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                        else if (ret == -2)
                        {
                            retn = PARAM_SETTING_COMM_MAJOR_ERR;
                            strLog = "IPSettingByEIP:TcpIpHostName Setting Timout. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                        else
                        {
                            retn = PARAM_SETTING_COMM_MINOR_ERR;
                            strLog = "IPSettingByEIP:TcpIpHostName Setting NG. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                    }
                }

                if (retn == PARAM_SETTING_COMM_OK)
                {
                    //dhcp

                    int retconf = 0;

                    // The start-up mode is written only when the record and the request differ.
                    // Recorded DHCP with a stored-value request switches to STORED_VALUE. Recorded
                    // STORED_VALUE with a DHCP request switches to DHCP. When they match, no
                    // request is sent.
                    if (((para.Start_Up_Conf == CONF_CTRL_.DHCP) == true) && (((dhcpmode == true) == false)))
                    {
                        strLog = "IPSettingByEIP:TcpIpStartupConf= STORED_VALUE MAC " + para.Mac + "IP " + para.Ip;
                        Tool_Logger.WriteLog(strLog, LogLevel.Info);

                        retconf = eipComm.SetConfigCtrl(para.Ip, CONF_CTRL_.STORED_VALUE);
                        if (retconf == 1)
                        {
                            strLog = "IPSettingByEIP:TcpIpStartupConf Setting OK. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                        else if (retconf == -2)
                        {
                            retn = PARAM_SETTING_COMM_MAJOR_ERR;
                            strLog = "IPSettingByEIP:TcpIpStartupConf Setting Timout. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                        else
                        {
                            retn = PARAM_SETTING_COMM_MINOR_ERR;
                            strLog = "IPSettingByEIP:TcpIpStartupConf Setting NG. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                    }
                    else if ((((para.Start_Up_Conf == CONF_CTRL_.STORED_VALUE) == true) && ((dhcpmode == true) == true)))
                    {
                        strLog = "IPSettingByEIP:TcpIpStartupConf= dhcp MAC " + para.Mac + "IP " + para.Ip;
                        Tool_Logger.WriteLog(strLog, LogLevel.Info);

                        retconf = eipComm.SetConfigCtrl(para.Ip, CONF_CTRL_.DHCP);
                        if (retconf == 1)
                        {
                            strLog = "IPSettingByEIP:TcpIpStartupConf Setting OK. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                        else if (retconf == -2)
                        {
                            retn = PARAM_SETTING_COMM_MAJOR_ERR;
                            strLog = "IPSettingByEIP:TcpIpStartupConf Setting Timout. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                        else
                        {
                            retn = PARAM_SETTING_COMM_MINOR_ERR;
                            strLog = "IPSettingByEIP:TcpIpStartupConf Setting NG. MAC " + para.Mac + "IP " + para.Ip;
                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                        }
                    }
                }
            }
            finally
            {
                // As in IPSettingByDHCP, the connection is released even when an EIP call throws.
                eipComm.CloseEip();
            }
            return retn;
        }

        /// <summary>
        /// online状態チェック、onlineの状態とエクセルの情報比較チェック
        /// </summary>
        /// <param name="check_data">エクセルにあるのパラメータ</param>
        /// <param name="para">onlineパラメータ</param>
        /// <param name="retn">全体処理戻り値</param>
        /// <param name="dhcpmode">dhcpモードか</param>
        /// <returns>成否</returns>
        public bool OnLineCheck(CHECK_ONLINE_PARAM_ check_data, ref DISP_PARA_ para, ref int retn, ref bool dhcpmode)
        {

            //intの処理戻り値
            int ret;

            //今の参数
            string inti_macaddr = check_data.Mac;
            // These are the expected values from check_data. Every later comparison uses them, not
            // the values in para.
            string inti_ipaddr = check_data.Ip;
            string inti_subnetmask = check_data.Subnet;
            string inti_gateway = check_data.Gateway;
            string inti_hostname = check_data.Hostname;

            //テンポラリ参数
            string tmp_hostname = string.Empty;

            //onlineの状態保存
            DISP_PARA_ tmp_disp_para = new DISP_PARA_();

            string strLog = "OnLineCheck : func startMAC " + inti_macaddr + "IP " + inti_ipaddr;
            Tool_Logger.WriteLog(strLog, LogLevel.Info);

            EIP_COMM eipComm = new EIP_COMM();
            // This becomes false on identification failure, MAC mismatch, any read timeout or an
            // exception. Mismatched values alone leave it true and are reported only through retn.
            bool status_return = true;      //全体のstatus
            EIP_LIST_IDENT_ eipListIdent = new EIP_LIST_IDENT_();

            uint config_ctrl = 0;
            // This drives the switch below through steps 1 (interface), 2 (hostname) and 3
            // (start-up mode). Each case moves to the next step, and the loop stops at 4 or on a
            // timeout.
            int function_step = 1;

            try
            {
                //list_indentで、機能動作チェック
                ret = eipComm.ListIdentUCast(ref eipListIdent, check_data.Ip);
                
                CheckChange check = new CheckChange();
                // Success and an exact, case-sensitive match of the MAC string are both required
                // before any parameter is read.
                if ((ret == 1)
                    && (inti_macaddr == eipListIdent.StrMacAddr))
                {
                    status_return = true;
                    para.Mac = inti_macaddr;
                    para.Ip = inti_ipaddr;

                   
                    while (true)
                    { 
                        switch (function_step)
                        {
                            //IP
                            case 1:
                                EIP_IF_CONF_ tmp_eip_if_conf = new EIP_IF_CONF_();
                                //onlineなIP
                                ret = eipComm.GetNetworkParam(inti_ipaddr, ref tmp_eip_if_conf);
                                if (ret == 1)
                                {
                                    tmp_disp_para.Ip = tmp_eip_if_conf.StrIpAddress;
                                    tmp_disp_para.Subnet = tmp_eip_if_conf.StrNetworkMask;
                                    tmp_disp_para.Gateway = tmp_eip_if_conf.StrGatewayAddress;

                                    // A difference sets retn to minor error but does not stop the
                                    // check. retn is never set back to OK here, so the caller's
                                    // earlier value is kept when everything matches.
                                    bool ifconf_check = check.CheckIfConfChange(ref tmp_disp_para, inti_ipaddr, inti_subnetmask, inti_gateway);
                                    if (ifconf_check != false)
                                    {
                                        strLog = "OnLineCheck : NetworkParam not same!" + "MAC " + para.Mac + "IP " + para.Ip;
                                        Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                        retn = PARAM_SETTING_COMM_MINOR_ERR;
                                    }
                                    else
                                    {
                                        strLog = "OnLineCheck : CheckIfConfChange same!" + "MAC " + para.Mac + "IP " + para.Ip;
                                        Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                    }
                                }
                                else if (ret == -1)
                                {
                                    strLog = "OnLineCheck : Network error_response!" + "MAC " + para.Mac + "IP " + para.Ip;
                                    Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                }
                                else if (ret == -2)
                                {
                                    status_return = false;
                                    strLog = "OnLineCheck : Network timeout, Error!" + "MAC " + para.Mac + "IP " + para.Ip;
                                    Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                }

                                function_step++;
                                break;

                            //hostname
                            case 2:
                                //hostname取得前に、初期化する
                                tmp_hostname = string.Empty;

                                // The hostname read from the device is compared with the expected
                                // one. tmp_hostname is passed by ref, so the check may adjust it
                                // before it is copied into para.
                                ret = eipComm.GetHostName(inti_ipaddr, ref tmp_hostname);
                                if (ret == 1)
                                {
                                    bool hostname_check = check.CheckHostnameChange( inti_macaddr,ref tmp_hostname, inti_hostname);
                                    if (hostname_check != false)
                                    {
                                        strLog = "OnLineCheck : hostname not same!" + "MAC " + para.Mac + "IP " + para.Ip;
                                        Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                        retn = PARAM_SETTING_COMM_MINOR_ERR;
                                    }
                                    else
                                    {
                                        strLog = "OnLineCheck : hostname same!" + "MAC " + para.Mac + "IP " + para.Ip;
                                        Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                    }
                                }
                                else if (ret == -1)
                                {
                                    strLog = "OnLineCheck : GetHostName error_response !" + "MAC " + para.Mac + "IP " + para.Ip;
                                    Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                }
                                else if (ret == -2)
                                {
                                    status_return = false;
                                    strLog = "OnLineCheck : GetHostName timeout,Error ! MAC " + para.Mac + "IP " + para.Ip;
                                    Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                }
                                function_step++;
                                break;

                            //dhcp
                            case 3:
                                //dhcp取得
                                ret = eipComm.GetStartUpConf(para.Ip, ref config_ctrl);

                                if (ret == 1)
                                {
                                    // Here 0 means stored value and any other value means DHCP.
                                    // IPSettingByDHCP tests for exactly 2 instead.
                                    if (config_ctrl == 0)
                                    {
                                        para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                                        if (dhcpmode == true)
                                        {
                                            // dhcpmode is flipped to the device's actual mode, so
                                            // the caller's flag ends up describing the device, and
                                            // the mismatch is reported through retn.
                                            dhcpmode = false;
                                            strLog = "OnLineCheck : Dhcp not same!" + "MAC " + para.Mac + "IP " + para.Ip;
                                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                            retn = PARAM_SETTING_COMM_MINOR_ERR;
                                        }
                                        else
                                        {
                                            strLog = "OnLineCheck : Dhcp same!" + "MAC " + para.Mac + "IP " + para.Ip;
                                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                        }
                                    }
                                    else
                                    {
                                        para.Start_Up_Conf = CONF_CTRL_.DHCP;
                                        if (dhcpmode == false)
                                        {
                                            dhcpmode = true;
                                            strLog = "OnLineCheck : Dhcp not same!" + "MAC " + para.Mac + "IP " + para.Ip;
                                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                            retn = PARAM_SETTING_COMM_MINOR_ERR;
                                        }
                                        else
                                        {
                                            strLog = "OnLineCheck : Dhcp same!" + "MAC " + para.Mac + "IP " + para.Ip;
                                            Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                        }
                                    }
                                }
                                else if (ret == -1)
                                {
                                    strLog = "OnLineCheck : GetDhcperror_response !" + "MAC " + para.Mac + "IP " + para.Ip;
                                    Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                }
                                else if (ret == -2)
                                {
                                    status_return = false;
                                    strLog = "OnLineCheck : GetDhcp timeout,Error ! MAC " + para.Mac + "IP " + para.Ip;
                                    Tool_Logger.WriteLog(strLog, LogLevel.Info);
                                }

                                function_step++;
                                break;


                            default: break;
                        }

                        //タイムアウトループ抜きます。
                        if (status_return == false)
                        {
                            break;
                        }

                        //IP、hostname、dhcp,全部でループ抜きます。
                        if (function_step == 4)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    status_return = false;
                }

                //onlineな状態を表示する
                if (eipListIdent.StrVendorId == "7")
                {
                    // A vendor ID string of "7" is shown with a name appended. Any other ID is
                    // shown as received.
                    para.VenID = "7(SELLEZO)";
                }
                else
                {
                    para.VenID = eipListIdent.StrVendorId;
                }
                // The identity fields are copied even when identification failed, taking whatever
                // the list-identity structure holds.
                para.PCode = eipListIdent.StrProductCode;
                para.Rev = eipListIdent.StrRevision;
                para.PName = eipListIdent.StrProductName;

                // The record's addresses are replaced by the values read from the device. When
                // identification failed or a read did not succeed, they keep what a new DISP_PARA_
                // holds, and the hostname stays empty unless step 2 filled it.
                para.Ip = tmp_disp_para.Ip;
                para.Subnet = tmp_disp_para.Subnet;
                para.Gateway = tmp_disp_para.Gateway;
                para.Hostname = tmp_hostname;
                               
                // The connection is closed here on the normal path and again in the catch, because
                // this method has no finally.
                eipComm.CloseEip();
            }
            catch (Exception ex)
            {
                // After an exception, para may hold only some of the values assigned above, and
                // the check reports offline.
                status_return = false;
                eipComm.CloseEip();
                strLog = "An exception was thrown:Online Check" + ex.ToString();
                Tool_Logger.WriteLog(strLog, LogLevel.Info);
            }

            strLog = "online check fuc finished, return " + status_return;
            Tool_Logger.WriteLog(strLog, LogLevel.Info);

            return status_return;
        }
        
        /// <summary>
        /// arpを使う
        /// </summary>
        /// <param name="ip">チェックipアドレス</param>
        /// <returns>成否</returns>
        public bool CheckArp(string ip)
        {
            // retbool records whether the IP was seen in the scan. retu is the value returned,
            // which is also set on the paths that skip the scan.
            bool retbool = false;
            bool retu = false;
            int timeout_s ;

            // DELAY_ONLINECHECK is read as milliseconds when it has fewer than six characters.
            // Otherwise 10 seconds is used. For example, "3000" gives 3 s, and integer halving
            // gives a 1 s ARP-list phase and a 1 s duplicate-check phase. This conversion runs
            // before the try, so a non-numeric value throws to the caller.
            if (GlobalValue.DELAY_ONLINECHECK.Length < 6)
            {
                timeout_s = Convert.ToInt32(GlobalValue.DELAY_ONLINECHECK)/1000;
            }
            else
            {
                timeout_s = 10;
            }

            //ここでアービンタ停止時間決め
            DateTime close_time = DateTime.Now.AddSeconds(timeout_s / 2);

            //ここでアービンタ処理停止時間決め
            DateTime end_time = close_time.AddSeconds(timeout_s / 2);
          
            // This is used only to log how long it took to find the IP.
            DateTime starttime = DateTime.Now;
            
            ARP_COMM arpComm = new ARP_COMM();
            
            try
            {
                string strLog;
                int i;
                DateTime now;
                TimeSpan ts;
                string ipDupChk ;

                // If the ARP device cannot be created, the method waits the full timeout and then
                // reports the IP as present, without scanning.
                if (false == arpComm.CreateArpDevice())
                {
                    System.Threading.Thread.Sleep(timeout_s * 1000);
                    retu = true;
                    strLog = "CreateArpDevice error,sleep " + timeout_s + "s, and return true"; 
                    Tool_Logger.WriteLog(strLog, LogLevel.Debug);
                }
                else
                {
                    //arp（macとip対応）収集を開始
                    arpComm.StartArpScan();

                    // Each pass first checks the collected ARP list. Before close_time it only
                    // waits 1 s. Between close_time and end_time it also calls IpDupCheck. After
                    // end_time it gives up.
                    while (true)
                    {
                        //arp結果を取得
                        arpComm.GetARPResult();

                        // The scan is linear over the current results and compares the IP strings
                        // exactly.
                        for (i = 0; i < arpComm.Arp_list.Count; i++)
                        {
                            //取得結果にipあったら、retbool=true
                            if (arpComm.Arp_list[i].Ip_arp == ip)
                            {
                                retbool = true;

                                now = DateTime.Now;
                                ts = now - starttime;

                                strLog = "find arp ipt,timespan:" + ts; 
                                Tool_Logger.WriteLog(strLog, LogLevel.Debug);
                                break;
                            }
                        }

                        //見つかったらループ抜きます
                        if (retbool == true)
                        {
                            break;
                        }

                        //処理停止
                        if (DateTime.Now < close_time)
                        {
                            //arp収集, 次1秒処理待つ
                            System.Threading.Thread.Sleep(1000);
                            strLog = "timespan<" + timeout_s / 2 + "s,not find arp ipt "; 
                            Tool_Logger.WriteLog(strLog, LogLevel.Debug);
                        }
                        //一回arpアービンタ
                        else if ((DateTime.Now >= close_time) && (DateTime.Now <= end_time))
                        {
                            
                            strLog = "";

                            // A non-empty result counts as found. CheckMacByArp compares this same
                            // result with a MAC.
                            ipDupChk = arpComm.IpDupCheck(ip);

                            //取得結果にipあったら、retbool=true
                            if (ipDupChk != string.Empty)
                            {
                                retbool = true;
                                strLog = timeout_s / 2 + "s<=timespan<=" + timeout_s + "s,find arp ipt";
                                Tool_Logger.WriteLog(strLog, LogLevel.Debug);
                                break;
                            }
                            //arp収集, 次1秒処理待つ
                            else
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                        //処理は制限時間超え、終わり
                        else
                        {
                            strLog = "timespan>" + timeout_s + "s,not find arp ipt"; 
                            Tool_Logger.WriteLog(strLog, LogLevel.Debug);
                            break;
                        }
                    }

                    //ret保存
                    retu = retbool;
                }
            }
            catch (Exception ex)
            {
                // An exception during the scan gives false, and the finally still closes the scan.
                retu = false;
                string strLog="CheckArp"+ex.ToString();
                Tool_Logger.WriteLog(strLog, 0);
            }
            finally
            {
                // The scan is closed on every path, including when the device could not be
                // created.
                arpComm.CloseArpScan();
            }

            return retu;
        }


        /// <summary>
        /// This polls IpDupCheck once a second on an ARP_COMM that the caller supplies and that
        /// this method never opens or closes. It returns true as soon as the result equals the
        /// given MAC, and false after the full timeout_s window (not halved as in CheckArp) or on
        /// an exception.
        /// </summary>
        public bool CheckMacByArp(string ip, string mac, ARP_COMM arpComm)
        {
            bool ret_val = false;
            int timeout_s;
            // The timeout is worked out as in CheckArp. A non-numeric DELAY_ONLINECHECK throws
            // here, outside the try.
            if (GlobalValue.DELAY_ONLINECHECK.Length < 6)
            {
                timeout_s = Convert.ToInt32(GlobalValue.DELAY_ONLINECHECK) / 1000;
            }
            else
            {
                timeout_s = 10;
            }

            //ここでアービンタ停止時間決め
            DateTime close_time = DateTime.Now.AddSeconds(timeout_s);         

            try
            {
                string ipDupChk;
                string strLog;

                while (true)
                {
                    if (DateTime.Now <= close_time)
                    {
                        ipDupChk = arpComm.IpDupCheck(ip);

                        if (ipDupChk != string.Empty)
                        {
                            // This is an exact string comparison, so the MAC must be given in the
                            // same format that IpDupCheck returns. A different non-empty MAC does
                            // not end the loop, and polling continues until the deadline.
                            if (ipDupChk == mac)
                            {
                                ret_val = true;
                                strLog = "timespan<=" + timeout_s
                                + "s,find arp ipt" + ip + mac;
                                Tool_Logger.WriteLog(strLog, LogLevel.Debug);
                                break;
                            }
                        }

                        // The loop waits 1 s between polls, so the deadline may be passed by up to
                        // about one second plus the time of the last check.
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        strLog = "timespan>" + timeout_s + "s,not find arp ipt"
                                            + ip + mac;
                        ret_val = false;
                        Tool_Logger.WriteLog(strLog, LogLevel.Debug);
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                string strLog = "CheckMacByArp" + ex.ToString();
                Tool_Logger.WriteLog(strLog, 0);
                // Any exception from IpDupCheck ends the wait with false, and the ARP_COMM is left
                // open for the caller.
                ret_val = false;
            }

            return ret_val;
        }

    }
}

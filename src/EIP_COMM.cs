/*
 * Wraps an EipModule that queries and configures automation modules from the host interface in
 * NetworkParam. Each method builds an Ip for the target and calls ListIdentity, GetTcpIpAttr,
 * SetTcpIpAttr or Reset with a 2500 timeout, then returns the module's code, with EIP_OK on
 * success. Values copied out of attribute structures are assigned only when the call returns
 * EIP_OK. CloseEip releases the module, and the instance cannot make further requests after that.
 */
using System;

namespace CalsaRix
{
	public class EIP_COMM
	{
		/// <summary>
		/// Success is 1 here, unlike DHCP_COMM, where 0 means success.
		/// </summary>
		public const int EIP_OK = 1;
		public const int EIP_ERR_RSP = -1;
		public const int EIP_ERR_TIMEOUT = -2;
		public const int LIST_IDENT_MAX = 200;
		public const int TIME_OUT = 2500;

		private EipModule eip;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EIP_COMM()
		{
			Ip ipa = new Ip(NetworkParam.InterfaceIP);
			eip = new EipModule(ipa);
		}

		/// <summary>
		/// This constructor also fixes a target module and a timeout when the module is created,
		/// while the parameterless one binds only to the host interface.
		/// </summary>
		public EIP_COMM(Ip siip)
		{
			Ip iparam = new Ip(NetworkParam.InterfaceIP);
			eip = new EipModule(iparam, siip, TIME_OUT);
		}

		/// <summary>
		/// List Identityをブロードキャスト送信
		/// </summary>
		/// <param name="data">自身を除く最大２００の自動化モジュール情報</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int ListIdentBCast(ref System.Collections.Generic.List<EIP_LIST_IDENT_> data)
		{
			Tool_Logger.WriteLog("ListIdentityBcast start",LogLevel.Debug);
			int result = EIP_OK;
			// Passed in as the array capacity of 200 and returned as the number of identities
			// found, which bounds the copy loop.
			int getmax = LIST_IDENT_MAX;
			EIP_LIST_IDENT_[] identities;
			identities = new EIP_LIST_IDENT_[getmax];

			result = eip.ListIdentity(ref getmax, ref identities, TIME_OUT);

			if (result == EIP_OK)
			{
				for (int i = 0; i < getmax; i++)
				{
					// Appends to the caller's list without clearing it, so repeated broadcasts add
					// to the existing entries.
					data.Add(identities[i]);
				}
			}

			string str = "ListIdentityBcast finished. return value:" + Convert.ToString(result);
			Tool_Logger.WriteLog(str, LogLevel.Debug);

			return result;
		}

		/// <summary>
		/// List Identity をユニキャスト送信
		/// </summary>
		/// <param name="data">自動化モジュール情報</param>
		/// <param name="ip">送信先自動化モジュールIPアドレス</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int ListIdentUCast(ref EIP_LIST_IDENT_ data, string ip)
		{
			int result = EIP_OK;
			Ip uip = new Ip(ip);

			result = eip.ListIdentity(uip, ref  data, TIME_OUT);

			string str = "ListIdentityUcast finished  IP: " + ip + " return value: " + Convert.ToString(result);
			Tool_Logger.WriteLog(str, LogLevel.Debug);

			return result;
		}

		/// <summary>
		/// Hardware Switch 状態取得
		/// </summary>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <param name="hw_sta">Hardware Switch状態</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int GetHWStatus(string ip, ref bool hw_sta)
		{
			string str = "Get hw status start " + ip;
			Tool_Logger.WriteLog(str, LogLevel.Debug);

			Ip parm = new Ip(ip);
			EIP_CONF_CAP_ conf_cap = new EIP_CONF_CAP_();
			int ret = eip.GetTcpIpAttr(parm, ref conf_cap, TIME_OUT);
			if (ret == EIP_OK)
			{
				// On failure hw_sta keeps the caller's value, and the log line below reports that
				// value.
				hw_sta = conf_cap.BhwConfigurable;
			}

			str = "Get hw status finished IP " + ip + "Status " + hw_sta.ToString();
			Tool_Logger.WriteLog(str, LogLevel.Debug);

			return ret;
		}

		/// <summary>
		/// Get Startup Configuration
		/// </summary>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <param name="config">Startup Configuration</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int GetStartUpConf(string ip, ref uint config)
		{
			Ip parm = new Ip(ip);
			EIP_CONF_CTRL_ conf_ctrl = new EIP_CONF_CTRL_();
			int ret = eip.GetTcpIpAttr(parm, ref conf_ctrl, TIME_OUT);
			if (ret == EIP_OK)
			{
				config = conf_ctrl.UiConfigMethod;
			}
			return ret;
		}

		/// <summary>
		/// Get ModuleReset Requirement
		/// </summary>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <param name="reset">設定変更時のリセット要否</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int GetChangeRequireReset(string ip, ref bool reset)
		{
			Ip parm = new Ip(ip);
			EIP_CONF_CAP_ conf_cap = new EIP_CONF_CAP_();
			int ret = eip.GetTcpIpAttr(parm, ref conf_cap, TIME_OUT);
			// Close is called on the module right after the read, before the result is checked.
			eip.Close();
			if (ret == EIP_OK)
			{
				reset = conf_cap.BchangeRequireReset;
			}

			return ret;
		}

		/// <summary>
		/// ネットワークパラメータ取得
		/// </summary>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <param name="data">ネットワークパラメータ</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int GetNetworkParam(string ip, ref EIP_IF_CONF_ data)
		{
			Ip parm = new Ip(ip);
			int ret = eip.GetTcpIpAttr(parm, ref data, TIME_OUT);
			if (ret == EIP_OK)
			{
				// An all-zero mask is returned as an empty string.
				if (data.StrNetworkMask == "0.0.0.0")
				{
					data.StrNetworkMask = string.Empty;
				}
			}
			return ret;
		}

		/// <summary>
		/// ネットワークパラメータ設定
		/// </summary>
		/// <param name="data">ネットワークパラメータ</param>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int SetNetworkParam(string ip, EIP_IF_CONF_ data)
		{
			int result;
			Ip parm = new Ip(ip);
			InputCheck Check = new InputCheck();
			bool ret1 = Check.CheckIp(data.StrIpAddress);
			bool ret2 = Check.CheckSubnetmask(data.StrNetworkMask);
			bool gatewayOk;

			// An empty or single-space gateway is accepted as no gateway; any other value must
			// pass CheckGateway.
			if (data.StrGatewayAddress == string.Empty || data.StrGatewayAddress == " ")
			{
				gatewayOk = true;
			}
			else
			{
				gatewayOk=Check.CheckGateway(data.StrGatewayAddress);
			}

			// Nothing is sent unless the IP, mask and gateway all pass their checks; otherwise
			// EIP_ERR_RSP is returned without contacting the module.
			if (ret1 && ret2 != false && gatewayOk==true)
			{
				result = eip.SetTcpIpAttr(parm, data, TIME_OUT);
			}
			else
			{
				result = EIP_ERR_RSP;
			}
			return result;
		}

		/// <summary>
		/// ホストネーム取得
		/// </summary>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <param name="hostname">ホスト名称</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int GetHostName(string ip, ref string hostname)
		{
			Ip parm = new Ip(ip);
			int ret = eip.GetTcpIpAttr(parm, ref hostname, TIME_OUT);
			return ret;
		}

		/// <summary>
		/// ホストネーム設定
		/// </summary>
		/// <param name="hostname">ホスト名称</param>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int SetHostName(string ip, string hostname)
		{
			Ip parm = new Ip(ip);
			int ret = eip.SetTcpIpAttr(parm, hostname, TIME_OUT);
			return ret;
		}

		/// <summary>
		///  Configuration Control 設定
		/// </summary>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <param name="control">Configuration Control値</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int SetConfigCtrl(string ip, CONF_CTRL_ control)
		{
			Tool_Logger.WriteLog("setconfigctrl func start",LogLevel.Info);
			int result = 0;

			try
			{
				Ip parm = new Ip(ip);
				EIP_CONF_CTRL_ data = new EIP_CONF_CTRL_();

				// The enum value is converted to UInt16 for UiConfigMethod, and DNS is always
				// disabled in the written control.
				data.UiConfigMethod = Convert.ToUInt16(control);
				data.BdnsEnable = false;

				result = eip.SetTcpIpAttr(parm, data, TIME_OUT);
			}
			catch (Exception e)
			{
				Tool_Logger.WriteLog(e.ToString(), LogLevel.Error);
			}

			// If an exception is caught, result stays 0, which matches none of the EIP_ constants.
			return result;
		}

		/// <summary>
		/// Reset
		/// </summary>
		/// <param name="ip">自動化モジュールIPアドレス</param>
		/// <returns>EIP_OK|EIP_ERR_RSP|EIP_ERR_TIMEOUT</returns>
		public int Reset(string ip)
		{
			Tool_Logger.WriteLog("reset func start",LogLevel.Info);
			int result = 0;

			try
			{
				Ip parm = new Ip(ip);

				result = eip.Reset(parm, TIME_OUT);
			}
			catch (Exception e)
			{
				Tool_Logger.WriteLog(e.ToString(), LogLevel.Error);
			}

			Tool_Logger.WriteLog("reset func end",LogLevel.Info);
			// As in SetConfigCtrl, a caught exception leaves the result at 0.
			return result;
		}

		public void CloseEip()
		{
			if (eip != null)
			{
				eip.Close();
			}
			// Set to null so that a repeated CloseEip does nothing; further requests need a new
			// EIP_COMM.
			eip = null;
		}
	}
}

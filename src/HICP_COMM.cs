/*
 * Wraps a HicpModule bound to the host interface for scanning and configuring automation modules.
 * SCAN collects up to 200 modules and rewrites each MAC in colon form. It also blanks all-zero
 * addresses before appending entries to the caller's list. SetConfig sends a configuration only
 * when a MAC is given. When the result is HICP_ADDR_IN_USE, both methods show a warning dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalsaRix
{
	public class HICP_COMM
	{
		public const int HICP_OK = 1;
		public const int HICP_ERR_RSP = -1;
		public const int HICP_ERR_TIMEOUT = -2;
		public const int HICP_ADDR_IN_USE = -3;
		public const int HICP_SCAN_MAX = 200;
		public const int TIME_OUT = 2500;

		private HicpModule hicp;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public HICP_COMM()
		{
			Ip ipa = new Ip(NetworkParam.InterfaceIP);
			hicp = new HicpModule(ipa);
		}

		/// <summary>
		/// HICPポートコンフリクトチェック
		/// </summary>
		/// <returns>HICP_OK|HICP_ADDR_IN_USE</returns>
		public int CheckHicpPort()
		{
			return hicp.CheckHicpPortConflict();
		}

		/// <summary>
		/// HICPによる自動化モジュールのスキャン
		/// </summary>
		/// <param name="data">自動化モジュール情報</param>
		/// <returns>HICP_OK|HICP_ERR_RSP|HICP_ERR_TIMEOUT</returns>
		public int SCAN(ref List<HICP_MODULE_INFO_> data)
		{
			int getmax = HICP_SCAN_MAX;
			HICP_MODULE_INFO_[] Data;
			Data = new HICP_MODULE_INFO_[getmax];

			// getmax is passed in as the capacity of 200 and comes back as the number of modules
			// found.
			int result = hicp.ModuleScan(ref getmax, ref Data, TIME_OUT);
			if (result == HICP_OK)
			{
				int count = getmax;
				for (int nLoop = 0; nLoop < count; nLoop++)
				{
					HICP_MODULE_INFO_ work;
					work = new HICP_MODULE_INFO_();
					work = Data[nLoop];
					string valueMac = Data[nLoop].StrMac;
					// Entries with a null or empty MAC are skipped and never added.
					if (valueMac != string.Empty && valueMac != null)
					{
						string[] convargs = valueMac.Split('-');
						// Example: a dash-separated MAC in six parts, such as AA-BB-CC-DD-EE-FF,
						// becomes AA:BB:CC:DD:EE:FF; any other part count keeps the original text.
						if (convargs.Length == 6)
						{
							valueMac = convargs[0] + ":" + convargs[1] + ":" + convargs[2] + ":" + convargs[3] + ":" + convargs[4] + ":" + convargs[5];
							work.StrMac = valueMac;
						}
						if (Data[nLoop].StrIp == "0.0.0.0")
						{
							work.StrIp = string.Empty;
							work.StrSubnetMask = string.Empty;
							work.StrGateway = string.Empty;
						}
						if (Data[nLoop].StrSubnetMask == "0.0.0.0")
						{
							work.StrSubnetMask = string.Empty;
						}
						data.Add(work);
					}
				}
			}
			else if (result == HICP_ADDR_IN_USE)
			{
				MessageBox.Show("Unable to scan hicp target.\r\nClose other IP config tool and try again.", "SELLEZO IP Setting Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{ }

			return result;
		}

		/// <summary>
		/// HICPによる自動化モジュール設定設定
		/// </summary>
		/// <param name="data">自動化モジュール設定情報</param>
		/// <returns>HICP_OK|HICP_ERR_RSP|HICP_ERR_TIMEOUT</returns>
		public int SetConfig(HICP_CONFIG_ data)
		{
			int result = HICP_OK;
			// Without a MAC nothing is sent, and HICP_OK is returned.
			if (data.StrMac != string.Empty && data.StrMac != null)
			{
				result = hicp.Config(data, TIME_OUT);
				if (result == HICP_ADDR_IN_USE)
				{
					MessageBox.Show("Unable to scan hicp target.\r\nClose other IP config tool and try again.", "SELLEZO IP Setting Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			return result;
		}

		public void CloseHicp()
		{
			hicp.Close();
		}
	}
}

/*
 * Drives a native DHCP server in DhcpServerDll and a shared DHCP_OtherIF scanner. Initialize must
 * run first: it stops if a server already runs, creates one, sets limits and allowed options, sets
 * the server identity and network-wide subnet and gateway from NetworkParam, and then starts it.
 * Per-device bindings and options are set by MAC or IP, each between two calls that open and then
 * close that binding for writing. Option values are copied into unmanaged memory that is freed in
 * finally once the native call returns. The scan methods run the scanner on a background thread
 * and read back its MAC list.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CalsaRix
{
	public class DHCP_COMM
	{
		/// <summary>
		/// The native calls report success as 0, and the public wrappers pass that code through
		/// unchanged.
		/// </summary>
		public const byte DHCP_OK = 0;
		/// <summary>
		/// Option space reserved per binding; CreateBinding enlarges it when the host name is
		/// longer than 10 characters.
		/// </summary>
		const ushort OPTION_MAX_SIZE = 24;

		/// <summary>
		/// Static, so every DHCP_COMM instance shares the same scanner, its stop flag and its MAC
		/// list.
		/// </summary>
		private static DHCP_OtherIF dhcpIF = new DHCP_OtherIF();
		/// <summary>
		/// Passed by reference to the native option setters. Code is the DHCP option number, Length
		/// is the byte count of the value, and Data points to unmanaged memory that holds it.
		/// </summary>
		public struct OPTION_INFO_
		{
			public byte Code;
			public byte Length;
			public IntPtr Data;
		};

		/// <summary>
		/// DHCPサーバー作成
		/// </summary>
		/// <returns>0：準備完了/0以外：準備失敗 </returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_CreateServer();

		/// <summary>
		/// DHCPサーバー稼働開始
		/// </summary>
		/// <returns>0：正常終了/0以外：エラー  </returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_StartServer();

		/// <summary>
		/// DHCPサーバー稼働停止
		/// </summary>
		/// <returns>0：正常終了/0以外：エラー </returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_StopServer();

		/// <summary>
		/// DHCPサーバー削除
		/// </summary>
		/// <returns>0：正常終了/0以外：エラー </returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_DeleteServer();

		/// <summary>
		/// DHCPサーバーの動作状態を取得
		/// </summary>
		/// <param name="p_status">0: 未稼働中 1: 稼働中</param>
		/// <returns>0：正常終了/0以外：エラー </returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_GetServerStatus(ref byte p_status);

		/// <summary>
		/// Binding登録上限設定
		/// </summary>
		/// <param name="maximum">スキャナから登録されるBinding件数は最大257件</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_SetBindMaxNum(uint maximum);

		/// <summary>
		/// 受信キューの上限値設定
		/// </summary>
		/// <param name="maximum">スキャナから通知される電文数</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_SetRecvQueMaxNum(byte maximum);

		/// <summary>
		/// メッセージキューの上限値設定
		/// </summary>
		/// <param name="newdhcp">新規のスキャナから通知される電文数</param>
		/// <param name="err">照合に失敗したスキャナから通知される電文数</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_SetMsgQueMaximum(byte newdhcp, byte err);

		/// <summary>
		/// Binding追加
		/// </summary>
		/// <param name="p_mac">変更respond対象のスキャナのMacアドレス</param>
		/// <param name="ip">スキャナに割り当てるIPアドレス</param>
		/// <param name="size">[byte]28：Hostname長＝10バイト[byte]38：requestオプション＝8バイト</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_CreateBinding(ref Mac_ p_mac, uint ip, ushort size);


		/// <summary>
		/// Binding予約IPアドレス変更
		/// </summary>
		/// <param name="old_ip">現在割り当てているIPアドレス</param>
		/// <param name="new_ip">新しく割り当てるIPアドレス</param>
		/// <returns>0：正常終了/0以外：異常終了</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_ChangeBindingIp(uint old_ip, uint new_ip);


		/// <summary>
		/// Bindingを全削除
		/// </summary>
		/// <returns>0：正常終了/0以外：エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_DeleteBindingAll();

		/// <summary>
		/// スキャナからのスキャン（スキャナⅢ）で通知された情報が上位ソフトウェアで処理をした時の通知をするコールバック
		/// </summary>
		/// <param name="fun">コールバック関数</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_SetCallbackFun(IntPtr fun);

		/// <summary>
		/// 上位ソフトから本DLLへ設定するスキャナがRespondに載せるサーバーIDとして使用IPアドレスを設定
		/// </summary>
		/// <param name="ip">上位ソフトから本DLLへ設定するスキャナがRespondに載せるサーバーIDとして使用IPアドレスを設定</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_SetSeverIp(uint ip);

		/// <summary>
		/// 指定したスキャナに対して指定したDHCPオプションの設定を行います
		/// </summary>
		/// <param name="p_mac">変更respond対象のスキャナのMacアドレス</param>
		/// <param name="p_option">オプションの情報を示す構造体</param>
		/// <returns>	0	正常終了
		/// 1	エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_SetOptionPerClientByMac(ref Mac_ p_mac, ref OPTION_INFO_ p_option);

		/// <summary>
		/// IPアドレスを指定してBindingリストの書き込み許可を変更します
		/// </summary>
		/// <param name="ip">IPアドレス</param>
		/// <param name="enable">true:書き込み許可　false:書き込み禁止</param>
		/// <returns>	0	正常終了
		/// 1	エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_BindingWritingByIp(uint ip, bool enable);

		/// <summary>
		/// Macアドレスを指定してBindingリストの書き込み許可を変更します
		/// </summary>
		/// <param name="p_mac">Macアドレス</param>
		/// <param name="enable">true:書き込み許可　false:書き込み禁止</param>
		/// <returns>	0	正常終了
		/// 1	エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_BindingWritingByMac(ref Mac_ p_mac, bool enable);

		/// <summary>
		/// 対象のオプションをRespondに挿入する可否を設定します
		/// </summary>
		/// <param name="code">オプション値</param>
		/// <param name="support">0:不許可　1:許可</param>
		/// <returns>	0	正常完了
		/// 1	エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_SetUserOptionSupport(byte code, byte support);

		/// <summary>
		/// ネットワークに対して、指定したオプションの設定をおこないます。
		/// </summary>
		/// <param name="p_option">オプションの情報を示す構造体</param>
		/// <returns>	0	正常終了
		/// 1	エラー</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_SetOptionForNetwork(ref OPTION_INFO_ p_option);

		/// <summary>
		/// 上位ソフトがアクセスするQueueをクリアする
		/// </summary>
		/// <returns	>0	正常終了
		/// 1	設定不正でエラー終了</returns>
		[DllImport("DhcpServerDll.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern byte DHCPS_ClearMsgQueNewDhcp();

		/// <summary>
		/// Returns 0 on success. It returns 1 when the status query fails or a server is already
		/// running, 2 if creation fails, 3 if the server IP cannot be set, and 4 if start fails.
		/// </summary>
		public byte Initialize()
		{
			byte result = 0;
			// Seeded with a nonzero value, so unless the status call writes 0 the server is not
			// treated as idle and the method returns 1.
			byte status = 0x02;
			result = DHCPS_GetServerStatus(ref status);
			if (result != DHCP_OK || status != 0)
			{
				return 1;
			}

			result = DHCPS_CreateServer();
			if (result != DHCP_OK)
			{
				return 2;
			}

			// Limits and option support are applied before DHCPS_StartServer; the return codes of
			// these calls do not affect the result.
			DHCPS_SetBindMaxNum(255);
			DHCPS_SetRecvQueMaxNum(255);
			DHCPS_SetMsgQueMaximum(255, 255);
			// Allows options 1 (subnet mask), 3 (router) and 12 (host name) into responses, which
			// are the codes the Set...For... methods below write.
			DHCPS_SetUserOptionSupport(0x01, 1);
			DHCPS_SetUserOptionSupport(0x03, 1);
			DHCPS_SetUserOptionSupport(0x0c, 1);

			// Among the configuration steps, only a failure to set this server address can stop
			// initialization; the subnet and gateway results below are discarded.
			result = SetServerIP(NetworkParam.InterfaceIP);
			if (result != DHCP_OK)
			{
				return 3;
			}
			// These are network-wide defaults, while the ...ForBinding methods apply values to a
			// single MAC.
			SetSubnetForNetwork(NetworkParam.Subnet);
			SetGatewayForNetwork(NetworkParam.Gateway);

			result = DHCPS_StartServer();
			if (result != DHCP_OK)
			{
				return 4;
			}

			return result;
		}

		/// <summary>
		/// サーバーIDとして使用するIPアドレスを設定
		/// </summary>
		/// <returns>0：正常終了/0以外：エラー</returns>
		public byte SetServerIP(string ip)
		{
			// DataConvert turns the dotted address into the 32-bit value the native API takes.
			uint convip = DataConvert.ConvertIPToUint32(ip);
			byte result = DHCPS_SetSeverIp(convip);
			return result;
		}

		/// <summary>
		/// サーバー稼働開始
		/// </summary>
		public void StartServer()
		{
			// Starts the server without Initialize's status check or setup, and discards the
			// native result.
			DHCPS_StartServer();
		}

		public void StopServer()
		{
			DHCPS_StopServer();
		}

		public void DeleteServer()
		{
			DHCPS_DeleteServer();
		}

		/// <summary>
		/// スキャナスキャン開始API
		/// </summary>
		public void StartDhcpScan()
		{
			// Passes false to DHCPS_StopThread before launching, the opposite of StopDhcpScan's
			// true, so the shared flag is reset for the new thread.
			dhcpIF.DHCPS_StopThread(false);
			// A background thread does not keep the process alive when the application exits.
			new Thread(dhcpIF.DHCPS_GetDhcpScan) { IsBackground = true }.Start();
			// Counts started scan threads in global state; nothing in this class decrements the
			// count.
			GlobalValue.DHCPThreadCount++;
		}

		/// <summary>
		/// スキャナスキャン停止API
		/// </summary>
		public void StopDhcpScan()
		{
			dhcpIF.DHCPS_StopThread(true);
		}

		/// <summary>
		/// スキャナスキャン終了確認
		/// </summary>
		public bool IsScanEnd()
		{
			// Completion is read from the shared scanner, the same one that StartDhcpScan and
			// StopDhcpScan drive.
			return dhcpIF.DHCPS_ScanFinish();
		}

		/// <summary>
		/// スキャナスキャン結果取得
		/// </summary>
		public DHCP_SCAN_[] GetScanResult()
		{
			// Copies only the MAC and time of each scanner entry into a new array sized from the
			// list count at this moment.
			DHCP_SCAN_[] scanResult = new DHCP_SCAN_[dhcpIF.MacScan.Count];

			for (int i = 0; i < dhcpIF.MacScan.Count; i++)
			{
				scanResult[i].Mac_scan = dhcpIF.MacScan[i].Mac_scan;
				scanResult[i].Time_scan = dhcpIF.MacScan[i].Time_scan;
			}
			return scanResult;
		}

		/// <summary>
		/// 自動化モジュールがホストと同一サブネットかを判定
		/// </summary>
		/// <param name="si_ip">自動化モジュールのIPアドレス</param>
		/// <param name="si_subnet">自動化モジュールのサブネット</param>
		public int IsOneSubnet(string si_ip, string si_subnet)
		{
			int iRet;
			// A separate DHCP_OtherIF is used, so the shared scanner is untouched. It compares the
			// host interface IP and subnet from NetworkParam with the module's values.
			DHCP_OtherIF dhcpif = new DHCP_OtherIF();

			iRet = dhcpif.IsOneSubnet(NetworkParam.InterfaceIP, NetworkParam.Subnet, si_ip, si_subnet);
			return iRet;
		}

		/// <summary>
		/// Bindingリストの生成
		/// </summary>
		/// <param name="mac">対象スキャナのMacアドレス</param>
		/// <param name="ip">対象スキャナに割り当てるIPアドレス</param>
		/// <param name="hostname">ホスト名</param>
		/// <returns>	0	正常完了
		/// 0以外	異常終了</returns>
		public byte CreateBinding(string mac, string ip, string hostname)
		{
			byte iRet = 0;
			string savehostname = hostname;
			Mac_ convmac = DataConvert.ConvertMACToByteArray(mac);
			uint convip = DataConvert.ConvertIPToUint32(ip);
			// Example: a 14-character host name gives 24 + (14 - 10) = 28, while names of 10
			// characters or fewer keep 24. hostname must not be null, because its Length is read.
			ushort optionsize = OPTION_MAX_SIZE;
			ushort len = (ushort)hostname.Length;
			if (len > 10)
			{
				optionsize = (ushort)(OPTION_MAX_SIZE + (len - 10));
			}

			// Opens this MAC's binding for writing, creates it, and then closes it again. The two
			// permission results are not used; only the create result is returned.
			int ret = DHCPS_BindingWritingByMac(ref convmac, true);
			iRet = DHCPS_CreateBinding(ref convmac, convip, optionsize);
			int rrr = DHCPS_BindingWritingByMac(ref convmac, false);

			return iRet;
		}

		/// <summary>
		/// Bindingリストの更新
		/// </summary>
		/// <param name="ip_old">更新する予約IPアドレス</param>
		/// <param name="ip_new">新しく割り当てるIPアドレス</param>
		/// <returns>	0	正常完了
		/// 0以外	異常終了</returns>
		public byte ChangeBinding(string ip_old, string ip_new)
		{
			byte iRet = 0;
			uint convip_old = DataConvert.ConvertIPToUint32(ip_old);
			uint convip_new = DataConvert.ConvertIPToUint32(ip_new);

			// Writing is opened on the old address because the binding is held under that address
			// before the change.
			byte ret = DHCPS_BindingWritingByIp(convip_old, true);
			iRet = DHCPS_ChangeBindingIp(convip_old, convip_new);
			// After a successful change the binding is keyed by the new address, so writing is
			// closed there; after a failure it is still under the old one.
			if (iRet == DHCP_OK)
			{
				ret = DHCPS_BindingWritingByIp(convip_new, false);
			}
			else
			{
				ret = DHCPS_BindingWritingByIp(convip_old, false);
			}
			return iRet;
		}

		/// <summary>
		/// Bindingリストの削除
		/// </summary>
		/// <returns>	0	正常完了
		/// 0以外	異常終了</returns>
		public byte DeleteBindingAll()
		{
			byte iRet;

			iRet = DHCPS_DeleteBindingAll();

			return iRet;
		}

		/// <summary>
		/// Respondにホスト名を設定
		/// </summary>
		/// <param name="hostname">ホスト名</param>
		///  <param name="mac">自動化モジュールのMAC</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		public int SetHostNameForBinding(string hostname, string mac)
		{
			OPTION_INFO_ option_para = new OPTION_INFO_();
			IntPtr ptrdatahost;
			byte iRet;
			Mac_ convmac = DataConvert.ConvertMACToByteArray(mac);

			// An ANSI copy of the name in unmanaged memory, made before the try block so that
			// finally always has a buffer to free.
			ptrdatahost = Marshal.StringToHGlobalAnsi(hostname);
			try
			{
				// Option 12 carries the host name; Initialize enables this code for responses.
				option_para.Code = 12;
				option_para.Length = (byte)hostname.Length;
				option_para.Data = ptrdatahost;

				DHCPS_BindingWritingByMac(ref convmac, true);

				iRet = DHCPS_SetOptionPerClientByMac(ref convmac, ref option_para);

				DHCPS_BindingWritingByMac(ref convmac, false);
			}
			catch (Exception ex)
			{
				// Any exception gives a result of 1 and is logged, and the buffer is still freed
				// in finally.
				iRet = 1;
				string str = "An Exception was thrown:SetHostNameForBinding" + ex.ToString();
				Tool_Logger.WriteLog(str, LogLevel.Info);
			}
			finally
			{
				Marshal.FreeHGlobal(ptrdatahost);
			}

			return iRet;
		}

		/// <summary>
		/// Respondにサブネットを設定
		/// </summary>
		/// <param name="subnet">サブネット</param>
		///  <param name="mac">自動化モジュールのMAC</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		public int SetSubnetForBinding(string subnet, string mac)
		{
			OPTION_INFO_ option_para = new OPTION_INFO_();
			IntPtr ptrdatasubnet;
			byte iRet;
			Mac_ convmac = DataConvert.ConvertMACToByteArray(mac);

			uint convsubnet = DataConvert.ConvertSubnetToUint32(subnet);

			// Marshal.SizeOf on a uint is 4, which matches the Length of 4 set below.
			int size = Marshal.SizeOf(convsubnet);
			ptrdatasubnet = Marshal.AllocHGlobal(size);
			try
			{
				// Writes the 32-bit value in native byte order, so the order produced by
				// ConvertSubnetToUint32 is passed on unchanged.
				Marshal.StructureToPtr(convsubnet, ptrdatasubnet, false);

				option_para.Code = 0x01;
				option_para.Length = 4;
				option_para.Data = ptrdatasubnet;

				// The same open, set and close sequence as SetHostNameForBinding, keyed by MAC.
				int ret = DHCPS_BindingWritingByMac(ref convmac, true);

				iRet = DHCPS_SetOptionPerClientByMac(ref convmac, ref option_para);

				int r = DHCPS_BindingWritingByMac(ref convmac, false);

			}
			catch (Exception ex)
			{
				iRet = 1;
				string str = "An Exception was thrown:SetSubnetForBinding" + ex.ToString();
				Tool_Logger.WriteLog(str, LogLevel.Info);
			}
			finally
			{
				Marshal.FreeHGlobal(ptrdatasubnet);
			}

			return iRet;
		}


		/// <summary>
		/// Respondにサブネットを設定(全体)
		/// </summary>
		/// <param name="subnet">サブネット</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		public int SetSubnetForNetwork(string subnet)
		{
			OPTION_INFO_ option_para = new OPTION_INFO_();
			IntPtr ptrdatasubnet;
			byte iRet;

			uint convsubnet = DataConvert.ConvertSubnetToUint32(subnet);

			// There is no MAC and no write toggling here; the value goes straight to
			// DHCPS_SetOptionForNetwork and applies to all clients.
			int size = Marshal.SizeOf(convsubnet);
			ptrdatasubnet = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(convsubnet, ptrdatasubnet, false);

				option_para.Code = 0x01;
				option_para.Length = 4;
				option_para.Data = ptrdatasubnet;

				iRet = DHCPS_SetOptionForNetwork(ref option_para);

			}
			catch (Exception ex)
			{
				iRet = 1;
				string str = "Set subnet for network" + ex.ToString();
				Tool_Logger.WriteLog(str, LogLevel.Info);
			}
			finally
			{
				Marshal.FreeHGlobal(ptrdatasubnet);
			}

			return iRet;
		}

		/// <summary>
		/// Respondにゲートウェイを設定
		/// </summary>
		/// <param name="gateway">ゲートウェイ</param>
		///  <param name="mac">自動化モジュールのMAC</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		public int SetGatewayForBinding(string gateway, string mac)
		{
			OPTION_INFO_ option_para = new OPTION_INFO_();
			IntPtr ptrdatagateway;
			byte iRet;
			Mac_ convmac = DataConvert.ConvertMACToByteArray(mac);

			// The gateway is converted with the subnet routine, since both are dotted 32-bit
			// values.
			uint convgateway = DataConvert.ConvertSubnetToUint32(gateway);

			int size = Marshal.SizeOf(convgateway);
			ptrdatagateway = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(convgateway, ptrdatagateway, false);

				// Option 3 is the router (gateway), enabled for responses in Initialize.
				option_para.Code = 0x03;
				option_para.Length = 4;
				option_para.Data = ptrdatagateway;

				DHCPS_BindingWritingByMac(ref convmac, true);

				iRet = DHCPS_SetOptionPerClientByMac(ref convmac, ref option_para);

				DHCPS_BindingWritingByMac(ref convmac, false);

			}
			catch (Exception ex)
			{
				iRet = 1;
				string str = "An Exception was thrown:SetGatewayForBinding" + ex.ToString();
				Tool_Logger.WriteLog(str, LogLevel.Error);
			}
			finally
			{
				Marshal.FreeHGlobal(ptrdatagateway);
			}

			return iRet;
		}

		/// <summary>
		/// Respondにゲートウェイを設定(全体)
		/// </summary>
		/// <param name="gateway">ゲートウェイ</param>
		/// <returns>0：正常終了/0以外：エラー</returns>
		public int SetGatewayForNetwork(string gateway)
		{
			OPTION_INFO_ option_para = new OPTION_INFO_();
			IntPtr ptrdatagateway;
			byte iRet;

			uint convgateway = DataConvert.ConvertSubnetToUint32(gateway);

			int size = Marshal.SizeOf(convgateway);
			ptrdatagateway = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(convgateway, ptrdatagateway, false);

				option_para.Code = 0x03;
				option_para.Length = 4;
				option_para.Data = ptrdatagateway;

				iRet = DHCPS_SetOptionForNetwork(ref option_para);

				// Logged after the native call, whatever its result.
				string str = "Set gateway for network gateway " + gateway;
				Tool_Logger.WriteLog(str, LogLevel.Error);

			}
			catch (Exception ex)
			{
				iRet = 1;
				string str = "An Exception was thrown:SetGatewayForNetwork " + ex.ToString();
				Tool_Logger.WriteLog(str, LogLevel.Info);
			}
			finally
			{
				Marshal.FreeHGlobal(ptrdatagateway);
			}

			return iRet;
		}

		/// <summary>
		/// 上位アクセスキューのクリア
		/// </summary>
		/// <returns>0：正常終了/0以外：エラー</returns>
		public int ClearDhcpMsg()
		{
			int ret;
			// Empties the native queue of new-device messages and then the shared scanner's list;
			// only the native result is returned.
			ret = DHCPS_ClearMsgQueNewDhcp();
			dhcpIF.ClearDhcpList();
			return ret;
		}
	}
}

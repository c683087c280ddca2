using System;
using System.Runtime.InteropServices;


namespace CalsaRix
{
    /// <summary>
    /// Device report. Field order follows the declaration, with Pack = 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HICP_MODULE_INFO_
    {
        //Version of protocol.                                 //プロトコルのバージョン
        public string StrProtocolVer;
        //The name of device.
        public string StrProductName;               //機器名
        //Device version.
        public string StrModuleVer;                 //ファームウェアバージョン
        //MAC address 
        public string StrMac;                       //MACアドレス
        //IP address.
        public string StrIp;                        //IPアドレス
        //Private net mask
        public string StrSubnetMask;                //サブネットマスク
        //Default gateway
        public string StrGateway;                   //ゲートウェイアドレス
        //DHCP ON/OFF
        public bool BDhcpEnable;                   //DHCP使用可否
        /// <summary>
        /// Whether a password is set on the device.
        /// </summary>
        public bool BPswd;                         //パスワード設定
        //Host_ Name
        public string StrHostName;                  //ホスト名
        public string StrDns1;                      //DNS１アドレス
        public string StrDns2;                      //DNS２アドレス
    }
}

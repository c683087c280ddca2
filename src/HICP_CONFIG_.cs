using System.Runtime.InteropServices;

namespace CalsaRix
{
    /// <summary>
    /// The settings sent to a device. Addresses are dotted text, and BDhcpEnable selects DHCP over
    /// the stored values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HICP_CONFIG_
    {
        //MAC address
        public string StrMac;              //MACアドレス
        //IP address
        public string StrIp;               //IPアドレス
        //Private net mask
        public string StrSubnetMask;       //サブネットマスク
        //Default gateway
        public string StrGateway;          //ゲートウェイ
        //DHCP enable.
        public bool BDhcpEnable;            //DHCP使用可否
        //Host name 
        public string StrHostName;         //ホスト名
        //DNS server.
        public string StrDns1;             //プライマリＤＮＳサーバー
        public string StrDns2;             //セカンダリＤＮＳサーバー
        /// <summary>
        /// Filled only when the re-set command is used.
        /// </summary>
        public string CommType;             //Only when re set command used.
    }

}

using System.Runtime.InteropServices;


namespace CalsaRix
{
    /// <summary>
    /// Identity record for one device. All values, including vendor and revision, are kept as
    /// strings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EIP_LIST_IDENT_
    {
        //MAC address
        public string StrMacAddr;              //MACアドレス
        //IP address
        public string StrSinAddr;              //IPアドレス
        //Product company name
        public string StrVendorId;             //ベンダーＩＤ
        //Device type
        public string StrDeviceType;           //デバイスタイプ
        //Product code
        public string StrProductCode;          //プロダクトコード
        //Revision
        public string StrRevision;             //リビジョン
        // S/N
        public string StrSerialNum;            //シリアル番号
        //Product name
        public string StrProductName;          //プロダクト名
    }
}

using System;
using System.Runtime.InteropServices;

namespace CalsaRix
{
    /// <summary>
    /// PackListIdentityクラス
    /// </summary>
    public class PackListIdentity
    {
        /// <summary>
        /// 構造体の定義
        /// 1バイ単位でメモリ確保するため、SIZEOF カントは320
        /// </summary>
        [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        private struct LIST_IDENT_HEADER_
        {
            /// <summary>
            /// With Pack = 1 there is no padding: 63 bytes of fixed fields, 256 name bytes and 1
            /// state byte, 320 in total. Read relies on this size, so field order and widths must
            /// match the reply layout.
            /// </summary>
            public UInt16 USCommand;                //2バイ Command
            public UInt16 USEncapLength;            //2バイ Length
            public UInt32 UISessionHandle;          //4バイ Session Handle
            public UInt32 UIStatus;                 //4バイ Statuse
            public UInt64 ULSenderContext;          //8バイ Sender Context
            public UInt32 UIOptions;                //4バイ Options
            public UInt16 USItemCount;              //2バイ Item Count
            public UInt16 USTypeId;                 //2バイ Type ID
            public UInt16 USItemLength;             //2バイ Length
            public UInt16 EncapVersion;             //2バイ Encapsulation Protocol Version
            public UInt16 USsinFamily;              //2バイ Socket address (sin_family)
            public UInt16 USsinPort;                //2バイ Socket address (sin_port)
            public UInt32 UISinAddr;                //4バイ Socket address (sin_addr)
            public UInt64 ULSinZero;                //8バイ Socket address (sin_zero)
            public UInt16 USVendorId;               //2バイ Vendor ID
            public UInt16 USDeviceType;             //2バイ Device type
            public UInt16 USProductCode;            //2バイ Product code
            public UInt16 USRevision;               //2バイ Revision
            public UInt16 USItemStatus;             //2バイ Statuse
            public UInt32 UISerialNum;              //4バイ Serial number
            public byte UCProductNameLength;        //1バイ Product name length
            //文字列の配列を定義する場合は、[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]必要
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = PRODUCT_NAME_LEN)]
            public byte[] UCaryProductName;
            /// <summary>
            /// Receives the byte that Read finds just past the product name, before that byte is
            /// cleared.
            /// </summary>
            public byte UCState;                    //1バイ State（1バイ未使用）

        }

        /// <summary>
        /// 構造体
        /// </summary>
        private LIST_IDENT_HEADER_ listIdentHeader = new LIST_IDENT_HEADER_();

        /// <summary>
        /// PackListIdentityクラスデフォルトコンストラクタ
        /// </summary>
        public PackListIdentity()
        {
        }

        /// <summary>
        /// PackListIdentityクラスコンストラクタ
        /// </summary>
        /// <param name="command">(I/F)コマンドコード</param>
        /// <param name="length">(I/F)データ部のデータ数</param>
        /// <param name="sessionHandle">(I/F)セッションハンドル</param>
        /// <param name="status">(I/F)ステータス</param>
        /// <param name="senderContext">(I/F)サービス情報</param>
        /// <param name="options">(I/F)予約</param>
        public PackListIdentity(UInt16 command, UInt16 length, UInt32 sessionHandle, UInt32 status, UInt64 senderContext, UInt32 options)
        {
            this.listIdentHeader.USCommand = command;
            this.listIdentHeader.USEncapLength = length;
            this.listIdentHeader.UISessionHandle = sessionHandle;
            this.listIdentHeader.UIStatus = status;
            this.listIdentHeader.ULSenderContext = senderContext;
            this.listIdentHeader.UIOptions = options;
         
        }

        #region プロパティ定義

        /// <summary>
        /// TypeId(2byte)
        /// </summary>
        public UInt16 TypeId
        {
            get { return this.listIdentHeader.USTypeId; }
        }

        /// <summary>
        /// SinAddr(4byte)
        /// </summary>
        public Ip SinAddr
        {
            // The address field is stored in network order, so its bytes are reversed before
            // building Ip.
            get { return new Ip(Util.Htonl(listIdentHeader.UISinAddr)); }
        }
        /// <summary>
        /// ベンダーID(2byte)
        /// </summary>
        public UInt16 VendorId
        {
            get { return this.listIdentHeader.USVendorId; }
        }

        /// <summary>
        /// デバイスタイプ(2byte)
        /// </summary>
        public UInt16 DeviceType
        {
            get { return this.listIdentHeader.USDeviceType; }
        }

        /// <summary>
        /// プロダクトコード(2byte)
        /// </summary>
        public UInt16 ProductCode
        {
            get { return this.listIdentHeader.USProductCode; }
        }

        /// <summary>
        /// リビジョン(2byte)
        /// </summary>
        public UInt16 Revision
        {
            get { return this.listIdentHeader.USRevision; }
        }

        /// <summary>
        /// シリアルナンバー(4byte)
        /// </summary>
        public UInt32 SerialNumber
        {
            get { return this.listIdentHeader.UISerialNum; }
        }

        /// <summary>
        /// プロダクト名(256byte)
        /// </summary>
        public byte[] ProductName
        {
            get { return this.listIdentHeader.UCaryProductName; }
        }

        /// <summary>
        /// プロダクト名の長さ(1byte)
        /// </summary>
        public byte ProductNameLength
        {
            get { return this.listIdentHeader.UCProductNameLength; }
        }

        public UInt16 Command
        {
            get { return this.listIdentHeader.USCommand; }
        }



        public byte[] GetBuffer()
        {
            // Only the six encapsulation header fields are serialised, so a request built by this
            // class carries no item data.
            return Bytes.Create
                (listIdentHeader.USCommand,
                listIdentHeader.USEncapLength,
                listIdentHeader.UISessionHandle,
                listIdentHeader.UIStatus,
                listIdentHeader.ULSenderContext,
                listIdentHeader.UIOptions);
        }

        #endregion

        /// <summary>
        /// プロダクト名用の定義
        /// </summary>
        private const int PRODUCT_NAME_LEN = 256;

        #region Readメソッド
        /// <summary>
        /// Readメソッド
        /// </summary>
        /// <param name="buffer">byte型のバッファ</param>
        /// <returns></returns>
        public bool Read(byte[] buffer)
        {
            // Parses one reply into the fixed 320-byte layout. A buffer longer than the layout is
            // refused; a shorter one is padded with zeros.
            int offset = 0;

            //--------------------------------------------------------------
            // ヘッダ部解析
            //--------------------------------------------------------------
            int size = Marshal.SizeOf(typeof(LIST_IDENT_HEADER_));

            //データがヘッダサイズより長ければ、falseを返します。
            if (offset + size < buffer.Length)
            {
                return false;
            }

            //ヘッダサイズに満たないデータは、残りを0で埋めたバッファに移す
            byte[] data = new byte[offset + size];
            // The copy fills the start of data; the bytes beyond buffer.Length stay zero, so
            // absent fields read as 0.
            Buffer.BlockCopy(buffer, 0, data, 0, buffer.Length);

            unsafe
            {
                // data is pinned so that its address stays valid while PtrToStructure reads from
                // it.
                fixed (byte* p = data)
                {
                    //全体のデータから、ヘッダをコビーする
                    //構造体が配列ではない場合は、PinnedではなくIntPtr型を使って
                    //バッファの値をlistIdentHeaderにコピーします。
                    listIdentHeader = (LIST_IDENT_HEADER_)Marshal.PtrToStructure((IntPtr)(p + offset), typeof(LIST_IDENT_HEADER_));

                    //ヘッダには大丈夫ですので、オフセットを足します。
                    offset = offset + size;
                    
                }
            }

            //プロダクト名の終わりを探す
            int productNameLength = listIdentHeader.UCProductNameLength;
            // The name length is one byte, 0 to 255, so the index always stays inside the 256-byte
            // array. The byte at that position is kept in UCState and then replaced by 0, which
            // ends the name there.
            listIdentHeader.UCState = listIdentHeader.UCaryProductName[productNameLength];
            listIdentHeader.UCaryProductName[productNameLength] = 0;

            return true;
        }
        #endregion

	}    
}

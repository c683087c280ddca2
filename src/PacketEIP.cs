using System;
using System.Runtime.InteropServices;

namespace CalsaRix
{
    /// <summary>
    /// Builds the EtherNet/IP requests that EipModule sends over TCP and reads their replies.
    /// Every value is little-endian on the wire.
    /// </summary>
    public class PacketEIP
    {
        #region 定数定義

        /// <summary>
        /// Encapsulation commands.
        /// </summary>
        private const UInt16 CMD_LIST_SERVICES = 4;
        private const UInt16 CMD_REGISTER_SESSION = 101;
        private const UInt16 CMD_SEND_RR_DATA = 111;

        /// <summary>
        /// CIP services.
        /// </summary>
        private const UInt16 SVC_RESET = 5;
        private const UInt16 SVC_GET_ATTRIBUTE_SINGLE = 14;
        private const UInt16 SVC_SET_ATTRIBUTE_SINGLE = 16;

        /// <summary>
        /// Values of the extra GetBuffer byte that pick a Set_Attribute_Single layout.
        /// </summary>
        private const byte KIND_ATTRIBUTE = 0;
        private const byte KIND_IF_CONFIG = 1;
        private const byte KIND_HOST_NAME = 2;

        /// <summary>
        /// Data length of a RegisterSession request: protocol version and option flags.
        /// </summary>
        private const UInt16 REGISTER_SESSION_LEN = 4;
        private const UInt16 PROTOCOL_VERSION = 1;

        private const int ADDRESS_LEN = 4;
        private const int SERVICE_NAME_LEN = 16;
        private const int NAME_LEN = 256;

        #endregion

        #region 構造体の定義

        /// <summary>
        /// Encapsulation header at the start of every request and reply. 24 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_ENCAP_HEADER_
        {
            public UInt16 USCommand;                //2バイ Command
            public UInt16 USEncapLength;            //2バイ Length of the data after the header
            public UInt32 UISessionHandle;          //4バイ Session Handle
            public UInt32 UIStatus;                 //4バイ Status
            public UInt64 ULSenderContext;          //8バイ Sender Context
            public UInt32 UIOptions;                //4バイ Options
        }

        /// <summary>
        /// ListServices reply. 50 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_LIST_SERVICES_
        {
            public CSD_ENCAP_HEADER_ StEncapHeader; //24バイ Header
            public UInt16 USItemCount;              //2バイ Item Count
            public UInt16 USTypeId;                 //2バイ Type ID
            public UInt16 USItemLength;             //2バイ Length
            public UInt16 USVersion;                //2バイ Protocol Version
            public UInt16 USCapabilityFlags;        //2バイ Capability Flags
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SERVICE_NAME_LEN)]
            public byte[] UCaryServiceName;         //16バイ Name of Service
        }

        /// <summary>
        /// RegisterSession reply. 28 bytes. The session handle is in the header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_REGISTER_SESSION_
        {
            public CSD_ENCAP_HEADER_ StEncapHeader; //24バイ Header
            public UInt16 USProtocolVersion;        //2バイ Protocol Version
            public UInt16 USOptionFlags;            //2バイ Options Flags
        }

        /// <summary>
        /// SendRRData request carrying Get_Attribute_Single to class, instance and attribute.
        /// 48 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_SEND_RR_DATA_REQ_
        {
            public CSD_ENCAP_HEADER_ StEncapHeader; //24バイ Header
            public UInt32 UIInterfaceHandle;        //4バイ Interface Handle
            public UInt16 USEipTimeout;             //2バイ Timeout
            public UInt16 USItemCount;              //2バイ Item Count
            public UInt16 USItem1TypeId;            //2バイ Address Item Type ID
            public UInt16 UsItem1Length;            //2バイ Address Item Length
            public UInt16 UsItem2TypeId;            //2バイ Data Item Type ID
            public UInt16 UsItem2Length;            //2バイ Data Item Length
            public byte UcCipService;               //1バイ CIP Service
            public byte UCRequestPathSize;          //1バイ Path Size in words
            public byte UCClassPath;                //1バイ Class segment
            public byte UCClassId;                  //1バイ Class ID
            public byte UCInstancePath;             //1バイ Instance segment
            public byte UCInstanceId;               //1バイ Instance ID
            public byte UCAttributePath;            //1バイ Attribute segment
            public byte UCAttributeId;              //1バイ Attribute ID
        }

        /// <summary>
        /// SendRRData request carrying Set_Attribute_Single or Reset. GetBuffer sends only the
        /// fields that the chosen layout uses.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_SET_ATTRIBUTE_REQ_
        {
            public CSD_ENCAP_HEADER_ StEncapHeader; //24バイ Header
            public UInt32 UIInterfaceHandle;        //4バイ Interface Handle
            public UInt16 USEipTimeout;             //2バイ Timeout
            public UInt16 USItemCount;              //2バイ Item Count
            public UInt16 USItem1TypeId;            //2バイ Address Item Type ID
            public UInt16 UsItem1Length;            //2バイ Address Item Length
            public UInt16 UsItem2TypeId;            //2バイ Data Item Type ID
            public UInt16 UsItem2Length;            //2バイ Data Item Length
            public byte UcCipService;               //1バイ CIP Service
            public byte UCRequestPathSize;          //1バイ Path Size in words
            public byte UCClassPath;                //1バイ Class segment
            public byte UCClassId;                  //1バイ Class ID
            public byte UCInstancePath;             //1バイ Instance segment
            public byte UCInstanceId;               //1バイ Instance ID
            public byte UCAttributePath;            //1バイ Attribute segment
            public byte UCAttributeId;              //1バイ Attribute ID
            public UInt32 UIAttribute;              //4バイ 32-bit attribute value
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCaryIp;                  //4バイ IP Address
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCarySubnet;              //4バイ Network Mask
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCaryGateway;             //4バイ Gateway Address
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCaryServer;              //4バイ Name Server
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCaryServer2;             //4バイ Name Server 2
            public UInt16 USNameLength;             //2バイ Name Length
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NAME_LEN)]
            public byte[] UCaryName;                //Name, sent at its own length
            public byte UcResetType;                //1バイ Reset Type
        }

        /// <summary>
        /// Get_Attribute_Single reply with a 32-bit value. 48 bytes.
        /// UsCipStatus holds the general status and the extended status size; 0 is success.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_GET_ATTRIBUTE_RSP_
        {
            public CSD_ENCAP_HEADER_ StEncapHeader; //24バイ Header
            public UInt32 UIInterfaceHandle;        //4バイ Interface Handle
            public UInt16 USEipTimeout;             //2バイ Timeout
            public UInt16 USItemCount;              //2バイ Item Count
            public UInt16 USItem1TypeId;            //2バイ Address Item Type ID
            public UInt16 UsItem1Length;            //2バイ Address Item Length
            public UInt16 UsItem2TypeId;            //2バイ Data Item Type ID
            public UInt16 UsItem2Length;            //2バイ Data Item Length
            public byte UcCipService;               //1バイ Reply Service
            public byte UcReserved;                 //1バイ Reserved
            public UInt16 UsCipStatus;              //2バイ General Status, Extended Status Size
            public UInt32 UIAttribute;              //4バイ Attribute value
        }

        /// <summary>
        /// Set_Attribute_Single reply, also used for the Reset reply. 44 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_SET_ATTRIBUTE_RSP_
        {
            public CSD_ENCAP_HEADER_ StEncapHeader; //24バイ Header
            public UInt32 UIInterfaceHandle;        //4バイ Interface Handle
            public UInt16 USEipTimeout;             //2バイ Timeout
            public UInt16 USItemCount;              //2バイ Item Count
            public UInt16 USItem1TypeId;            //2バイ Address Item Type ID
            public UInt16 UsItem1Length;            //2バイ Address Item Length
            public UInt16 UsItem2TypeId;            //2バイ Data Item Type ID
            public UInt16 UsItem2Length;            //2バイ Data Item Length
            public byte UcCipService;               //1バイ Reply Service
            public byte UcReserved;                 //1バイ Reserved
            public UInt16 UsCipStatus;              //2バイ General Status, Extended Status Size
        }

        /// <summary>
        /// Get_Attribute_Single reply for the interface configuration (attribute 5). 322 bytes
        /// at most. Each address is a little-endian UDINT, so index 3 is the first dotted octet.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_IF_CONFIG_RSP_
        {
            public CSD_ENCAP_HEADER_ StEncapHeader; //24バイ Header
            public UInt32 UIInterfaceHandle;        //4バイ Interface Handle
            public UInt16 USEipTimeout;             //2バイ Timeout
            public UInt16 USItemCount;              //2バイ Item Count
            public UInt16 USItem1TypeId;            //2バイ Address Item Type ID
            public UInt16 UsItem1Length;            //2バイ Address Item Length
            public UInt16 UsItem2TypeId;            //2バイ Data Item Type ID
            public UInt16 UsItem2Length;            //2バイ Data Item Length
            public byte UcCipService;               //1バイ Reply Service
            public byte UcReserved;                 //1バイ Reserved
            public UInt16 UsCipStatus;              //2バイ General Status, Extended Status Size
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCaryIp;                  //4バイ IP Address
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCarySubnet;              //4バイ Network Mask
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCaryGateway;             //4バイ Gateway Address
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCaryServer;              //4バイ Name Server
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADDRESS_LEN)]
            public byte[] UCaryServer2;             //4バイ Name Server 2
            public UInt16 USNameLength;             //2バイ Domain Name Length
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NAME_LEN)]
            public byte[] UCaryDomainName;          //Domain Name, cut to USNameLength by Read
        }

        /// <summary>
        /// Get_Attribute_Single reply for the host name (attribute 6). 302 bytes at most.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CSD_HOST_NAME_
        {
            public CSD_ENCAP_HEADER_ StEncapHeader; //24バイ Header
            public UInt32 UIInterfaceHandle;        //4バイ Interface Handle
            public UInt16 USEipTimeout;             //2バイ Timeout
            public UInt16 USItemCount;              //2バイ Item Count
            public UInt16 USItem1TypeId;            //2バイ Address Item Type ID
            public UInt16 UsItem1Length;            //2バイ Address Item Length
            public UInt16 UsItem2TypeId;            //2バイ Data Item Type ID
            public UInt16 UsItem2Length;            //2バイ Data Item Length
            public byte UcCipService;               //1バイ Reply Service
            public byte UcReserved;                 //1バイ Reserved
            public UInt16 UsCipStatus;              //2バイ General Status, Extended Status Size
            public UInt16 USNameLength;             //2バイ Host Name Length
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NAME_LEN)]
            public byte[] UCaryHostname;            //Host Name, cut to USNameLength by Read
        }

        #endregion

        /// <summary>
        /// Header for ListServices and RegisterSession, which carry no request struct.
        /// </summary>
        private CSD_ENCAP_HEADER_ stEncapHeader = new CSD_ENCAP_HEADER_();
        private CSD_SEND_RR_DATA_REQ_ sendRRDataReq = new CSD_SEND_RR_DATA_REQ_();
        private CSD_SET_ATTRIBUTE_REQ_ setAttributeReq = new CSD_SET_ATTRIBUTE_REQ_();

        private CSD_REGISTER_SESSION_ registerSessionRes = new CSD_REGISTER_SESSION_();
        private CSD_GET_ATTRIBUTE_RSP_ getAttributeRsp = new CSD_GET_ATTRIBUTE_RSP_();
        private CSD_SET_ATTRIBUTE_RSP_ setAttributeRsp = new CSD_SET_ATTRIBUTE_RSP_();
        private CSD_IF_CONFIG_RSP_ ifConfigRsp = new CSD_IF_CONFIG_RSP_();
        private CSD_HOST_NAME_ hostNameRsp = new CSD_HOST_NAME_();

        #region コンストラクタ

        /// <summary>
        /// Makes an empty holder for a reply.
        /// </summary>
        public PacketEIP()
        {
        }

        /// <summary>
        /// Makes a request. The header goes into this object and into both request structs;
        /// the encapsulation length is left to GetBuffer or to the caller.
        /// </summary>
        /// <param name="command">(I/F)Encapsulation command: 4, 101 or 111</param>
        /// <param name="service">(I/F)CIP service for SendRRData: 14, 16 or 5</param>
        /// <param name="senderContext">(I/F)Sender context, echoed by the device</param>
        /// <param name="sessionHandle">(I/F)Session handle from RegisterSession, 0 before it</param>
        public PacketEIP(UInt16 command, UInt16 service, UInt64 senderContext, UInt32 sessionHandle)
        {
            this.stEncapHeader.USCommand = command;
            this.stEncapHeader.USEncapLength = 0;
            this.stEncapHeader.UISessionHandle = sessionHandle;
            this.stEncapHeader.UIStatus = 0;
            this.stEncapHeader.ULSenderContext = senderContext;
            this.stEncapHeader.UIOptions = 0;

            this.sendRRDataReq.StEncapHeader = this.stEncapHeader;
            this.sendRRDataReq.UcCipService = (byte)service;

            this.setAttributeReq.StEncapHeader = this.stEncapHeader;
            this.setAttributeReq.UcCipService = (byte)service;
            this.setAttributeReq.UCaryIp = new byte[ADDRESS_LEN];
            this.setAttributeReq.UCarySubnet = new byte[ADDRESS_LEN];
            this.setAttributeReq.UCaryGateway = new byte[ADDRESS_LEN];
            this.setAttributeReq.UCaryServer = new byte[ADDRESS_LEN];
            this.setAttributeReq.UCaryServer2 = new byte[ADDRESS_LEN];
            this.setAttributeReq.UCaryName = null;
        }

        #endregion

        #region プロパティ定義

        /// <summary>
        /// Get_Attribute_Single request sent by GetBuffer(111, 14).
        /// </summary>
        public CSD_SEND_RR_DATA_REQ_ SendRRDataRequestAttr
        {
            get { return this.sendRRDataReq; }
            set { this.sendRRDataReq = value; }
        }

        /// <summary>
        /// Set_Attribute_Single or Reset request sent by GetBuffer(111, 16[, kind]) or
        /// GetBuffer(111, 5).
        /// </summary>
        public CSD_SET_ATTRIBUTE_REQ_ SetAttributeReqAttr
        {
            get { return this.setAttributeReq; }
            set { this.setAttributeReq = value; }
        }

        /// <summary>
        /// Reply read by ReadRegisterSession.
        /// </summary>
        public CSD_REGISTER_SESSION_ RegisterSessionRes
        {
            get { return this.registerSessionRes; }
        }

        /// <summary>
        /// Reply read by ReadGetAttrSingleRsp.
        /// </summary>
        public CSD_GET_ATTRIBUTE_RSP_ GetAttributeRspAttr
        {
            get { return this.getAttributeRsp; }
        }

        /// <summary>
        /// Reply read by ReadSetAttrSingleRsp.
        /// </summary>
        public CSD_SET_ATTRIBUTE_RSP_ SetAttributeRspAttr
        {
            get { return this.setAttributeRsp; }
        }

        /// <summary>
        /// Reply read by ReadIFConfig.
        /// </summary>
        public CSD_IF_CONFIG_RSP_ IFConfigRspAttr
        {
            get { return this.ifConfigRsp; }
        }

        /// <summary>
        /// Reply read by ReadHostName.
        /// </summary>
        public CSD_HOST_NAME_ HostNameAttr
        {
            get { return this.hostNameRsp; }
        }

        #endregion

        #region GetBufferメソッド

        /// <summary>
        /// Returns the request bytes for a command and service:
        /// (4, 0) ListServices, 24 bytes; (101, 0) RegisterSession, 28 bytes;
        /// (111, 14) Get_Attribute_Single, 48 bytes; (111, 16) Set_Attribute_Single of a 32-bit
        /// value, 52 bytes; (111, 16, 1) interface configuration, 70 bytes plus the name;
        /// (111, 16, 2) host name, 50 bytes plus the name; (111, 5) Reset, 47 bytes.
        /// Any other combination returns null.
        /// </summary>
        /// <param name="command">(I/F)Encapsulation command</param>
        /// <param name="service">(I/F)CIP service, 0 for ListServices and RegisterSession</param>
        /// <param name="kind">(I/F)Set_Attribute_Single layout: 0 value, 1 interface configuration, 2 host name</param>
        /// <returns>The bytes to send</returns>
        public byte[] GetBuffer(UInt16 command, UInt16 service, byte kind = KIND_ATTRIBUTE)
        {
            if (command == CMD_LIST_SERVICES && service == 0)
            {
                // The header alone, with no data after it.
                CSD_ENCAP_HEADER_ header = this.stEncapHeader;
                header.USEncapLength = 0;
                return HeaderBytes(header);
            }

            if (command == CMD_REGISTER_SESSION && service == 0)
            {
                CSD_ENCAP_HEADER_ header = this.stEncapHeader;
                header.USEncapLength = REGISTER_SESSION_LEN;
                return Bytes.Create(HeaderBytes(header), PROTOCOL_VERSION, (UInt16)0);
            }

            if (command != CMD_SEND_RR_DATA)
            {
                return null;
            }

            if (service == SVC_GET_ATTRIBUTE_SINGLE)
            {
                CSD_SEND_RR_DATA_REQ_ r = this.sendRRDataReq;
                return Bytes.Create(
                    HeaderBytes(r.StEncapHeader),
                    r.UIInterfaceHandle,
                    r.USEipTimeout,
                    r.USItemCount,
                    r.USItem1TypeId,
                    r.UsItem1Length,
                    r.UsItem2TypeId,
                    r.UsItem2Length,
                    r.UcCipService,
                    r.UCRequestPathSize,
                    r.UCClassPath,
                    r.UCClassId,
                    r.UCInstancePath,
                    r.UCInstanceId,
                    r.UCAttributePath,
                    r.UCAttributeId);
            }

            CSD_SET_ATTRIBUTE_REQ_ s = this.setAttributeReq;

            if (service == SVC_RESET)
            {
                // The path is class and instance only, followed by the reset type.
                return Bytes.Create(
                    SetRequestPrefix(s),
                    s.UcCipService,
                    s.UCRequestPathSize,
                    s.UCClassPath,
                    s.UCClassId,
                    s.UCInstancePath,
                    s.UCInstanceId,
                    s.UcResetType);
            }

            if (service != SVC_SET_ATTRIBUTE_SINGLE)
            {
                return null;
            }

            byte[] path = Bytes.Create(
                SetRequestPrefix(s),
                s.UcCipService,
                s.UCRequestPathSize,
                s.UCClassPath,
                s.UCClassId,
                s.UCInstancePath,
                s.UCInstanceId,
                s.UCAttributePath,
                s.UCAttributeId);

            switch (kind)
            {
                case KIND_ATTRIBUTE:
                    return Bytes.Create(path, s.UIAttribute);

                case KIND_IF_CONFIG:
                    // A null name is skipped by Bytes.Create, so only the length word is sent.
                    return Bytes.Create(
                        path,
                        Address(s.UCaryIp),
                        Address(s.UCarySubnet),
                        Address(s.UCaryGateway),
                        Address(s.UCaryServer),
                        Address(s.UCaryServer2),
                        s.USNameLength,
                        s.UCaryName);

                case KIND_HOST_NAME:
                    return Bytes.Create(path, s.USNameLength, s.UCaryName);

                default:
                    return null;
            }
        }

        /// <summary>
        /// The 24 header bytes.
        /// </summary>
        private static byte[] HeaderBytes(CSD_ENCAP_HEADER_ header)
        {
            return Bytes.Create(
                header.USCommand,
                header.USEncapLength,
                header.UISessionHandle,
                header.UIStatus,
                header.ULSenderContext,
                header.UIOptions);
        }

        /// <summary>
        /// The 40 bytes before the CIP service: header, interface handle, timeout and items.
        /// </summary>
        private static byte[] SetRequestPrefix(CSD_SET_ATTRIBUTE_REQ_ s)
        {
            return Bytes.Create(
                HeaderBytes(s.StEncapHeader),
                s.UIInterfaceHandle,
                s.USEipTimeout,
                s.USItemCount,
                s.USItem1TypeId,
                s.UsItem1Length,
                s.UsItem2TypeId,
                s.UsItem2Length);
        }

        /// <summary>
        /// An address as exactly 4 bytes, zeros where the array is null or short, so that the
        /// frame keeps its length.
        /// </summary>
        private static byte[] Address(byte[] src)
        {
            byte[] dst = new byte[ADDRESS_LEN];
            if (src != null)
            {
                Buffer.BlockCopy(src, 0, dst, 0, Math.Min(src.Length, ADDRESS_LEN));
            }
            return dst;
        }

        #endregion

        #region Readメソッド

        /// <summary>
        /// Reads a ListServices reply. Nothing in it is kept; the call only checks the length.
        /// </summary>
        /// <param name="buffer">byte型のバッファ</param>
        /// <returns>true when the buffer held the whole reply</returns>
        public bool ReadListServices(byte[] buffer)
        {
            int copied;
            ReadStruct<CSD_LIST_SERVICES_>(buffer, out copied);
            return copied == Marshal.SizeOf(typeof(CSD_LIST_SERVICES_));
        }

        /// <summary>
        /// Reads a RegisterSession reply into RegisterSessionRes.
        /// </summary>
        /// <param name="buffer">byte型のバッファ</param>
        /// <returns>true when the buffer held the whole reply</returns>
        public bool ReadRegisterSession(byte[] buffer)
        {
            int copied;
            this.registerSessionRes = ReadStruct<CSD_REGISTER_SESSION_>(buffer, out copied);
            return copied == Marshal.SizeOf(typeof(CSD_REGISTER_SESSION_));
        }

        /// <summary>
        /// Reads a Get_Attribute_Single reply with a 32-bit value into GetAttributeRspAttr.
        /// </summary>
        /// <param name="buffer">byte型のバッファ</param>
        /// <returns>true when the buffer held the whole reply</returns>
        public bool ReadGetAttrSingleRsp(byte[] buffer)
        {
            int copied;
            this.getAttributeRsp = ReadStruct<CSD_GET_ATTRIBUTE_RSP_>(buffer, out copied);
            return copied == Marshal.SizeOf(typeof(CSD_GET_ATTRIBUTE_RSP_));
        }

        /// <summary>
        /// Reads a Set_Attribute_Single or Reset reply into SetAttributeRspAttr.
        /// </summary>
        /// <param name="buffer">byte型のバッファ</param>
        /// <returns>true when the buffer held the whole reply</returns>
        public bool ReadSetAttrSingleRsp(byte[] buffer)
        {
            int copied;
            this.setAttributeRsp = ReadStruct<CSD_SET_ATTRIBUTE_RSP_>(buffer, out copied);
            return copied == Marshal.SizeOf(typeof(CSD_SET_ATTRIBUTE_RSP_));
        }

        /// <summary>
        /// Reads an interface configuration reply into IFConfigRspAttr. The domain name is cut
        /// to its length word and to the bytes received, and is null when that is 0.
        /// </summary>
        /// <param name="buffer">byte型のバッファ</param>
        /// <returns>true when the buffer held everything up to the name</returns>
        public bool ReadIFConfig(byte[] buffer)
        {
            int copied;
            int fixedSize = Marshal.SizeOf(typeof(CSD_IF_CONFIG_RSP_)) - NAME_LEN;
            this.ifConfigRsp = ReadStruct<CSD_IF_CONFIG_RSP_>(buffer, out copied);
            this.ifConfigRsp.UCaryDomainName = CutName(this.ifConfigRsp.UCaryDomainName, this.ifConfigRsp.USNameLength, copied - fixedSize);
            return copied >= fixedSize;
        }

        /// <summary>
        /// Reads a host name reply into HostNameAttr. The name is cut to its length word and to
        /// the bytes received, and is null when that is 0.
        /// </summary>
        /// <param name="buffer">byte型のバッファ</param>
        /// <returns>true when the buffer held everything up to the name</returns>
        public bool ReadHostName(byte[] buffer)
        {
            int copied;
            int fixedSize = Marshal.SizeOf(typeof(CSD_HOST_NAME_)) - NAME_LEN;
            this.hostNameRsp = ReadStruct<CSD_HOST_NAME_>(buffer, out copied);
            this.hostNameRsp.UCaryHostname = CutName(this.hostNameRsp.UCaryHostname, this.hostNameRsp.USNameLength, copied - fixedSize);
            return copied >= fixedSize;
        }

        /// <summary>
        /// Copies at most the struct size from buffer into a zeroed block and marshals it, so
        /// a null, short or long buffer never throws. copied is the number of bytes taken.
        /// </summary>
        private static T ReadStruct<T>(byte[] buffer, out int copied) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] data = new byte[size];

            copied = (buffer == null) ? 0 : Math.Min(buffer.Length, size);
            Buffer.BlockCopy(buffer ?? data, 0, data, 0, copied);

            unsafe
            {
                // data is pinned while PtrToStructure reads from it.
                fixed (byte* p = data)
                {
                    return (T)Marshal.PtrToStructure((IntPtr)p, typeof(T));
                }
            }
        }

        /// <summary>
        /// The first length bytes of name, no more than were received; null when that is 0.
        /// </summary>
        private static byte[] CutName(byte[] name, int length, int received)
        {
            int len = Math.Min(length, Math.Min(received, name.Length));
            if (len <= 0)
            {
                return null;
            }
            return Bytes.Create(name, len);
        }

        #endregion
    }
}

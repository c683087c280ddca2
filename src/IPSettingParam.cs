/*
 * Holds one set of network and identification settings as process-wide static properties, so any
 * code in the program can read or change them without passing an instance around. Each property is
 * a plain get and set over a private static field, with no validation, conversion or change
 * notification. Values last until overwritten, and a reader always sees whatever the most recent
 * writer stored, whichever part of the program that was.
 */
namespace CalsaRix
{
    public class IPSettingParam
    {
        private static string strMyMac;
        private static string strMyIp;
        private static string strMyHost;
        private static string strMySubnet;
        private static string strMyGateway;
        private static string strMyStatus;
        private static string strMyVenID;
        private static string strMyPCode;
        private static string strMyRev;
        private static string strMyPName;
        private static string strMyComm;
        private static string strMyTime;
        private static string strMyDhcpMode;
        /// <summary>
        /// Start_Up_Conf reads CONF_CTRL_.DHCP until a caller assigns another value; every string
        /// property starts as null.
        /// </summary>
        private static CONF_CTRL_ myStartUp = CONF_CTRL_.DHCP;

        /// <summary>
        /// Stored exactly as given; no MAC format is enforced here, so callers must agree on one,
        /// such as the colon form DataConvert produces.
        /// </summary>
        public static string Mac
        {
            get
            {
                return strMyMac;
            }
            set
            {
                strMyMac = value;
            }
        }

        /// <summary>
        /// Kept as text; use DataConvert.ConvertIpStrToByte or ConvertIPToUint32 when octets or a
        /// number are needed.
        /// </summary>
        public static string Ip
        {
            get
            {
                return strMyIp;
            }
            set
            {
                strMyIp = value;
            }
        }

        public static string HostName
        {
            get
            {
                return strMyHost;
            }
            set
            {
                strMyHost = value;
            }
        }

        public static string Subnet
        {
            get
            {
                return strMySubnet;
            }
            set
            {
                strMySubnet = value;
            }
        }

        public static string Gateway
        {
            get
            {
                return strMyGateway;
            }
            set
            {
                strMyGateway = value;
            }
        }

        public static string Status
        {
            get
            {
                return strMyStatus;
            }
            set
            {
                strMyStatus = value;
            }
        }

        public static string VenID
        {
            get
            {
                return strMyVenID;
            }
            set
            {
                strMyVenID = value;
            }
        }

        public static string PCode
        {
            get
            {
                return strMyPCode;
            }
            set
            {
                strMyPCode = value;
            }
        }

        public static string Rev
        {
            get
            {
                return strMyRev;
            }
            set
            {
                strMyRev = value;
            }
        }

        public static string PName
        {
            get
            {
                return strMyPName;
            }
            set
            {
                strMyPName = value;
            }
        }

        public static string CommType
        {
            get
            {
                return strMyComm;
            }
            set
            {
                strMyComm = value;
            }
        }

        /// <summary>
        /// The only property that is not a string, and the only one with a non-null default.
        /// </summary>
        public static CalsaRix.CONF_CTRL_ Start_Up_Conf
        {
            get
            {
                return myStartUp;
            }
            set
            {
                myStartUp = value;
            }
        }

        /// <summary>
        /// Free text with no format checked here.
        /// </summary>
        public static string Time
        {
            get
            {
                return strMyTime;
            }
            set
            {
                strMyTime = value;
            }
        }

        /// <summary>
        /// Held apart from Start_Up_Conf; this class does not keep the two in step, so a caller
        /// changing one must update the other itself.
        /// </summary>
        public static string DhcpMode
        {
            get
            {
                return strMyDhcpMode;
            }
            set
            {
                strMyDhcpMode = value;
            }
        }
    }
}

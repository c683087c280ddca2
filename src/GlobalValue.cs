/*
 * Collects constants and mutable statics shared across the program: status, communication-mode,
 * version and DHCP-mode strings, thread timings, device-list column indexes, change kinds and
 * run-time flags, plus one file helper. PacketHicp switches on the HICP and HICP2 strings to
 * choose its packet format, and it stamps NP40 as the protocol version of binary scan replies. The
 * non-const statics, such as ThreadStop, LOG_LEVEL, FirstFlag and DHCPThreadCount, have no
 * locking, so threads that share them read and write them without synchronization.
 */
using System;
using System.IO;

namespace CalsaRix
{
    public class GlobalValue
    {
        #region Constant Define
        //Status
        public const String NOT_ALLOC = "NotAllocated";
        public const String ALLOC = "Allocated";
        public const String LOST = "Lost";
        public const String OTHER_NETWORK = "OtherNetwork";

        //Communication Mode
        public const String HICP = "HICP";
        public const String EIP = "EIP";
        public const String DHCP = "DHCP";
        public const String ARP = "ARP";
        public const String HICP2 = "HICP2";

        // NP30 or NP40
        public const String NP30 = "1.00";
        public const String NP40 = "2.00";

        //DHCP Mode
        public const String DHCP_ON = "DHCPEnable";
        public const String DHCP_OFF = "StoredIP";
        public const String DHCP_HWS = "HardwareSwitch";

        //IP Storage
        public const String IPStorageTrue = " ";
        public const String IPStorageFalse = " ! ";

        //Delay between Threads (ms)
        public const UInt32 SCAN_TIMEOUT  = 50;
        public const UInt32 REFRESH_TIMEOUT = 10000;
        public const UInt32 IP_DUP_TIMEOUT = 5000;
        public const UInt32 IP_SETTING_TIMEOUT = 6;

        public static String DELAY_ONLINECHECK = "10000";

        //Object
        public const int COLUMN_IPSTORAGEMARK = 0;
        public const int COLUMN_MAC = 1;
        public const int COLUMN_IP = 2;
        public const int COLUMN_SUBNET = 3;
        public const int COLUMN_GATEWAY = 4;
        public const int COLUMN_HOSTNAME = 5;
        public const int COLUMN_STATUS = 6;
        public const int COLUMN_VEN_ID = 7;
        public const int COLUMN_PCODE = 8;
        public const int COLUMN_REV = 9;
        public const int COLUMN_PNAME = 10;
        public const int COLUMN_COMPA = 11;
        public const int COLUMN_COMM = 12;
        public const int COLUMN_DISPTIME = 13;
        public const int COLUMN_DHCPMODE = 14;
        public const int COLUMN_COMMENT = 15;
        /// <summary>
        /// COLUMN_NUM is the count of the sixteen column indexes 0 to 15 above, so adding a column
        /// needs both a new index and a larger count.
        /// </summary>
        public const int COLUMN_NUM = 16;

        public const uint NO_CHANGE = 0;
        public const uint IP_CHANGE = 1;
        public const uint OPTION_CHANGE = 2;
        public const uint DHCPON_GATEWAYCHANGE_OR_SUBNETCHANGE = 3;

        public static int DEVICE_LIST_MAX_ROW_NUM = 200;

        /// <summary>
        /// Shared stop signal; the property adds no locking or volatile access over the backing
        /// field.
        /// </summary>
        private static bool threadstop = false;
        public static bool ThreadStop
        {
            get { return threadstop ; }
            set { threadstop = value ; }
        }

        public static int LOG_LEVEL = 2;

        //ExecuteOnce Flag
        public static Int32 FirstFlag = 0;

        // IMPORT COLUMN
        public const int IMPORT_COLUMN_NUM = 5;

        public static Int32 DHCPThreadCount = 0;
        #endregion

       
        #region Static Method
        /// <summary>
        /// Reports whether another handle holds the file by trying to open it for read and write
        /// with FileShare.None. A missing file gives false. Any exception during the open gives
        /// true after being logged at level 0, and that includes a permission failure as well as a
        /// sharing conflict.
        /// </summary>
        public static bool FileIsUsed( String fileFullName)
        {
            bool result = false;

            if (!System.IO.File.Exists(fileFullName))
            {
                result = false;
            }
            else
            {
                System.IO.FileStream fs = null;
                try
                {
                    // A successful exclusive open means no one else holds the file; the finally
                    // block closes the handle again, so the check leaves the file unlocked.
                    fs = System.IO.File.Open(fileFullName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
                    result = false;
                }
                catch (System.IO.IOException ex)
                {
                    result = true;
                    String Amsg = "[FileIsUsed]System.IO.IOException:" + ex;
                    Tool_Logger.WriteLog(Amsg, 0);
                }
                catch (System.Exception ex)
                {
                    result = true;
                    String Amsg = "[FileIsUsed]System.Exception:" + ex;
                    Tool_Logger.WriteLog(Amsg, 0);
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }

            return result;
        }
        #endregion
    }
}

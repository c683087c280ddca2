/*
 * One displayed device row held as strings plus a startup mode.
 */
namespace CalsaRix
{
    public struct DISP_PARA_
    {
        public string IPStorageMark;
        public string Mac;
        public string Ip;
        public string Subnet;
        public string Gateway;
        public string Hostname;
        public string Status;
        public string VenID;
        public string PCode;
        public string Rev;
        public string PName;
        public string Company;
        public string CommType;
        /// <summary>
        /// CheckChange treats only DHCP here as DHCP mode. STORED_VALUE and BOOTP both count as
        /// stored.
        /// </summary>
        public CONF_CTRL_ Start_Up_Conf;
        public string NowTime;
        public string Comment;
    }
}

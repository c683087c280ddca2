namespace CalsaRix
{
    //Hostname is added in this structure.
    public struct CHECK_ONLINE_PARAM_
    {
        public string Mac;
        public string Ip;
        public string Subnet;
        public string Gateway;
        public string Hostname;
    }
}

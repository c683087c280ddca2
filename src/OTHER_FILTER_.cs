namespace CalsaRix
{
    /// <summary>
    /// Flags for optional features.
    /// </summary>
    public struct OTHER_FILTER_
    {
        public bool LogMonitor;
        public bool SetNetworkStartup;
        public bool LoadIpFromFile;
    }
}

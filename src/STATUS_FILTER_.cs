namespace CalsaRix
{
    /// <summary>
    /// Each flag shows devices in that state.
    /// </summary>
    public struct STATUS_FILTER_
    {
        public bool NotAlloc;
        public bool Alloc;
        public bool Lost;
        public bool OtherNet;
        public bool Arp;
    }
}

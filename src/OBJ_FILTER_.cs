namespace CalsaRix
{
    /// <summary>
    /// Each flag chooses whether a column is displayed.
    /// </summary>
    public struct OBJ_FILTER_
    {
        //Whether IP storage mark should be display
        public bool IPStorageMark;
        public bool Subnet;
        public bool Gateway;
        public bool Hostname;
        public bool VenID;
        public bool PCode;
        public bool Rev;
        public bool PName;
        public bool IPMode;
        public bool Comment;
    }
}

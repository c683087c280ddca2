/*
 * Holds the process-wide filter settings as four static struct fields, each set to its default
 * flags, plus one changed flag per group. The structs are value types. Assigning through the
 * field, as in Filter.StaFil.Alloc = false, edits the shared setting. Copying Filter.StaFil into a
 * local and editing the copy leaves the shared setting as it was. The changed flags are plain
 * stored booleans with no link to the structs, so code that edits a filter must set the matching
 * flag, and code that reacts to it must clear it.
 */
namespace CalsaRix
{
    public static class Filter
    {        
        /// <summary>
        /// Every status flag starts true except Arp; ObjFil below likewise starts all true except
        /// IPMode.
        /// </summary>
        public static STATUS_FILTER_ StaFil = new STATUS_FILTER_
        {
            NotAlloc = true,
            Alloc = true,
            Lost = true,
            OtherNet = true,
            Arp = false
        };

        public static OTHER_FILTER_ OtherFil = new OTHER_FILTER_
        {
            LogMonitor = false,
            SetNetworkStartup = true,
            LoadIpFromFile = false
        };

        public static MAC_FILTER_ MacFil = new MAC_FILTER_
        {
            Sellezo = true,
            Hms = true,
            Oth = true
        };

        public static OBJ_FILTER_ ObjFil = new OBJ_FILTER_
        {
            IPStorageMark = true,
            Subnet = true,
            Gateway = true,
            Hostname = true,
            VenID = true,
            PCode = true,
            Rev = true,
            PName = true,
            IPMode = false,
            Comment = true
        };

        /// <summary>
        /// Starts false. Like the three flags after it, this is a getter and setter over a private
        /// field with no further logic.
        /// </summary>
        private static bool staFilChanged = false;
        public static bool StaFilChanged
        {
            get { return staFilChanged; }
            set { staFilChanged = value; }
        }

        private static bool othFilChanged = false;
        public static bool OtherFilChanged
        {
            get { return othFilChanged; }
            set { othFilChanged = value; }
        }

        private static bool macFilChanged = false;
        public static bool MacFilChanged
        {
            get { return macFilChanged; }
            set { macFilChanged = value; }
        }

        private static bool objFilChanged = false;
        public static bool ObjFilChanged
        {
            get { return objFilChanged; }
            set { objFilChanged = value; }
        }
    }

    #region Status Filter

    /// <summary>
    /// Every field here is a bool that is false when the struct is created without an initializer,
    /// so new STATUS_FILTER_() has all flags off, unlike Filter.StaFil.
    /// </summary>
    public struct STATUS_FILTER_
    {
        public bool NotAlloc;
        public bool Alloc;
        public bool Lost;
        public bool OtherNet;
        public bool Arp;
    }
    #endregion

    #region Other Filter

    public struct OTHER_FILTER_
    {
        // LogMonitor
        public bool LogMonitor;

        public bool SetNetworkStartup;

        public bool LoadIpFromFile;
    }
    #endregion

    #region Mac Filter

    public struct MAC_FILTER_
    {
        public bool Sellezo;   // SELLEZO
        public bool Hms;   // HMS
        public bool Oth;   // Others
    }
    #endregion

    #region Obj Filter

    public struct OBJ_FILTER_
    {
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
    #endregion
}

namespace CalsaRix
{
    /// <summary>
    /// Values follow declaration order, starting at 0. Reordering them changes any stored numbers.
    /// </summary>
    public enum OS_ : uint
    {
        WINDOWS_95,		//Windows95
        WINDOWS_98,		//Windows98
        WINDOWS_ME,		//WindowsME
        WINDOWS_NT35,	//WindowsNT3.5
        WINDOWS_NT40,	//WindowsNT4.0
        WINDOWS_2000,	//Windows2000
        WINDOWS_XP,		//WindowsXP
        WINDOWS_2003,	//Windows2003
        WINDOWS_VISTA,	//WindowsVista
        WINDOWS_7,		//Windows7
        WINDOWS_8,      //Windows8
    }
}

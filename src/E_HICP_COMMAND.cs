namespace CalsaRix
{
    /// <summary>
    /// HICP request kinds that PacketHicp builds.
    /// </summary>
    public enum E_HICP_COMMAND
    {
        HICP_MODULE_SCAN = 1,
        HICP_CONFIG_DATA = 2,
    }
}

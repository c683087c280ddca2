/*
 * Startup configuration source, numbered 0 to 2 in declared order.
 */
namespace CalsaRix
{
    public enum CONF_CTRL_ : uint
    {
        STORED_VALUE,  // 保存値
        BOOTP,         // BOOTP設定値
        DHCP           // DHCP設定値
    }
}

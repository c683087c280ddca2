/*
 * Unicast settings: three strings, a flag and a raw uint startup value.
 */
namespace CalsaRix
{
    public struct UNICAST_PARA_
    {
        public string Subnet;
        public string Gateway;      
        public string Hostname;
        public bool Hw_mode;        
        public uint Start_up_conf;  
    }
}

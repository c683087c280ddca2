using System;
using System.Windows.Forms;

namespace CalsaRix
{
    /// <summary>
    /// Start: settings, the Network Setting dialog when asked for, the DHCP server, then the main
    /// window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Before anything logs: Tool_Logger takes LOG_LEVEL when it is first used.
            Network_Setting.LoadSettings();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (Filter.OtherFil.SetNetworkStartup)
            {
                new Network_Setting().ShowDialog();
            }
            new DHCP_COMM().Initialize();
            Application.Run(new SMCipAddMainWindow());
            Tool_Logger.Close();
        }
    }
}

namespace CalsaRix
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    /// <summary>
    /// MainProcessingクラス
    /// </summary>
    public class SMCipAddMainWindow : Form
    {
        /// <summary>
        /// Age limit in seconds for DHCP-only MACs. GetDhcpMacList keeps an older entry only while
        /// it is younger than this, e.g. 90 s is kept and 150 s is dropped.
        /// </summary>
        private const int DHCP_DISP_TIME = 120;
        public const int DEVICE_LIST_MAX_ROW_NUM = 200;

        private MenuStrip menuStrip;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip;
        private ContextMenuStrip contextMenuStrip_Log;
        private ToolStripMenuItem clearToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Timer form_timer;
    
        /// <summary>
        /// Full copy of every line shown in the Log Monitor. The filter rebuilds the visible list
        /// from it, so it and LogMonitor.Items must be cleared together.
        /// </summary>
        private ListBox.ObjectCollection items = new ListBox.ObjectCollection(owner);
        private DHCP_COMM dhcpComm = new DHCP_COMM();
        private ARP_COMM arpComm = new ARP_COMM();
        /// <summary>
        /// Number of rows hidden by the status and company filters. SetRowVisable uses it to number
        /// visible rows, and it restarts at 0 when a scan clears the grid.
        /// </summary>
        private int itemNumHide = 0;
        /// <summary>
        /// Set by SortCompare so the next RowStateChanged renumbers the row headers once after a
        /// sort. That handler clears it again.
        /// </summary>
        private bool ipColumnSort = false;
        private static uint scanTime = 0;
        private List<DHCP_SCAN_> mac_list = new List<DHCP_SCAN_>();   //mac_list stored by dhcp scanning
        private List<EIP_LIST_> mac_listIdent = new List<EIP_LIST_>(); //mac_listIdent stored by eip scanning
        private List<DISP_PARA_> eip_Device_List = new List<DISP_PARA_>(); //stored to display by EIP scanning
        private List<DISP_PARA_> hicp_Device_List = new List<DISP_PARA_>();//stored to display by HICP scanning
        /// <summary>
        /// Serves only as the owner of the items collection and is never placed on the form. As a
        /// static field it is initialized before the instance field that uses it.
        /// </summary>
        private static ListBox owner = new ListBox();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// CheckIpDup is wrapped in this delegate and handed to IP_Setting. The Cdecl attribute
        /// matters only if the delegate is marshalled to native code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate bool DelegateCheckIpDup(string ip);

        private ToolStrip toolStrip;
        private ToolStripButton toolStripButton_Scan;
        private ToolStripButton toolStripButton_Cancel;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton_IPSet;
        private ToolStripButton toolStripButton_Refresh;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButton_Network;
        private ToolStripButton toolStripButton_Option;
        public DataGridView DGV_DeviceList;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel_Status;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel_ItemNum;
        private GroupBox gb_DeviceList;
        private GroupBox gb_LogMonitor;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btCancel;
        private ToolTip tT_DhcpMsg;
        private System.Windows.Forms.Timer timer_EIPOther;
        private System.Windows.Forms.Timer timer_ToolTip;
        private ToolStripMenuItem helpToolStripMenuItem1;
        private ToolStripMenuItem viewHelpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        private Button ClearButton;
        private TextBox FilterTextBox;
        private Button FilterButton;
        private ListBox LogMonitor;
        private ToolStripMenuItem webSiteToolStripMenuItem;
        private DataGridViewTextBoxColumn IPStorageMark;
        private DataGridViewTextBoxColumn dgv_mac;
        private DataGridViewTextBoxColumn dgv_ip;
        private DataGridViewTextBoxColumn dgv_subnet;
        private DataGridViewTextBoxColumn dgv_gateway;
        private DataGridViewTextBoxColumn dgv_hostname;
        private DataGridViewTextBoxColumn dgv_status;
        private DataGridViewTextBoxColumn dgv_venID;
        private DataGridViewTextBoxColumn dgv_pcode;
        private DataGridViewTextBoxColumn dgv_rev;
        private DataGridViewTextBoxColumn dgv_pname;
        private DataGridViewTextBoxColumn dgv_company;
        private DataGridViewTextBoxColumn commType;
        private DataGridViewTextBoxColumn displayTime;
        private DataGridViewTextBoxColumn DHCPMode;
        private DataGridViewTextBoxColumn Comment;

        /// <summary>
        /// Initializes a new instance of the <see cref="SMCipAddMainWindow"/> class.
        /// </summary>
        public SMCipAddMainWindow()
        {
            // Any exception is only logged and the window still opens. If it is thrown before
            // StartArpScan, the window runs without ARP scanning.
            try
            {
                this.InitializeComponent();

                DataGridViewHeaderCell cell = DGV_DeviceList.TopLeftHeaderCell;
                               
                
                GlobalValue.FirstFlag++;

                //start DHCP to catch up.
                int i = 0;
                // DHCPThreadCount is shared state. At 1 a scan thread is running and must be
                // stopped, drained and restarted. At 0 a scan is simply started. Higher values are
                // only logged.
                if (GlobalValue.DHCPThreadCount == 1)
                {
                    dhcpComm.StopDhcpScan();
                    // Waits at most 30 × 10 ms = 300 ms for the running scan thread to end.
                    while (!dhcpComm.IsScanEnd() && i < 30)
                    {
                        Thread.Sleep(10);
                        i++;
                    }
                    // On timeout the count is not decremented and no new scan is started, so the
                    // old thread stays counted as running.
                    if (i >= 30)
                    {
                        Tool_Logger.WriteLog("[SMCipAddMainWindow]Error : DHCP scan thread stop failed", 0);
                    }
                    else
                    {
                        // Decremented only once the thread has really ended, so the count matches
                        // the threads that are running.
                        GlobalValue.DHCPThreadCount--;
                        // Messages collected by the stopped scan are dropped, so the new scan
                        // starts from an empty result.
                        dhcpComm.ClearDhcpMsg();
                        dhcpComm.StartDhcpScan();
                    }
                }
                else if (GlobalValue.DHCPThreadCount == 0)
                {
                    dhcpComm.StartDhcpScan();
                }
                else 
                {
                    string str_thread = "[DHCP has opend " + GlobalValue.DHCPThreadCount + " Thread!]";
                    Tool_Logger.WriteLog(str_thread, LogLevel.Debug);
                }

                // The ARP device must exist before its scan starts.
                // NetworkSettingToolStripMenuItem_Click repeats the same pair after a settings
                // change.
                arpComm.CreateArpDevice();
                arpComm.StartArpScan();
            }
            catch (System.Exception ex)
            {
                string ex_str = "An exception was thrown: Initialize DHCP or ARP" + ex.ToString();
                Tool_Logger.WriteLog(ex_str, 0);
            }
            // Subscribed outside the try, so it is attached even when DHCP or ARP setup failed. It
            // restores the normal context menu that LogMoniter_MouseClick detaches.
            this.contextMenuStrip_Log.Closed += new ToolStripDropDownClosedEventHandler(this.ContextMenuStrip_Log_Closed);
        }

        #region Log Monitor view
        /// <summary>Add strings to Log Monitor.</summary>
        /// <param name="msg">String to add</param>
        /// <returns>none</returns>
        public void LogMonitorAdd(string msg)
        {
            // Workers call this through BeginInvoke, so it always runs on the UI thread.
            try
            {
                // While the list box is hidden, messages are dropped entirely. They never reach
                // items either, so showing the log later cannot bring them back.
                if (this.LogMonitor.Visible)
                {
                    DateTime nowtime = System.DateTime.Now;
                    string str = "[ " + nowtime.ToString("yyyy/MM/dd HH:mm:ss") + " ]---> " + msg;

                    this.LogMonitor.Items.Add(str);
                    // Kept in step with LogMonitor.Items. The filter handlers compare the two
                    // counts to decide whether to rebuild the visible list.
                    this.items.Add(str);
                    // Scrolls so the newest line sits at the bottom. E.g. with 200 lines, height
                    // 109 and ItemHeight 15, TopIndex = 200 − 109/15 = 200 − 7 = 193.
                    this.LogMonitor.TopIndex = this.LogMonitor.Items.Count - (this.LogMonitor.Height / this.LogMonitor.ItemHeight);
                }
            }
            catch (System.Exception ex)
            {
                string ex_str = "An exception was thrown: LogMonitorAdd " + ex.ToString();
                Tool_Logger.WriteLog(ex_str, 0);
            }
        }
        #endregion

        #region Button events
        /// <summary>
        /// Handles the Load event of the Main control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Main_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Column visibility follows the object filter. VisibleChangeByObj applies the same
                // mapping after the Option dialog.
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_IPSTORAGEMARK].Visible = Filter.ObjFil.IPStorageMark;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_SUBNET].Visible = Filter.ObjFil.Subnet;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_GATEWAY].Visible = Filter.ObjFil.Gateway;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_HOSTNAME].Visible = Filter.ObjFil.Hostname;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_VEN_ID].Visible = Filter.ObjFil.VenID;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_PCODE].Visible = Filter.ObjFil.PCode;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_REV].Visible = Filter.ObjFil.Rev;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_PNAME].Visible = Filter.ObjFil.PName;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_DHCPMODE].Visible = Filter.ObjFil.IPMode;
                this.DGV_DeviceList.Columns[GlobalValue.COLUMN_COMMENT].Visible = Filter.ObjFil.Comment;

                // Cancel, IP Set and Refresh stay off until a scan or a row click enables them.
                this.toolStripButton_Cancel.Enabled = false;
                this.toolStripButton_IPSet.Enabled = false;
                this.toolStripButton_Refresh.Enabled = false;
                this.toolStripStatusLabel_ItemNum.Text = "0/" + GlobalValue.DEVICE_LIST_MAX_ROW_NUM;
                // Applies the log panel setting before the window is first shown.
                VisibleChangeByLog(); 
            }
            catch (System.Exception ex)
            {
                Tool_Logger.WriteLog(ex.ToString(), 0);
            }
        }

        /// <summary>
        /// Networks setting tool strip menu item click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void NetworkSettingToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                Network_Setting form_Network = new Network_Setting();
                DialogResult dlg_ret = form_Network.ShowDialog();

                // OK closes the ARP scan, recreates the device and restarts the scan under the new
                // settings. No only closes the device, which leaves ARP off until settings are
                // accepted again. Any other result changes nothing.
                if (dlg_ret == DialogResult.OK)
                {
                    arpComm.CloseArpScan();
                    arpComm.CloseArpDevice();
                    arpComm.CreateArpDevice();
                    arpComm.StartArpScan();
                }
                else if (dlg_ret == DialogResult.No)
                {
                    arpComm.CloseArpDevice();
                }
                else
                { 
                }
               
            }
            catch (System.Exception ex)
            {
                string ex_str = "An exception was thrown: NetworkSettingToolStripMenuItem_Click  " + ex.ToString();
                Tool_Logger.WriteLog(ex_str, 0);
            }
        }
        
        /// <summary>
        /// Options setting tool strip menu item click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OptionSettingToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // VisibleChange reapplies only the filter groups whose Changed flags the dialog set.
            if (new Option_Setting() { Owner = this }.ShowDialog() == DialogResult.OK)
            {
                VisibleChange();
            }
        }

        /// <summary>
        /// Sets the IP address.
        /// </summary>
        private void SetIPAddress()
        {
            try
            { 
                // Opens IP_Setting prefilled from the selected row, then writes the dialog result
                // back to that row. OK and No update the row, Abort marks it Lost, and Ignore
                // leaves it unchanged. IPSettingParam carries values both ways: it is filled from
                // the row before the dialog and read again after it.
                int index = 0;
                bool row_select = false;
                string dhcpmode = string.Empty;

                //get selected index
                if (this.DGV_DeviceList.SelectedRows.Count > 0)
                {
                    // SelectedCells[0] identifies the row because MultiSelect is off and
                    // SelectionMode is FullRowSelect.
                    index = this.DGV_DeviceList.SelectedCells[0].RowIndex;
                    string select_status = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_STATUS].Value);
                    string select_commtype = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_COMM].Value);
                    row_select = true;
                }

                if (row_select)
                {
                    DelegateCheckIpDup del = new DelegateCheckIpDup(CheckIpDup);
                    IP_Setting form_IPSettig = new IP_Setting(del);

                    form_IPSettig.tb_MAC.Text = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_MAC].Value);

                    //ip address
                    string ipAddress = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Value);
                    // Rows without an address, such as DHCP rows, get a suggested address. It
                    // comes from DeviceList.csv or is the first free address in the subnet, and it
                    // is empty when neither gives one.
                    if (ipAddress == string.Empty || ipAddress == null)
                    {
                        //recommend ip 
                        ipAddress = GetRecommandIP(index, form_IPSettig.tb_MAC.Text);
                    }
                    IP_ARRAY_ ipPara = DataConvert.ConvertIPToArray(ipAddress);
                    form_IPSettig.tb_IP1.Text = ipPara.Ip[0];
                    form_IPSettig.tb_IP2.Text = ipPara.Ip[1];
                    form_IPSettig.tb_IP3.Text = ipPara.Ip[2];
                    form_IPSettig.tb_IP4.Text = ipPara.Ip[3];

                    //subnetmask setting
                    form_IPSettig.tb_Subnet.Text = NetworkParam.Subnet;
                    string srt_subnet = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Value);
                    if (srt_subnet == "0.0.0.0" || srt_subnet == " ")
                    {
                        srt_subnet = string.Empty;
                    }
                    if (srt_subnet.Length > 0 && srt_subnet != NetworkParam.Subnet)
                    {
                        form_IPSettig.rb_SubnetSet.Checked = true; 
                        IP_ARRAY_ subnetPara = DataConvert.ConvertIPToArray(srt_subnet);
                        form_IPSettig.tb_Subnet1.Text = subnetPara.Ip[0];
                        form_IPSettig.tb_Subnet2.Text = subnetPara.Ip[1];
                        form_IPSettig.tb_Subnet3.Text = subnetPara.Ip[2];
                        form_IPSettig.tb_Subnet4.Text = subnetPara.Ip[3];
                    }
                    else
                    {
                        form_IPSettig.rb_SubnetSet.Checked = false;
                    }

                    //gateway setting
                    string gatewaystr = string.Empty;
                    // A single space and null both mean the interface has no gateway.
                    if (NetworkParam.Gateway == " " || NetworkParam.Gateway == null)
                    {
                        gatewaystr = string.Empty;
                    }
                    else
                    {
                        gatewaystr = NetworkParam.Gateway;
                    }
                    form_IPSettig.tb_Gateway.Text = gatewaystr;
                    string gateway = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Value);
                    if (gateway == " " || gateway == null)
                    {
                        gateway = string.Empty;
                    }
                    // A device gateway equal to the interface gateway leaves the default router
                    // option checked.
                    if (gateway.Length > 0 && gateway != gatewaystr)
                    {
                        form_IPSettig.rb_RouterSet.Checked = true;
                        IP_ARRAY_ gatewayPara = DataConvert.ConvertIPToArray(gateway);
                        form_IPSettig.tb_Router1.Text = gatewayPara.Ip[0];
                        form_IPSettig.tb_Router2.Text = gatewayPara.Ip[1];
                        form_IPSettig.tb_Router3.Text = gatewayPara.Ip[2];
                        form_IPSettig.tb_Router4.Text = gatewayPara.Ip[3];
                    }
                    else
                    {
                        form_IPSettig.rb_RouterSet.Checked = false;
                    }

                    //hostname
                    form_IPSettig.tb_HostName.Text = this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Value.ToString();

                    //storage mode
                    dhcpmode = this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value.ToString();
                    // Only the exact text DHCPEnable checks the storage box. StoredIP and
                    // HardwareSwitch leave it clear.
                    if (dhcpmode.Equals("DHCPEnable"))
                    {
                        form_IPSettig.cb_setStorageMode.Checked = true;
                    }
                    else
                    {
                        form_IPSettig.cb_setStorageMode.Checked = false;
                    }

                    //interface paramater setting for returned value from dialog class
                    IPSettingParam.CommType = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_COMM].Value);
                    // The dialog reads these fields. The same fields are read again after it
                    // closes, so whatever is left in them reaches the row.
                    IPSettingParam.Status = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_STATUS].Value);
                    IPSettingParam.Mac = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_MAC].Value);
                    IPSettingParam.Ip = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Value);
                    IPSettingParam.Subnet = srt_subnet;
                    IPSettingParam.Gateway = gateway;
                    IPSettingParam.HostName = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Value);
                    IPSettingParam.VenID = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_VEN_ID].Value);
                    IPSettingParam.PCode = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_PCODE].Value);
                    IPSettingParam.Rev = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_REV].Value);
                    IPSettingParam.PName = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_PNAME].Value);
                    IPSettingParam.CommType = Convert.ToString(this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_COMM].Value);

                    // Start_Up_Conf starts from the row's current mode. After the dialog, its
                    // value decides whether the row shows StoredIP or DHCPEnable.
                    IPSettingParam.DhcpMode = dhcpmode;
                    if (IPSettingParam.DhcpMode == "DHCPEnable")
                    {
                        IPSettingParam.Start_Up_Conf = CONF_CTRL_.DHCP;
                    }
                    else
                    {
                        IPSettingParam.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                    }
                    
                    DialogResult dlg_ret = form_IPSettig.ShowDialog(); 


                    //refresh display value after setting
                    string log_msg = string.Empty;
                    Action<string> lg = new Action<string>(LogMonitorAdd);
                    // No is handled like OK except for the status text, so a partly applied
                    // setting still shows the returned values.
                    if (dlg_ret == DialogResult.OK || dlg_ret == DialogResult.No)
                    {
                        this.DGV_DeviceList.Rows[index].DefaultCellStyle.ForeColor = Color.Black;
                        this.DGV_DeviceList.Rows[index].DefaultCellStyle.BackColor = Color.White;
                        //display string format in dialog are different from display format in DeviceList 
                        //IP
                        string set_ip1 = form_IPSettig.tb_IP1.Text;
                        string set_ip2 = form_IPSettig.tb_IP2.Text;
                        string set_ip3 = form_IPSettig.tb_IP3.Text;
                        string set_ip4 = form_IPSettig.tb_IP4.Text;
                        if (set_ip1.Length > 0 && set_ip1.Length < 4 && set_ip2.Length > 0 && set_ip2.Length < 4 && set_ip3.Length > 0 && set_ip3.Length < 4 && set_ip4.Length > 0 && set_ip4.Length < 4)
                        {
                            ipAddress = int.Parse(set_ip1) + "." + int.Parse(set_ip2) + "." + int.Parse(set_ip3) + "." + int.Parse(set_ip4);
                        }
                        else
                        {
                            ipAddress = set_ip1 + "." + set_ip2 + "." + set_ip3 + "." + set_ip4;
                        }
                       //SubnetMask    
                       if (form_IPSettig.rb_SubnetDefault.Checked)
                       {
                           srt_subnet = form_IPSettig.tb_Subnet.Text;
                       }
                       else
                       {
                           string sub1 = form_IPSettig.tb_Subnet1.Text;
                           string sub2 = form_IPSettig.tb_Subnet2.Text;
                           string sub3 = form_IPSettig.tb_Subnet3.Text;
                           string sub4 = form_IPSettig.tb_Subnet4.Text;
                           if (sub1.Length > 0 && sub1.Length < 4 && sub2.Length > 0 && sub2.Length < 4 && sub3.Length > 0 && sub3.Length < 4 && sub4.Length > 0 && sub4.Length < 4)
                           {
                               srt_subnet = int.Parse(sub1) + "." + int.Parse(sub2) + "." + int.Parse(sub3) + "." + int.Parse(sub4);
                           }
                           else
                           {
                               // Falls back to the default subnet text when any octet is empty or
                               // longer than three characters.
                               srt_subnet = form_IPSettig.tb_Subnet.Text;
                           }
                       }
                       //Gateway
                       if (form_IPSettig.rb_RouterDefault.Checked)
                       {
                           gateway = form_IPSettig.tb_Gateway.Text;
                       }
                       else
                       {
                           string gate1 = form_IPSettig.tb_Router1.Text;
                           string gate2 = form_IPSettig.tb_Router2.Text;
                           string gate3 = form_IPSettig.tb_Router3.Text;
                           string gate4 = form_IPSettig.tb_Router4.Text;
                           if (gate1.Length > 0 && gate1.Length < 4 && gate2.Length > 0 && gate2.Length < 4 && gate3.Length > 0 && gate3.Length < 4 && gate4.Length > 0 && gate4.Length < 4)
                           {
                               gateway = int.Parse(gate1) + "." + int.Parse(gate2) + "." + int.Parse(gate3) + "." + int.Parse(gate4);
                           }
                           else
                           {
                               gateway = string.Empty;
                           }
                       }
                       // Both fonts derive from the grid font so that only the style differs
                       // between marked and unmarked cells.
                       Font iPSubnetGT_Style_Default = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                       Font iPSubnetGT_Style_Underline = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Underline);
                       if (IPSettingParam.Subnet.Contains("[]"))
                       {
                           IPSettingParam.Subnet = IPSettingParam.Subnet.Substring(0, IPSettingParam.Subnet.Length - 2);
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.ForeColor = Color.Red;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.Font = iPSubnetGT_Style_Underline;
                       }
                       else
                       {
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.ForeColor = Color.Black;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.Font = iPSubnetGT_Style_Default;
                       }
                       if (IPSettingParam.Gateway.Contains("[]"))
                       {
                           IPSettingParam.Gateway = IPSettingParam.Gateway.Substring(0, IPSettingParam.Gateway.Length - 2);
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.ForeColor = Color.Red;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.Font = iPSubnetGT_Style_Underline;
                       }
                       else
                       {
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.ForeColor = Color.Black;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.Font = iPSubnetGT_Style_Default;
                       }
                       if (IPSettingParam.HostName.Contains("[]"))
                       {
                           IPSettingParam.HostName = IPSettingParam.HostName.Substring(0, IPSettingParam.HostName.Length - 2);
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.ForeColor = Color.Red;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.Font = iPSubnetGT_Style_Underline;
                       }
                       else
                       {
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.ForeColor = Color.Black;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.Font = iPSubnetGT_Style_Default;
                       }

                    
                       //refresh data in displayed dataTable
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Value = IPSettingParam.Ip;
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Value = IPSettingParam.Subnet;
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Value = IPSettingParam.Gateway;
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Value = IPSettingParam.HostName;

                       // Status is worked out from the typed IP and subnet, not from
                       // IPSettingParam.Ip, which was written into the IP cell above.
                       string ip_status = GetDeviceListStatus(ipAddress, srt_subnet);
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_STATUS].Value = ip_status;

                       //refresh display now time
                       string str_nowtime = string.Empty;
                       GetNowTime(ref str_nowtime);
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DISPTIME].Value = str_nowtime;
                       string commtype = (this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_COMM].Value).ToString();
                       // Rows on another network are greyed unless they were reached by HICP.
                       // AddRowToList and SetIpAndRefreshButton apply the same rule.
                       if (ip_status == "OtherNetwork" && !commtype.Contains("HICP"))
                       {
                           this.DGV_DeviceList.Rows[index].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                           this.DGV_DeviceList.Rows[index].DefaultCellStyle.ForeColor = Color.Gray;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.ForeColor = Color.Gray;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.ForeColor = Color.Gray;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.ForeColor = Color.Gray; 
                       }

                       //set storage mode
                       if (IPSettingParam.Start_Up_Conf == CONF_CTRL_.STORED_VALUE)
                       {
                           IPSettingParam.DhcpMode = "StoredIP";
                           Font style_Bold = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Bold);
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value = "StoredIP";
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Black;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.Font = style_Bold;
                           log_msg = "StartUPConfig:Stored IPMAC " + form_IPSettig.tb_MAC.Text.ToString() + " IP " + ipAddress;
                           // Posted even though this is the UI thread, so the line is appended
                           // after this handler returns.
                           this.BeginInvoke(lg, new object[] { log_msg });
                       }
                       else
                       {
                           IPSettingParam.DhcpMode = "DHCPEnable";
                           Font style_Regular = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value = "DHCPEnable";
                           // The mark cell holds exactly " ! " for DHCP rows and a single space
                           // otherwise. DGV_DeviceList_CellMouseMove shows the tooltip only for "
                           // ! ".
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ! ";
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Blue;
                           this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.Font = style_Regular;
                           log_msg = "StartUPConfig:DHCPMAC " + form_IPSettig.tb_MAC.Text.ToString() + " IP " + ipAddress; 
                           this.BeginInvoke(lg, new object[] { log_msg });
                       }

                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_VEN_ID].Value = IPSettingParam.VenID;
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_PCODE].Value = IPSettingParam.PCode;
                       // Revision is normalised, e.g. 1.2 becomes 1.002.
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_REV].Value = Format_Revision(IPSettingParam.Rev);
                       this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_PNAME].Value = IPSettingParam.PName;

                       if (dlg_ret == DialogResult.No)
                       {
                           this.toolStripStatusLabel_Status.Text = "Some parameters setting failed";
                       }
                       else
                       {
                           this.toolStripStatusLabel_Status.Text = "Parameters setting success";
                       }

                       // Restarts the DHCP scan so that DHCP messages collected before the change
                       // are discarded.
                       ClearDhcpList();
                    
                       log_msg = "IP setting success    MAC " + form_IPSettig.tb_MAC.Text.ToString() + " IP " + ipAddress; 
                       this.BeginInvoke(lg, new object[] { log_msg });
                       Tool_Logger.WriteLog(log_msg, 0); 
                    }
                    else if (dlg_ret == DialogResult.Abort)
                    {
                        //communication timeout
                        this.DGV_DeviceList.Rows[index].DefaultCellStyle.ForeColor = Color.Red;
                        // Vendor, product code, revision and name are cleared below. The address
                        // cells keep the IPSettingParam values with any [] marker stripped.
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_STATUS].Value = "Lost";
                        this.DGV_DeviceList.Rows[index].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                        Font iPStatus_Style_Default = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.ForeColor = Color.Red;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.Font = iPStatus_Style_Default;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.ForeColor = Color.Red;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.Font = iPStatus_Style_Default;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.ForeColor = Color.Red;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.Font = iPStatus_Style_Default;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Red;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.Font = iPStatus_Style_Default;
                        // Unlike the OK branch, null values are tolerated here and written to the
                        // cells as they are.
                        if (IPSettingParam.Subnet != null)
                        {
                            if (IPSettingParam.Subnet.Contains("[]"))
                            {
                                IPSettingParam.Subnet = IPSettingParam.Subnet.Substring(0, IPSettingParam.Subnet.Length - 2);
                            }
                        }
                        if (IPSettingParam.Gateway != null)
                        {
                            if (IPSettingParam.Gateway.Contains("[]"))
                            {
                                IPSettingParam.Gateway = IPSettingParam.Gateway.Substring(0, IPSettingParam.Gateway.Length - 2);
                            }
                        }
                        if (IPSettingParam.HostName != null)
                        {
                            if (IPSettingParam.HostName.Contains("[]"))
                            {
                                IPSettingParam.HostName = IPSettingParam.HostName.Substring(0, IPSettingParam.HostName.Length - 2);
                            }
                        }

                       
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Value = IPSettingParam.Ip;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Value = IPSettingParam.Subnet;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Value = IPSettingParam.Gateway;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Value = IPSettingParam.HostName;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_VEN_ID].Value = null;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_PCODE].Value = null;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_REV].Value = null;
                        this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_PNAME].Value = null;

                        this.toolStripStatusLabel_Status.Text = "Communication timeout";
                    
                        string msg = "IP setting failed    MAC " + form_IPSettig.tb_MAC.Text.ToString() + " IP " + ipAddress; 
                        this.BeginInvoke(lg, new object[] { msg });
                        Tool_Logger.WriteLog(msg, 0);
                    }
                    else if (dlg_ret == DialogResult.Ignore)
                    {
                        //ignore refresh when mac address is duplicated
                    }
                }
                // Re-evaluates IP Set and Refresh for the row's new status after every outcome.
                SetIpAndRefreshButton();
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown: SetIPAddress" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>Change the DataList of CellValue
        /// </summary>
        /// <param name="index">index of selected row</param>
        /// <param name="form_IPSettig">the form of IP_Setting</param>
        /// <returns>none</returns>
        private void SetDHCPModeMethod(int index, IP_Setting form_IPSettig)
        {
            if (form_IPSettig.cb_setStorageMode.Checked)
            {
                this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value = "DHCPEnable";
                this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ! ";
            }
            else
            {
                this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value = "StoredIP";
                this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
            }
        }

        /// <summary>Stop dhcp thread and relaunch.
        /// </summary>
        /// <param name="">none</param>
        /// <returns>none</returns>
        private void ClearDhcpList()
        {
            //restart dhcp to catch up
            int i = 0;
            // Same stop, wait up to 300 ms and restart sequence as the constructor. On timeout it
            // returns without clearing or restarting anything.
            if (GlobalValue.DHCPThreadCount == 1)
            {
                dhcpComm.StopDhcpScan();
                while (!dhcpComm.IsScanEnd() && i < 30)
                {
                    Thread.Sleep(10);
                    i++;
                }
                if (i >= 30)
                {
                    Tool_Logger.WriteLog("[ClearDhcpList]Error : DHCP scan thread stop failed", 0);
                    return;
                }
                GlobalValue.DHCPThreadCount--;
                dhcpComm.ClearDhcpMsg();
                dhcpComm.StartDhcpScan();
            }
            else if (GlobalValue.DHCPThreadCount == 0)
            {
                dhcpComm.StartDhcpScan();
            }
            else
            {
                string str_thread = "[DHCP has opend " + GlobalValue.DHCPThreadCount + " Thread!]";
                Tool_Logger.WriteLog(str_thread, LogLevel.Debug);
            }
        }
      
        /// <summary>Gets the recommand ip
        /// </summary>
        /// <param name="index">index of selected row</param>
        /// <param name="mac">mac address of selected row</param>
        /// <returns>string ip</returns>
        private string GetRecommandIP(int index, string mac)
        {
            // Order of preference: the IP listed for this MAC in DeviceList.csv when
            // LoadIpFromFile is on, otherwise the first free address from GetIPCanUse. A MAC found
            // in the file with an empty IP also falls back to GetIPCanUse. The result is empty
            // when nothing is found.
            bool bl_file = false;
            string recommendIP = string.Empty;
            string ip_from_file = string.Empty;
            string ip_allocated = string.Empty;
            // The file is looked up next to the executable.
            string path_loadip = AppDomain.CurrentDomain.BaseDirectory + "DeviceList.csv";
            // An empty subnet cell falls back to the interface subnet.
            string subnet = this.DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Value.ToString();
            if (subnet == null || subnet == string.Empty)
            {
                subnet = NetworkParam.Subnet;
            }

            if (Filter.OtherFil.LoadIpFromFile)
            {
                bl_file = GetIpFromFile(path_loadip, mac, ref ip_from_file);
                if (bl_file)
                {
                    recommendIP = ip_from_file;
                    if (recommendIP == string.Empty)
                    {
                        bool bl = GetIPCanUse(ref ip_allocated, subnet);
                        if (bl == true)
                        {
                            recommendIP = ip_allocated;
                        }
                    }
                }
                else
                {
                    bool bl = GetIPCanUse(ref ip_allocated, subnet);
                    if (bl == true)
                    {
                        recommendIP = ip_allocated;
                    }
                }
            }
            else
            {
                bool bl = GetIPCanUse(ref ip_allocated, subnet);
                if (bl == true)
                {
                    recommendIP = ip_allocated;
                }
            }
            return recommendIP;
        }

        /// <summary>Gets the ip from file
        /// </summary>
        /// <param name="">path of filelist,mac</param>
        /// <returns>bool type flag</returns>
        private bool GetIpFromFile(string path, string mac, ref string ip)
        {
            // Returns true when a line whose first field is a valid MAC equal to mac is found, and
            // ip gets its second field. Later matches overwrite earlier ones, so the last one
            // wins. A missing file or one in use gives false.
            bool bl = false;
            bool open = GlobalValue.FileIsUsed(path);
            if (!open && File.Exists(path))
            {
                // Code page 932, the same encoding SaveAsToolStripMenuItem_Click writes as
                // shift-jis.
                using (StreamReader sr = new StreamReader(path, System.Text.Encoding.GetEncoding(932)))
                {
                    string line = string.Empty;
                    // Peek returns −1 at end of file, which ends the loop.
                    while (sr.Peek() > 0)
                    {
                        line = sr.ReadLine();
                        string[] ss = line.Split(new char[] { ',' });
                        InputCheck inputCheck = new InputCheck();
                        // Lines with fewer than two fields are skipped. The MAC must match
                        // exactly, including case and separators.
                        if (ss.Length > 1)
                        {
                            bool flag_ret = inputCheck.CheckMac(ss[0]);
                            if (flag_ret == true)
                            {
                                if (ss[0] == mac)
                                {
                                    bl = true;
                                    ip = ss[1];
                                }
                            }
                        }
                    }
                }
            }
            return bl;
        }

        /// <summary>
        /// An empty IP gives NotAllocated. Otherwise the IsOneSubnet result −5 gives OtherNetwork,
        /// 2 gives Allocated, and any other code gives an empty status. HICPScanDisp uses the same
        /// mapping.
        /// </summary>
        private string GetDeviceListStatus(string ip, string subnet)
        {
            string str = string.Empty;

            if (ip == string.Empty)
            {
                str = "NotAllocated";
            }
            else
            {
                DHCP_COMM dhcpComm = new DHCP_COMM();
                int ret = dhcpComm.IsOneSubnet(ip, subnet);
                switch (ret)
                {
                    case -5:
                        str = "OtherNetwork";
                        break;
                    case 2:
                        str = "Allocated";
                        break;
                    default:
                        break;
                }
            }
            return str;
        }

        /// <summary>
        /// Devices the list_ sort compare.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewSortCompareEventArgs"/> instance containing the event data.</param>
        private void DGV_DeviceList_SortCompare(object sender, System.Windows.Forms.DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Name == "dgv_ip")
            {
                UInt32 ip1 = DataConvert.ConvertIPToUint32(e.CellValue1.ToString());
                UInt32 ip2 = DataConvert.ConvertIPToUint32(e.CellValue2.ToString());
                int ret = ip1.CompareTo(ip2);
                // Reduces the comparison to exactly −1, 0 or 1.
                e.SortResult = (ret > 0) ? 1 : ((ret < 0) ? -1 : 0);
            }
            else
            {
                e.SortResult = String.Compare(Convert.ToString(e.CellValue1),
                Convert.ToString(e.CellValue2));
            }
            e.Handled = true;
            // Set on every comparison, not only for the IP column, so any sort triggers the header
            // renumbering in RowStateChanged.
            ipColumnSort = true;
        }

        /// <summary>
        /// Handles the Click event of the Scan control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Scan_Click(object sender, System.EventArgs e)
        {
            //display button and menu item during scan
            SetBtnToolMenuDispWhenScan();

            try
            {
                // The grid and all DHCP bindings are cleared before the interface check, so a scan
                // that cannot start still leaves an empty list.
                DGV_DeviceList.Rows.Clear();
                dhcpComm.DeleteBindingAll();
                if(NetworkParam.InterfaceIP == "0.0.0.0")
                {
                    toolStripProgressBar1.Visible = false;
                    toolStripStatusLabel_Status.Text = "Network Error.";
                    MessageBox.Show("Network interrupted error.\r\nCheck network connection and try again.", "SELLEZO IP Setting Tool",MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    InitialButtonMenu();
                }
                else
                {
                    DoScan();
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:Scan" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>
        /// Locks the UI for a scan, and InitialButtonMenu undoes this when the scan finishes.
        /// itemNumHide restarts at 0 because the grid was just emptied.
        /// </summary>
        private void SetBtnToolMenuDispWhenScan()
        {
            this.toolStripButton_Scan.Enabled = false;
            this.toolStripButton_Cancel.Enabled = true;
            this.DGV_DeviceList.Enabled = false;
            this.menuStrip.Enabled = false;
            this.toolStripProgressBar1.Visible = true;
            this.toolStripStatusLabel_Status.Text = "Scanning...";
            this.toolStripButton_Network.Enabled = false;
            this.toolStripButton_Option.Enabled = false;
            this.toolStripButton_IPSet.Enabled = false;
            this.toolStripButton_Refresh.Enabled = false;
            this.toolStripStatusLabel_ItemNum.Text = "0/" + GlobalValue.DEVICE_LIST_MAX_ROW_NUM;
            itemNumHide = 0;
            this.tT_DhcpMsg.Active = false;
            this.gb_LogMonitor.Enabled = false;
        }

        private void DoScan()
        {
            DateTime scanbegin = DateTime.Now;
            object data = new object();
            // Every scan stage checks this flag, and Cancel_Click sets it to true.
            GlobalValue.ThreadStop = false;
            Task EipScanTask, HicpScanTask;
            // EIP and HICP scans run in parallel on pool threads. Both receive the same data
            // object, but neither reads it.
            EipScanTask = Task.Factory.StartNew(DoEtherNetScan, data);
            HicpScanTask = Task.Factory.StartNew(DoHICPScan, data);

            List<Task> taskList = new List<Task>();
            taskList.Add(EipScanTask);
            taskList.Add(HicpScanTask);

            //ロックするとダイアログが出たときにタイマーやイベントの起動ができなくなるので止まってしまう
            Task.Factory.StartNew(x =>
            {
                // DHCP and ARP rows are posted only after both broadcast scans have queued theirs.
                // A later DHCP or ARP row with a MAC already shown therefore does not replace an
                // EIP or HICP row.
                Task.WaitAll(taskList.ToArray());
                // After a cancel, DHCP and ARP are skipped, but the buttons are still reset below.
                if (!GlobalValue.ThreadStop)
                {
                    DHCPScan();
                    ARPScan();
                }

                // DataGridVIewDisp drops rows once ThreadStop is true. The 500 ms pause gives rows
                // already posted with BeginInvoke time to be added before the flag is set.
                Thread.Sleep(500);
                GlobalValue.ThreadStop = true;

                Action ib = new Action(InitialButtonMenu);
                // InitialButtonMenu touches controls, so it is posted to the UI thread.
                this.BeginInvoke(ib);

                DateTime nowtime = DateTime.Now;

                TimeSpan datetime = nowtime - scanbegin;
                string msg = "Do scan ,timespan:" + datetime;
                Tool_Logger.WriteLog(msg, LogLevel.Debug);

            }, null);
        }

        /// <summary>Start the timer
        /// </summary>
        /// <param name="">none</param>
        /// <returns>none</returns>
        private void TimerStart()
        {
            GlobalValue.ThreadStop = false;
            scanTime = 0;

            this.form_timer.Start();
        }

        /// <summary>
        /// Handles the Tick event of the Form_timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Form_timer_Tick(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>data_convert for EIP
        /// </summary>
        /// <param name="object">byte[] eip_get_Device_List[i]</param>
        /// <returns>none</returns>
        private void GetParamAndDisp(object eip_Device)
        {
            // Runs on its own pool task per EIP device. It queries the interface configuration,
            // then the host name, then hardware mode and startup configuration. A timeout (−2)
            // skips all later queries, and a cancel skips them as if they had timed out. The row
            // is built here but added only on the UI thread.
            DISP_PARA_ param = (DISP_PARA_)eip_Device;
            EIP_IF_CONF_ ifConf = new EIP_IF_CONF_();
            bool dhcp_mode = false;
            uint start_conf = 0;
            string hostname = string.Empty;
            bool timeout = false;
            string msg_str = string.Empty;
            EIP_COMM eipComm = new EIP_COMM();
           
            Action<string> lg = new Action<string>(LogMonitorAdd);
            DataGridViewRow row = new DataGridViewRow();
            string subnet = string.Empty;
            string gateway = string.Empty;
            string host_name = string.Empty;

            try
            {
                int ret_if, ret_host, ret_hw, ret_conf;

                //IP_Address Subnet_Mask Gateway_Address
                if (!GlobalValue.ThreadStop)
                {
                    // 1 means success and −2 a timeout. Any other value is a plain failure that
                    // leaves the fields empty and lets the later queries run.
                    ret_if = eipComm.GetNetworkParam(param.Ip, ref ifConf);
                    if (ret_if == 1)
                    {
                        subnet = ifConf.StrNetworkMask;
                        gateway = ifConf.StrGatewayAddress;
                        msg_str = "Get Interface Configuration Success    MAC " + param.Mac + " IP " + param.Ip;
                    }
                    else
                    {
                        if (ret_if == -2)
                        {
                            timeout = true;
                        }
                        msg_str = "Get Interface Configuration Failed    MAC " + param.Mac + " IP " + param.Ip;
                    }
                    this.BeginInvoke(lg, new object[] { msg_str });
                    Tool_Logger.WriteLog(msg_str, 0);
                }
                else
                {
                    // A skipped query is recorded as −2 so the summary below reports a timeout.
                    ret_if = -2;
                    msg_str = "Get Interface Config timeout   MAC " + param.Mac + " IP " + param.Ip;
                    Tool_Logger.WriteLog(msg_str, 0);
                }

                //Get HostName
                if (!GlobalValue.ThreadStop && !timeout)
                {
                    ret_host = eipComm.GetHostName(param.Ip, ref hostname);
                    if (ret_host == 1)
                    {
                        host_name = hostname;
                        msg_str = "Get Hostname Success    MAC " + param.Mac + " IP " + param.Ip;
                    }
                    else
                    {
                        if (ret_host == -2)
                        {
                            timeout = true;
                        }
                        msg_str = "Get Hostname Failed    MAC " + param.Mac + " IP " + param.Ip;
                    }
                    this.BeginInvoke(lg, new object[] { msg_str });
                    Tool_Logger.WriteLog(msg_str, 0);
                }
                else
                {
                    ret_host = -2;
                    msg_str = "Get hostname timeout   MAC " + param.Mac + " IP " + param.Ip;
                    Tool_Logger.WriteLog(msg_str, 0);
                }

                //Get io_config_para
                if (!GlobalValue.ThreadStop && !timeout)
                {
                    ret_hw = eipComm.GetHWStatus(param.Ip, ref dhcp_mode);
                    // Both queries always run together. Only the message chosen below depends on
                    // their results.
                    ret_conf = eipComm.GetStartUpConf(param.Ip, ref start_conf);

                    //to display
                    if (ret_hw == 1 && dhcp_mode)
                    { 
                        msg_str = "Get configuration capability success : hardware mode    MAC " + param.Mac + " IP " + param.Ip;
                    }
                    else if ((ret_conf == 1) && (start_conf == Convert.ToUInt32(CONF_CTRL_.STORED_VALUE)))
                    {
                        msg_str = "Get startup configuration success : stored value    MAC:" + param.Mac + " IP:" + param.Ip;
                    }
                    else
                    {
                        msg_str = "Get startup configuration success : DHCP    MAC " + param.Mac + " IP " + param.Ip;
                    }

                    this.BeginInvoke(lg, new object[] { msg_str });
                    Tool_Logger.WriteLog(msg_str, 0);
                }
                else
                {
                    ret_hw = -2;
                    ret_conf = -2;
                    msg_str = "Get startup configuration timeout   MAC " + param.Mac + " IP " + param.Ip;
                    Tool_Logger.WriteLog(msg_str, 0);
                }

                bool error_timeout = false;
                if ( ret_hw == -2 || ret_conf == -2 || ret_if == -2 || ret_host == -2)
                {
                    error_timeout = true;
                    msg_str = "Scan Timeout ! MAC " + param.Mac + " IP " + param.Ip;
                    this.BeginInvoke(lg, new object[] { msg_str });
                    Tool_Logger.WriteLog(msg_str, 0);
                }

                param.Subnet = subnet;
                param.Gateway = gateway;
                param.Hostname = host_name;
                param.Start_Up_Conf = (CONF_CTRL_)start_conf;

               
                // Cells must be added in the designer's column order: mark, MAC, IP, subnet,
                // gateway, host name, status, vendor, product code, revision, product name,
                // company, comm type, time, mode and comment, 16 cells in all. The
                // GlobalValue.COLUMN_* indexes used below rely on this order.
                row.Cells.Add(new DataGridViewTextBoxCell { Value = String.Empty });   //storage
                row.Cells.Add(new DataGridViewTextBoxCell { Value = param.Mac });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = param.Ip });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = param.Subnet});
                row.Cells.Add(new DataGridViewTextBoxCell { Value = param.Gateway });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = param.Hostname });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = "Allocated" });       //Staus

                string venid_str = param.VenID;
                //SELLEZO
                if (venid_str == "7")
                {
                    venid_str = "7(SELLEZO)";
                }
                row.Cells.Add(new DataGridViewTextBoxCell { Value = venid_str });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = param.PCode });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = param.Rev });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = param.PName });
                string str_company = MacSort(param.Mac);
                row.Cells.Add(new DataGridViewTextBoxCell { Value = str_company });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = "EIP" });

                string now_time = string.Empty;
                GetNowTime(ref now_time);

                row.Cells.Add(new DataGridViewTextBoxCell { Value = now_time });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = "StoredIP" });
                Font iPStatus_Style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                // The mode cell starts as StoredIP. A stored value keeps it with a bold black IP.
                // Any other value turns it into DHCPEnable with a blue IP and the " ! " mark.
                // Hardware mode then overrides both with HardwareSwitch and a grey row.
                if (param.Start_Up_Conf == CONF_CTRL_.STORED_VALUE)
                {
                    iPStatus_Style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Bold);
                    row.Cells[GlobalValue.COLUMN_DHCPMODE].Value = "StoredIP";
                    row.Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                    row.Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Black;
                    
                }
                else
                {
                    row.Cells[GlobalValue.COLUMN_DHCPMODE].Value = "DHCPEnable";
                    row.Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ! ";
                    row.Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Blue;
                }
                if (dhcp_mode)
                {
                    row.Cells[GlobalValue.COLUMN_DHCPMODE].Value = "HardwareSwitch";
                    row.Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                    row.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                    row.DefaultCellStyle.ForeColor = Color.Gray;
                    row.Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Gray;
                }
                // The font is set last, so a stored-value row keeps its bold IP even when hardware
                // mode greys it.
                row.Cells[GlobalValue.COLUMN_IP].Style.Font = iPStatus_Style;

                row.Cells.Add(new DataGridViewTextBoxCell { Value = String.Empty }); 

                Action<DataGridViewRow> dr = new Action<DataGridViewRow>(DataGridVIewDisp);
                // Rows may only be added on the UI thread. Posting them also means the
                // duplicate-MAC check in DataGridVIewDisp never runs for two tasks at once.
                this.BeginInvoke(dr, new object[] { row });

            }
            catch(System.Exception ex)
            {
                msg_str = "An exception was thrown: EIP2 thread" + ex.ToString();
                Tool_Logger.WriteLog(msg_str, 0);
            }
            finally
            {
                // Each task has its own EIP_COMM and closes it even after an exception.
                eipComm.CloseEip();
            }
        }

        /// <summary>data_convert for EIP
        /// </summary>
        /// <param name="byte">byte[] eip_get_Device_List[i]</param>
        /// <returns>none</returns>
        private void OtherEipViewDisp(string mac, string ip, string subnetmask, string gateway, string hostname, bool hw_status, uint start_up_conf, bool err_timeout)
        {
            try
            {
                if (subnetmask == "0.0.0.0")
                {
                    subnetmask = string.Empty;
                }
                if (gateway == string.Empty || gateway == null)
                {
                    gateway = "0.0.0.0";
                }

                AddEipOtherToList(mac, ip, subnetmask, gateway, hostname, hw_status, start_up_conf, err_timeout);
            }
            catch (System.Exception ex)
            {
                string msg = "An Exception was thrown:" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>
        /// Merges one scanned row into the grid on the UI thread. A new MAC is appended. For a MAC
        /// already shown, an HICP or EIP row overwrites the existing one, a DHCP row overwrites
        /// only an ARP row, and anything else is dropped. Nothing happens once ThreadStop is set.
        /// </summary>
        private void DataGridVIewDisp(DataGridViewRow row)
        {
            //scan cancel
            try
            {
                if (!GlobalValue.ThreadStop)
                {
                    // Once the grid holds GlobalValue.DEVICE_LIST_MAX_ROW_NUM rows, new rows are
                    // discarded and rows already shown are not updated either.
                    int old_row_num = DGV_DeviceList.Rows.Count;
                    if (old_row_num == 0)
                    {
                        AddRowToList(row);
                    }
                    else if (old_row_num < GlobalValue.DEVICE_LIST_MAX_ROW_NUM)
                    {
                        // A row is appended only after the comparison with the last grid row, so
                        // every existing row has been checked first.
                        for (int i = 0; i < DGV_DeviceList.Rows.Count; i++)
                        {
                            //mac_listDeviceListRow and row
                            string old_mac_str = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_MAC].Value.ToString();
                            string new_mac_str = row.Cells[GlobalValue.COLUMN_MAC].Value.ToString();

                            string type_new = row.Cells[GlobalValue.COLUMN_COMM].Value.ToString();  //"DHCP"
                            string type_old = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_COMM].Value.ToString(); //"HICP"

                            // MACs must match exactly, so the same device reported in a different
                            // case or format by two protocols gets two rows.
                            if (string.Equals(old_mac_str, new_mac_str))
                            {
                                if (type_new.Contains("HICP") || type_new == "EIP")
                                {
                                    CoverRowToList(row, i);
                                }

                                if (type_new == "DHCP" && type_old == "ARP")
                                {
                                    CoverRowToList(row, i);
                                }

                                break;
                            }
                            else
                            {
                                if (i == DGV_DeviceList.Rows.Count - 1)         //not the same mac again
                                {
                                    AddRowToList(row);
                                    break;
                                }
                            }
                        }
                    }
                    //display num
                    int new_row_num = DGV_DeviceList.Rows.Count;
                    // The count includes hidden rows.
                    this.toolStripStatusLabel_ItemNum.Text = new_row_num.ToString() + "/" + GlobalValue.DEVICE_LIST_MAX_ROW_NUM;
                    DGV_DeviceList.ClearSelection();
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An Exception was thrown:" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>
        /// Appends a new row. It formats the revision, applies the filters and greys ARP rows,
        /// non-HICP rows on another network and rows of the two non-vendor company values. A row
        /// with an IP then gets a DHCP binding, except for the host's own interface MAC.
        /// </summary>
        private void AddRowToList(DataGridViewRow row)
        {
            string mac = string.Empty, ipaddress = string.Empty, device_status = string.Empty, scan_commtype = string.Empty, company = string.Empty;
            string subnet = string.Empty, gateway = string.Empty, hostname = string.Empty; 
            try
            {
                mac = Convert.ToString(row.Cells[GlobalValue.COLUMN_MAC].Value);
                ipaddress = Convert.ToString(row.Cells[GlobalValue.COLUMN_IP].Value);
                device_status = row.Cells[GlobalValue.COLUMN_STATUS].Value.ToString();
                scan_commtype = row.Cells[GlobalValue.COLUMN_COMM].Value.ToString();
                company = row.Cells[GlobalValue.COLUMN_COMPA].Value.ToString();
                subnet = String.Empty;
                gateway = String.Empty;
                hostname = String.Empty;
                string rev = row.Cells[GlobalValue.COLUMN_REV].Value.ToString();
                row.Cells[GlobalValue.COLUMN_REV].Value = Format_Revision(rev);

                // ARP rows carry no subnet, gateway or host name, so those stay empty for the
                // binding.
                if (scan_commtype != "ARP")
                {
                    subnet = Convert.ToString(row.Cells[GlobalValue.COLUMN_SUBNET].Value);
                    // A single space is too short for the subnet check in AddDataBase (more than 8
                    // characters), so no subnet is set.
                    if (subnet == "0.0.0.0")
                    {
                        subnet = " ";
                    }
                    gateway = Convert.ToString(row.Cells[GlobalValue.COLUMN_GATEWAY].Value);
                    hostname = Convert.ToString(row.Cells[GlobalValue.COLUMN_HOSTNAME].Value);
                }

                // Must run before Rows.Add, because the header number it writes counts the rows
                // already in the grid plus one.
                SetRowVisable(row);

                // && binds tighter than ||. OtherNetwork greys a row only when it did not come
                // from HICP, while ARP and the two company values grey it in every case.
                if (scan_commtype == "ARP" || device_status == "OtherNetwork" && !scan_commtype.Contains("HICP") || company == "HMS" || company == "OTHER")
                {
                    row.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                    row.DefaultCellStyle.ForeColor = Color.Gray;
                }
 
                DGV_DeviceList.Rows.Add(row);

                string msg = "add one row" + row.Cells[GlobalValue.COLUMN_IP].Value.ToString() + " " + row.Cells[GlobalValue.COLUMN_STATUS].Value.ToString() + " " + row.Cells[GlobalValue.COLUMN_COMM].Value.ToString() + 
                    " subnet:" + subnet + " gateway:" + gateway + " hostname:" + hostname;
                Tool_Logger.WriteLog(msg, 0);

                //add to mac_list
                if (row.Cells[GlobalValue.COLUMN_IP].Value.ToString() != string.Empty)
                {
                    string interface_mac = NetworkParam.InterfaceMAC.ToString();
                    // InterfaceMAC is read as 12 hex digits without separators and reformatted to
                    // the scanned form, e.g. 001122334455 becomes 00:11:22:33:44:55. Fewer than 12
                    // characters make Substring throw.
                    string str_after_format = interface_mac.Substring(0, 2) + ":" + interface_mac.Substring(2, 2) + ":" + interface_mac.Substring(4, 2) + ":" + interface_mac.Substring(6, 2) + ":" + interface_mac.Substring(8, 2) + ":" + interface_mac.Substring(10, 2);

                    if (mac != str_after_format)
                    {
                        AddDataBase(mac, ipaddress, subnet, gateway, hostname);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string msg = "AddRowToList an Exception was thrown :" + ex.ToString(); 
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        private int GetItemNum()
        {
            int itemnum = 0;
            itemnum = DGV_DeviceList.Rows.Count - itemNumHide;
            return itemnum;
        }

        private void AddDataBase(string mac, string ip, string subnet, string gateway, string hostname)
        {
            //Add to bindingdatabase
            string msg = string.Empty;
            if (ip != string.Empty)
            {
                int ret_cbd = dhcpComm.CreateBinding(mac, ip, hostname);
                msg = "Create Binding " + ret_cbd.ToString() + " MAC: " + mac + " IP: " + ip; 
                Tool_Logger.WriteLog(msg, 0);

                //subnet
                if (subnet.Length > 8)
                {
                    int ret_ss = dhcpComm.SetSubnetForBinding(subnet, mac);
                    msg = "Set Subnet " + ret_ss.ToString() + " MAC: " + mac + " Subnet: " + subnet; 
                    Tool_Logger.WriteLog(msg, 0);
                }

                //gateway
                if (gateway.Length > 6)
                {
                    int ret_sg = dhcpComm.SetGatewayForBinding(gateway, mac);
                    msg = "Set Gateway " + ret_sg.ToString() + " MAC: " + mac + " Gateway: " + gateway; 
                    Tool_Logger.WriteLog(msg, 0);
                }

                //hostname
                if (hostname != string.Empty)
                {
                    int ret_sh = dhcpComm.SetHostNameForBinding(hostname, mac);
                    msg = "Set Hostname " + ret_sh.ToString() + " MAC: " + mac + " HostName: " + hostname; 
                    Tool_Logger.WriteLog(msg, 0);
                }
            }
        }

        private void AddEipOtherToList(string mac, string ip, string subnetmask, string gateway, string hostname, bool hw_status, uint start_up_conf, bool error_timeout)
        {
            string str = string.Empty;
            string compare_mac = string.Empty;
            for (int i = 0; i < DGV_DeviceList.Rows.Count; i++)
            {
                compare_mac = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_MAC].Value.ToString();
                string comm_type = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_COMM].Value.ToString();
                string iPstatus = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_STATUS].Value.ToString();
                string company = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_COMPA].Value.ToString();
                if (string.Equals(mac, compare_mac))
                {
                    if (error_timeout)
                    {
                        //mac exists in table and communication is failed          
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_STATUS].Value = "Lost";
                        DGV_DeviceList.Rows[i].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                        DGV_DeviceList.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Red;
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_VEN_ID].Value = null;
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_PCODE].Value = null;
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_REV].Value = null;
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_PNAME].Value = null;
                    }
                    else
                    {
                        //mac exists in table and communication is successful
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_SUBNET].Value = subnetmask;
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_GATEWAY].Value = gateway;
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_HOSTNAME].Value = hostname;
                        if (start_up_conf == Convert.ToUInt32(CONF_CTRL_.DHCP))
                        {
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_DHCPMODE].Value = "DHCPEnable";
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ! ";
                            Font iPStatus_Style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IP].Style.Font = iPStatus_Style;
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Blue;
                        }
                        else
                        {
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_DHCPMODE].Value = "StoredIP";
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                            Font iPStatus_Style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Bold);
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IP].Style.Font = iPStatus_Style;
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Black;
                        }

                        string nowtime = string.Empty;
                        GetNowTime(ref nowtime);
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_DISPTIME].Value = nowtime;

                        if (hw_status)
                        {
                            DGV_DeviceList.Rows[i].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                            DGV_DeviceList.Rows[i].DefaultCellStyle.ForeColor = Color.Gray;
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_DHCPMODE].Value = "HardwareSwitch";
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Gray;
                            DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                        }

                        if (company == "HMS" || company == "OTHER")
                        {
                            DGV_DeviceList.Rows[i].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                            DGV_DeviceList.Rows[i].DefaultCellStyle.ForeColor = Color.Gray;
                        }
                        
                        string rev = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_REV].Value.ToString();
                        DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_REV].Value = Format_Revision(rev);
                        AddDataBase(mac, ip, subnetmask, gateway, hostname);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Overwrites the grid row at index with the non-empty cells of row. A HardwareSwitch mode
        /// already shown is kept. If the existing row came from HICP, its comm type is kept and
        /// only a HardwareSwitch mode is taken over. All of this happens only when row has exactly
        /// GlobalValue.COLUMN_NUM cells.
        /// </summary>
        private void CoverRowToList(DataGridViewRow row, int index)
        {
            string info = "CoverRowToList:IP " + row.Cells[GlobalValue.COLUMN_IP].Value.ToString();
            Tool_Logger.WriteLog(info, 0);

            string ip = string.Empty; 
 
             string company = row.Cells[GlobalValue.COLUMN_COMPA].Value.ToString();
             if (company == "HMS" || company == "OTHER")
             {
                 row.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                 row.DefaultCellStyle.ForeColor = Color.Gray;
             }

            string rev = row.Cells[GlobalValue.COLUMN_REV].Value.ToString();
            row.Cells[GlobalValue.COLUMN_REV].Value = Format_Revision(rev);
            if (row.Cells.Count == GlobalValue.COLUMN_NUM)
            {
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    string str = row.Cells[i].Value.ToString();
                    if (str == null) { str = string.Empty; }
                    string str_old = DGV_DeviceList.Rows[index].Cells[i].Value.ToString();
                    if (i == GlobalValue.COLUMN_COMM && str_old.Contains("HICP"))
                    {
                        //do nothing, this device is only scanned on eip
                        //eip and hicp get the same mac address set on hardware
                        string str_mode = row.Cells[GlobalValue.COLUMN_DHCPMODE].Value.ToString();
                        if (str_mode == "HardwareSwitch")
                        {
                            DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value = str_mode;
                            DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                            DGV_DeviceList.Rows[index].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                            DGV_DeviceList.Rows[index].DefaultCellStyle.ForeColor = Color.Gray;
                            DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Gray;
                        }
                    }
                    else
                    {
                        // Empty cells never erase values already shown. A DHCP row replacing an
                        // ARP row therefore keeps the ARP IP.
                        if (str != string.Empty && str != null)
                        {
                            //str_old is the original ip, if diff, modify to display table
                            //this row is showed bold in original display.
                            string str_mode = DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value.ToString();

                            // The mode is read before this cell is written, so a HardwareSwitch
                            // already shown survives a new mode value.
                            DGV_DeviceList.Rows[index].Cells[i].Value = str;

                            if (i == GlobalValue.COLUMN_DHCPMODE && str_mode == "HardwareSwitch")
                            {
                                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value = str_mode;
                                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                                DGV_DeviceList.Rows[index].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                                DGV_DeviceList.Rows[index].DefaultCellStyle.ForeColor = Color.Gray;
                                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Gray;
                            }
                        }
                        if (i == GlobalValue.COLUMN_IP)
                        {
                            ip = str;
                        }
                    }
                }
                // The IP font, bold for stored addresses, is taken from the new row only when that
                // row brought an IP.
                if (ip != null && ip != string.Empty)
                {
                    DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.Font = row.Cells[GlobalValue.COLUMN_IP].Style.Font;
                }
            }
        }

        /// <summary>Set the row visible
        /// </summary>
        /// <param name="">DataGridViewRow row</param>
        /// <returns>none</returns>
        private void SetRowVisable(DataGridViewRow row)
        {
            // A row is visible only if both its status and its company pass the filters. Values
            // not listed pass. A hidden row raises itemNumHide. A visible row gets a 1-based
            // number counting only visible rows, e.g. with 5 rows in the grid and 2 hidden, it
            // gets 4.
            bool _df = true;

            //Status
            string _s = row.Cells[GlobalValue.COLUMN_STATUS].Value.ToString();
 
            switch (_s)
            {
                case "NotAllocated":
                    _df = _df && Filter.StaFil.NotAlloc;
                    break;
                case "Allocated":
                    _df = _df && Filter.StaFil.Alloc;
                    break;
                case "Lost":
                    _df = _df && Filter.StaFil.Lost;
                    break;
                case "OtherNetwork":
                    _df = _df && Filter.StaFil.OtherNet;
                    break;
                case "ARP":
                    _df = _df && Filter.StaFil.Arp;
                    break;
            }

            _s = row.Cells[GlobalValue.COLUMN_COMPA].Value.ToString();
            switch (_s)
            {
                case "SELLEZO":
                    _df = _df && Filter.MacFil.Sellezo;
                    break;
                case "HMS":
                    _df = _df && Filter.MacFil.Hms;
                    break;
                case "OTHER":
                    _df = _df && Filter.MacFil.Oth;
                    break;
            }

            row.Visible = _df;
            if (!_df)
            {
                itemNumHide++;
            }
            else
            {
                row.HeaderCell.Value = ((DGV_DeviceList.Rows.Count - itemNumHide) + 1).ToString();

            }
        }
     
        /// <summary>Scan all hicp devices and set hicpList.
        /// </summary>
        /// <param name="">none</param>
        /// <returns>none</returns>
        private void DoHICPScan(object data)
        {
            // Collects first and builds rows afterwards, so hicp_Device_List is complete before
            // any row is posted.
            HICPScan(data);
            HICPScanDisp();
        }

        private void HICPScan(object data)
        {
            string msg = string.Empty;
            string now_time = string.Empty;
            string commtype = string.Empty;
            bool dhcpmode = true;

            HICP_COMM hicpComm = new HICP_COMM();
            Action<string> lg = new Action<string>(LogMonitorAdd);
            try
            {
                //get devicelist by hicp
                List<HICP_MODULE_INFO_> hicp_listInfo = new List<HICP_MODULE_INFO_>();
                // 1 means devices were found and −3 a port conflict. Anything else is reported as
                // no target.
                int ret_hm = hicpComm.SCAN(ref hicp_listInfo);
                // Cleared after the scan call, so a failed scan also empties the previous results.
                hicp_Device_List.Clear();
                if (ret_hm == 1)
                {
                    for (int i = 0; i < hicp_listInfo.Count; i++)
                    {
                        // Entries with an empty MAC are skipped, and a cancel skips all remaining
                        // entries.
                        if (hicp_listInfo[i].StrMac != string.Empty && !GlobalValue.ThreadStop)
                        {
                            DISP_PARA_ param = new DISP_PARA_();
                            param.Mac = hicp_listInfo[i].StrMac;
                            param.Ip = hicp_listInfo[i].StrIp;
                            dhcpmode = hicp_listInfo[i].BDhcpEnable;
                            param.Subnet = hicp_listInfo[i].StrSubnetMask;
                            param.Gateway = hicp_listInfo[i].StrGateway;
                            param.Hostname = hicp_listInfo[i].StrHostName;
                            param.Status = " ";
                            param.VenID = " ";
                            param.PCode = " ";
                            param.Rev = hicp_listInfo[i].StrModuleVer;
                            param.PName = hicp_listInfo[i].StrProductName;
                            param.Company = MacSort(hicp_listInfo[i].StrMac);
                            param.Comment = String.Empty;
                            // Protocol 2.00 gives HICP2 and 1.00 gives HICP. Any other version
                            // keeps the comm type of the previous entry, or an empty one for the
                            // first. Other checks use Contains("HICP"), so both variants count as
                            // HICP.
                            if (hicp_listInfo[i].StrProtocolVer == "2.00")
                            {
                                commtype = "HICP2";
                            }
                            else if (hicp_listInfo[i].StrProtocolVer == "1.00")
                            {
                                commtype = "HICP";
                            }
                            param.CommType = commtype;
                            // DHCP-enabled devices get the " ! " mark, the same as DHCPEnable rows
                            // elsewhere.
                            if (dhcpmode)
                            {
                                param.Start_Up_Conf = CONF_CTRL_.DHCP;
                                param.IPStorageMark = " ! ";
                            }
                            else
                            {
                                param.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                                param.IPStorageMark = " ";
                            }
                            GetNowTime(ref now_time);
                            param.NowTime = now_time;
                           
                            hicp_Device_List.Add(param);

                            msg = "Scan Success by HICP     MAC " + hicp_listInfo[i].StrMac + " IP " + hicp_listInfo[i].StrIp; 
                            this.BeginInvoke(lg, new object[] { msg });
                            Tool_Logger.WriteLog(msg, 0);
                        }
                    }
                }
                else
                {
                    if(ret_hm == -3)
                    {
                        msg = "HICP port conflict !";
                    }
                    else
                    {
                        msg = "No HICP target !"; 
                    }
                    this.BeginInvoke(lg, new object[] { msg });
                    Tool_Logger.WriteLog(msg, 0);
                }
            }
            catch(Exception ex)
            {
                msg = "An exception was thrown:HICP Scan" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        private void HICPScanDisp()
        {
            Action<DataGridViewRow> dg;
            DataGridViewRow row;
            int size = hicp_Device_List.Count;
            try
            {
                // Builds 16 cells in column order. Status is derived from IP and subnet as in
                // GetDeviceListStatus. The vendor, product code, revision and product name cells
                // stay empty for HICP rows.
                for (int i = 0; i < size; i++)
                {
                    row = new DataGridViewRow();
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = " " });   //storage
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = hicp_Device_List[i].Mac });
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = hicp_Device_List[i].Ip });
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = hicp_Device_List[i].Subnet });
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = hicp_Device_List[i].Gateway });

                    // A null host name is shown as empty.
                    if (hicp_Device_List[i].Hostname != null )
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = hicp_Device_List[i].Hostname });
                    else     
                        row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty});

                    //IPStatus
                    string ip = hicp_Device_List[i].Ip;
                    string device_status = string.Empty;
                    if (ip == string.Empty)
                    {
                        device_status = "NotAllocated";
                    }
                    else
                    {
                        DHCP_COMM dhcpComm = new DHCP_COMM();
                        int ret = dhcpComm.IsOneSubnet(hicp_Device_List[i].Ip, hicp_Device_List[i].Subnet);
                        switch (ret)
                        {
                            case -5:
                                device_status = "OtherNetwork";
                                break;
                            case 2:
                                device_status = "Allocated";
                                break;
                            default:
                                device_status = string.Empty;
                                break;
                        }
                    }

                    row.Cells.Add(new DataGridViewTextBoxCell { Value = device_status });     //IP status
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //venid
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //pcode
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //version
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //pname
                    string company = MacSort(hicp_Device_List[i].Mac);
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = company });     //company
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = hicp_Device_List[i].CommType });     //commtype

                    row.Cells.Add(new DataGridViewTextBoxCell { Value = hicp_Device_List[i].NowTime });     //displaytime
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = "StoredIP" });     //dhcpMode
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //comment

                    Font iPStatus_Style;
                    CONF_CTRL_ conf = hicp_Device_List[i].Start_Up_Conf;
                    if (conf == CONF_CTRL_.STORED_VALUE)
                    {
                        iPStatus_Style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Bold);
                        row.Cells[GlobalValue.COLUMN_DHCPMODE].Value = "StoredIP";
                        row.Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                        row.Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Black;
                    }
                    else
                    {
                        iPStatus_Style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                        row.Cells[GlobalValue.COLUMN_DHCPMODE].Value = "DHCPEnable";
                        row.Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ! ";
                        row.Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Blue;
                    }
                    row.Cells[GlobalValue.COLUMN_IP].Style.Font = iPStatus_Style;
                    dg = new Action<DataGridViewRow>(DataGridVIewDisp);
                    this.BeginInvoke(dg, new object[] { row });
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:HICPScanDisp" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>data_convert for EIP
        /// </summary>
        /// <param name="object">byte[] eip_get_Device_List[i]</param>
        /// <returns>none</returns>
        private void DoEtherNetScan(object data)
        {
            // Exceptions from either step are logged here, because EtherNetScan has no catch of
            // its own.
            try
            {
                EtherNetScan(data);

                EtherNetScanDisp();
            }
            catch (System.Exception ex)
            {
                string msg = "An Exception was thrown  " + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>EIP socket connection and get data to display.
        /// </summary>
        /// <param name="">data</param>
        /// <returns>none</returns>
        private void EtherNetScan(object data)
        {
            string msg = string.Empty;
            string company = string.Empty;

            EIP_COMM eipComm = new EIP_COMM();

            List<EIP_LIST_IDENT_> eip_listInfo = new List<EIP_LIST_IDENT_>();
            try
            {
                //Get EIP BrocastList
                int ret_bl = eipComm.ListIdentBCast(ref eip_listInfo);

                Action<string> lg = new Action<string>(LogMonitorAdd);
                // The previous results are cleared only after the broadcast has returned.
                mac_listIdent.Clear();
                eip_Device_List.Clear();
                if (ret_bl == 1)
                {
                    msg = "EtherNet/IP List Identity Success !";
                    for (int i = 0; i < eip_listInfo.Count; i++)
                    {
                        // Entries with an empty MAC are skipped, and a cancel skips all remaining
                        // entries.
                        if (eip_listInfo[i].StrMacAddr != string.Empty && !GlobalValue.ThreadStop)
                        {
                            //set some paramaters
                            DISP_PARA_ param = new DISP_PARA_();
                            param.Mac = eip_listInfo[i].StrMacAddr;
                            param.Ip = eip_listInfo[i].StrSinAddr;
                            // Placeholders only, which GetParamAndDisp later fills per device.
                            param.Subnet = " ";
                            param.Gateway = " ";
                            param.Hostname = " ";
                            param.Status = " ";
                            if (eip_listInfo[i].StrVendorId == "7")
                            {
                                param.VenID = "7(SELLEZO)";
                            }
                            else 
                            {
                                param.VenID = eip_listInfo[i].StrVendorId;
                            }
                            param.PCode = eip_listInfo[i].StrProductCode;
                            param.Rev = eip_listInfo[i].StrRevision;
                            param.PName = eip_listInfo[i].StrProductName;

                            param.Company = MacSort(eip_listInfo[i].StrMacAddr);

                            param.CommType = "EIP";
                            // DHCP is the default until GetParamAndDisp reads the startup
                            // configuration.
                            param.Start_Up_Conf = CONF_CTRL_.DHCP;
                            param.IPStorageMark = " ! ";
                            param.NowTime = " ";
                            param.Comment = string.Empty;
                            eip_Device_List.Add(param);
                   
                            msg = "Scan Success by EIP     MAC " + eip_listInfo[i].StrMacAddr + " IP " + eip_listInfo[i].StrSinAddr;
                            this.BeginInvoke(lg, new object[] { msg });
                            Tool_Logger.WriteLog(msg, 0);
                        }
                    }
                }
                else
                {
                    msg = "No EtherNet/IP target !";
                    this.BeginInvoke(lg, new object[] { msg });
                    Tool_Logger.WriteLog(msg, 0);
                }
            }
            finally
            {
                eipComm.CloseEip();
            }
        }

        private void EtherNetScanDisp() 
        {
            // Starts one task per device, so the devices are queried in parallel. Waiting keeps
            // DoScan from moving on to DHCP and ARP before every EIP row is posted.
            int size = eip_Device_List.Count;
            List<Task> taskList = new List<Task>();
            for (int i = 0; i < size; i++)
            {
                Task eipTask = Task.Factory.StartNew(GetParamAndDisp, eip_Device_List[i]);
                taskList.Add(eipTask);
            }
            if (taskList.Count > 0)
            {
                Task.WaitAll(taskList.ToArray());
            }
        }

        private void DHCPScan()
        {
            try
            {
                // mac_list is emptied first, so GetDhcpMacList takes the result exactly as
                // returned. Unlike ClearDhcpList, the results are read between the stop and the
                // restart.
                mac_list.Clear();
                int i = 0;
                if (GlobalValue.DHCPThreadCount == 1)
                {
                    dhcpComm.StopDhcpScan();
                    while (!dhcpComm.IsScanEnd() && i < 30)
                    {
                        Thread.Sleep(10);
                        i++;
                    }

                    if (i >= 30)
                    {
                        Tool_Logger.WriteLog("[DHCPScan]Error : DHCP scan thread stop failed", 0);
                        // On timeout no result is read and the scan is not restarted.
                        return;
                    }

                    GlobalValue.DHCPThreadCount--;

                    string msg = string.Empty;
                    Action<string> lg = new Action<string>(LogMonitorAdd);

                    GetDhcpMacList();
                    if (mac_list.Count == 0)
                    {
                        msg = "No DHCP target ! ";
                        this.BeginInvoke(lg, new object[] { msg });
                        Tool_Logger.WriteLog(msg, 0);
                    }
                    else
                    {
                        //DHCP scan result from mac_list andDISP it.
                        for (int j = 0; j < mac_list.Count; j++)
                        {
                            DataGridViewRow row = new DataGridViewRow();
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = " " });        //storage
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = mac_list[j].Mac_scan });     //MAC
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //IP
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //Subnet
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //Gateway
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //Hostname
                            // DHCP rows have no IP yet, hence NotAllocated. Time_scan fills the
                            // time column.
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = "NotAllocated" });     //iPStatus
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //venid
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //pcode
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //rev
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //pname

                            string company = MacSort(mac_list[j].Mac_scan);
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = company });     //company
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = "DHCP" });     //commtype
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = mac_list[j].Time_scan });     //displaytime
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = "StoredIP" });     //dhcpMode
                            row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });     //comment

                            Action<DataGridViewRow> dg = new Action<DataGridViewRow>(DataGridVIewDisp);
                            this.BeginInvoke(dg, new object[] { row });

                            msg = "Scan Success by DHCP    MAC " + mac_list[j].Mac_scan;
                            this.BeginInvoke(lg, new object[] { msg });
                            Tool_Logger.WriteLog(msg, 0);
                        }
                    }
                    // Collected messages are dropped only after they have been turned into rows.
                    dhcpComm.ClearDhcpMsg();
                    dhcpComm.StartDhcpScan();
                    
                }
                else if (GlobalValue.DHCPThreadCount == 0)
                {
                    dhcpComm.StartDhcpScan();
                }
                else
                {
                    string msg = "[DHCP has opend " + GlobalValue.DHCPThreadCount + " Thread!]";
                    Tool_Logger.WriteLog(msg, LogLevel.Debug);
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:DHCPScan" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        private void ARPScan()
        {
            try
            {
                bool ret_arp;
                // The ARP scan is closed before its results are read and restarted afterwards,
                // whether or not anything was found.
                arpComm.CloseArpScan();
                ret_arp = arpComm.GetARPResult();
                if (ret_arp)
                {
                    DataGridViewArpDisp();
                }
                else
                {
                    // Shown only in the Log Monitor and not written to the log file.
                    string msg = "No ARP target ! "; 
                    Action<string> lg = new Action<string>(LogMonitorAdd);
                    this.BeginInvoke(lg, new object[] { msg });
                }
                arpComm.StartArpScan();
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:ARPScan" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        private void DataGridViewArpDisp()
        {
            string ipaddress = string.Empty;
            string time_info = string.Empty;
            for (int i = 0; i < arpComm.Arp_list.Count; i++)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.Cells.Add(new DataGridViewTextBoxCell { Value = " " });
                row.Cells.Add(new DataGridViewTextBoxCell { Value = arpComm.Arp_list[i].Mac_arp });
                if (arpComm.Arp_list[i].Ip_arp != "0.0.0.0")
                {
                    ipaddress = arpComm.Arp_list[i].Ip_arp;
                }
                else
                {
                    ipaddress = string.Empty;
                }
                row.Cells.Add(new DataGridViewTextBoxCell { Value = ipaddress });             //Ipaddress
                row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });   //Subnet
                row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });   //Gateway
                row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });   //Hostname
                // ARP is a status of its own and is filtered by StaFil.Arp.
                row.Cells.Add(new DataGridViewTextBoxCell { Value = "ARP" });    //ip_status
                row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });   //venid
                row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });   //pcode
                row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });   //version
                row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });   //productname

                string str_company = MacSort(arpComm.Arp_list[i].Mac_arp);
                row.Cells.Add(new DataGridViewTextBoxCell { Value = str_company });       //Company
                row.Cells.Add(new DataGridViewTextBoxCell { Value = "ARP" });    //commtype

                GetNowTime(ref time_info);

                row.Cells.Add(new DataGridViewTextBoxCell { Value = time_info }); //displaytime
                row.Cells.Add(new DataGridViewTextBoxCell { Value = "StoredIP" });//dhcpMode
                row.Cells.Add(new DataGridViewTextBoxCell { Value = string.Empty });//comment

                Action<DataGridViewRow> dg = new Action<DataGridViewRow>(DataGridVIewDisp);
                this.BeginInvoke(dg, new object[] { row });

                string msg = string.Empty;
                Action<string> lg = new Action<string>(LogMonitorAdd);
                msg = "Scan Success by ARP     MAC " + arpComm.Arp_list[i].Mac_arp + " IP " + ipaddress;
                this.BeginInvoke(lg, new object[] { msg });
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>Get dhcp device list
        /// </summary>
        /// <param name="">none</param>
        /// <returns>none.</returns>
        private void GetDhcpMacList()
        {
            // Builds mac_list from GetScanResult. An empty list simply takes the result.
            // Otherwise, entries seen within DHCP_DISP_TIME seconds are kept, the list is replaced
            // by the new result, and kept entries whose MAC is not in it are appended. An empty
            // result leaves only the kept entries.
            DHCP_SCAN_ increment_scan = new DHCP_SCAN_();
            string nowtimenow = string.Empty;
            List<DHCP_SCAN_> temp_mac_list = new List<DHCP_SCAN_>();
            DHCP_SCAN_[] result = dhcpComm.GetScanResult();

            if (mac_list.Count == 0)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    increment_scan.Mac_scan = result[i].Mac_scan;
                    increment_scan.Time_scan = result[i].Time_scan;
                    mac_list.Add(increment_scan);
                }
            }
            else
            {
                GetNowTime(ref nowtimenow);
                for (int i = 0; i < mac_list.Count; i++)
                {
                    // Age from time-of-day strings, e.g. now 10:02:30 and seen 10:00:00 gives 150
                    // s, which is dropped.
                    if ((Convert.ToDateTime(nowtimenow) - Convert.ToDateTime(mac_list[i].Time_scan)).TotalSeconds < DHCP_DISP_TIME)
                    {
                        increment_scan.Mac_scan = mac_list[i].Mac_scan;
                        increment_scan.Time_scan = mac_list[i].Time_scan;
                        temp_mac_list.Add(increment_scan);
                    }
                }
                if (result.Length != 0)
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        if (i == 0)
                        {
                            mac_list.Clear();
                        }
                        increment_scan.Mac_scan = result[i].Mac_scan;
                        increment_scan.Time_scan = result[i].Time_scan;
                        mac_list.Add(increment_scan);
                    }
                    for (int i = 0; i < temp_mac_list.Count; i++)
                    {
                        for (int j = 0; j < result.Length; j++)
                        {
                            bool bl_mac_cmp = string.Equals(temp_mac_list[i].Mac_scan, result[j].Mac_scan);
                            if (!bl_mac_cmp)
                            {
                                // A kept MAC is appended only after it has been compared with
                                // every result entry.
                                if (j == result.Length - 1)
                                {
                                    increment_scan.Mac_scan = temp_mac_list[i].Mac_scan;
                                    increment_scan.Time_scan = temp_mac_list[i].Time_scan;
                                    mac_list.Add(increment_scan);
                                }
                            }
                            else
                            {
                                //Same Mac device
                                break;
                            }
                        }
                    }
                }
                else
                {
                    mac_list = temp_mac_list;
                }
            }
        }

        /// <summary>mac address sort
        /// </summary>
        /// <param name="DataGridViewRow row">mac address</param>
        /// <returns>none</returns>
        private string MacSort(string mac)
        {
            // Classifies by the first 8 characters, the colon-form prefix, e.g. 00:23:C6:12:34:56
            // gives 00:23:C6. Two prefixes map to the first company value, one to the second, and
            // everything else to OTHER. The comparison is case-sensitive, and fewer than 8
            // characters make Substring throw.
            string mac_temp = mac.Substring(0, 8);
            string type = string.Empty;
            switch (mac_temp)
            {
                case "00:23:C6":
                    type = "SELLEZO";
                    break;
                case "84:9D:64":
                    type = "SELLEZO";
                    break;
                case "00:30:11":
                    type = "HMS";
                    break;
                default:
                    type = "OTHER";
                    break;
            }
            return type;
        }
     
        #endregion

        #region Visible change
        private void VisibleChange()
        {
            // Each group is reapplied only if its Changed flag is set. The status and MAC passes
            // each test both filters, so either one alone gives the full visibility result.
            if (Filter.StaFilChanged)
            {
                VisibleChangeByStatus();
            }
            if (Filter.OtherFilChanged)
            {
                VisibleChangeByLog();
            }
            if (Filter.MacFilChanged)
            {
                VisibleChangeByMac();
            }
            if (Filter.ObjFilChanged)
            {
                VisibleChangeByObj();
            }
            // Shows all rows, hidden ones included.
            this.toolStripStatusLabel_ItemNum.Text = DGV_DeviceList.Rows.Count.ToString() + "/" + GlobalValue.DEVICE_LIST_MAX_ROW_NUM;
        }

        private void VisibleChangeByStatus()
        {
            // Status is tested first, and the company only when the status passes. df is reset to
            // true after a hidden row, so every row starts fresh. The header is (i + 1) minus the
            // rows hidden so far, e.g. row index 4 with 1 hidden row before it gets 4. itemNumHide
            // is replaced, not added to.
            bool df = true;
            int minusItemNum = 0;
            for (int i = 0; i < DGV_DeviceList.Rows.Count; i++)
            {
                //Status
                string _s = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_STATUS].Value.ToString();
                switch (_s)
                {
                    case "NotAllocated":
                        df = df && Filter.StaFil.NotAlloc;
                        break;
                    case "Allocated":
                        df = df && Filter.StaFil.Alloc;
                        break;
                    case "Lost":
                        df = df && Filter.StaFil.Lost;
                        break;
                    case "OtherNetwork":
                        df = df && Filter.StaFil.OtherNet;
                        break;
                    case "ARP":
                        df = df && Filter.StaFil.Arp;
                        break;
                }
                if (df)
                {
                    //Company
                    _s = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_COMPA].Value.ToString();
                    switch (_s)
                    {
                        case "SELLEZO":
                            df = df && Filter.MacFil.Sellezo;
                            break;
                        case "HMS":
                            df = df && Filter.MacFil.Hms;
                            break;
                        case "OTHER":
                            df = df && Filter.MacFil.Oth;
                            break;
                    }
                }

                DGV_DeviceList.Rows[i].Visible = df;
                if (!df)
                {
                    minusItemNum++;
                    df = true;
                }
                else
                {
                    DGV_DeviceList.Rows[i].HeaderCell.Value = ((i + 1) - minusItemNum).ToString();
                }
            }
            itemNumHide = minusItemNum;
        }

        private void VisibleChangeByLog()
        {
            // With the log shown, the device list sits above the log at 65 % to 35 %. Otherwise
            // there is a single row for the device list.
            if (Filter.OtherFil.LogMonitor)
            {
                this.tableLayoutPanel1.ColumnCount = 1;
                this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                this.tableLayoutPanel1.Controls.Add(this.gb_DeviceList, 0, 0);
                this.tableLayoutPanel1.Controls.Add(this.gb_LogMonitor, 0, 1);
                this.tableLayoutPanel1.RowCount = 2;
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 65F));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 35F));
                this.gb_LogMonitor.Visible = true;
            }
            else
            {
                this.tableLayoutPanel1.ColumnCount = 1;
                this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                this.tableLayoutPanel1.Controls.Add(this.gb_DeviceList, 0, 0);
                this.tableLayoutPanel1.RowCount = 1;
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
                this.gb_LogMonitor.Visible = false;
            }
        }

        private void VisibleChangeByMac()
        {
            // Same result as VisibleChangeByStatus with the two tests in the opposite order.
            // Headers and itemNumHide are computed the same way.
            bool df = true;
            int minusItemNum = 0;
            for (int i = 0; i < DGV_DeviceList.Rows.Count; i++)
            {
                //Company
                string _s = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_COMPA].Value.ToString();
                switch (_s)
                {
                    case "SELLEZO":
                        df = df && Filter.MacFil.Sellezo;
                        break;
                    case "HMS":
                        df = df && Filter.MacFil.Hms;
                        break;
                    case "OTHER":
                        df = df && Filter.MacFil.Oth;
                        break;
                }
                if (df)
                {
                    //Status
                    _s = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_STATUS].Value.ToString();
                    switch (_s)
                    {
                        case "NotAllocated":
                            df = df && Filter.StaFil.NotAlloc;
                            break;
                        case "Allocated":
                            df = df && Filter.StaFil.Alloc;
                            break;
                        case "Lost":
                            df = df && Filter.StaFil.Lost;
                            break;
                        case "OtherNetwork":
                            df = df && Filter.StaFil.OtherNet;
                            break;
                        case "ARP":
                            df = df && Filter.StaFil.Arp;
                            break;
                    }
                }

                DGV_DeviceList.Rows[i].Visible = df;
                if (!df)
                {
                    minusItemNum++;
                    df = true;
                }
                else
                {
                    DGV_DeviceList.Rows[i].HeaderCell.Value = ((i + 1) - minusItemNum).ToString();
                }
            }
            itemNumHide = minusItemNum;
        }

        private void VisibleChangeByObj()
        {
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_IPSTORAGEMARK].Visible = Filter.ObjFil.IPStorageMark;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_SUBNET].Visible = Filter.ObjFil.Subnet;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_GATEWAY].Visible = Filter.ObjFil.Gateway;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_HOSTNAME].Visible = Filter.ObjFil.Hostname;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_VEN_ID].Visible = Filter.ObjFil.VenID;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_PCODE].Visible = Filter.ObjFil.PCode;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_REV].Visible = Filter.ObjFil.Rev;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_PNAME].Visible = Filter.ObjFil.PName;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_DHCPMODE].Visible = Filter.ObjFil.IPMode;
            this.DGV_DeviceList.Columns[GlobalValue.COLUMN_COMMENT].Visible = Filter.ObjFil.Comment;
        }
        #endregion

        #region Refresh
        /// <summary>Enable or disable IP setting and refresh buttons by selected row.
        /// </summary>
        private void SetIpAndRefreshButton()
        {
            // Needs a selected cell. IP Set ends up off for ARP rows, for the two non-vendor
            // company values, for non-HICP rows on another network, and for HardwareSwitch rows
            // that are Allocated or Lost. Refresh is off for ARP, OtherNetwork and NotAllocated
            // status.
            int index = 0;
            index = DGV_DeviceList.SelectedCells[0].RowIndex;
            string status = DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_STATUS].Value.ToString();
            string commtype = DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_COMM].Value.ToString();
            string ipmode = DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_DHCPMODE].Value.ToString();
            string company = DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_COMPA].Value.ToString();
            if (commtype != "ARP" && (company != "HMS" || company != "OTHER"))
            {
                if (ipmode == "HardwareSwitch")
                {
                    if (status == "Allocated" || status == "Lost")
                    {
                        this.toolStripButton_IPSet.Enabled = false;
                    }
                    else
                    {
                        if (status == "OtherNetwork" && !commtype.Contains("HICP"))
                        {
                            this.toolStripButton_IPSet.Enabled = false;
                        }
                        else
                        {
                            this.toolStripButton_IPSet.Enabled = true;
                        }
                    }
                }
                else
                {
                    if (status == "OtherNetwork" && !commtype.Contains("HICP"))
                    {
                        this.toolStripButton_IPSet.Enabled = false;
                    }
                    else
                    {
                        this.toolStripButton_IPSet.Enabled = true;
                    }
                }
            }
            else
            {
                this.toolStripButton_IPSet.Enabled = false;
            }
            if (company == "HMS" || company == "OTHER")
            {
                this.toolStripButton_IPSet.Enabled = false;
            }
            if (status == "ARP" || status == "OtherNetwork" || status == "NotAllocated")
            {
                this.toolStripButton_Refresh.Enabled = false;
            }
            else
            {
                this.toolStripButton_Refresh.Enabled = true;
            }
        }

        private void RefreshDone(IAsyncResult cookie)
        {
            // The callback of a delegate BeginInvoke runs on a pool thread, so the UI work is
            // posted with Control.BeginInvoke.
            this.BeginInvoke(new Action(() =>
            {
                SetIpAndRefreshButton();
                this.toolStripButton_Network.Enabled = true;
                this.toolStripButton_Option.Enabled = true;
                this.toolStripProgressBar1.Visible = false;
                // RefreshRowDisp runs before this, so a row that turned "Lost" keeps its message.
                if (this.toolStripStatusLabel_Status.Text != "Refresh Timeout")
                {
                    this.toolStripStatusLabel_Status.Text = "Ready";
                }
                this.DGV_DeviceList.Enabled = true;
                this.toolStripButton_Scan.Enabled = true;
                this.menuStrip.Enabled = true;
            }));
        }

        private void DoRefresh()
        {
            // Runs on a pool thread. The grid stays disabled throughout, so the selection cannot
            // change meanwhile. Each selected row is refreshed in turn and written back on the UI
            // thread.
            try
            {
                Action<DataGridViewRow, int> rd = new Action<DataGridViewRow, int>(RefreshRowDisp);
                for (int i = 0; i < DGV_DeviceList.SelectedRows.Count; i++)
                {
                    DataGridViewRow row = RefreshOneRow(DGV_DeviceList.SelectedRows[i]);
                    // The index is passed because the grid row is written later, on the UI thread.
                    this.BeginInvoke(rd, new object[] { row, DGV_DeviceList.SelectedRows[i].Index });
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:Refresh" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        private void RefreshRowDisp(DataGridViewRow row, int index)
        {
            try
            {
                // Copies every value, then only the styles RefreshOneRow can change: the row
                // colours and the fonts and colours of IP, subnet, gateway and host name.
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    DGV_DeviceList.Rows[index].Cells[i].Value = row.Cells[i].Value;
                }
                DGV_DeviceList.Rows[index].DefaultCellStyle.ForeColor = row.DefaultCellStyle.ForeColor;
                DGV_DeviceList.Rows[index].DefaultCellStyle.BackColor = row.DefaultCellStyle.BackColor;
                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.Font = row.Cells[GlobalValue.COLUMN_IP].Style.Font;
                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IP].Style.ForeColor = row.Cells[GlobalValue.COLUMN_IP].Style.ForeColor;
                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.Font = row.Cells[GlobalValue.COLUMN_SUBNET].Style.Font;
                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_SUBNET].Style.ForeColor = row.Cells[GlobalValue.COLUMN_SUBNET].Style.ForeColor;
                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.Font = row.Cells[GlobalValue.COLUMN_GATEWAY].Style.Font;
                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_GATEWAY].Style.ForeColor = row.Cells[GlobalValue.COLUMN_GATEWAY].Style.ForeColor;
                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.Font = row.Cells[GlobalValue.COLUMN_HOSTNAME].Style.Font;
                DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_HOSTNAME].Style.ForeColor = row.Cells[GlobalValue.COLUMN_HOSTNAME].Style.ForeColor;
                if (DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_STATUS].Value.ToString() == "Lost")
                {
                    this.toolStripStatusLabel_Status.Text = "Refresh Timeout";
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An Exception was thrown:" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>Read the parameters of one device again by EIP.
        /// </summary>
        /// <param name="row">row to refresh</param>
        /// <returns>refreshed row</returns>
        private DataGridViewRow RefreshOneRow(DataGridViewRow row)
        {
            // Queries identity, hardware mode, startup configuration, interface and host name in
            // that order. Every step must finish within GlobalValue.REFRESH_TIMEOUT ms of the
            // start. A −2 or a passed deadline returns the copy marked Lost, keeping the results
            // gathered so far. Any identity failure also gives Lost. Other failures leave hardware
            // and startup unchanged and blank the interface and host name cells.
            DateTime refreshbegin = DateTime.Now;
            DateTime limittime = DateTime.Now.AddMilliseconds(GlobalValue.REFRESH_TIMEOUT);
            DataGridViewRow newRow = new DataGridViewRow();
            // Only values are copied. Fonts and colours that no step sets reach the grid unset
            // through RefreshRowDisp.
            for (int i = 0; i < row.Cells.Count; i++)
            {
                newRow.Cells.Add(new DataGridViewTextBoxCell { Value = row.Cells[i].Value });
            }

            int ret;
            bool hw_mode = false;
            uint start_conf = 2;
            string hostname = string.Empty;
            EIP_LIST_IDENT_ ident = new EIP_LIST_IDENT_();
            EIP_IF_CONF_ ifConf = new EIP_IF_CONF_();
            string ip = row.Cells[GlobalValue.COLUMN_IP].Value.ToString();
            EIP_COMM eipComm = new EIP_COMM();
            string msg = string.Empty;
            Action<string> lg = new Action<string>(LogMonitorAdd);
            bool hardware = false;
            try
            {
                string company = row.Cells[GlobalValue.COLUMN_COMPA].Value.ToString();

                //List identity
                ret = eipComm.ListIdentUCast(ref ident, ip);
                ident.StrRevision = Format_Revision(ident.StrRevision);
                if (ret == 1 && DateTime.Now < limittime)
                {
                    if (ident.StrVendorId == "7")
                    {
                        newRow.Cells[GlobalValue.COLUMN_VEN_ID].Value = "7(SELLEZO)";
                    }
                    else
                    {
                        newRow.Cells[GlobalValue.COLUMN_VEN_ID].Value = ident.StrVendorId;
                    }
                    newRow.Cells[GlobalValue.COLUMN_PCODE].Value = ident.StrProductCode;
                    newRow.Cells[GlobalValue.COLUMN_REV].Value = ident.StrRevision;
                    newRow.Cells[GlobalValue.COLUMN_PNAME].Value = ident.StrProductName;
                    newRow.DefaultCellStyle.ForeColor = SystemColors.ControlText;
                    newRow.DefaultCellStyle.BackColor = SystemColors.Window;
                    string str_company = MacSort(ident.StrMacAddr);
                    newRow.Cells[GlobalValue.COLUMN_COMPA].Value = str_company;
                    msg = "Refresh : List identity success     MAC " + ident.StrMacAddr + "IP " + ident.StrSinAddr;
                    this.BeginInvoke(lg, new object[] { msg });
                    Tool_Logger.WriteLog(msg, LogLevel.Error);
                }
                else
                {
                    newRow.Cells[GlobalValue.COLUMN_VEN_ID].Value = ident.StrVendorId;
                    newRow.Cells[GlobalValue.COLUMN_PCODE].Value = ident.StrProductCode;
                    newRow.Cells[GlobalValue.COLUMN_REV].Value = ident.StrRevision;
                    newRow.Cells[GlobalValue.COLUMN_PNAME].Value = ident.StrProductName;
                    newRow.Cells[GlobalValue.COLUMN_STATUS].Value = "Lost";
                    newRow.DefaultCellStyle.ForeColor = Color.Red;
                    newRow.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                    msg = "Refresh : Disconnected/Timeout    MAC " + row.Cells[GlobalValue.COLUMN_MAC].Value.ToString() + "IP " + ip;
                    this.BeginInvoke(lg, new object[] { msg });
                    Tool_Logger.WriteLog(msg, LogLevel.Error);
                    return newRow;
                }

                //hardware status
                ret = eipComm.GetHWStatus(ip, ref hw_mode);
                if (ret == 1 && DateTime.Now <= limittime)
                {
                    string commtype = row.Cells[GlobalValue.COLUMN_COMM].Value.ToString();
                    Font ip_style;
                    if (hw_mode)
                    {
                        ip_style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Bold);
                        newRow.Cells[GlobalValue.COLUMN_IP].Style.Font = ip_style;
                        hardware = true;
                        newRow.DefaultCellStyle.ForeColor = Color.Gray;
                        newRow.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                        newRow.Cells[GlobalValue.COLUMN_DHCPMODE].Value = "HardwareSwitch";
                        newRow.Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                        newRow.Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Gray;
                        msg = "Refresh : Get configuration capability success : hardware mode    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                    }
                    else
                    {
                        ip_style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                        newRow.Cells[GlobalValue.COLUMN_IP].Style.Font = ip_style;
                        newRow.DefaultCellStyle.ForeColor = SystemColors.ControlText;
                        newRow.DefaultCellStyle.BackColor = SystemColors.Window;
                        msg = "Refresh : Get configuration capability success : not hardware mode    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                    }
                    this.BeginInvoke(lg, new object[] { msg });
                    Tool_Logger.WriteLog(msg, LogLevel.Error);
                }
                else if (ret == -2 || DateTime.Now > limittime)
                {
                    newRow.Cells[GlobalValue.COLUMN_STATUS].Value = "Lost";
                    newRow.DefaultCellStyle.ForeColor = Color.Red;
                    newRow.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                    msg = "Refresh : Disconnected/Timeout !    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                    this.BeginInvoke(lg, new object[] { msg });
                    Tool_Logger.WriteLog(msg, LogLevel.Error);
                    return newRow;
                }

                //startup configuration
                ret = eipComm.GetStartUpConf(ip, ref start_conf);
                if (ret == 1 && DateTime.Now <= limittime)
                {
                    Font ip_style;
                    // 0 is treated as a stored value, and any other value as DHCP.
                    if (start_conf == 0)
                    {
                        ip_style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Bold);
                        newRow.Cells[GlobalValue.COLUMN_IP].Style.Font = ip_style;
                        // A HardwareSwitch mode set by the previous step wins over the startup
                        // value.
                        if ((string)newRow.Cells[GlobalValue.COLUMN_DHCPMODE].Value != "HardwareSwitch")
                        {
                            newRow.Cells[GlobalValue.COLUMN_DHCPMODE].Value = "StoredIP";
                            newRow.Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ";
                            newRow.Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Black;
                        }
                        msg = "Refresh : Get startup configuration success : stored value    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                    }
                    else
                    {
                        ip_style = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                        newRow.Cells[GlobalValue.COLUMN_IP].Style.Font = ip_style;
                        if ((string)newRow.Cells[GlobalValue.COLUMN_DHCPMODE].Value != "HardwareSwitch")
                        {
                            newRow.Cells[GlobalValue.COLUMN_DHCPMODE].Value = "DHCPEnable";
                            newRow.Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value = " ! ";
                            newRow.Cells[GlobalValue.COLUMN_IP].Style.ForeColor = Color.Blue;
                        }
                        msg = "Refresh : Get startup configuration success : not stored value    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                    }
                    this.BeginInvoke(lg, new object[] { msg });
                    Tool_Logger.WriteLog(msg, LogLevel.Error);
                }
                else if (ret == -2 || DateTime.Now > limittime)
                {
                    newRow.Cells[GlobalValue.COLUMN_STATUS].Value = "Lost";
                    newRow.DefaultCellStyle.ForeColor = Color.Red;
                    newRow.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                    msg = "Refresh : Disconnected/Timeout !MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                    this.BeginInvoke(lg, new object[] { msg });
                    Tool_Logger.WriteLog(msg, LogLevel.Error);
                    return newRow;
                }

                //interface configuration
                ret = eipComm.GetNetworkParam(ip, ref ifConf);
                if (ret == 1 && DateTime.Now <= limittime)
                {
                    // Regular black subnet and gateway are applied only to non-hardware rows whose
                    // old company value is the vendor one. Other rows keep the unset styles.
                    if (!hardware && company == "SELLEZO")
                    {
                        Font style_Regular = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                        newRow.Cells[GlobalValue.COLUMN_SUBNET].Style.Font = style_Regular;
                        newRow.Cells[GlobalValue.COLUMN_SUBNET].Style.ForeColor = Color.Black;
                        newRow.Cells[GlobalValue.COLUMN_GATEWAY].Style.Font = style_Regular;
                        newRow.Cells[GlobalValue.COLUMN_GATEWAY].Style.ForeColor = Color.Black;
                    }
                    newRow.Cells[GlobalValue.COLUMN_SUBNET].Value = ifConf.StrNetworkMask;
                    newRow.Cells[GlobalValue.COLUMN_GATEWAY].Value = ifConf.StrGatewayAddress;
                    msg = "Refresh : Get interface configuration success    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                }
                else
                {
                    if (ret == -2 || DateTime.Now > limittime)
                    {
                        newRow.Cells[GlobalValue.COLUMN_STATUS].Value = "Lost";
                        newRow.DefaultCellStyle.ForeColor = Color.Red;
                        newRow.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                        msg = "Refresh : Disconnected/Timeout !   MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                        this.BeginInvoke(lg, new object[] { msg });
                        Tool_Logger.WriteLog(msg, LogLevel.Error);
                        return newRow;
                    }
                    newRow.Cells[GlobalValue.COLUMN_SUBNET].Value = string.Empty;
                    newRow.Cells[GlobalValue.COLUMN_GATEWAY].Value = string.Empty;
                    msg = "Get interface configuration failed    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                }
                this.BeginInvoke(lg, new object[] { msg });
                Tool_Logger.WriteLog(msg, LogLevel.Error);

                //hostname
                ret = eipComm.GetHostName(ip, ref hostname);
                if (ret == 1 && DateTime.Now <= limittime)
                {
                    if (!hardware && company == "SELLEZO")
                    {
                        Font style_Regular = new Font(this.DGV_DeviceList.DefaultCellStyle.Font, FontStyle.Regular);
                        newRow.Cells[GlobalValue.COLUMN_HOSTNAME].Style.Font = style_Regular;
                        newRow.Cells[GlobalValue.COLUMN_HOSTNAME].Style.ForeColor = Color.Black;
                    }
                    newRow.Cells[GlobalValue.COLUMN_HOSTNAME].Value = hostname;
                    msg = "Refresh : Get hostname success    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                }
                else
                {
                    if (ret == -2 || DateTime.Now > limittime)
                    {
                        newRow.Cells[GlobalValue.COLUMN_STATUS].Value = "Lost";
                        newRow.DefaultCellStyle.ForeColor = Color.Red;
                        newRow.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                        msg = "Refresh : Disconnected/Timeout !   MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                        this.BeginInvoke(lg, new object[] { msg });
                        Tool_Logger.WriteLog(msg, LogLevel.Error);
                        return newRow;
                    }
                    newRow.Cells[GlobalValue.COLUMN_HOSTNAME].Value = string.Empty;
                    msg = "Refresh : Get hostname failed    MAC " + ident.StrMacAddr + " IP " + ident.StrSinAddr;
                }
                this.BeginInvoke(lg, new object[] { msg });
                Tool_Logger.WriteLog(msg, LogLevel.Error);

                // Every step succeeded or failed without a timeout, so the device counts as
                // Allocated again even if it was Lost before.
                newRow.Cells[GlobalValue.COLUMN_STATUS].Value = "Allocated";
                if (newRow.Cells[GlobalValue.COLUMN_COMPA].Value.ToString() == "HMS" || newRow.Cells[GlobalValue.COLUMN_COMPA].Value.ToString() == "OTHER")
                {
                    newRow.DefaultCellStyle.ForeColor = Color.Gray;
                    newRow.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                }

                DateTime nowtime = DateTime.Now;
                TimeSpan timespan = nowtime - refreshbegin;
                string span_msg = "Refresh ,timespan:" + timespan;
                Tool_Logger.WriteLog(span_msg, LogLevel.Debug);
                return newRow;
            }
            finally
            {
                eipComm.CloseEip();
            }
        }
        #endregion
        
        #region LogMonitor right click
        private void LogMoniter_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.Clicks == 1)
            {
                // The normal context menu is detached while the log menu is shown, and
                // ContextMenuStrip_Log_Closed puts it back.
                LogMonitor.ContextMenuStrip = null;
                this.contextMenuStrip_Log.Show(LogMonitor, e.Location);
            }
        }

        /// <summary>LogMonitor right clicked
        /// </summary>
        /// <param name="MouseEventArgs e">operate on the right of LogMonitor</param>
        /// <returns>none</returns>
        private void LogMoniter_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.Clicks == 1)
            {
                this.contextMenuStrip_Log.Visible = true;
                this.contextMenuStrip_Log.Show(this.LogMonitor, e.Location);
            }
            // Clear is enabled only while the log has lines.
            if (this.LogMonitor.Items.Count > 0)
            {
                this.clearToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.clearToolStripMenuItem.Enabled = false;
            }
        }

        private void ContextMenuStrip_Log_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.LogMonitor.ContextMenuStrip = this.contextMenuStrip; 
        }

        /// <summary>menuStrip_Filter_Save_Click
        /// </summary>
        /// <param name="">none</param>
        /// <returns>none</returns>
        private void SaveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                SaveFileDialog Export_sfd = new SaveFileDialog();
                Export_sfd.Filter = "Comma-Separated Value Files(*.csv)|*.csv";
                Export_sfd.FilterIndex = 1;
                Export_sfd.RestoreDirectory = true;
                Export_sfd.Title = "Export";
                Export_sfd.FileName = "DeviceList";
                Export_sfd.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                Export_sfd.OverwritePrompt = true;
                //Export otput
                if (Export_sfd.ShowDialog() == DialogResult.OK)
                {

                    string strpath = Export_sfd.FileName;

                    // shift-jis matches the code page 932 reader in GetIpFromFile. The file has a
                    // header line, then one comma-joined line per row covering all columns, hidden
                    // ones included. CR and LF are removed from every value.
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(strpath, false, System.Text.Encoding.GetEncoding("shift-jis"));
                    string strCol = string.Empty;
                    for (int i = 0; i < this.DGV_DeviceList.Columns.Count; i++)
                    {
                        string str = System.Text.RegularExpressions.Regex.Replace(this.DGV_DeviceList.Columns[i].HeaderText, @"[\r\n]", string.Empty);
                        strCol += str;
                        if (i != this.DGV_DeviceList.Columns.Count - 1)
                        {
                            strCol += ",";
                        }
                    }
                    sw.WriteLine(strCol);
                    strCol = string.Empty;
                    // Rows hidden by the filters are written too.
                    if (this.DGV_DeviceList.Rows.Count > 0)
                    {
                        for (int i = 0; i < this.DGV_DeviceList.Rows.Count; i++)
                        {
                            for (int j = 0; j < this.DGV_DeviceList.Columns.Count; j++)
                            {
                                string str = System.Text.RegularExpressions.Regex.Replace(Convert.ToString(this.DGV_DeviceList.Rows[i].Cells[j].Value), @"[\r\n]", string.Empty);
                                strCol += str;
                                if (j != this.DGV_DeviceList.Columns.Count - 1)
                                {
                                    strCol += ",";
                                }
                            }
                            sw.WriteLine(strCol);
                            strCol = string.Empty;
                        }
                    }
                    sw.Close();
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:Export" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }
        #endregion

        #region ToolStrip Button click
        /// <summary>
        /// Handles the Click event of the Cancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            // Only raises the flag. Running steps finish their current call before they see it,
            // and DoScan's task still resets the buttons.
            GlobalValue.ThreadStop = true;
            this.toolStripButton_Cancel.Enabled = false;
        }

        /// <summary>Clear Log Monitor.
        /// </summary>
        /// <param name="">none</param>
        /// <returns>none</returns>
        private void ClearToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Both lists are cleared together so the filter's count comparison stays valid.
            this.items.Clear();
            this.LogMonitor.Items.Clear();
        }

        /// <summary>Find IP that unreal. Suggested for SetView IP
        /// </summary>
        /// <param name="">out ip</param>t
        /// <returns>bool flag</returns>
        private bool GetIPCanUse(ref string ip, string subnet)
        {
            bool bl = false;

            DHCP_OtherIF ifOther = new DHCP_OtherIF();
            bool ret = ifOther.SetRecommIpRange(subnet);
            if (ret)
            {
                for (int i = DHCP_OtherIF.IpMinMax.Bottom[0]; i <= DHCP_OtherIF.IpMinMax.Top[0]; i++)
                {
                    for (int j = DHCP_OtherIF.IpMinMax.Bottom[1]; j <= DHCP_OtherIF.IpMinMax.Top[1]; j++)
                    {
                        for (int k = DHCP_OtherIF.IpMinMax.Bottom[2]; k <= DHCP_OtherIF.IpMinMax.Top[2]; k++)
                        {
                            for (int v = DHCP_OtherIF.IpMinMax.Bottom[3]; v <= DHCP_OtherIF.IpMinMax.Top[3]; v++)
                            {
                                if (v != 0 && v != 255)
                                {
                                    string str = i.ToString() + "." + j.ToString() + "." + k.ToString() + "." + v.ToString();
                                    bool b_ipdup = CheckIpDup(str);
                                    if (!b_ipdup)
                                    {
                                        ip = str;
                                        bl = true;
                                        return bl;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            return bl;
        }

        /// <summary>Check an ip is already exit.
        /// </summary>
        /// <param name="">ip</param>
        /// <returns>Duplication</returns>
        private bool CheckIpDup(string ip)
        {
            // True when a grid row holds exactly this IP. Otherwise ARP decides: any answering MAC
            // means taken. With an empty grid, flag stays true and the IP counts as taken without
            // a probe.
            bool flag = true;
            bool result = false;
            for (int i = 0; i < DGV_DeviceList.Rows.Count; i++)
            {
                bool ip_cmp_ret = string.Equals(DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_IP].Value.ToString(), ip);
                if (ip_cmp_ret)
                {
                    flag = true;
                    break;
                }
                if (i == DGV_DeviceList.Rows.Count - 1 && !ip_cmp_ret)
                {
                    flag = false;
                }
            }
            if (!flag)
            {
                string mac = SendArp(ip);
                if (mac != string.Empty)
                {
                    result = true;
                }
            }
            else
            {
                result = flag;
            }

            return result;

        }

        /// <summary>
        /// Send ARP
        /// </summary>
        /// <param name="">ip</param>
        /// <returns>mac address</returns>
        private string SendArp(string ip)
        {
            // An empty string means no device answered.
            string strMac = arpComm.IpDupCheck(ip);
            return strMac;
        }
        #endregion

        #region ToolMenu events
        #region About
        /// <summary>
        /// About _ show
        /// </summary>
        /// <param name="">none</param>
        /// <returns>Dialogresult</returns>
        private void AboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AboutForm form_about = new AboutForm();
            form_about.Show();
        }

        /// <summary>
        /// Exits the toolstrip menu item click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ToolStrip"/> instance containing the event data.</param>
        private void ExitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion
        #endregion

        #region Form Close
        /// <summary>menu stop scan when formclose
        /// </summary>
        /// <param name="">none</param>
        /// <returns>none</returns>
        private void SMCipAddMainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Order: stop DHCP scanning and ARP, raise ThreadStop, wait 100 ms, then stop and
            // delete the DHCP server. The pause lets workers that check ThreadStop leave before
            // the server goes.
            dhcpComm.StopDhcpScan();
            arpComm.CloseArpScan();
            arpComm.CloseArpDevice();
            GlobalValue.ThreadStop = true;
            Thread.Sleep(100);
            dhcpComm.StopServer();
            dhcpComm.DeleteServer();
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        private void BtCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Button events

        /// <summary>
        /// Handles the Click event of the toolStripButton_IPSet control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ToolStripBtn_IPSet_Click(object sender, System.EventArgs e)
        {
            SetIPAddress();
        }

        private void DGV_DeviceList_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                this.tT_DhcpMsg.Active = true;
                if (e.Button == MouseButtons.Left && e.Clicks == 1)
                {
                    // A single left click selects the whole row under the mouse and re-evaluates
                    // the buttons. Clicks on headers (index −1) only clear the selection.
                    this.DGV_DeviceList.ClearSelection();
                    if (e.RowIndex > -1 && e.ColumnIndex > -1)
                    {
                        this.DGV_DeviceList.Rows[e.RowIndex].Selected = true;
                        this.DGV_DeviceList.CurrentCell = this.DGV_DeviceList.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }
                    if (this.DGV_DeviceList.SelectedRows.Count > 0)
                    {
                        SetIpAndRefreshButton();
                    }
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An Exception was thrown : " + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        /// <summary>
        /// DGVs the device list_ cell mouse double down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void DGV_DeviceList_CellMouseDoubleDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A double click opens IP Setting only when the button itself is enabled.
            if (toolStripButton_IPSet.Enabled == true && e.RowIndex != -1)
            {
                SetIPAddress();
            }
        }

       

        /// <summary>
        /// Handles the Click event of the Refresh control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ToolStripButton_Refresh_Click(object sender, System.EventArgs e)
        {
            if (DGV_DeviceList.SelectedRows.Count > 0)
            {
                // Everything that could change the grid or the network stays off until RefreshDone
                // turns it back on.
                this.toolStripButton_Refresh.Enabled = false;
                this.toolStripButton_IPSet.Enabled = false;
                this.toolStripButton_Network.Enabled = false;
                this.toolStripButton_Option.Enabled = false;
                this.toolStripProgressBar1.Visible = true;
                this.toolStripStatusLabel_Status.Text = "Refresh....";
                this.DGV_DeviceList.Enabled = false;
                this.toolStripButton_Scan.Enabled = false;
                this.menuStrip.Enabled = false;
                WorkInvoker refreshInvoker = new WorkInvoker(DoRefresh);
                // Delegate BeginInvoke runs DoRefresh on a pool thread. It works only on .NET
                // Framework, since .NET Core throws PlatformNotSupportedException.
                refreshInvoker.BeginInvoke(new AsyncCallback(RefreshDone), refreshInvoker);
            }
        }

        /// <summary>Gets the now time.
        /// </summary>
        /// <param name="">nowtime</param>
        /// <returns>none</returns>
        private void GetNowTime(ref string nowtime)
        {
            DateTime time = DateTime.Now;
            // Time of day in the current culture's long time format. GetDhcpMacList parses these
            // strings back with Convert.ToDateTime, so both sides rely on the same culture.
            nowtime = (time.ToLongTimeString()).ToString();
        }

        private delegate void WorkInvoker();

        /// <summary>
        /// Timers the tool_ tick.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Timer_ToolTip_Tick(object sender, EventArgs e)
        {
            this.tT_DhcpMsg.Active = false;
            this.timer_ToolTip.Stop();
        }
        #endregion

        private void InitialButtonMenu()
        {
            // Resets the toolbar after a scan or a scan that could not start. IP Set and Refresh
            // wait for a row click.
            this.toolStripButton_Scan.Enabled = true;
            this.toolStripButton_Network.Enabled = true;
            this.toolStripButton_Option.Enabled = true;
            this.toolStripButton_IPSet.Enabled = false;
            this.toolStripButton_Refresh.Enabled = false;
            this.toolStripButton_Cancel.Enabled = false;
            this.toolStripProgressBar1.Visible = false;
            this.menuStrip.Enabled = true;
            this.toolStripStatusLabel_Status.Text = "Ready";
            this.DGV_DeviceList.Enabled = true;
            this.menuStrip.Enabled = true;
            this.gb_LogMonitor.Enabled = true;
            try
            {
                int index = DGV_DeviceList.Rows.Add(new DataGridViewRow());
                DGV_DeviceList.Rows.Remove(DGV_DeviceList.Rows[index]);
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:InitialButtonMenu " + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        #region DeviceList RowStateChanged event

        private void DGV_DeviceList_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                // Work happens only once after a sort: visible rows are renumbered and hidden ones
                // counted. Visibility itself and itemNumHide are left unchanged.
                if (ipColumnSort)
                {
                    bool df;
                    int minusItemNum = 0;
                    for (int i = 0; i < DGV_DeviceList.Rows.Count; i++)
                    {
                        df = true;
                        //Status
                        string _s = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_STATUS].Value.ToString();
                        switch (_s)
                        {
                            case "NotAllocated":
                                df = df && Filter.StaFil.NotAlloc;
                                break;
                            case "Allocated":
                                df = df && Filter.StaFil.Alloc;
                                break;
                            case "Lost":
                                df = df && Filter.StaFil.Lost;
                                break;
                            case "OtherNetwork":
                                df = df && Filter.StaFil.OtherNet;
                                break;
                            case "ARP":
                                df = df && Filter.StaFil.Arp;
                                break;
                        }
                        if (df)
                        {
                            //Company
                            _s = DGV_DeviceList.Rows[i].Cells[GlobalValue.COLUMN_COMPA].Value.ToString();
                            switch (_s)
                            {
                                case "SELLEZO":
                                    df = df && Filter.MacFil.Sellezo;
                                    break;
                                case "HMS":
                                    df = df && Filter.MacFil.Hms;
                                    break;
                                case "OTHER":
                                    df = df && Filter.MacFil.Oth;
                                    break;
                            }
                        }

                        if (!df)
                        {
                            minusItemNum++;
                            df = true;
                        }
                        else
                        {
                            DGV_DeviceList.Rows[i].HeaderCell.Value = ((i + 1) - minusItemNum).ToString();
                        }
                    }

                    ipColumnSort = false;
                }

            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:Row state changed" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        #endregion

        /// <summary>Vendor revison format check and auto addition.
        /// </summary>
        /// <param name="">none</param>
        /// <returns>none</returns>
        private string Format_Revision(string revision)
        {
            string rev = string.Empty;
            try
            {
                // Pads the part after the dot to three digits: 1.2 gives 1.002, 1.20 gives 1.020,
                // 1. gives 1.000 and 5 gives 5.000. Three or more digits, and values with more
                // than one dot, are kept as they are. Empty, a single space or null give empty. A
                // second pass changes nothing, which matters because rows go through it more than
                // once.
                if (revision == string.Empty || revision == " " || revision == null)
                {
                    return rev;
                }
                if (revision.Contains("."))
                {
                    string[] revisionArray = revision.Split(new char[] { '.' });
                    if (revisionArray.Length == 2)
                    {
                        if (revisionArray[1].Length == 0)
                        {
                            revisionArray[1] = "000";
                        }
                        else if (revisionArray[1].Length == 1)
                        {
                            revisionArray[1] = "00" + revisionArray[1];
                        }
                        else if (revisionArray[1].Length == 2)
                        {
                            revisionArray[1] = "0" + revisionArray[1];
                        }

                        rev = revisionArray[0] + "." + revisionArray[1];
                    }
                    else
                    {
                        rev = revision;
                    }
                }
                else
                {
                    rev = revision + ".000";
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:Formart_StrRevision" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
            return rev;
        }

        private void ViewHelpToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Open help.pdf
                string path = System.Windows.Forms.Application.StartupPath.ToString() + "\\\\help.pdf";
                // A missing help file is only logged.
                if (System.IO.File.Exists(path))
                {
                    Process.Start(path);
                }
                else
                {
                    string msg = "The help file doesn't exist.";
                    Tool_Logger.WriteLog(msg, 0);
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:Open help.pdf error" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }

        }
        private void WebSiteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Open the web site
                System.Diagnostics.Process IE = new System.Diagnostics.Process();
                IE.StartInfo.FileName = "IEXPLORE.EXE";
                IE.StartInfo.Arguments = "http://www.vendor-site.example";
                IE.Start();
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:Open web error" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }
        private void ClearButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.items.Clear();
                this.LogMonitor.Items.Clear();
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:ClearButton_Click error" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }
        #region LogMonitor Filter
        private void FilterButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                string f_text = this.FilterTextBox.Text.ToString();

                // When lines were filtered out before or added since, the full list is restored
                // first. Lines not containing the text are then removed from the end, so indexes
                // in items and LogMonitor.Items stay aligned. The match is case-sensitive, and
                // empty text keeps every line.
                if (this.items.Count != this.LogMonitor.Items.Count)
                {
                    this.LogMonitor.Items.Clear();
                    for (int i = 0; i < this.items.Count; i++)
                    {
                        this.LogMonitor.Items.Add(this.items[i]);
                    }
                }
                for (int i = this.items.Count - 1; i >= 0; i--)
                {
                    if (!this.items[i].ToString().Contains(f_text))
                    {
                        this.LogMonitor.Items.Remove(this.LogMonitor.Items[i]);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An exception was thrown:FilterButton_Click error" + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        private void FilterTextBox_KeyDown(object sender, KeyEventArgs e)
        { 
            if(e.KeyCode == Keys.Return)
            {
                try
                {
                    string f_text = this.FilterTextBox.Text.ToString();

                    // Same filtering as FilterButton_Click, triggered by Enter.
                    if (this.items.Count != this.LogMonitor.Items.Count)
                    {
                        this.LogMonitor.Items.Clear();
                        for (int i = 0; i < this.items.Count; i++)
                        {
                            this.LogMonitor.Items.Add(this.items[i]);
                        }
                    }
                    for (int i = this.items.Count - 1; i >= 0; i--)
                    {
                        if (!this.items[i].ToString().Contains(f_text))
                        {
                            this.LogMonitor.Items.Remove(this.LogMonitor.Items[i]);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    string msg = "An exception was thrown:FilterButton_Click error" + ex.ToString();
                    Tool_Logger.WriteLog(msg, 0);
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles the CellMouseMove event of the DGV_DeviceList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellMouseEventArgs"/> instance containing the event data.</param>
        private void DGV_DeviceList_CellMouseMove(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            try
            {
                int index = 0;
                index = e.RowIndex;

                // The tooltip appears only over the mark column (index 0) of a row whose mark is
                // exactly " ! ".
                this.tT_DhcpMsg.Active = false;
                if (e.RowIndex > -1 && e.ColumnIndex == 0)
                {
                    //Disp DHCP Message
                    string str_setstorage = DGV_DeviceList.Rows[index].Cells[GlobalValue.COLUMN_IPSTORAGEMARK].Value.ToString();
                    if (str_setstorage == " ! ")
                    {
                        this.tT_DhcpMsg.Active = true;
                        this.tT_DhcpMsg.Show("No Storage Mode(Setting will be lost at power cycled).\nEnable DHCP", this, this.PointToClient(Control.MousePosition));
                    }
                    else
                    {
                        this.tT_DhcpMsg.Active = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                string msg = "An Exception was thrown : " + ex.ToString();
                Tool_Logger.WriteLog(msg, 0);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order here is the cell order every row builder in this class follows. Moving
        /// a column means changing them all and GlobalValue's COLUMN_* indexes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMCipAddMainWindow));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            this.menuStrip = new MenuStrip();
            this.fileMenuItem = new ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new ToolStripMenuItem();
            this.viewHelpToolStripMenuItem = new ToolStripMenuItem();
            this.webSiteToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new ToolStripMenuItem();
            this.LogMonitor = new ListBox();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.contextMenuStrip_Log = new ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new ToolStripMenuItem();
            this.form_timer = new System.Windows.Forms.Timer(this.components);
            this.toolStrip = new ToolStrip();
            this.toolStripButton_Scan = new ToolStripButton();
            this.toolStripButton_Cancel = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton_IPSet = new ToolStripButton();
            this.toolStripButton_Refresh = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButton_Network = new ToolStripButton();
            this.toolStripButton_Option = new ToolStripButton();
            this.DGV_DeviceList = new DataGridView();
            this.IPStorageMark = new DataGridViewTextBoxColumn();
            this.dgv_mac = new DataGridViewTextBoxColumn();
            this.dgv_ip = new DataGridViewTextBoxColumn();
            this.dgv_subnet = new DataGridViewTextBoxColumn();
            this.dgv_gateway = new DataGridViewTextBoxColumn();
            this.dgv_hostname = new DataGridViewTextBoxColumn();
            this.dgv_status = new DataGridViewTextBoxColumn();
            this.dgv_venID = new DataGridViewTextBoxColumn();
            this.dgv_pcode = new DataGridViewTextBoxColumn();
            this.dgv_rev = new DataGridViewTextBoxColumn();
            this.dgv_pname = new DataGridViewTextBoxColumn();
            this.dgv_company = new DataGridViewTextBoxColumn();
            this.commType = new DataGridViewTextBoxColumn();
            this.displayTime = new DataGridViewTextBoxColumn();
            this.DHCPMode = new DataGridViewTextBoxColumn();
            this.Comment = new DataGridViewTextBoxColumn();
            this.statusStrip = new StatusStrip();
            this.toolStripStatusLabel_Status = new ToolStripStatusLabel();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.toolStripStatusLabel_ItemNum = new ToolStripStatusLabel();
            this.gb_DeviceList = new GroupBox();
            this.gb_LogMonitor = new GroupBox();
            this.ClearButton = new Button();
            this.FilterTextBox = new TextBox();
            this.FilterButton = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.btCancel = new Button();
            this.tT_DhcpMsg = new ToolTip(this.components);
            this.timer_EIPOther = new System.Windows.Forms.Timer(this.components);
            this.timer_ToolTip = new System.Windows.Forms.Timer(this.components);
            this.menuStrip.SuspendLayout();
            this.contextMenuStrip_Log.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_DeviceList)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.gb_DeviceList.SuspendLayout();
            this.gb_LogMonitor.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.fileMenuItem,
            this.helpToolStripMenuItem1});
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(982, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.saveAsToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileMenuItem.Font = new Font("Times New Roman", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.fileMenuItem.Name = "fileMenuItem";
            this.fileMenuItem.Size = new Size(37, 20);
            this.fileMenuItem.Text = "File";
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new Size(107, 22);
            this.saveAsToolStripMenuItem.Text = "Export";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(107, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
            this.viewHelpToolStripMenuItem,
            this.webSiteToolStripMenuItem,
            this.aboutToolStripMenuItem1});
            this.helpToolStripMenuItem1.Font = new Font("Times New Roman", 9F);
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new Size(43, 20);
            this.helpToolStripMenuItem1.Text = "Help";
            // 
            // viewHelpToolStripMenuItem
            // 
            this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
            this.viewHelpToolStripMenuItem.Size = new Size(125, 22);
            this.viewHelpToolStripMenuItem.Text = "View Help";
            this.viewHelpToolStripMenuItem.Click += new System.EventHandler(this.ViewHelpToolStripMenuItem_Click);
            // 
            // webSiteToolStripMenuItem
            // 
            this.webSiteToolStripMenuItem.Name = "webSiteToolStripMenuItem";
            this.webSiteToolStripMenuItem.Size = new Size(125, 22);
            this.webSiteToolStripMenuItem.Text = "WebSite";
            this.webSiteToolStripMenuItem.Click += new System.EventHandler(this.WebSiteToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new Size(125, 22);
            this.aboutToolStripMenuItem1.Text = "About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
            // 
            // LogMonitor
            // 
            this.LogMonitor.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.LogMonitor.FormattingEnabled = true;
            this.LogMonitor.ItemHeight = 15;
            this.LogMonitor.Location = new Point(3, 16);
            this.LogMonitor.Margin = new Padding(0);
            this.LogMonitor.Name = "LogMonitor";
            this.LogMonitor.Size = new Size(959, 109);
            this.LogMonitor.TabIndex = 1;
            this.LogMonitor.MouseClick += new MouseEventHandler(this.LogMoniter_MouseClick);
            this.LogMonitor.MouseUp += new MouseEventHandler(this.LogMoniter_MouseUp);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip2";
            this.contextMenuStrip.Size = new Size(61, 4);
            // 
            // contextMenuStrip_Log
            // 
            this.contextMenuStrip_Log.Items.AddRange(new ToolStripItem[] {
            this.clearToolStripMenuItem});
            this.contextMenuStrip_Log.Name = "contextMenuStrip3";
            this.contextMenuStrip_Log.Size = new Size(128, 26);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new Size(127, 22);
            this.clearToolStripMenuItem.Text = "ClearLog";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.ClearToolStripMenuItem_Click);
            // 
            // form_timer
            // 
            this.form_timer.Interval = 1000;
            this.form_timer.Tick += new System.EventHandler(this.Form_timer_Tick);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripButton_Scan,
            this.toolStripButton_Cancel,
            this.toolStripSeparator1,
            this.toolStripButton_IPSet,
            this.toolStripButton_Refresh,
            this.toolStripSeparator2,
            this.toolStripButton_Network,
            this.toolStripButton_Option});
            this.toolStrip.Location = new Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(982, 25);
            this.toolStrip.TabIndex = 7;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButton_Scan
            // 
            this.toolStripButton_Scan.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Scan.Image = ((Image)(resources.GetObject("toolStripButton_Scan.Image")));
            this.toolStripButton_Scan.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_Scan.Name = "toolStripButton_Scan";
            this.toolStripButton_Scan.Size = new Size(23, 22);
            this.toolStripButton_Scan.Text = "SCAN";
            this.toolStripButton_Scan.Click += new System.EventHandler(this.Scan_Click);
            // 
            // toolStripButton_Cancel
            // 
            this.toolStripButton_Cancel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Cancel.Image = ((Image)(resources.GetObject("toolStripButton_Cancel.Image")));
            this.toolStripButton_Cancel.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_Cancel.Name = "toolStripButton_Cancel";
            this.toolStripButton_Cancel.Size = new Size(23, 22);
            this.toolStripButton_Cancel.Text = "Cancel";
            this.toolStripButton_Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripButton_IPSet
            // 
            this.toolStripButton_IPSet.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_IPSet.Image = ((Image)(resources.GetObject("toolStripButton_IPSet.Image")));
            this.toolStripButton_IPSet.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_IPSet.Name = "toolStripButton_IPSet";
            this.toolStripButton_IPSet.Size = new Size(23, 22);
            this.toolStripButton_IPSet.Text = "IP Setting";
            this.toolStripButton_IPSet.Click += new System.EventHandler(this.ToolStripBtn_IPSet_Click);
            // 
            // toolStripButton_Refresh
            // 
            this.toolStripButton_Refresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Refresh.Image = ((Image)(resources.GetObject("toolStripButton_Refresh.Image")));
            this.toolStripButton_Refresh.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_Refresh.Name = "toolStripButton_Refresh";
            this.toolStripButton_Refresh.Size = new Size(23, 22);
            this.toolStripButton_Refresh.Text = "Refresh";
            this.toolStripButton_Refresh.Click += new System.EventHandler(this.ToolStripButton_Refresh_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // toolStripButton_Network
            // 
            this.toolStripButton_Network.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Network.Image = ((Image)(resources.GetObject("toolStripButton_Network.Image")));
            this.toolStripButton_Network.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_Network.Name = "toolStripButton_Network";
            this.toolStripButton_Network.Size = new Size(23, 22);
            this.toolStripButton_Network.Text = "Network";
            this.toolStripButton_Network.Click += new System.EventHandler(this.NetworkSettingToolStripMenuItem_Click);
            // 
            // toolStripButton_Option
            // 
            this.toolStripButton_Option.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Option.Image = ((Image)(resources.GetObject("toolStripButton_Option.Image")));
            this.toolStripButton_Option.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_Option.Name = "toolStripButton_Option";
            this.toolStripButton_Option.Size = new Size(23, 22);
            this.toolStripButton_Option.Text = "Option";
            this.toolStripButton_Option.Click += new System.EventHandler(this.OptionSettingToolStripMenuItem_Click);
            // 
            // DGV_DeviceList
            // 
            this.DGV_DeviceList.AllowUserToAddRows = false;
            this.DGV_DeviceList.AllowUserToDeleteRows = false;
            this.DGV_DeviceList.AllowUserToResizeRows = false;
            this.DGV_DeviceList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.DGV_DeviceList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.DGV_DeviceList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGV_DeviceList.Columns.AddRange(new DataGridViewColumn[] {
            this.IPStorageMark,
            this.dgv_mac,
            this.dgv_ip,
            this.dgv_subnet,
            this.dgv_gateway,
            this.dgv_hostname,
            this.dgv_status,
            this.dgv_venID,
            this.dgv_pcode,
            this.dgv_rev,
            this.dgv_pname,
            this.dgv_company,
            this.commType,
            this.displayTime,
            this.DHCPMode,
            this.Comment});
            this.DGV_DeviceList.Location = new Point(3, 15);
            this.DGV_DeviceList.Margin = new Padding(0);
            this.DGV_DeviceList.MultiSelect = false;
            this.DGV_DeviceList.Name = "DGV_DeviceList";
            this.DGV_DeviceList.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.DGV_DeviceList.RowTemplate.Height = 21;
            this.DGV_DeviceList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGV_DeviceList.Size = new Size(959, 301);
            this.DGV_DeviceList.TabIndex = 0;
            this.DGV_DeviceList.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.DGV_DeviceList_CellMouseDoubleDown);
            this.DGV_DeviceList.CellMouseDown += new DataGridViewCellMouseEventHandler(this.DGV_DeviceList_CellMouseDown);
            this.DGV_DeviceList.CellMouseMove += new DataGridViewCellMouseEventHandler(this.DGV_DeviceList_CellMouseMove);
            this.DGV_DeviceList.RowStateChanged += new DataGridViewRowStateChangedEventHandler(this.DGV_DeviceList_RowStateChanged);
            this.DGV_DeviceList.SortCompare += new DataGridViewSortCompareEventHandler(this.DGV_DeviceList_SortCompare);
            // 
            // IPStorageMark
            // 
            this.IPStorageMark.FillWeight = 35F;
            this.IPStorageMark.HeaderText = "";
            this.IPStorageMark.Name = "IPStorageMark";
            this.IPStorageMark.ReadOnly = true;
            this.IPStorageMark.Width = 19;
            // 
            // dgv_mac
            // 
            this.dgv_mac.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_mac.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_mac.FillWeight = 73.32459F;
            this.dgv_mac.HeaderText = "MAC Address";
            this.dgv_mac.Name = "dgv_mac";
            this.dgv_mac.ReadOnly = true;
            // 
            // dgv_ip
            // 
            this.dgv_ip.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_ip.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_ip.FillWeight = 53.70915F;
            this.dgv_ip.HeaderText = "IP Address";
            this.dgv_ip.Name = "dgv_ip";
            this.dgv_ip.ReadOnly = true;
            // 
            // dgv_subnet
            // 
            this.dgv_subnet.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_subnet.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_subnet.FillWeight = 50.40709F;
            this.dgv_subnet.HeaderText = "SubnetMask";
            this.dgv_subnet.Name = "dgv_subnet";
            this.dgv_subnet.ReadOnly = true;
            // 
            // dgv_gateway
            // 
            this.dgv_gateway.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_gateway.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_gateway.FillWeight = 50.40709F;
            this.dgv_gateway.HeaderText = "Gateway";
            this.dgv_gateway.Name = "dgv_gateway";
            this.dgv_gateway.ReadOnly = true;
            // 
            // dgv_hostname
            // 
            this.dgv_hostname.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_hostname.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgv_hostname.FillWeight = 44.65311F;
            this.dgv_hostname.HeaderText = "HostName";
            this.dgv_hostname.Name = "dgv_hostname";
            this.dgv_hostname.ReadOnly = true;
            // 
            // dgv_status
            // 
            this.dgv_status.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_status.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgv_status.FillWeight = 57.05957F;
            this.dgv_status.HeaderText = "Status";
            this.dgv_status.Name = "dgv_status";
            this.dgv_status.ReadOnly = true;
            // 
            // dgv_venID
            // 
            this.dgv_venID.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_venID.DefaultCellStyle = dataGridViewCellStyle7;
            this.dgv_venID.FillWeight = 50.40709F;
            this.dgv_venID.HeaderText = "VendorID";
            this.dgv_venID.Name = "dgv_venID";
            this.dgv_venID.ReadOnly = true;
            // 
            // dgv_pcode
            // 
            this.dgv_pcode.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_pcode.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgv_pcode.FillWeight = 50.40709F;
            this.dgv_pcode.HeaderText = "ProductCode";
            this.dgv_pcode.Name = "dgv_pcode";
            this.dgv_pcode.ReadOnly = true;
            // 
            // dgv_rev
            // 
            this.dgv_rev.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_rev.DefaultCellStyle = dataGridViewCellStyle9;
            this.dgv_rev.FillWeight = 50.40709F;
            this.dgv_rev.HeaderText = "Revision";
            this.dgv_rev.Name = "dgv_rev";
            this.dgv_rev.ReadOnly = true;
            // 
            // dgv_pname
            // 
            this.dgv_pname.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_pname.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgv_pname.FillWeight = 78.40197F;
            this.dgv_pname.HeaderText = "ProductName";
            this.dgv_pname.Name = "dgv_pname";
            this.dgv_pname.ReadOnly = true;
            // 
            // dgv_company
            // 
            this.dgv_company.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_company.DefaultCellStyle = dataGridViewCellStyle11;
            this.dgv_company.HeaderText = "Company";
            this.dgv_company.Name = "dgv_company";
            this.dgv_company.ReadOnly = true;
            this.dgv_company.Visible = false;
            // 
            // commType
            // 
            this.commType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.commType.DefaultCellStyle = dataGridViewCellStyle12;
            this.commType.HeaderText = "CommType";
            this.commType.Name = "commType";
            this.commType.ReadOnly = true;
            this.commType.Visible = false;
            // 
            // displayTime
            // 
            this.displayTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.displayTime.DefaultCellStyle = dataGridViewCellStyle13;
            this.displayTime.HeaderText = "DisplayTime";
            this.displayTime.Name = "displayTime";
            this.displayTime.ReadOnly = true;
            this.displayTime.Visible = false;
            // 
            // DHCPMode
            // 
            this.DHCPMode.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DHCPMode.HeaderText = "IPMode";
            this.DHCPMode.Name = "DHCPMode";
            this.DHCPMode.ReadOnly = true;
            this.DHCPMode.Visible = false;
            // 
            // Comment
            // 
            this.Comment.HeaderText = "Comment";
            this.Comment.Name = "Comment";
            this.Comment.Width = 79;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel_Status,
            this.toolStripProgressBar1,
            this.toolStripStatusLabel_ItemNum});
            this.statusStrip.Location = new Point(0, 531);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(982, 23);
            this.statusStrip.TabIndex = 9;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel_Status
            // 
            this.toolStripStatusLabel_Status.AutoSize = false;
            this.toolStripStatusLabel_Status.Font = new Font("Times New Roman", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel_Status.Name = "toolStripStatusLabel_Status";
            this.toolStripStatusLabel_Status.Size = new Size(200, 18);
            this.toolStripStatusLabel_Status.Text = "Welcome!";
            this.toolStripStatusLabel_Status.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Margin = new Padding(200, 3, 1, 3);
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new Size(120, 17);
            this.toolStripProgressBar1.Style = ProgressBarStyle.Marquee;
            this.toolStripProgressBar1.Visible = false;
            // 
            // toolStripStatusLabel_ItemNum
            // 
            this.toolStripStatusLabel_ItemNum.Font = new Font("Times New Roman", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel_ItemNum.Name = "toolStripStatusLabel_ItemNum";
            this.toolStripStatusLabel_ItemNum.Size = new Size(415, 18);
            this.toolStripStatusLabel_ItemNum.Spring = true;
            this.toolStripStatusLabel_ItemNum.Text = "0/";
            this.toolStripStatusLabel_ItemNum.TextAlign = ContentAlignment.MiddleRight;
            // 
            // gb_DeviceList
            // 
            this.gb_DeviceList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gb_DeviceList.Controls.Add(this.DGV_DeviceList);
            this.gb_DeviceList.Font = new Font("Times New Roman", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.gb_DeviceList.Location = new Point(0, 0);
            this.gb_DeviceList.Margin = new Padding(0);
            this.gb_DeviceList.Name = "gb_DeviceList";
            this.gb_DeviceList.Size = new Size(965, 319);
            this.gb_DeviceList.TabIndex = 2;
            this.gb_DeviceList.TabStop = false;
            this.gb_DeviceList.Text = "Device List";
            // 
            // gb_LogMonitor
            // 
            this.gb_LogMonitor.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gb_LogMonitor.Controls.Add(this.ClearButton);
            this.gb_LogMonitor.Controls.Add(this.FilterTextBox);
            this.gb_LogMonitor.Controls.Add(this.FilterButton);
            this.gb_LogMonitor.Controls.Add(this.LogMonitor);
            this.gb_LogMonitor.Font = new Font("Times New Roman", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.gb_LogMonitor.Location = new Point(0, 319);
            this.gb_LogMonitor.Margin = new Padding(0);
            this.gb_LogMonitor.Name = "gb_LogMonitor";
            this.gb_LogMonitor.Size = new Size(965, 155);
            this.gb_LogMonitor.TabIndex = 10;
            this.gb_LogMonitor.TabStop = false;
            this.gb_LogMonitor.Text = "Log Monitor";
            // 
            // ClearButton
            // 
            this.ClearButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.ClearButton.Location = new Point(3, 128);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new Size(56, 25);
            this.ClearButton.TabIndex = 4;
            this.ClearButton.Text = "Clear";
            this.ClearButton.UseVisualStyleBackColor = true;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // FilterTextBox
            // 
            this.FilterTextBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.FilterTextBox.Location = new Point(748, 129);
            this.FilterTextBox.Name = "FilterTextBox";
            this.FilterTextBox.Size = new Size(212, 21);
            this.FilterTextBox.TabIndex = 3;
            this.FilterTextBox.KeyDown += new KeyEventHandler(this.FilterTextBox_KeyDown);
            // 
            // FilterButton
            // 
            this.FilterButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.FilterButton.Location = new Point(687, 128);
            this.FilterButton.Name = "FilterButton";
            this.FilterButton.Size = new Size(56, 25);
            this.FilterButton.TabIndex = 2;
            this.FilterButton.Text = "Filter";
            this.FilterButton.UseVisualStyleBackColor = true;
            this.FilterButton.Click += new System.EventHandler(this.FilterButton_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.gb_DeviceList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gb_LogMonitor, 0, 1);
            this.tableLayoutPanel1.Location = new Point(7, 54);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 67.42081F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 32.57919F));
            this.tableLayoutPanel1.Size = new Size(965, 474);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(952, 64);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(19, 19);
            this.btCancel.TabIndex = 12;
            this.btCancel.Text = "C";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.BtCancel_Click);
            // 
            // timer_EIPOther
            // 
            this.timer_EIPOther.Interval = 1000;
            // 
            // timer_ToolTip
            // 
            this.timer_ToolTip.Interval = 1000;
            this.timer_ToolTip.Tick += new System.EventHandler(this.Timer_ToolTip_Tick);
            // 
            // SMCipAddMainWindow
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(982, 554);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.btCancel);
            this.Cursor = Cursors.Default;
            this.Font = new Font("Times New Roman", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "SMCipAddMainWindow";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SELLEZO IP Address Setting Tool (Interactive Type)";
            this.FormClosing += new FormClosingEventHandler(this.SMCipAddMainWindow_FormClosing);
            this.Load += new System.EventHandler(this.Main_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.contextMenuStrip_Log.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_DeviceList)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.gb_DeviceList.ResumeLayout(false);
            this.gb_LogMonitor.ResumeLayout(false);
            this.gb_LogMonitor.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

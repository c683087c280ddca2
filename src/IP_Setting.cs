/*
 * Edits a device's IP address, subnet mask, gateway, host name and startup mode, checks the input,
 * and applies it first to DHCP bindings and then to the device. Octet boxes move focus forward on
 * their own as each fills. Btn_OK_Click joins the octets into dotted strings, validates them with
 * SettingInputCheck, asks CheckChange for a change code, and then starts SetIpParam on a worker
 * thread. SetIpParam checks the new address with the constructor's duplicate-check delegate,
 * updates bindings in SetDataBase, and then picks a HICP, EIP or DHCP path from the shared
 * IPSettingParam. Each path writes the values it ends with back into IPSettingParam, and the
 * outcome reaches the caller as DialogResult OK, Abort, No, Ignore or Cancel. ipThreadOn marks the
 * worker's active span so that IP_Setting_FormClosing can turn a close during that span into
 * Abort.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using static CalsaRix.SMCipAddMainWindow;

namespace CalsaRix
{
    public partial class IP_Setting : Form
    {
        /// <summary>
        /// These are the result codes used by SetDataBase and the SetIP methods; SetIpParam maps 0
        /// to DialogResult.OK, -1 to Abort and -2 to No.
        /// </summary>
        public const int DEVICE_SET_OK = 0;
        public const int DEVICE_SET_MAJOR_ERR = -1;
        public const int DEVICE_SET_MINOR_ERR = -2; 
        /// <summary>
        /// This field is static, so one value is shared by every IP_Setting instance;
        /// CheckBox1_CheckedChanged copies the storage-mode box into it and IP_Setting_Load sets it
        /// back to false.
        /// </summary>
        private static Boolean setStorageMode = false;
        /// <summary>
        /// The caller supplies this delegate. IPAvailableCheck calls it with a candidate IP and
        /// reads a true result as meaning the address is already in use.
        /// </summary>
        private DelegateCheckIpDup checkIPDup;
        /// <summary>
        /// This is true while SetIpParam is applying settings on the worker thread.
        /// IP_Setting_FormClosing reads it and forces DialogResult.Abort if the form closes in that
        /// span.
        /// </summary>
        private bool ipThreadOn = false;

        /// <summary>
        /// The controls are built first and the duplicate-check delegate is stored afterwards; the
        /// delegate is only called later, from the worker thread, when an IP is applied.
        /// </summary>
        public IP_Setting(DelegateCheckIpDup check_dup_main)
        {
            InitializeComponent();
            checkIPDup = check_dup_main;
        }

        /// <summary>
        /// Check box , Use Other Value is checked then the text box which can
        /// input subnetmask will be available.
        /// Use Default Value is checked then the text box will not be available.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_SubnetSet_CheckedChanged(object sender, EventArgs e)
        {
            // The octets are cleared on every toggle in either direction, so a return to the
            // custom mask always starts from empty boxes; GetGatewayRecommend needs all four
            // filled before it uses them.
            tb_Subnet1.Text = string.Empty;
            tb_Subnet2.Text = string.Empty;
            tb_Subnet3.Text = string.Empty;
            tb_Subnet4.Text = string.Empty;
            // Enabling the panel is not enough on its own, because the designer creates the four
            // octet boxes hidden; they are shown here and hidden again in the else branch.
            if (rb_SubnetSet.Checked)
            {
                Pn_SubnetMask.Enabled = true;
                Pn_SubnetMask.BackColor = System.Drawing.Color.White;
                label6.Enabled = true;
                label7.Enabled = true;
                label8.Enabled = true;
                tb_Subnet1.Visible = true;
                tb_Subnet2.Visible = true;
                tb_Subnet3.Visible = true;
                tb_Subnet4.Visible = true;
            }
            else
            {
                // Back on the default option, the disabled tb_Subnet again supplies the mask to
                // GetGatewayRecommend and Btn_OK_Click, so the custom boxes are disabled and
                // hidden.
                Pn_SubnetMask.Enabled = false;
                Pn_SubnetMask.BackColor = System.Drawing.Color.Transparent;
                label6.Enabled = false;
                label7.Enabled = false;
                label8.Enabled = false;
                tb_Subnet1.Visible = false;
                tb_Subnet2.Visible = false;
                tb_Subnet3.Visible = false;
                tb_Subnet4.Visible = false;
            }
        }

        /// <summary>
        /// Check box , Use Other Value is checked then the text box which can
        /// input gateway will be available.
        /// Use Default Value is checked then the text box will not be available.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_RouterSet_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_RouterSet.Checked)
            {
                Pn_Router.Enabled = true;
                Pn_Router.BackColor = System.Drawing.Color.White;
                label15.Enabled = true;
                label11.Enabled = true;
                label12.Enabled = true;
                tb_Router1.Visible = true;
                tb_Router2.Visible = true;
                tb_Router3.Visible = true;
                tb_Router4.Visible = true;

                // A gateway is suggested only when all four boxes are empty. The else branch
                // clears them whenever this option is deselected, so coming back to it normally
                // yields a fresh suggestion.
                if (tb_Router1.Text == string.Empty && tb_Router2.Text == string.Empty 
                    && tb_Router3.Text == string.Empty && tb_Router4.Text == string.Empty)
                {
                    // The suggestion depends on the IP and mask as they stand right now; if the
                    // user edits them afterwards, the gateway boxes are not refreshed.
                    GetGatewayRecommend();
                }
            }
            else
            {
                // Deselecting clears the custom octets. Btn_OK_Click then takes tb_Gateway, and a
                // later reselect computes a new suggestion.
                Pn_Router.Enabled = false;
                Pn_Router.BackColor = System.Drawing.Color.Transparent;
                label15.Enabled = false;
                label11.Enabled = false;
                label12.Enabled = false;
                tb_Router1.Visible = false;
                tb_Router2.Visible = false;
                tb_Router3.Visible = false;
                tb_Router4.Visible = false;
                tb_Router1.Text = string.Empty;
                tb_Router2.Text = string.Empty;
                tb_Router3.Text = string.Empty;
                tb_Router4.Text = string.Empty;
            }
        }
        /// <summary>
        /// Calculate recommend gateway value with ip address and subnet mask 
        /// automatically.
        /// </summary>
        private void GetGatewayRecommend()
        {
            int[] MaskIp = new int[4];
            byte[] SubnetMask = new byte[4];
            byte[] IpAddress = new byte[4];
            string str_subnetmask = string.Empty;
            // The boxes are cleared first, so a failed check, or an octet whose mask byte is zero,
            // leaves them empty instead of showing old values.
            tb_Router1.Text = string.Empty;
            tb_Router2.Text = string.Empty;
            tb_Router3.Text = string.Empty;
            tb_Router4.Text = string.Empty;
            // The octets are joined as typed, so an empty box gives a string such as "192..1.25",
            // which goes to CheckIp as it is.
            string str_ipadress = tb_IP1.Text + "." + tb_IP2.Text + "." + tb_IP3.Text + "." + tb_IP4.Text;
            // With the default option the disabled tb_Subnet supplies the mask. Otherwise the mask
            // is built only when all four custom octets are filled, and stays empty if any of them
            // is blank.
            if (rb_SubnetDefault.Checked == true)
            {
                str_subnetmask = tb_Subnet.Text;
            }
            else
            {
                if (tb_Subnet1.Text != string.Empty && tb_Subnet2.Text != string.Empty &&
                    tb_Subnet3.Text != string.Empty && tb_Subnet4.Text != string.Empty)
                {
                    str_subnetmask = tb_Subnet1.Text + "." + tb_Subnet2.Text + "." + tb_Subnet3.Text + "." + tb_Subnet4.Text;
                }
            }

            // An empty mask means no suggestion is made, and the error labels are left as they
            // were.
            if (str_subnetmask != string.Empty)
            {
                InputCheck InputCheck = new InputCheck();
                Boolean subnet_check = InputCheck.CheckSubnetmask(str_subnetmask);
                Boolean ip_check = InputCheck.CheckIp(str_ipadress);
                if (subnet_check == true && ip_check == true)
                {
                    lb_SubnetErr.Visible = false;
                    lb_IpErr.Visible = false;
                    // Both strings are turned into four bytes each, so the AND below can work one
                    // octet at a time.
                    SubnetMask = DataConvert.ConvertIpStrToByte(str_subnetmask);
                    IpAddress = DataConvert.ConvertIpStrToByte(str_ipadress);
                    for (int i = 0; i < 4; i++)
                    {
                        MaskIp[i] = SubnetMask[i] & IpAddress[i];
                        if (SubnetMask[i] != 0)
                        {
                            if (i == 0)
                            {
                                tb_Router1.Text = MaskIp[i].ToString();
                                tb_Router2.Focus();
                            }
                            else if (i == 1)
                            {
                                tb_Router2.Text = MaskIp[i].ToString();
                                tb_Router3.Focus();
                            }
                            else if (i == 2)
                            {
                                tb_Router3.Text = MaskIp[i].ToString();
                                tb_Router4.Focus();
                            }
                            else
                            {
                                tb_Router4.Text = MaskIp[i].ToString();
                            }
                        }
                    }
                }
                else
                {
                    // Each invalid input gets its own label, and both labels can show at the same
                    // time.
                    if (subnet_check == false)
                    {
                        lb_SubnetErr.Text = ("Invalid subnet.");
                        lb_SubnetErr.Visible = true;
                    }

                    if (ip_check == false)
                    {
                        lb_IpErr.Text = ("Invalid ip.");
                        lb_IpErr.Visible = true;   
                    }
                }
            }
        }

        /// <summary>
        /// Three characters is the box's MaxLength, so a full octet moves focus to tb_IP2 and
        /// selects its text, and further typing replaces it. Nothing happens while text is selected
        /// in this box.
        /// </summary>
        private void Tb_IP1_TextChanged(object sender, EventArgs e)
        {
            if (tb_IP1.Text.Length == 3 && tb_IP1.SelectionLength == 0)
            {
                tb_IP2.Focus();
                tb_IP2.Select(0, tb_IP2.Text.Length);
            }
        }

        /// <summary>
        /// This is the same auto-advance as in the first box, from the second IP octet to the
        /// third.
        /// </summary>
        private void Tb_IP2_TextChanged(object sender, EventArgs e)
        {
            if (tb_IP2.Text.Length == 3 && tb_IP2.SelectionLength == 0)
            {
                tb_IP3.Focus();
                tb_IP3.Select(0, tb_IP3.Text.Length);
            }
        }
        
        /// <summary>
        /// This is the same auto-advance, from the third IP octet to the fourth.
        /// </summary>
        private void Tb_IP3_TextChanged(object sender, EventArgs e)
        {
            if (tb_IP3.Text.Length == 3 && tb_IP3.SelectionLength == 0)
            {
                tb_IP4.Focus();
                tb_IP4.Select(0, tb_IP4.Text.Length);
            }
        }

        /// <summary>
        /// A full last IP octet skips the mask and gateway groups and moves focus straight to the
        /// host-name box.
        /// </summary>
        private void Tb_IP4_TextChanged(object sender, EventArgs e)
        {
            if (tb_IP4.Text.Length == 3 && tb_IP4.SelectionLength == 0)
            {
                tb_HostName.Focus();
                tb_HostName.Select(0, tb_HostName.Text.Length);
            }
        }

        /// <summary>
        /// Only input integer number and back space can be input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tb_IP_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only numeric characters, Enter (13) and Backspace (8) get through; any other key is
            // dropped by setting Handled. Char.IsNumber accepts any Unicode numeric character, not
            // only 0-9. The filter only covers typed keys, so text set in code is not checked
            // here.
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != 13 && e.KeyChar != 8)
            {
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// This auto-advances from the first mask octet to the second once three characters are
        /// present and nothing is selected.
        /// </summary>
        private void Tb_Subnet1_TextChanged(object sender, EventArgs e)
        {
            if (tb_Subnet1.Text.Length == 3 && tb_Subnet1.SelectionLength == 0)
            {
                tb_Subnet2.Focus();
                tb_Subnet2.Select(0, tb_Subnet2.Text.Length);
            }
        }

        /// <summary>
        /// This is the same auto-advance, from the second mask octet to the third.
        /// </summary>
        private void Tb_Subnet2_TextChanged(object sender, EventArgs e)
        {
            if (tb_Subnet2.Text.Length == 3 && tb_Subnet2.SelectionLength == 0)
            {
                tb_Subnet3.Focus();
                tb_Subnet3.Select(0, tb_Subnet3.Text.Length);
            }
        }

        /// <summary>
        /// This is the same auto-advance, from the third mask octet to the fourth.
        /// </summary>
        private void Tb_Subnet3_TextChanged(object sender, EventArgs e)
        {
            if (tb_Subnet3.Text.Length == 3 && tb_Subnet3.SelectionLength == 0)
            {
                tb_Subnet4.Focus();
                tb_Subnet4.Select(0, tb_Subnet4.Text.Length);
            }
        }

        /// <summary>
        /// A full last mask octet moves on to the first gateway octet. Focus on a hidden control
        /// does nothing, so with the default gateway option focus stays put.
        /// </summary>
        private void Tb_Subnet4_TextChanged(object sender, EventArgs e)
        {
            if (tb_Subnet4.Text.Length == 3 && tb_Subnet4.SelectionLength == 0)
            {
                tb_Router1.Focus();
                tb_Router1.Select(0, tb_Router1.Text.Length);
            }
        }

        /// <summary>
        /// This auto-advances from the first gateway octet to the second.
        /// </summary>
        private void Tb_Router1_TextChanged(object sender, EventArgs e)
        {
            if (tb_Router1.Text.Length == 3 && tb_Router1.SelectionLength == 0)
            {
                tb_Router2.Focus();
                tb_Router2.Select(0, tb_Router2.Text.Length);
            }
        }

        /// <summary>
        /// This is the same auto-advance, from the second gateway octet to the third.
        /// </summary>
        private void Tb_Router2_TextChanged(object sender, EventArgs e)
        {
            if (tb_Router2.Text.Length == 3 && tb_Router2.SelectionLength == 0)
            {
                tb_Router3.Focus();
                tb_Router3.Select(0, tb_Router3.Text.Length);
            }
        }

        /// <summary>
        /// This is the same auto-advance, from the third gateway octet to the fourth.
        /// </summary>
        private void Tb_Router3_TextChanged(object sender, EventArgs e)
        {
            if (tb_Router3.Text.Length == 3 && tb_Router3.SelectionLength == 0)
            {
                tb_Router4.Focus();
                tb_Router4.Select(0, tb_Router4.Text.Length);
            }
        }

        /// <summary>
        /// A full last gateway octet wraps focus back to the first IP octet. This closes the chain
        /// mask, then gateway, then IP; the IP chain itself ends at the host name.
        /// </summary>
        private void Tb_Router4_TextChanged(object sender, EventArgs e)
        {
            if (tb_Router4.Text.Length == 3 && tb_Router4.SelectionLength == 0)
            {
                tb_IP1.Focus();
                tb_IP1.Select(0, tb_IP1.Text.Length);
            }
        }

        /// <summary>
        /// Ok button is clicked to apply ip address setting to selected device.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            // Error labels left from the last attempt are hidden, so validation below only shows
            // the current ones; SettingInputCheck sets the host-name label both ways itself.
            lb_IpErr.Visible = false;
            lb_SubnetErr.Visible = false;
            lb_GatewayErr.Visible = false;

            //ip gb disenable
            btn_OK.Enabled = false;
            // Every input is locked for the whole attempt. Each path that neither closes the form
            // nor hands off to the worker restores the same set of controls, and SetIpParam does
            // too, so a control added here must also be added to each of those restore blocks.
            btn_Cancel.Enabled = false;
            gb_SubnetMask.Enabled = false;
            gb_IPAddress.Enabled = false;
            gb_MACAddress.Enabled = false;
            Pn_SubnetMask.BackColor = System.Drawing.Color.Transparent;
            gb_Gateway.Enabled = false;
            Pn_Router.BackColor = System.Drawing.Color.Transparent;
            Pn_IP.Enabled = false;
            Pn_IP.BackColor = System.Drawing.Color.Transparent;
            gb_Hostname.Enabled = false;
            cb_setStorageMode.Enabled = false;
            // Disabling the form itself blocks all input while the confirmation and the background
            // update are pending.
            this.Enabled = false;

            try
            {
                string str_new_MAC = tb_MAC.Text;
                string str_new_IP1 = tb_IP1.Text;
                string str_new_IP2 = tb_IP2.Text;
                string str_new_IP3 = tb_IP3.Text;
                string str_new_IP4 = tb_IP4.Text;
                string str_new_IP = string.Empty;
                // When every octet has 1 to 3 characters, parsing and printing again drops leading
                // zeros, so "010" becomes "10". Otherwise the raw text is joined, and four empty
                // boxes give "....", which SettingInputCheck rejects. int.Parse throws on
                // non-digit text, and the catch below handles that.
                if (str_new_IP1.Length > 0 && str_new_IP1.Length < 4 && str_new_IP2.Length > 0 && str_new_IP2.Length < 4
                    && str_new_IP3.Length > 0 && str_new_IP3.Length < 4 && str_new_IP4.Length > 0 && str_new_IP4.Length < 4)
                {
                    str_new_IP = (int.Parse(str_new_IP1)).ToString() + "." + (int.Parse(str_new_IP2)).ToString() + "."
                        + (int.Parse(str_new_IP3)).ToString() + "." + (int.Parse(str_new_IP4)).ToString();
                }
                else
                {
                    str_new_IP = str_new_IP1 + "." + str_new_IP2 + "." + str_new_IP3 + "." + str_new_IP4;
                }

                string str_new_Subnet = string.Empty;
                string str_new_Gateway = string.Empty;
                // The default mask comes from tb_Subnet unchanged. A custom mask gets the same
                // leading-zero handling as the IP.
                if (rb_SubnetDefault.Checked == true)
                {
                    str_new_Subnet = tb_Subnet.Text;
                }
                else
                {
                    string str_subnet1, str_subnet2, str_subnet3, str_subnet4;
                    str_subnet1 = tb_Subnet1.Text;
                    str_subnet2 = tb_Subnet2.Text;
                    str_subnet3 = tb_Subnet3.Text;
                    str_subnet4 = tb_Subnet4.Text;
                    if (str_subnet1.Length > 0 && str_subnet1.Length < 4 && str_subnet2.Length > 0 && str_subnet2.Length < 4
                        && str_subnet3.Length > 0 && str_subnet3.Length < 4 && str_subnet4.Length > 0 && str_subnet4.Length < 4)
                    {
                        str_new_Subnet = (int.Parse(str_subnet1)).ToString() + "." + (int.Parse(str_subnet2)).ToString() + "."
                            + (int.Parse(str_subnet3)).ToString() + "." + (int.Parse(str_subnet4)).ToString();
                    }
                    else
                    {
                        str_new_Subnet = tb_Subnet1.Text + "." + tb_Subnet2.Text + "." + tb_Subnet3.Text + "." + tb_Subnet4.Text;
                    }
                }

                // The gateway is built the same way: tb_Gateway when the default is chosen,
                // otherwise the four router octets with leading zeros dropped.
                if (rb_RouterDefault.Checked == true)
                {
                    str_new_Gateway = tb_Gateway.Text;
                }
                else
                {
                    string str_Router1,str_Router2,str_Router3,str_Router4;
                    str_Router1 = tb_Router1.Text;
                    str_Router2 = tb_Router2.Text;
                    str_Router3 = tb_Router3.Text;
                    str_Router4 = tb_Router4.Text;
                    if (str_Router1.Length > 0 && str_Router1.Length < 4 && str_Router2.Length > 0 && str_Router2.Length < 4
                        && str_Router3.Length > 0 && str_Router3.Length < 4 && str_Router4.Length > 0 && str_Router4.Length < 4)
                    {
                        str_new_Gateway = (int.Parse(str_Router1)).ToString() + "." + (int.Parse(str_Router2)).ToString() + "."
                            + (int.Parse(str_Router3)).ToString() + "." + (int.Parse(str_Router4)).ToString();
                    }
                    else
                    {
                        str_new_Gateway = tb_Router1.Text + "." + tb_Router2.Text + "." + tb_Router3.Text + "." + tb_Router4.Text;
                    }
                }

                if (str_new_Gateway == string.Empty || str_new_Gateway == "...." || str_new_Gateway == null)
                {
                    str_new_Gateway = "0.0.0.0";
                }

                string str_new_HostName = tb_HostName.Text.ToString();

                // Validation shows its own error labels. A false result falls through to the
                // restore block at the end of this if.
                Boolean chk = SettingInputCheck(str_new_IP, str_new_HostName, str_new_Subnet, str_new_Gateway);
                if (chk == true)
                {
                    DHCP_COMM dhcp_get = new DHCP_COMM();
                    // Any result from IsOneSubnet other than DHCP_OtherIF.ER_ONE_SUBNET makes the
                    // user confirm moving the device to another network. When no question is
                    // needed, OK is assumed.
                    int is_one_subnet_temp = dhcp_get.IsOneSubnet(str_new_IP, str_new_Subnet);

                    DialogResult is_set_othersubnet = DialogResult.OK;
                    if (is_one_subnet_temp != DHCP_OtherIF.ER_ONE_SUBNET)
                    {
                        is_set_othersubnet = MessageBox.Show("Set the device to OtherNetwork?",
                                                   "IP Address Setting", MessageBoxButtons.OKCancel,
                                                   MessageBoxIcon.Warning);
                    }
                    if (is_set_othersubnet == DialogResult.OK)
                    {
                        CheckChange check_change_mode = new CheckChange();
                        string dhcp_mode_set = string.Empty;
                        // A checked box sends the startup mode "DHCPEnable" and an unchecked box
                        // sends "StoredIP". These are the same strings that
                        // IPSettingParam.DhcpMode holds.
                        if (cb_setStorageMode.Checked == true)
                        {
                            dhcp_mode_set = "DHCPEnable";
                        }
                        else
                        {
                            dhcp_mode_set = "StoredIP";
                        }

                        // CheckIsSetByDHCP gets the current values from IPSettingParam and the new
                        // ones, and returns a change code. NO_CHANGE closes the dialog with
                        // Ignore; any other code goes on to SetIpParam, SetDataBase and SetIPEip,
                        // where it picks how the update is done.
                        uint ret_settingchange = check_change_mode.CheckIsSetByDHCP(IPSettingParam.Ip,
                            IPSettingParam.Subnet, IPSettingParam.Gateway, IPSettingParam.HostName, IPSettingParam.DhcpMode, 
                            str_new_IP, str_new_Subnet, str_new_Gateway, str_new_HostName, dhcp_mode_set);
                        if (ret_settingchange == GlobalValue.NO_CHANGE)
                        {
                            DialogResult = DialogResult.Ignore;
                            string str_process = "IP setting no change";
                            Tool_Logger.WriteLog(str_process,0);
                            Close();
                        }
                        else
                        {
                            // The marquee bar shows while the worker runs, and the form stays
                            // disabled until SetIpParam either closes it or restores the controls.
                            ts_ProgBarIpSet.Visible = true;
                            Action<string, string, string, string, string, uint> ipAction;

                            // The delegate's BeginInvoke runs SetIpParam on a thread-pool thread
                            // and returns at once, so this handler ends with everything still
                            // locked. From then on, every UI change must be sent back through
                            // this.BeginInvoke.
                            ipAction = SetIpParam;
                            ipAction.BeginInvoke(str_new_MAC, str_new_IP, str_new_HostName, str_new_Subnet,
                                             str_new_Gateway, ret_settingchange, null, ipAction);
                        }
                    }
                    else
                    {
                        // The user turned down the move to another network. The lock is undone and
                        // the panels painted white again, and the entered values stay in place for
                        // editing.
                        btn_OK.Enabled = true;
                        btn_Cancel.Enabled = true;
                        gb_SubnetMask.Enabled = true;
                        gb_IPAddress.Enabled = true;
                        gb_MACAddress.Enabled = true;
                        Pn_SubnetMask.BackColor = System.Drawing.Color.White;
                        gb_Gateway.Enabled = true;
                        Pn_Router.BackColor = System.Drawing.Color.White;
                        Pn_IP.Enabled = true;
                        Pn_IP.BackColor = System.Drawing.Color.White;
                        gb_Hostname.Enabled = true;
                        cb_setStorageMode.Enabled = true;
                        this.Enabled = true;
                        string str_process = "IP setting isn't one subnet";
                        Tool_Logger.WriteLog(str_process, 0);
                    }
                }
                else
                {
                    // Validation failed. The controls are unlocked with the entered values kept,
                    // and the error labels set by SettingInputCheck stay visible.
                    btn_OK.Enabled = true;
                    btn_Cancel.Enabled = true;
                    gb_SubnetMask.Enabled = true;
                    gb_IPAddress.Enabled = true;
                    gb_MACAddress.Enabled = true;
                    Pn_SubnetMask.BackColor = System.Drawing.Color.White;
                    gb_Gateway.Enabled = true;
                    Pn_Router.BackColor = System.Drawing.Color.White;
                    Pn_IP.Enabled = true;
                    Pn_IP.BackColor = System.Drawing.Color.White;
                    gb_Hostname.Enabled = true;
                    cb_setStorageMode.Enabled = true;
                    this.Enabled = true;
                    string str_process = "IP setting input err";
                    Tool_Logger.WriteLog(str_process, 0);
                }
            }
            catch (Exception ex)
            {
                // This is reached, for example, when int.Parse meets an octet that passed the key
                // filter but is not made of the digits 0-9. The lock is undone and the exception
                // is only logged.
                btn_OK.Enabled = true;
                btn_Cancel.Enabled = true;
                gb_SubnetMask.Enabled = true;
                gb_IPAddress.Enabled = true;
                gb_MACAddress.Enabled = true;
                Pn_SubnetMask.BackColor = System.Drawing.Color.White;
                gb_Gateway.Enabled = true;
                Pn_Router.BackColor = System.Drawing.Color.White;
                Pn_IP.Enabled = true;
                Pn_IP.BackColor = System.Drawing.Color.White;
                gb_Hostname.Enabled = true;
                cb_setStorageMode.Enabled = true;
                this.Enabled = true;
                string str_process = "An exception was thrown:IP Setting" + ex.ToString();
                Tool_Logger.WriteLog(str_process, 0);
            }
        }


        /// <summary>
        /// This runs on the worker thread started by Btn_OK_Click. The order is: duplicate-IP
        /// check, DHCP bindings through SetDataBase, device update by protocol, then DialogResult
        /// and Close. Control changes are sent to the UI thread with BeginInvoke.
        /// </summary>
        private void SetIpParam(string mac, string ip, string hostname, string subnet,
            string gateway, uint change)
        {
            DateTime dt_bgn, dt_end;
            TimeSpan ts;
            // The start time is taken here so that the whole duration, checks included, goes into
            // the debug log.
            dt_bgn = DateTime.Now;
            // This runs before anything is changed, so an address already in use leaves both the
            // bindings and the device untouched.
            Boolean available = IPAvailableCheck(ip);
            if (!available)
            {
                // This is sent back to the UI thread. It unlocks the controls Btn_OK_Click locked,
                // hides the progress bar and shows the clash, and the dialog stays open.
                // ipThreadOn is still false here, so no Abort is forced.
                this.BeginInvoke(new Action(() =>
                {
                    btn_OK.Enabled = true;
                    btn_Cancel.Enabled = true;
                    lb_IpErr.Visible = true;
                    lb_IpErr.Text = "The IP Address has already been allocated !";
                    gb_SubnetMask.Enabled = true;
                    gb_IPAddress.Enabled = true;
                    gb_MACAddress.Enabled = true;
                    Pn_SubnetMask.BackColor = System.Drawing.Color.White;
                    gb_Gateway.Enabled = true;
                    Pn_Router.BackColor = System.Drawing.Color.White;
                    Pn_IP.Enabled = true;
                    Pn_IP.BackColor = System.Drawing.Color.White;
                    gb_Hostname.Enabled = true;
                    ts_ProgBarIpSet.Visible = false;
                    cb_setStorageMode.Enabled = true;
                    this.Enabled = true;
                }));
            }
            else
            {
                // From here until the result is chosen, closing the form makes
                // IP_Setting_FormClosing report Abort.
                ipThreadOn = true;
                this.BeginInvoke(new Action(() => { ts_StatusIpSet.Text = "IP setting...."; }));
                try
                {
                    // Bindings are updated first, and the device is only contacted if every
                    // binding call that was needed succeeded.
                    int ret_value = SetDataBase(mac, ip, hostname, subnet, gateway, change);
                    if (ret_value == DEVICE_SET_OK)
                    {
                        PARAM_SETTING_COMM_ param_set_comm = new PARAM_SETTING_COMM_();
                        // This box was locked by Btn_OK_Click, so its state is the one the user
                        // confirmed.
                        Boolean ischecked = cb_setStorageMode.Checked;
                        // temp_para starts as a copy of the current device values. The SetIP
                        // methods update it by ref and, on most paths, copy the result into
                        // IPSettingParam.
                        DISP_PARA_ temp_para = default(DISP_PARA_);
                        temp_para.Mac = IPSettingParam.Mac;
                        temp_para.Ip = IPSettingParam.Ip;
                        temp_para.Subnet = IPSettingParam.Subnet;
                        temp_para.Gateway = IPSettingParam.Gateway;
                        temp_para.Hostname = IPSettingParam.HostName;
                        temp_para.Start_Up_Conf = IPSettingParam.Start_Up_Conf;
                        temp_para.CommType = IPSettingParam.CommType;
                        // A CommType containing "HICP" picks the HICP path. Otherwise a Status of
                        // "Allocated" picks the EIP path, and any other status picks the DHCP
                        // path.
                        if (IPSettingParam.CommType.Contains("HICP"))
                        {
                            ret_value = SetIPHicp(mac, ip, hostname, subnet,
                                                          gateway, ischecked, ref temp_para);
                        }
                        else
                        {
                            if (IPSettingParam.Status == "Allocated")
                            {
                                ret_value = SetIPEip(mac, ip, hostname, subnet,
                                                              gateway, ischecked, change, ref temp_para);
                            }
                            else
                            {
                                ret_value = SetIPDhcp(mac, ip, hostname, subnet,
                                                              gateway, ischecked, ref temp_para);
                            }
                        }
                        // This log entry only reports the binding step; the result of the device
                        // step is carried in ret_value.
                        string str_process = "Database set ok" + mac + ip;
                        Tool_Logger.WriteLog(str_process, 0);
                    }
                    else
                    {
                        string str_process = "Database set failed" + mac + ip;
                        Tool_Logger.WriteLog(str_process, 0);
                    }
                    // Cleared first: setting DialogResult on a modal form may raise FormClosing at
                    // once (Mono does), which would turn the result into Abort.
                    ipThreadOn = false;
                    // A result code other than the three constants leaves DialogResult unchanged.
                    switch (ret_value)
                    {
                        case DEVICE_SET_OK:
                            DialogResult = DialogResult.OK;
                            break;
                        case DEVICE_SET_MAJOR_ERR:
                            DialogResult = DialogResult.Abort;
                            break;
                        case DEVICE_SET_MINOR_ERR:
                            DialogResult = DialogResult.No;
                            break;
                    }
                    // The elapsed time covers the duplicate check, the binding updates and the
                    // device update.
                    dt_end = DateTime.Now;
                    ts = dt_end - dt_bgn;
                    string str_ts = "Set Ip Param ,timespan:" + ts;
                    Tool_Logger.WriteLog(str_ts, LogLevel.Debug);
                }
                catch (Exception ex)
                {
                    // An exception is only logged. If it happens before ipThreadOn is cleared, the
                    // Close in finally triggers FormClosing, which reports Abort.
                    string str_process = "An Exception was thrown" + ex.ToString();
                    Tool_Logger.WriteLog(str_process, 0);
                }
                finally
                {
                    // The form is closed on the UI thread for every outcome of this branch. The
                    // IsHandleCreated check skips the call when the window handle no longer
                    // exists, because BeginInvoke needs one.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            Close();
                        }));
                    }
                }
            }
        }

        
        /// <summary>
        /// This applies the settings through IPSettingHICP and, if the IP changed, confirms the new
        /// address with CheckArp. On the same subnet it then runs OnLineCheck. At the end para
        /// holds the values to show and is copied into IPSettingParam on every path.
        /// </summary>
        private int SetIPHicp(string mac, string ip, string hostname,
            string subnet, string gateway, Boolean dhcpmode, ref DISP_PARA_ para)
        {
            int ret_value;
            String str_process = "";

            Boolean ip_change = false;
            PARAM_SETTING_COMM_ param_setting = new PARAM_SETTING_COMM_();
            // The comparison is made before IPSettingHICP, which takes para by ref and may change
            // it.
            if (para.Ip != ip)
            {
                ip_change = true;
            }
            ret_value = param_setting.IPSettingHICP(ref para, mac, ip, hostname, subnet, gateway, dhcpmode);
            if (ret_value == PARAM_SETTING_COMM_.PARAM_SETTING_COMM_OK)
            {
                Boolean ret_bool = false;
                if (ip_change)
                {
                    // ARP confirmation is only done when the address changes; an unchanged IP
                    // counts as confirmed.
                    ret_bool = param_setting.CheckArp(ip);
                }
                else
                {
                    ret_bool = true;
                }


                if (ret_bool == true)
                {
                    // The Start_Up_Conf reported by IPSettingHICP is stored at once, before the
                    // online check below can change para.
                    IPSettingParam.Start_Up_Conf = para.Start_Up_Conf;
                    DHCP_COMM dhcp_get = new DHCP_COMM();
                    int is_one_subnet_temp = dhcp_get.IsOneSubnet(ip, subnet);
                    if (is_one_subnet_temp == DHCP_OtherIF.ER_ONE_SUBNET)
                    {
                        CHECK_ONLINE_PARAM_ check_online_param;
                        check_online_param=default(CHECK_ONLINE_PARAM_);
                        check_online_param.Mac = mac;
                        check_online_param.Ip = ip;
                        check_online_param.Subnet = subnet;
                        check_online_param.Gateway = gateway;
                        check_online_param.Hostname = hostname;
                        // OnLineCheck can change para, ret_value and dhcpmode through ref, so the
                        // startup mode is then set from the dhcpmode it returns.
                        Boolean check_online = param_setting.OnLineCheck(check_online_param, ref para, ref ret_value, ref dhcpmode);

                        if (dhcpmode == true)
                        {
                            para.Start_Up_Conf = CONF_CTRL_.DHCP;
                        }
                        else
                        {
                            para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                        }
                        if (check_online == false)
                        {
                            ret_value = DEVICE_SET_MAJOR_ERR;
                            str_process = "[Fuction:SetIPHicp]:: Online check timeout MAC "
                                + mac + " IP " + ip;
                            Tool_Logger.WriteLog(str_process, 0);

                        }
                    }
                    else
                    {
                        // On another network the device is not polled; the requested values are
                        // recorded as applied and the result is OK.
                        ret_value = DEVICE_SET_OK;
                        para.Ip = ip;
                        para.Subnet = subnet;
                        para.Gateway = gateway;
                        para.Hostname = hostname;
                        if (dhcpmode == true)
                        {
                            para.Start_Up_Conf = CONF_CTRL_.DHCP;
                        }
                        else
                        {
                            para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                        }
                        str_process = "[Fuction:SetIPHicp]: other network! MAC: " + mac + "IP: " + ip;
                        Tool_Logger.WriteLog(str_process, 0);
                    }
                }
                else
                {
                    ret_value = DEVICE_SET_MAJOR_ERR;
                    str_process = "[Fuction:SetIPHicp]: CheckArp Failed! MAC: " + mac + "IP: " + ip;
                    Tool_Logger.WriteLog(str_process, 0);
                }
            }
            else
            {
                ret_value = DEVICE_SET_MAJOR_ERR;
                str_process = "[Fuction:SetIPHicp]:IPSettingHICP failed!";
                Tool_Logger.WriteLog(str_process, 0);
            }

            // After any major error para is overwritten with the requested values, so the list
            // shows what was asked for rather than what the device last reported.
            if (ret_value == DEVICE_SET_MAJOR_ERR)
            {
                para.Ip = ip;
                para.Subnet = subnet;
                para.Gateway = gateway;
                para.Hostname = hostname;
                if (dhcpmode == true)
                {
                    para.Start_Up_Conf = CONF_CTRL_.DHCP;
                }
                else
                {
                    para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                }
            }

            CopyParaToIPSettingParam(para);

            return ret_value;
        }

        /// <summary>
        /// This chooses the update route. An IP change, or the DHCPON_GATEWAYCHANGE_OR_SUBNETCHANGE
        /// code, always goes through SetIPParamByDhcp. Any other change asks the device through
        /// GetChangeRequireReset whether a reset is needed, and uses SetIPParamByEIP when not and
        /// SetIPParamByDhcp when so.
        /// </summary>
        private int SetIPEip(string mac, string ip, string hostname, string subnet, string gateway,
                                    Boolean dhcpmode, uint change, ref DISP_PARA_ para)
        {
            string str_process;
            int ret_value;
            int tmp_ret_value = 0;
            if (change == GlobalValue.IP_CHANGE || change == GlobalValue.DHCPON_GATEWAYCHANGE_OR_SUBNETCHANGE)
            {
                tmp_ret_value = SetIPParamByDhcp(mac, ip, subnet, gateway, hostname, dhcpmode, para);
            }
            else
            {
                Boolean req_reset=false;
                EIP_COMM eip_open=new EIP_COMM();
                // The device is asked at its current address, para.Ip, because the new address is
                // not in effect yet.
                int ret_get = eip_open.GetChangeRequireReset(para.Ip,ref req_reset);
                if(ret_get==EIP_COMM.EIP_OK)
                {
                    if (!req_reset)
                    {
                        tmp_ret_value = SetIPParamByEIP(mac, ip, subnet, gateway, hostname, dhcpmode, para);
                    }
                    else
                    {
                        tmp_ret_value = SetIPParamByDhcp(mac, ip, subnet, gateway, hostname, dhcpmode, para);
                    }
                }
                else
                {
                    tmp_ret_value=DEVICE_SET_MAJOR_ERR;
                    str_process = "SetIPEip:GetChangeRequireReset failed!";
                    Tool_Logger.WriteLog(str_process, 0);
                }
            }

            // This maps the result onto the three known codes; any other value becomes a major
            // error.
            switch (tmp_ret_value)
            {
                case DEVICE_SET_OK:
                    ret_value = DEVICE_SET_OK;
                    break;
                case DEVICE_SET_MINOR_ERR:
                    ret_value = DEVICE_SET_MINOR_ERR;
                    break;
                case DEVICE_SET_MAJOR_ERR:
                    ret_value = DEVICE_SET_MAJOR_ERR;
                    break;
                default:
                    ret_value = DEVICE_SET_MAJOR_ERR;
                    break;
            }

            return ret_value;
        }

        /// <summary>
        /// para is a by-value copy here, so changes reach the caller only through
        /// CopyParaToIPSettingParam. The path is: configure by DHCP, confirm by ARP, set the
        /// startup mode, then check the device is online.
        /// </summary>
        private int SetIPParamByDhcp(string mac, string ip, string subnet,
            string gateway, string hostname, Boolean dhcpmode, DISP_PARA_ para)
        {
            int ret_value = 0;
            string str_process = string.Empty;
            PARAM_SETTING_COMM_ param_setting = new PARAM_SETTING_COMM_();
            // IPSettingByDHCP runs first and CheckArp is called whatever its result; both must
            // succeed.
            int ipsetstatus = param_setting.IPSettingByDHCP(ref para);
            Boolean check_arp = param_setting.CheckArp(ip);
            if (ipsetstatus == PARAM_SETTING_COMM_.PARAM_SETTING_COMM_OK && check_arp == true)
            {
                int is_one_subnet_temp = 0;
                DHCP_COMM dhcp_get = new DHCP_COMM();
                is_one_subnet_temp = dhcp_get.IsOneSubnet(ip, subnet);
                if (is_one_subnet_temp == DHCP_OtherIF.ER_ONE_SUBNET)
                {
                    // With DHCP startup nothing more is sent. For stored startup, SetConfigCtrl is
                    // tried at most twice, so a failure followed by a success stops after the
                    // second try.
                    if (dhcpmode == true)
                    {
                        para.Start_Up_Conf = CONF_CTRL_.DHCP;
                    }
                    else
                    {
                        EIP_COMM eip_open = new EIP_COMM();
                        int try_cnt = 2, ret = 1;
                        for (int i = 0; i < try_cnt; i++)
                        {
                            ret = eip_open.SetConfigCtrl(ip, CONF_CTRL_.STORED_VALUE);
                            if (ret == EIP_COMM.EIP_OK)
                            {
                                para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                                break;
                            }
                        }

                        // If both tries fail, the device is treated as still on DHCP and the code
                        // is set to minor error, which SetIpParam turns into DialogResult.No. The
                        // online check below gets ret_value by ref.
                        if (ret != EIP_COMM.EIP_OK)
                        {
                            ret_value = DEVICE_SET_MINOR_ERR;
                            para.Start_Up_Conf = CONF_CTRL_.DHCP;
                            str_process = "[Fuction:SetIPParamByDhcp]:SetConfigCtrl setting failed!";
                            Tool_Logger.WriteLog(str_process, 0);
                        }
                        // The EIP connection is closed after the loop, whether or not a try
                        // succeeded.
                        eip_open.CloseEip();
                    }

                    CHECK_ONLINE_PARAM_ check_online_param;
                    check_online_param=default(CHECK_ONLINE_PARAM_);
                    check_online_param.Mac = mac;
                    check_online_param.Ip = ip;
                    check_online_param.Subnet = subnet;
                    check_online_param.Gateway = gateway;
                    check_online_param.Hostname = hostname;
                    // OnLineCheck gets ret_value by ref and can replace the code set above; a
                    // false result forces a major error.
                    Boolean check_online = param_setting.OnLineCheck(check_online_param, ref para, ref ret_value, ref dhcpmode);
                    if (check_online == true)
                    {
                        string str_get;
                        str_get = "IPSetting setConfigCtrl start";
                        Tool_Logger.WriteLog(str_get, 0);
                    }
                    else
                    {
                        ret_value = DEVICE_SET_MAJOR_ERR;
                        str_process = "[Fuction:SetIPParamByDhcp]:OnLineCheck failed!";
                        Tool_Logger.WriteLog(str_process, 0);
                    }
                    CopyParaToIPSettingParam(para);
                }
                else
                {
                    // On another network the requested values are recorded without polling the
                    // device, and the result stays 0 (OK). Start_Up_Conf keeps whatever
                    // IPSettingByDHCP left in it.
                    para.Ip = ip;
                    para.Subnet = subnet;
                    para.Gateway = gateway;
                    para.Hostname = hostname;
                    CopyParaToIPSettingParam(para);
                }
            }
            else
            {
                // IPSettingByDHCP or CheckArp failed. The requested values and mode are still
                // recorded, and a major error is returned.
                para.Ip = ip;
                para.Subnet = subnet;
                para.Gateway = gateway;
                para.Hostname = hostname;
                if (dhcpmode==true)
                {
                    para.Start_Up_Conf = CONF_CTRL_.DHCP;
                }
                else
                {
                    para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                }
                CopyParaToIPSettingParam(para);
                ret_value = DEVICE_SET_MAJOR_ERR;
                str_process = "[Fuction:SetIPParamByDhcp]:IPSettingByDHCP setting failed!";
                Tool_Logger.WriteLog(str_process, 0);
            }
            return ret_value;
        }

        /// <summary>
        /// This tries to apply mask, gateway, host name and mode over EIP without a reset and
        /// confirms the result with OnLineCheck. If the device reports anything different, it falls
        /// back to SetIPParamByDhcp.
        /// </summary>
        private int SetIPParamByEIP(string mac, string ip, string subnet,
            string gateway, string hostname, Boolean dhcpmode, DISP_PARA_ para)
        {
            int ret_value = 0;
            string str_process = string.Empty;
            // The snapshot is taken before IPSettingByEIP changes para, so the fallback starts
            // from the original values.
            DISP_PARA_ tmp_para = para;
            PARAM_SETTING_COMM_ param_setting = new PARAM_SETTING_COMM_();
            int ipsetstatus = param_setting.IPSettingByEIP(ref para, subnet,
                gateway, hostname, dhcpmode);
            if (ipsetstatus == PARAM_SETTING_COMM_.PARAM_SETTING_COMM_OK)
            {
                //check online
                CHECK_ONLINE_PARAM_ check_online_param;
                check_online_param=default(CHECK_ONLINE_PARAM_);
                check_online_param.Mac = mac;
                check_online_param.Ip = ip;
                check_online_param.Subnet = subnet;
                check_online_param.Gateway = gateway;
                check_online_param.Hostname = hostname;
                // dhcpmode goes to OnLineCheck by ref, and this copy lets the test below spot a
                // startup mode that differs from the one requested.
                Boolean tmp_dhcpmode = dhcpmode;
                Boolean check_online = param_setting.OnLineCheck(check_online_param, ref para, ref ret_value, ref dhcpmode);
                // Success needs the online check and a matching host name, mask, gateway and mode.
                // For example, a device that answers with its old gateway triggers the DHCP
                // fallback.
                if (check_online == true && para.Hostname == hostname
                    && para.Subnet == subnet && para.Gateway == gateway && tmp_dhcpmode == dhcpmode)
                {
                    ret_value = DEVICE_SET_OK;
                    CopyParaToIPSettingParam(para);
                }
                else
                {
                    para = tmp_para;
                    ret_value = SetIPParamByDhcp(mac, ip, subnet, gateway, hostname, tmp_dhcpmode, para);
                }
            }
            else if (ipsetstatus == DEVICE_SET_MINOR_ERR)
            {
                // IPSettingByEIP's result is compared with this form's DEVICE_SET_MINOR_ERR (-2).
                // That code also falls back to the DHCP path; any other failure is a major error
                // with no fallback.
                ret_value = SetIPParamByDhcp(mac, ip, subnet, gateway, hostname, dhcpmode, para);
            }
            else
            {
                ret_value = DEVICE_SET_MAJOR_ERR;
            }
            return ret_value;
        }

        /// <summary>
        /// This writes the device values into the shared IPSettingParam. DhcpMode, Status and
        /// CommType are not touched; of the mode fields, only Start_Up_Conf is copied.
        /// </summary>
        private void CopyParaToIPSettingParam(DISP_PARA_ para)
        {
            IPSettingParam.Mac = para.Mac;
            IPSettingParam.Ip = para.Ip;
            IPSettingParam.Subnet = para.Subnet;
            IPSettingParam.Gateway = para.Gateway;
            IPSettingParam.HostName = para.Hostname;
            IPSettingParam.VenID = para.VenID;
            IPSettingParam.PCode = para.PCode;
            IPSettingParam.Rev = para.Rev;
            IPSettingParam.PName = para.PName;
            IPSettingParam.Start_Up_Conf = para.Start_Up_Conf;
        }

        /// <summary>
        /// This is the path for devices whose Status is not "Allocated". It checks the subnet and
        /// ARP first, then sets the startup mode and runs OnLineCheck. On another network, or when
        /// ARP fails, the requested values are recorded without contacting the device.
        /// </summary>
        private int SetIPDhcp(string mac, string ip, string hostname, string subnet,
            string gateway, Boolean dhcpmode, ref DISP_PARA_ para)
        {
            int ret_value = 0;
            string str_process = string.Empty;
            str_process = "[SetIPDhcp]...";
            Tool_Logger.WriteLog(str_process, LogLevel.Debug);
            DHCP_COMM dhcp_get = new DHCP_COMM();
            int is_one_subnet_temp = dhcp_get.IsOneSubnet(ip, subnet);

            PARAM_SETTING_COMM_ param_setting = new PARAM_SETTING_COMM_();
            // Both the subnet result and the ARP result are worked out up front, and the branches
            // below use them together.
            Boolean check_arp = param_setting.CheckArp(ip);
            if (is_one_subnet_temp == DHCP_OtherIF.ER_ONE_SUBNET && check_arp == true)
            {
                if (dhcpmode == true)
                {
                    para.Start_Up_Conf = CONF_CTRL_.DHCP;
                }
                else
                {
                    EIP_COMM eip_open = new EIP_COMM();
                    int try_cnt = 2, ret = 1;
                    for (int i = 0; i < try_cnt; i++)
                    {
                        ret = eip_open.SetConfigCtrl(ip, CONF_CTRL_.STORED_VALUE);
                        if (ret == EIP_COMM.EIP_OK)
                        {
                            para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                            break;
                        }
                    }

                    if (ret != EIP_COMM.EIP_OK)
                    {
                        ret_value = DEVICE_SET_MINOR_ERR;
                        para.Start_Up_Conf = CONF_CTRL_.DHCP;
                        str_process = "[Function:SetIPDhcp] SetConfigCtrl failed MAC" + mac + " IP " + ip;
                        Tool_Logger.WriteLog(str_process, 0);
                    }
                    eip_open.CloseEip();
                }

                //check online
                CHECK_ONLINE_PARAM_ check_online_param;
                check_online_param=default(CHECK_ONLINE_PARAM_);
                check_online_param.Mac = mac;
                check_online_param.Ip = ip;
                check_online_param.Subnet = subnet;
                check_online_param.Gateway = gateway;
                check_online_param.Hostname = hostname;
                Boolean check_online = param_setting.OnLineCheck(check_online_param, ref para, ref ret_value, ref dhcpmode);
                if (check_online == true)
                {
                }
                else
                {
                    // OnLineCheck gets ret_value by ref; a false result replaces whatever it set
                    // with a major error.
                    ret_value = DEVICE_SET_MAJOR_ERR;
                    str_process = "IPSetting Online check failed MAC" + mac + " IP " + ip;
                    Tool_Logger.WriteLog(str_process, 0);
                }
                CopyParaToIPSettingParam(para);
            }
            else
            {
                para.Ip = ip;
                para.Subnet = subnet;
                para.Gateway = gateway;
                para.Hostname = hostname;
                if (dhcpmode == true)
                {
                    para.Start_Up_Conf = CONF_CTRL_.DHCP;
                }
                else
                {
                    para.Start_Up_Conf = CONF_CTRL_.STORED_VALUE;
                }
                CopyParaToIPSettingParam(para);
                // A failed ARP is a major error. A different network with ARP success only logs
                // and returns 0 (OK).
                if (check_arp == false)
                {
                    ret_value = DEVICE_SET_MAJOR_ERR;
                }
                else
                {
                    if (is_one_subnet_temp != DHCP_OtherIF.ER_ONE_SUBNET)
                    {
                        str_process = "IPSetting OtherNetwork,online check ignor MAC" + mac + " IP " + ip;
                        Tool_Logger.WriteLog(str_process, 0);
                    }
                }
            }
            return ret_value;
        }

        /// <summary>
        /// Keeping the device's current IP always passes; any other address is available unless
        /// checkIPDup says it already exists. This runs on the worker thread, so the delegate does
        /// too.
        /// </summary>
        private Boolean IPAvailableCheck(string ip)
        {
            Boolean ret = true;

            if (ip != IPSettingParam.Ip)
            {
                Boolean ret_exist = checkIPDup(ip);
                if (ret_exist==true)
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// This returns NO_CHANGE when IP, host name, mask, gateway and mode all match
        /// IPSettingParam, and IP_CHANGE whenever the IP differs. With the same IP, DHCP on now or
        /// requested, and a different mask or gateway, it returns
        /// DHCPON_GATEWAYCHANGE_OR_SUBNETCHANGE. Otherwise it returns OPTION_CHANGE: for example,
        /// same IP and a new host name.
        /// </summary>
        private uint SettingChangeCheck(string ip, string hostname, string subnet, string gateway)
        {
            uint settingCheck = GlobalValue.OPTION_CHANGE;
            Boolean ip_cmp = string.Equals(ip, IPSettingParam.Ip);
            Boolean hostname_cmp = string.Equals(hostname, IPSettingParam.HostName);
            Boolean subnet_cmp = string.Equals(subnet, IPSettingParam.Subnet);
            Boolean gateway_cmp = string.Equals(gateway, IPSettingParam.Gateway);
            
            Boolean dhcpmode_cmp;
            // The mode matches when the box agrees with the stored DhcpMode string: checked with
            // "DHCPEnable", or unchecked with "StoredIP". Any other DhcpMode value counts as
            // different.
            if (cb_setStorageMode.Checked == true && IPSettingParam.DhcpMode == "DHCPEnable")
            {
                dhcpmode_cmp = true;
            }
            else if (cb_setStorageMode.Checked == false && IPSettingParam.DhcpMode == "StoredIP")
            {
                dhcpmode_cmp = true;
            }
            else
            {
                dhcpmode_cmp = false;
            }

            if (ip_cmp == true && hostname_cmp != false && subnet_cmp != false &&
                gateway_cmp != false && dhcpmode_cmp == true)
            {
                settingCheck = GlobalValue.NO_CHANGE;
            }
            else if(ip_cmp == false)
            {
                settingCheck = GlobalValue.IP_CHANGE;
            }
            else
            {
                if (IPSettingParam.DhcpMode == "DHCPEnable" || cb_setStorageMode.Checked == true )
                {
                    if (subnet_cmp == false || gateway_cmp == false)
                    {
                        settingCheck = GlobalValue.DHCPON_GATEWAYCHANGE_OR_SUBNETCHANGE;
                    }
                }
            }

            return settingCheck;
        }
        
        /// <summary>
        /// Every check runs even after an earlier one fails, so all bad fields show their labels at
        /// once. The result is the AND of the four.
        /// </summary>
        private Boolean SettingInputCheck(string ip, string hostname, string subnet, string gateway)
        {
            Boolean ischeck = false;
            InputCheck InputCheck = new InputCheck();
            Boolean ip_check;
            // "...." is what four empty octet boxes join to in Btn_OK_Click.
            if (ip == "...." || ip == string.Empty)
            {
                lb_IpErr.Text = "Please Input IP Address .";
                lb_IpErr.Visible = true;
                ip_check = false;
            }
            else
            {
                ip_check = InputCheck.CheckIp(ip);
                if (ip_check == false)
                {
                    lb_IpErr.Text = "The IP address entered is invalid ! ";
                    lb_IpErr.Visible = true;
                }
            }

            Boolean submask_check;
            if (subnet == "...." || subnet == string.Empty)
            {
                lb_SubnetErr.Text = "Please Input SubnetMask .";
                lb_SubnetErr.Visible = true;
                submask_check = false;
            }
            else
            {
                submask_check = InputCheck.CheckSubnetmask(subnet);
                if (submask_check == false)
                {
                    lb_SubnetErr.Text = "Invalid Subnet Mask!";
                    lb_SubnetErr.Visible = true;
                }
            }

            // There is no empty test for the gateway, because Btn_OK_Click already turns an empty
            // gateway into 0.0.0.0.
            Boolean gateway_check = InputCheck.CheckGateway(gateway);
            if (gateway_check == false)
            {
                lb_GatewayErr.Text = "Invalid Gateway!";
                lb_GatewayErr.Visible = true;
            }

            Boolean hostname_check = false;
            // An empty host name is allowed, and SetDataBase then leaves the stored name as it is.
            if (hostname == string.Empty)
            {
                hostname_check = true;
            }
            else
            {
                // Each character must be A-Z, a-z, 0-9, '-' or '_'; ASCII encoding turns non-ASCII
                // characters into '?', which fails. For example, "plc_01" passes and "plc.01"
                // stops at the dot.
                byte[] hostname_bytes = new byte[hostname.Length];
                hostname_bytes = Encoding.ASCII.GetBytes(hostname);
                for (int i = 0; i < hostname.Length; i++)
                {
                    if ((hostname_bytes[i] >= 65 && hostname_bytes[i] <= 90) || (hostname_bytes[i] >= 97 && hostname_bytes[i] <= 122)
                        || (hostname_bytes[i] >= 48 && hostname_bytes[i] <= 57) || hostname_bytes[i] == 45 || hostname_bytes[i] == 95)
                        hostname_check = true;
                    else
                    {
                        hostname_check = false;
                        break;
                    }
                }
            }

            if (hostname_check == false)
            {
                lb_HostNameErr.Text = "Illegal hostname! Only a-z,A-Z,0-9,_ and - allowed";
                lb_HostNameErr.Visible = true;
            }
            else
            {
                lb_HostNameErr.Visible = false;
            }
            
            // The non-short-circuit & only combines the results; every check above has already run
            // and set its label.
            ischeck = ip_check & submask_check & gateway_check & hostname_check;
            return ischeck;
        }
        
        /// <summary>
        /// This updates the DHCP bindings before the device is touched and stops with a major error
        /// at the first failed call. The order is: the binding (created when Status is
        /// "NotAllocated", otherwise moved from the old IP), then host name, mask and gateway, each
        /// only when it differs from IPSettingParam.
        /// </summary>
        private int SetDataBase(string mac, string ip, string hostname,
            string subnet, string gateway, uint change)
        {
            Tool_Logger.WriteLog("SetDataBase start", 0);
            int ret_value = DEVICE_SET_OK;
            int ret_output;
            string str_process = string.Empty;
            DHCP_COMM dhcp_set = new DHCP_COMM();
            if (change == GlobalValue.IP_CHANGE)
            {
                // The binding is created or moved only for IP_CHANGE; every other change code goes
                // straight to the option updates below.
                if (IPSettingParam.Status == "NotAllocated")
                {
                    ret_output = dhcp_set.CreateBinding(mac, ip, hostname);
                    str_process = "Create Binding " + ret_output.ToString() + " MAC: " + mac + " IP: " + ip;
                }
                else
                {
                    ret_output = dhcp_set.ChangeBinding(IPSettingParam.Ip, ip);
                    str_process = "Change Binding " + ret_output.ToString() + " From: " + IPSettingParam.Ip + " To: " + ip;
                }

                Tool_Logger.WriteLog(str_process, 0);
                if (ret_output != DHCP_COMM.DHCP_OK)
                {
                    ret_value = DEVICE_SET_MAJOR_ERR;
                    return ret_value;
                }
            }

            // An empty host name never clears the stored one.
            if (!string.Equals(hostname, IPSettingParam.HostName) && hostname != string.Empty)
            {
                ret_output = dhcp_set.SetHostNameForBinding(hostname, mac);
                str_process = "Set Hostname " + ret_output.ToString() + " MAC: " + mac + " HostName: " + hostname;
                Tool_Logger.WriteLog(str_process, 0);
                if (ret_output != DHCP_COMM.DHCP_OK)
                {
                    ret_value = DEVICE_SET_MAJOR_ERR;
                    return ret_value;
                }
            }

            if (!string.Equals(subnet, IPSettingParam.Subnet) && subnet.Length > 8)
            {
                ret_output = dhcp_set.SetSubnetForBinding(subnet, mac);
                str_process = "Set Subnet " + ret_output.ToString() + " MAC: " + mac + " Subnet: " + subnet;
                Tool_Logger.WriteLog(str_process, 0);
                if (ret_output != DHCP_COMM.DHCP_OK)
                {
                    ret_value = DEVICE_SET_MAJOR_ERR;
                    return ret_value;
                }
            }

            if (!string.Equals(gateway, IPSettingParam.Gateway) && gateway.Length > 6)
            {
                ret_output = dhcp_set.SetGatewayForBinding(gateway, mac);
                str_process = "Set Gateway " + ret_output.ToString() + " MAC: " + mac + " Gateway: " + gateway;
                Tool_Logger.WriteLog(str_process, 0);
                if (ret_output != DHCP_COMM.DHCP_OK)
                {
                    ret_value = DEVICE_SET_MAJOR_ERR;
                    return ret_value;
                }
            }
            Tool_Logger.WriteLog("setdatabase end", 0);
            return ret_value;
        }

        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            // Cancel hands DialogResult.Cancel back to the caller without touching bindings or the
            // device.
            Close();
            DialogResult = DialogResult.Cancel;
        }

        //choose the checkbox.
        private void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // This copies the box into the static setStorageMode; Btn_OK_Click and
            // SettingChangeCheck read the box itself.
            if (cb_setStorageMode.Checked == true)
            {
                setStorageMode = true;
            }
            else
            {
                setStorageMode = false;
            }
        }

        /// <summary>
        /// Load the form of ip address setting.
        /// Hide the progress bar and reset the storage mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IP_Setting_Load(object sender, EventArgs e)
        {
            // The static flag is reset on every load because it outlives earlier instances of this
            // form.
            ts_ProgBarIpSet.Visible = false;
            setStorageMode = false;
        }

        private void IP_Setting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While SetIpParam is between starting the update and choosing a result, any close
            // reports Abort to the caller. That includes the close from its own finally block
            // after an exception.
            if (ipThreadOn == true)
            {
                DialogResult = DialogResult.Abort;
            }
        }

        private void Rb_SubnetDefault_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both check and uncheck, so switching either way hides the
            // subnet error label.
            lb_SubnetErr.Visible = false;
        }

        private void Rb_RouterDefault_CheckedChanged(object sender, EventArgs e)
        {
            // As with the subnet, switching the gateway option either way hides its error label.
            lb_GatewayErr.Visible = false;
        }
}
}

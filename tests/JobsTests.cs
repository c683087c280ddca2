/*
 * Drives the main window and the dialogs through their own handlers, invoked by reflection as the
 * UI would call them. The tests cover option filters, CSV export, the Log Monitor, IP sorting,
 * Network Setting and IP Setting validation, address checks and the recommended-IP search. Row
 * builds rows in the 16-cell layout the scans use. SetNetwork puts the shared static settings into
 * a known state first, since earlier tests may have changed them. Files written beside the binary
 * or in the temp folder are deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace CalsaRix.Tests
{
    /// <summary>
    /// Options, export, Log Monitor, sort and Network Setting, through the forms' own handlers.
    /// </summary>
    public class JobsTests
    {
        private static object Call(object target, string name, params object[] args)
        {
            // Finds an instance method by name alone, public or not, and invokes it with args in
            // order. Reflection writes by-ref results back into the args array.
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        private static T Field<T>(object target, string name)
        {
            // Reads an instance field by name, public or not, such as a form's controls, and casts
            // it to T.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Lists every descendant control depth-first: each child is followed by its own
            // children, recursively.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>A device list row as the scans build it (16 cells).</summary>
        private static DataGridViewRow Row(string mac, string ip, string status, string company, string commType)
        {
            DataGridViewRow row = new DataGridViewRow();
            // Cell 1 holds the MAC, 2 the IP, 6 the status, 11 the maker, 12 the protocol, 13 a
            // time and 14 the IP mode. Cell 0 is a single space and the others are empty.
            foreach (string value in new[] { " ", mac, ip, "", "", "", status, "", "", "", "", company, commType, "12:00:00", "StoredIP", "" })
            {
                row.Cells.Add(new DataGridViewTextBoxCell { Value = value });
            }
            return row;
        }

        private static void SetNetwork()
        {
            NetworkParam.InterfaceIP = "192.168.250.1";
            NetworkParam.Subnet = "255.255.255.0";
            NetworkParam.Gateway = "192.168.250.1";
            // A MAC no interface has: the window then opens no ARP capture, whose thread blocked in
            // libpcap would keep the test host from unloading.
            NetworkParam.InterfaceMAC = PhysicalAddress.Parse("0223C6ABCDEF");
            // Every status filter is on except ARP, and all three maker filters are on, so in
            // these tests only ARP rows start hidden.
            Filter.StaFil = new STATUS_FILTER_ { NotAlloc = true, Alloc = true, Lost = true, OtherNet = true, Arp = false };
            Filter.MacFil = new MAC_FILTER_ { Sellezo = true, Hms = true, Oth = true };
            // ThreadStop is cleared in case an earlier test left it set.
            GlobalValue.ThreadStop = false;
        }

        [Fact]
        public void OptionOkWithChangedStatusFilterHidesAndShowsRows()
        {
            SetNetwork();
            using (SMCipAddMainWindow window = new SMCipAddMainWindow())
            {
                Call(window, "DataGridVIewDisp", Row("00:23:C6:00:00:30", "", "NotAllocated", "SELLEZO", "DHCP"));
                Call(window, "DataGridVIewDisp", Row("02:00:00:00:FA:01", "", "ARP", "OTHER", "ARP"));
                Assert.True(window.DGV_DeviceList.Rows[0].Visible);
                // The ARP row is hidden because the status filter's Arp is off.
                Assert.False(window.DGV_DeviceList.Rows[1].Visible);

                using (Option_Setting option = new Option_Setting())
                {
                    // Load runs first, as when the dialog is shown, before any box is changed.
                    Call(option, "Option_Setting_Load", option, EventArgs.Empty);
                    Field<CheckBox>(option, "cb_NotAlloc").Checked = false;
                    Field<CheckBox>(option, "cb_Arp").Checked = true;
                    // A box of the same group clicked twice must not undo the changes above.
                    Field<CheckBox>(option, "cb_Lost").Checked = false;
                    Field<CheckBox>(option, "cb_Lost").Checked = true;
                    // Gateway is flipped, and Comment is flipped and flipped back, so after OK
                    // Gateway must differ from before while Comment must not.
                    Field<CheckBox>(option, "cb_gateway").Checked = !Filter.ObjFil.Gateway;
                    Field<CheckBox>(option, "cb_Comment").Checked = !Filter.ObjFil.Comment;
                    Field<CheckBox>(option, "cb_Comment").Checked = Filter.ObjFil.Comment;
                    bool gateway = Filter.ObjFil.Gateway;
                    Call(option, "Btn_OK_Click", option, EventArgs.Empty);
                    Assert.Equal(DialogResult.OK, option.DialogResult);
                    Assert.NotEqual(gateway, Filter.ObjFil.Gateway);
                }
                // OK has updated Filter; VisibleChange reapplies the filters to the existing rows.
                Call(window, "VisibleChange");

                Assert.False(window.DGV_DeviceList.Rows[0].Visible);
                // NotAllocated rows are now hidden and ARP rows shown, the reverse of before.
                Assert.True(window.DGV_DeviceList.Rows[1].Visible);
            }
            // Removes the settings file kept beside the binary, so its state does not reach other
            // tests.
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "SettingConfig.csv");
        }

        [Fact]
        public void SaveAsWritesHeaderAndEveryRow()
        {
            SetNetwork();
            string path = Path.Combine(Path.GetTempPath(), "JobsTests-" + Guid.NewGuid().ToString("N") + ".csv");
            using (SMCipAddMainWindow window = new SMCipAddMainWindow())
            using (Timer answer = new Timer { Interval = 300 })
            {
                window.DGV_DeviceList.Rows.Add(Row("00:23:C6:00:00:10", "192.168.250.10", "Allocated", "SELLEZO", "EIP"));
                window.DGV_DeviceList.Rows.Add(Row("00:23:C6:00:00:30", "", "NotAllocated", "SELLEZO", "DHCP"));
                // The export dialog is answered as a user does: the path in File name, then Save.
                answer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != window && f.Visible);
                    // The dialog is recognised by its file-name box holding the default name
                    // DeviceList. Until that box exists the tick does nothing, and it tries again
                    // 300 ms later.
                    ComboBox fileName = dialog == null ? null : All(dialog).OfType<ComboBox>().FirstOrDefault(c => c.Text == "DeviceList");
                    if (fileName != null)
                    {
                        // The timer stops first, so a later tick cannot fill in the name and click
                        // Save again.
                        answer.Stop();
                        fileName.Text = path;
                        All(dialog).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    }
                };
                answer.Start();
                Call(window, "SaveAsToolStripMenuItem_Click", window, EventArgs.Empty);
            }

            // The export is read as Shift-JIS. Three lines means one header plus one line per row.
            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift-jis"));
            File.Delete(path);
            Assert.Equal(3, lines.Length);
            Assert.StartsWith(",MAC Address,IP Address,SubnetMask,Gateway,HostName,Status", lines[0]);
            Assert.StartsWith(" ,00:23:C6:00:00:10,192.168.250.10,", lines[1]);
            // Each data line starts with the single-space cell 0. The second row's empty IP shows
            // up as two commas in a row.
            Assert.StartsWith(" ,00:23:C6:00:00:30,,", lines[2]);
        }

        [Fact]
        public void LogMonitorFilterKeepsMatchingLinesAndClearEmptiesIt()
        {
            SetNetwork();
            Filter.OtherFil.LogMonitor = true;
            using (SMCipAddMainWindow window = new SMCipAddMainWindow())
            {
                window.Show();
                // Show and DoEvents let the window create its control handles before any log lines
                // are added.
                Application.DoEvents();
                window.LogMonitorAdd("Scan Success by EIP     MAC 00:23:C6:00:00:10 IP 192.168.250.10");
                window.LogMonitorAdd("Scan Success by HICP     MAC 00:23:C6:00:00:20 IP 192.168.250.20");
                window.LogMonitorAdd("Scan Success by EIP     MAC 00:23:C6:00:00:20 IP 192.168.250.20");
                ListBox log = Field<ListBox>(window, "LogMonitor");
                Assert.Equal(3, log.Items.Count);
                // Each line gets a "[ " prefix followed by today's date.
                Assert.StartsWith("[ " + DateTime.Now.ToString("yyyy/MM/dd"), log.Items[0].ToString());

                Field<TextBox>(window, "FilterTextBox").Text = "by EIP";
                Call(window, "FilterButton_Click", window, EventArgs.Empty);
                // The last space-separated word of each kept line is its IP. Both EIP lines stay,
                // in the order they were added.
                Assert.Equal(new[] { "192.168.250.10", "192.168.250.20" }, log.Items.Cast<string>().Select(s => s.Substring(s.LastIndexOf(' ') + 1)));

                Field<TextBox>(window, "FilterTextBox").Text = "by HICP";
                // Pressing Enter in the filter box filters too, and only the single HICP line is
                // left.
                Call(window, "FilterTextBox_KeyDown", window, new KeyEventArgs(Keys.Return));
                Assert.Single(log.Items);

                Call(window, "ClearButton_Click", window, EventArgs.Empty);
                Assert.Empty(log.Items);
            }
            // Reset so this static setting does not carry into other tests.
            Filter.OtherFil.LogMonitor = false;
        }

        [Fact]
        public void IpSortOrdersAddressesNumerically()
        {
            SetNetwork();
            using (SMCipAddMainWindow window = new SMCipAddMainWindow())
            {
                DataGridViewSortCompareEventArgs e = new DataGridViewSortCompareEventArgs(window.DGV_DeviceList.Columns["dgv_ip"], "192.168.250.9", "192.168.250.10", 0, 1);
                Call(window, "DGV_DeviceList_SortCompare", window.DGV_DeviceList, e);
                Assert.True(e.Handled);
                // Handled set to true makes the grid use SortResult instead of its own comparison,
                // and -1 puts .9 first.
                Assert.Equal(-1, e.SortResult);
            }
        }

        [Fact]
        public void NetworkSettingOkRefusesABadMask()
        {
            SetNetwork();
            string config = AppDomain.CurrentDomain.BaseDirectory + "SettingConfig.csv";
            // Deleted first, so the final check shows that OK wrote no settings file.
            File.Delete(config);
            using (Network_Setting form = new Network_Setting())
            {
                // The mask applied before, not the adapter's, stays in force until OK applies one.
                NetworkParam.Subnet = "255.255.0.0";
                Call(form, "Network_Setting_Load", form, EventArgs.Empty);
                Assert.Equal("192.168.250.1", form.PC_interface[Field<ComboBox>(form, "cb_Interface").SelectedIndex].Ip);
                Assert.Equal("255", form.Tb_Subnet3.Text);
                Assert.Equal("255.255.0.0", NetworkParam.Subnet);
                form.Tb_Subnet4.Text = "255";
                Call(form, "Btn_OK_Click", form, EventArgs.Empty);

                Assert.Equal("SubnetMask Input Error !", Field<Label>(form, "lb_suberr").Text);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.False(File.Exists(config));
            }
        }

        [Fact]
        public void IpSettingOkWithAnUnreadableOctetLeavesTheDialogUsable()
        {
            SetNetwork();
            using (IP_Setting form = new IP_Setting(null))
            {
                // The octet boxes let any Unicode digit in; int.Parse takes ASCII digits only.
                form.tb_IP1.Text = "192"; form.tb_IP2.Text = "168"; form.tb_IP3.Text = "250"; form.tb_IP4.Text = "\u0661\u0660";
                // Parsing the fourth octet fails. The form and its OK button must both still be
                // enabled afterwards.
                Call(form, "Btn_OK_Click", form, EventArgs.Empty);
                Assert.True(form.Enabled);
                Assert.True(Field<Button>(form, "btn_OK").Enabled);
            }
        }

        [Fact]
        public void AddressChecksTakeWholeDottedQuadsOnly()
        {
            InputCheck check = new InputCheck();
            Assert.True(check.CheckIp("192.168.250.10"));
            // A fifth part or a negative octet fails CheckIp. Below, an extra part or a four-digit
            // octet fails CheckSubnetmask.
            Assert.False(check.CheckIp("192.168.250.10.5"));
            Assert.False(check.CheckIp("192.168.-1.10"));
            Assert.True(check.CheckSubnetmask("255.255.255.0"));
            Assert.False(check.CheckSubnetmask("255.255.255.0.1"));
            Assert.False(check.CheckSubnetmask("1255.255.255.0"));
        }

        [Fact]
        public void RecommendedIpStaysInsideAFullBlock()
        {
            SetNetwork();
            NetworkParam.InterfaceIP = "192.168.250.253";
            // The /30 block holding .253 runs from .252 to .255: .252 is the network, .255 the
            // broadcast, and only .253 and .254 are usable.
            NetworkParam.Subnet = "255.255.255.252";
            using (SMCipAddMainWindow window = new SMCipAddMainWindow())
            {
                foreach (string ip in new[] { "192.168.250.252", "192.168.250.253", "192.168.250.254" })
                {
                    // Filling .252, .253 and .254 leaves no usable address in the block.
                    window.DGV_DeviceList.Rows.Add(Row("00:23:C6:00:00:10", ip, "Allocated", "SELLEZO", "EIP"));
                }
                // The args array is kept so the by-ref result can be read back from args[0] after
                // the reflective call.
                object[] args = { string.Empty, "255.255.255.252" };
                Assert.False((bool)Call(window, "GetIPCanUse", args));
                // No address is offered, and the result stays empty rather than falling outside
                // the block.
                Assert.Equal(string.Empty, args[0]);
            }
        }
    }
}

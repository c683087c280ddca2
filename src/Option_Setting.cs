/*
 * Shows four groups of filter check boxes (status, other, MAC and object), fills them from the
 * shared static Filter settings when the form loads, and writes them back only when OK is pressed.
 * Each CheckedChanged handler compares its box with the stored Filter value and, on a mismatch,
 * raises that group's flag in Filter (StaFilChanged, OtherFilChanged, MacFilChanged or
 * ObjFilChanged). OK copies every box of each flagged group into Filter, sets DialogResult.OK,
 * closes, and then calls Network_Setting.SaveSettings. Load has to run each time the dialog opens,
 * because it clears the flags that OK reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalsaRix
{
    /// <summary>
    /// Option Settingのダイアログプレゼンター。
    /// </summary>
    public class Option_Setting : Form
    {
        #region feild

        /// <summary>
        /// MACフィルターの数。
        /// </summary>
        public const int MAC_FILTER_NUM = 3;

        /// <summary>
        /// Objectフィルターの数。
        /// </summary>
        public const int OBJECT_FILTER_NUM = 10;

        /// <summary>
        /// Deviceの状態フィルターの数。
        /// </summary>
        public const int STATUS_FILTER_NUM = 5;

        /// <summary>
        /// Otherフィルターの数。
        /// </summary>
        public const int OTHER_FILTER_NUM = 3;

        /// <summary>
        /// Status-group box bound to Filter.StaFil.Arp; unlike the other four status boxes, the
        /// designer leaves it unchecked, and Default also clears it.
        /// </summary>
        private System.Windows.Forms.CheckBox cb_Arp;
        /// <summary>
        /// Object-group box bound to Filter.ObjFil.Comment.
        /// </summary>
        private System.Windows.Forms.CheckBox cb_Comment;
        /// <summary>
        /// Object-group box bound to Filter.ObjFil.IPMode; the designer hides it (Visible = false),
        /// yet Load, Default and OK still read and write its Checked value, so a stored true
        /// becomes false if Default is pressed before OK.
        /// </summary>
        private System.Windows.Forms.CheckBox cb_IPMode;

        /// <summary>
        /// 通常はデフォルトとなる。
        /// </summary>
        private System.Windows.Forms.Button Default;
        /// <summary>
        /// Object-group box bound to Filter.ObjFil.IPStorageMark, placed first in the Object Filter
        /// group with a one-character label.
        /// </summary>
        private System.Windows.Forms.CheckBox cb_IPStorageMark;
        /// <summary>
        /// Container released in Dispose; InitializeComponent never assigns it, so it stays null
        /// and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion feild

        #region constracter

        /// <summary>
        /// 【構築子】
        /// </summary>
        public Option_Setting()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        #endregion constracter

        #region method

        /// <summary>
        /// Option Settingダイアログを開いた時のイベント。
        /// </summary>
        private void Option_Setting_Load(object sender, EventArgs e)
        {
            // フィルターの変更情報を初期化する（全フィルターを未変更状態とする）。
            // Only this clears them: a box set back to its stored value leaves its group's flag
            // set, so a change to another box of the group is still copied on OK.
            Filter.StaFilChanged = false;
            Filter.OtherFilChanged = false;
            Filter.ObjFilChanged = false;
            Filter.MacFilChanged = false;

            // それぞれのチェックボックスのチェック状態をフィルター情報と同期させる。
            cb_NotAlloc.Checked = Filter.StaFil.NotAlloc;
            // Each assignment here fires the box's CheckedChanged handler when the value differs
            // from the designer default, but the handler then sees Checked already equal to the
            // stored value, so no flag is raised and the flags cleared above stay false after
            // loading.
            cb_Allocated.Checked = Filter.StaFil.Alloc;
            cb_Lost.Checked = Filter.StaFil.Lost;
            cb_OtherNetwork.Checked = Filter.StaFil.OtherNet;
            cb_Arp.Checked = Filter.StaFil.Arp;

            // Other group: these three values share OtherFilChanged and are copied back together
            // on OK.
            cb_LogMonitor.Checked = Filter.OtherFil.LogMonitor;
            cb_SetNetworkStartup.Checked = Filter.OtherFil.SetNetworkStartup;
            cb_LoadIpFromFile.Checked = Filter.OtherFil.LoadIpFromFile;

            // MAC group, loaded even though the designer hides its group box.
            cb_SellezoMac.Checked = Filter.MacFil.Sellezo;
            cb_HmsMac.Checked = Filter.MacFil.Hms;
            cb_OtherMac.Checked = Filter.MacFil.Oth;

            // Object group: ten boxes, matching OBJECT_FILTER_NUM, that share ObjFilChanged.
            this.cb_IPStorageMark.Checked = Filter.ObjFil.IPStorageMark;
            this.cb_Subnet.Checked = Filter.ObjFil.Subnet;
            cb_gateway.Checked = Filter.ObjFil.Gateway;
            cb_HostName.Checked = Filter.ObjFil.Hostname;
            cb_Vendor.Checked = Filter.ObjFil.VenID;
            cb_PCode.Checked = Filter.ObjFil.PCode;
            cb_Rev.Checked = Filter.ObjFil.Rev;
            cb_PName.Checked = Filter.ObjFil.PName;
            this.cb_IPMode.Checked = Filter.ObjFil.IPMode;
            this.cb_Comment.Checked = Filter.ObjFil.Comment;
            return;
        }

        /// <summary>
        /// Allocated Status Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_NotAlloc_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_NotAlloc.Checked != Filter.StaFil.NotAlloc)
                Filter.StaFilChanged = true;
            // Example: stored NotAlloc is true and the user unchecks the box, so false != true
            // raises StaFilChanged; OK then rewrites all five status values from their boxes, not
            // only this one.
            return;
        }

        /// <summary>
        ///  Network Settings Configurator Log-in Status Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_Allocated_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_Allocated.Checked != Filter.StaFil.Alloc)
                Filter.StaFilChanged = true;
            return;
        }

        /// <summary>
        /// Lost Status Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_Lost_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_Lost.Checked != Filter.StaFil.Lost)
                Filter.StaFilChanged = true;
            return;
        }

        /// <summary>
        /// Other Network Status Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_OtherNetwork_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_OtherNetwork.Checked != Filter.StaFil.OtherNet)
                Filter.StaFilChanged = true;
            return;
        }

        /// <summary>
        /// Arp request Status Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_Arp_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_Arp.Checked != Filter.StaFil.Arp)
                Filter.StaFilChanged = true;
            // Arp shares StaFilChanged with the other four status boxes, so a change to Arp alone
            // still makes OK rewrite the whole StaFil group.
            return;
        }

        /// <summary>
        ///  Action LogチェックボックスのCheckedChangedイベント。
        /// </summary>
        private void Cb_LogMonitor_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_LogMonitor.Checked != Filter.OtherFil.LogMonitor)
                Filter.OtherFilChanged = true;
            return;
        }

        /// <summary>
        ///  起動時に通信設定ダイアログを開くかのチェックボックスのCheckedChangedイベント。
        /// </summary>
        private void Cb_SetNetworkStartup_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_SetNetworkStartup.Checked != Filter.OtherFil.SetNetworkStartup)
                Filter.OtherFilChanged = true;
            return;
        }

        /// <summary>
        /// ディバイスリストIPロードチェックボックスのCheckedChangedイベント。
        /// </summary>
        private void Cb_LoadIpFromFile_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_LoadIpFromFile.Checked != Filter.OtherFil.LoadIpFromFile)
                Filter.OtherFilChanged = true;
            // The designer disables this box, so only programmatic changes from Load or Default
            // reach this handler; Default can raise the flag when the stored value is true, since
            // it sets the box to false.
            return;
        }

        /// <summary>
        /// Subnet Mask Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_Subnet_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_Subnet.Checked != Filter.ObjFil.Subnet)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// Gateway Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_gateway_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_gateway.Checked != Filter.ObjFil.Gateway)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// Host Name Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_HostName_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_HostName.Checked != Filter.ObjFil.Hostname)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// Vendor ID Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_Vendor_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_Vendor.Checked != Filter.ObjFil.VenID)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// Product Code Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_PCode_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_PCode.Checked != Filter.ObjFil.PCode)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// Revision Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_Rev_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_Rev.Checked != Filter.ObjFil.Rev)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// Product Filterチェックボックスのイベント。
        /// </summary>
        private void Cb_PName_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_PName.Checked != Filter.ObjFil.PName)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// 「SELLEZO」チェックボックスのイベント。
        ///
        ///   SMCのLANチップを使用したデバイスからのパケットを受け付けるかを、
        ///   ハードウェアアドレスで選択するための「SELLEZO」チェックボックスがチェックされた場合に、
        ///   フィルターの変更情報を更新するイベントである。
        /// </summary>
        private void Cb_SellezoMac_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_SellezoMac.Checked != Filter.MacFil.Sellezo)
                Filter.MacFilChanged = true;
            // The MAC group box is hidden by the designer, so Load and Default are the only
            // callers whose changes reach the three MAC handlers.
            return;
        }

        /// <summary>
        /// 「HMS」チェックボックスのイベント。
        ///
        ///   HMSのハードウェアアドレスを持つデバイスからのパケットを受け付けるかを
        ///   選択するための「HMS」チェックボックスがチェックされた場合に、
        ///   フィルターの変更情報を更新するイベントである。
        /// </summary>
        private void Cb_HmsMac_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_HmsMac.Checked != Filter.MacFil.Hms)
                Filter.MacFilChanged = true;
            return;
        }

        /// <summary>
        /// 「Other」チェックボックスのイベント。
        ///
        ///   その他のハードウェアアドレスを持つデバイスからのパケットを受け付けるかを
        ///   選択するための「Other」チェックボックスがチェックされた場合に、
        ///   フィルターの変更情報を更新するイベントである。
        /// </summary>
        private void Cb_OtherMac_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_OtherMac.Checked != Filter.MacFil.Oth)
                Filter.MacFilChanged = true;
            return;
        }

        /// <summary>
        /// OKボタンのClickイベント。
        /// </summary>
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            // フィルターの変更情報を参照して、フィルターの設定が変更された場合のみ設定を変更する。
            // Status Filter
            if (Filter.StaFilChanged)
            {
                // The whole group is rewritten from its boxes; boxes left untouched since Load
                // still hold the values Load read, so only the edited ones differ.
                Filter.StaFil.NotAlloc = cb_NotAlloc.Checked;
                Filter.StaFil.Alloc = cb_Allocated.Checked;
                Filter.StaFil.Lost = cb_Lost.Checked;
                Filter.StaFil.OtherNet = cb_OtherNetwork.Checked;
                Filter.StaFil.Arp = cb_Arp.Checked;
            }
            // Other
            if (Filter.OtherFilChanged)
            {
                Filter.OtherFil.LogMonitor = cb_LogMonitor.Checked;
                Filter.OtherFil.SetNetworkStartup = cb_SetNetworkStartup.Checked;
                Filter.OtherFil.LoadIpFromFile = cb_LoadIpFromFile.Checked;
            }
            // MAC Filter
            if (Filter.MacFilChanged)
            {
                // Written even though the MAC group is hidden; its boxes hold what Load or Default
                // put there.
                Filter.MacFil.Sellezo = cb_SellezoMac.Checked;
                Filter.MacFil.Hms = cb_HmsMac.Checked;
                Filter.MacFil.Oth = cb_OtherMac.Checked;
            }
            // Object Filter
            if (Filter.ObjFilChanged)
            {
                // Ten object values, in the same set Load reads, including the hidden IPMode box.
                Filter.ObjFil.IPStorageMark = this.cb_IPStorageMark.Checked;
                Filter.ObjFil.Subnet = this.cb_Subnet.Checked;
                Filter.ObjFil.Gateway = cb_gateway.Checked;
                Filter.ObjFil.Hostname = cb_HostName.Checked;
                Filter.ObjFil.VenID = cb_Vendor.Checked;
                Filter.ObjFil.PCode = cb_PCode.Checked;
                Filter.ObjFil.Rev = cb_Rev.Checked;
                Filter.ObjFil.PName = cb_PName.Checked;
                Filter.ObjFil.IPMode = this.cb_IPMode.Checked;
                Filter.ObjFil.Comment = this.cb_Comment.Checked;
            }

            // The designer gives btn_OK no DialogResult, so it is set here for the caller; Close
            // does not end this method, so SaveSettings below still runs, after Filter has been
            // updated above.
            this.DialogResult = DialogResult.OK;
            this.Close();
            // 設定を設定ファイルへ記録する。
            Network_Setting.SaveSettings();
            return;
        }

        /// <summary>
        /// Cancelボタンのイベント。
        /// </summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            // Leaves Filter unchanged; the designer gives this button DialogResult.Cancel for the
            // caller. Group flags raised while the dialog was open stay set until the next Load
            // clears them.
            this.Close();
            return;
        }

        /// <summary>
        /// IP Modeチェックボックスのイベント。
        /// </summary>
        private void Cb_IPMode_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_IPMode.Checked != Filter.ObjFil.IPMode)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// Comment-box handler: a mismatch with Filter.ObjFil.Comment raises ObjFilChanged, as the
        /// other object boxes do.
        /// </summary>
        private void Cb_Comment_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (cb_Comment.Checked != Filter.ObjFil.Comment)
                Filter.ObjFilChanged = true;
            return;
        }

        /// <summary>
        /// IPStorageMark handler: a mismatch with Filter.ObjFil.IPStorageMark raises ObjFilChanged.
        /// </summary>
        private void Cb_IPStorageMark_CheckedChanged(object sender, EventArgs e)
        {
            // フィルターの変更情報を更新する。
            if (this.cb_IPStorageMark.Checked != Filter.ObjFil.IPStorageMark)
                Filter.ObjFilChanged = true;
        }

        /// <summary>
        /// Resets every box to fixed defaults without touching Filter. Each change fires its
        /// handler, which raises the group flag when the default differs from the stored value, so
        /// the defaults are kept only if OK follows. Example: stored Arp is true, the box is set to
        /// false, StaFilChanged is raised, and OK writes all five status values.
        /// </summary>
        private void Default_Click(object sender, EventArgs e)
        {
            // Arp, LogMonitor, LoadIpFromFile and IPMode default to unchecked; every other box
            // defaults to checked.
            this.cb_NotAlloc.Checked = true;
            this.cb_Allocated.Checked = true;
            this.cb_Lost.Checked = true;
            this.cb_OtherNetwork.Checked = true;
            this.cb_Arp.Checked = false;

            this.cb_LogMonitor.Checked = false;
            this.cb_SetNetworkStartup.Checked = true;
            this.cb_LoadIpFromFile.Checked = false;

            // The hidden MAC boxes and, further down, the hidden IPMode box are reset as well.
            this.cb_SellezoMac.Checked = true;
            this.cb_HmsMac.Checked = true;
            this.cb_OtherMac.Checked = true;
            this.cb_IPStorageMark.Checked = true;
            this.cb_Subnet.Checked = true;
            this.cb_gateway.Checked = true;
            this.cb_HostName.Checked = true;
            this.cb_Vendor.Checked = true;
            this.cb_PCode.Checked = true;
            this.cb_Rev.Checked = true;
            this.cb_PName.Checked = true;
            this.cb_IPMode.Checked = false;
            this.cb_Comment.Checked = true;
        }

        #endregion method

        #region designerに追加した項目のmethod

        /// <summary>
        /// リソースを使用中の全てのものに対して、後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose call (disposing true);
            // base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four group boxes and three buttons, gives most boxes a checked designer
        /// default, and wires every CheckedChanged and Click handler plus Load; layout is suspended
        /// while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Option_Setting));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cb_IPMode = new System.Windows.Forms.CheckBox();
            this.cb_LoadIpFromFile = new System.Windows.Forms.CheckBox();
            this.cb_SetNetworkStartup = new System.Windows.Forms.CheckBox();
            this.cb_LogMonitor = new System.Windows.Forms.CheckBox();
            this.Default = new System.Windows.Forms.Button();
            this.cb_SellezoMac = new System.Windows.Forms.CheckBox();
            this.cb_HmsMac = new System.Windows.Forms.CheckBox();
            this.cb_Subnet = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cb_OtherMac = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cb_IPStorageMark = new System.Windows.Forms.CheckBox();
            this.cb_Comment = new System.Windows.Forms.CheckBox();
            this.cb_Rev = new System.Windows.Forms.CheckBox();
            this.cb_HostName = new System.Windows.Forms.CheckBox();
            this.cb_PName = new System.Windows.Forms.CheckBox();
            this.cb_PCode = new System.Windows.Forms.CheckBox();
            this.cb_Vendor = new System.Windows.Forms.CheckBox();
            this.cb_gateway = new System.Windows.Forms.CheckBox();
            this.cb_Allocated = new System.Windows.Forms.CheckBox();
            this.cb_NotAlloc = new System.Windows.Forms.CheckBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.cb_Lost = new System.Windows.Forms.CheckBox();
            this.cb_OtherNetwork = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cb_Arp = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cb_IPMode);
            this.groupBox1.Controls.Add(this.cb_LoadIpFromFile);
            this.groupBox1.Controls.Add(this.cb_SetNetworkStartup);
            this.groupBox1.Controls.Add(this.cb_LogMonitor);
            this.groupBox1.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.groupBox1.Location = new System.Drawing.Point(14, 128);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(364, 116);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Other";
            // 
            // cb_IPMode
            // 
            this.cb_IPMode.AutoSize = true;
            this.cb_IPMode.Location = new System.Drawing.Point(259, -4);
            this.cb_IPMode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_IPMode.Name = "cb_IPMode";
            this.cb_IPMode.Size = new System.Drawing.Size(66, 19);
            this.cb_IPMode.TabIndex = 15;
            this.cb_IPMode.Text = "IPMode";
            this.cb_IPMode.UseVisualStyleBackColor = true;
            this.cb_IPMode.Visible = false;
            this.cb_IPMode.CheckedChanged += new System.EventHandler(this.Cb_IPMode_CheckedChanged);
            // 
            // cb_LoadIpFromFile
            // 
            this.cb_LoadIpFromFile.AutoSize = true;
            this.cb_LoadIpFromFile.Enabled = false;
            this.cb_LoadIpFromFile.Location = new System.Drawing.Point(17, 80);
            this.cb_LoadIpFromFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_LoadIpFromFile.Name = "cb_LoadIpFromFile";
            this.cb_LoadIpFromFile.Size = new System.Drawing.Size(208, 19);
            this.cb_LoadIpFromFile.TabIndex = 17;
            this.cb_LoadIpFromFile.Text = "Load the IP Address from Device List";
            this.cb_LoadIpFromFile.UseVisualStyleBackColor = true;
            this.cb_LoadIpFromFile.CheckedChanged += new System.EventHandler(this.Cb_LoadIpFromFile_CheckedChanged);
            // 
            // cb_SetNetworkStartup
            // 
            this.cb_SetNetworkStartup.AutoSize = true;
            this.cb_SetNetworkStartup.Checked = true;
            this.cb_SetNetworkStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_SetNetworkStartup.Location = new System.Drawing.Point(17, 52);
            this.cb_SetNetworkStartup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_SetNetworkStartup.Name = "cb_SetNetworkStartup";
            this.cb_SetNetworkStartup.Size = new System.Drawing.Size(234, 19);
            this.cb_SetNetworkStartup.TabIndex = 16;
            this.cb_SetNetworkStartup.Text = "Open the Network Setting dialog at startup";
            this.cb_SetNetworkStartup.UseVisualStyleBackColor = true;
            this.cb_SetNetworkStartup.CheckedChanged += new System.EventHandler(this.Cb_SetNetworkStartup_CheckedChanged);
            // 
            // cb_LogMonitor
            // 
            this.cb_LogMonitor.AutoSize = true;
            this.cb_LogMonitor.Location = new System.Drawing.Point(17, 25);
            this.cb_LogMonitor.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_LogMonitor.Name = "cb_LogMonitor";
            this.cb_LogMonitor.Size = new System.Drawing.Size(85, 19);
            this.cb_LogMonitor.TabIndex = 15;
            this.cb_LogMonitor.Text = "LogMonitor";
            this.cb_LogMonitor.UseVisualStyleBackColor = true;
            this.cb_LogMonitor.CheckedChanged += new System.EventHandler(this.Cb_LogMonitor_CheckedChanged);
            // 
            // Default
            // 
            this.Default.Location = new System.Drawing.Point(16, 256);
            this.Default.Name = "Default";
            this.Default.Size = new System.Drawing.Size(78, 29);
            this.Default.TabIndex = 3;
            this.Default.Text = "Default";
            this.Default.UseVisualStyleBackColor = true;
            this.Default.Click += new System.EventHandler(this.Default_Click);
            // 
            // cb_SellezoMac
            // 
            this.cb_SellezoMac.AutoSize = true;
            this.cb_SellezoMac.Checked = true;
            this.cb_SellezoMac.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_SellezoMac.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.cb_SellezoMac.Location = new System.Drawing.Point(17, 28);
            this.cb_SellezoMac.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_SellezoMac.Name = "cb_SellezoMac";
            this.cb_SellezoMac.Size = new System.Drawing.Size(84, 19);
            this.cb_SellezoMac.TabIndex = 0;
            this.cb_SellezoMac.Text = "SELLEZO MAC";
            this.cb_SellezoMac.UseVisualStyleBackColor = true;
            this.cb_SellezoMac.CheckedChanged += new System.EventHandler(this.Cb_SellezoMac_CheckedChanged);
            // 
            // cb_HmsMac
            // 
            this.cb_HmsMac.AutoSize = true;
            this.cb_HmsMac.Checked = true;
            this.cb_HmsMac.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_HmsMac.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.cb_HmsMac.Location = new System.Drawing.Point(17, 55);
            this.cb_HmsMac.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_HmsMac.Name = "cb_HmsMac";
            this.cb_HmsMac.Size = new System.Drawing.Size(85, 19);
            this.cb_HmsMac.TabIndex = 1;
            this.cb_HmsMac.Text = "HMS MAC";
            this.cb_HmsMac.UseVisualStyleBackColor = true;
            this.cb_HmsMac.CheckedChanged += new System.EventHandler(this.Cb_HmsMac_CheckedChanged);
            // 
            // cb_Subnet
            // 
            this.cb_Subnet.AutoSize = true;
            this.cb_Subnet.Checked = true;
            this.cb_Subnet.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_Subnet.Location = new System.Drawing.Point(138, 27);
            this.cb_Subnet.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_Subnet.Name = "cb_Subnet";
            this.cb_Subnet.Size = new System.Drawing.Size(87, 19);
            this.cb_Subnet.TabIndex = 8;
            this.cb_Subnet.Text = "SubnetMask";
            this.cb_Subnet.UseVisualStyleBackColor = true;
            this.cb_Subnet.CheckedChanged += new System.EventHandler(this.Cb_Subnet_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cb_OtherMac);
            this.groupBox2.Controls.Add(this.cb_HmsMac);
            this.groupBox2.Controls.Add(this.cb_SellezoMac);
            this.groupBox2.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.groupBox2.Location = new System.Drawing.Point(384, 128);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Size = new System.Drawing.Size(149, 116);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "MAC Filter";
            this.groupBox2.Visible = false;
            // 
            // cb_OtherMac
            // 
            this.cb_OtherMac.AutoSize = true;
            this.cb_OtherMac.Checked = true;
            this.cb_OtherMac.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_OtherMac.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.cb_OtherMac.Location = new System.Drawing.Point(17, 84);
            this.cb_OtherMac.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_OtherMac.Name = "cb_OtherMac";
            this.cb_OtherMac.Size = new System.Drawing.Size(86, 19);
            this.cb_OtherMac.TabIndex = 2;
            this.cb_OtherMac.Text = "Other MAC";
            this.cb_OtherMac.UseVisualStyleBackColor = true;
            this.cb_OtherMac.CheckedChanged += new System.EventHandler(this.Cb_OtherMac_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cb_IPStorageMark);
            this.groupBox3.Controls.Add(this.cb_Comment);
            this.groupBox3.Controls.Add(this.cb_Rev);
            this.groupBox3.Controls.Add(this.cb_HostName);
            this.groupBox3.Controls.Add(this.cb_PName);
            this.groupBox3.Controls.Add(this.cb_PCode);
            this.groupBox3.Controls.Add(this.cb_Vendor);
            this.groupBox3.Controls.Add(this.cb_gateway);
            this.groupBox3.Controls.Add(this.cb_Subnet);
            this.groupBox3.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.groupBox3.Location = new System.Drawing.Point(16, 16);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox3.Size = new System.Drawing.Size(362, 112);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Object Filter";
            // 
            // cb_IPStorageMark
            // 
            this.cb_IPStorageMark.AutoSize = true;
            this.cb_IPStorageMark.Checked = true;
            this.cb_IPStorageMark.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_IPStorageMark.Location = new System.Drawing.Point(15, 27);
            this.cb_IPStorageMark.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_IPStorageMark.Name = "cb_IPStorageMark";
            this.cb_IPStorageMark.Size = new System.Drawing.Size(30, 19);
            this.cb_IPStorageMark.TabIndex = 17;
            this.cb_IPStorageMark.Text = "!";
            this.cb_IPStorageMark.UseVisualStyleBackColor = true;
            this.cb_IPStorageMark.CheckedChanged += new System.EventHandler(this.Cb_IPStorageMark_CheckedChanged);
            // 
            // cb_Comment
            // 
            this.cb_Comment.AutoSize = true;
            this.cb_Comment.Checked = true;
            this.cb_Comment.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_Comment.Location = new System.Drawing.Point(257, 81);
            this.cb_Comment.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_Comment.Name = "cb_Comment";
            this.cb_Comment.Size = new System.Drawing.Size(73, 19);
            this.cb_Comment.TabIndex = 16;
            this.cb_Comment.Text = "Comment";
            this.cb_Comment.UseVisualStyleBackColor = true;
            this.cb_Comment.CheckedChanged += new System.EventHandler(this.Cb_Comment_CheckedChanged);
            // 
            // cb_Rev
            // 
            this.cb_Rev.AutoSize = true;
            this.cb_Rev.Checked = true;
            this.cb_Rev.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_Rev.Location = new System.Drawing.Point(15, 81);
            this.cb_Rev.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_Rev.Name = "cb_Rev";
            this.cb_Rev.Size = new System.Drawing.Size(68, 19);
            this.cb_Rev.TabIndex = 13;
            this.cb_Rev.Text = "Revision";
            this.cb_Rev.UseVisualStyleBackColor = true;
            this.cb_Rev.CheckedChanged += new System.EventHandler(this.Cb_Rev_CheckedChanged);
            // 
            // cb_HostName
            // 
            this.cb_HostName.AutoSize = true;
            this.cb_HostName.Checked = true;
            this.cb_HostName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_HostName.Location = new System.Drawing.Point(15, 54);
            this.cb_HostName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_HostName.Name = "cb_HostName";
            this.cb_HostName.Size = new System.Drawing.Size(78, 19);
            this.cb_HostName.TabIndex = 10;
            this.cb_HostName.Text = "HostName";
            this.cb_HostName.UseVisualStyleBackColor = true;
            this.cb_HostName.CheckedChanged += new System.EventHandler(this.Cb_HostName_CheckedChanged);
            // 
            // cb_PName
            // 
            this.cb_PName.AutoSize = true;
            this.cb_PName.Checked = true;
            this.cb_PName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_PName.Location = new System.Drawing.Point(138, 82);
            this.cb_PName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_PName.Name = "cb_PName";
            this.cb_PName.Size = new System.Drawing.Size(95, 19);
            this.cb_PName.TabIndex = 14;
            this.cb_PName.Text = "Product Name";
            this.cb_PName.UseVisualStyleBackColor = true;
            this.cb_PName.CheckedChanged += new System.EventHandler(this.Cb_PName_CheckedChanged);
            // 
            // cb_PCode
            // 
            this.cb_PCode.AutoSize = true;
            this.cb_PCode.Checked = true;
            this.cb_PCode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_PCode.Location = new System.Drawing.Point(257, 54);
            this.cb_PCode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_PCode.Name = "cb_PCode";
            this.cb_PCode.Size = new System.Drawing.Size(92, 19);
            this.cb_PCode.TabIndex = 12;
            this.cb_PCode.Text = "Product Code";
            this.cb_PCode.UseVisualStyleBackColor = true;
            this.cb_PCode.CheckedChanged += new System.EventHandler(this.Cb_PCode_CheckedChanged);
            // 
            // cb_Vendor
            // 
            this.cb_Vendor.AutoSize = true;
            this.cb_Vendor.Checked = true;
            this.cb_Vendor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_Vendor.Location = new System.Drawing.Point(138, 54);
            this.cb_Vendor.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_Vendor.Name = "cb_Vendor";
            this.cb_Vendor.Size = new System.Drawing.Size(76, 19);
            this.cb_Vendor.TabIndex = 11;
            this.cb_Vendor.Text = "Vendor ID";
            this.cb_Vendor.UseVisualStyleBackColor = true;
            this.cb_Vendor.CheckedChanged += new System.EventHandler(this.Cb_Vendor_CheckedChanged);
            // 
            // cb_gateway
            // 
            this.cb_gateway.AutoSize = true;
            this.cb_gateway.Checked = true;
            this.cb_gateway.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_gateway.Location = new System.Drawing.Point(257, 27);
            this.cb_gateway.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_gateway.Name = "cb_gateway";
            this.cb_gateway.Size = new System.Drawing.Size(70, 19);
            this.cb_gateway.TabIndex = 9;
            this.cb_gateway.Text = "Gateway";
            this.cb_gateway.UseVisualStyleBackColor = true;
            this.cb_gateway.CheckedChanged += new System.EventHandler(this.Cb_gateway_CheckedChanged);
            // 
            // cb_Allocated
            // 
            this.cb_Allocated.AutoSize = true;
            this.cb_Allocated.Checked = true;
            this.cb_Allocated.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_Allocated.Location = new System.Drawing.Point(17, 38);
            this.cb_Allocated.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_Allocated.Name = "cb_Allocated";
            this.cb_Allocated.Size = new System.Drawing.Size(72, 19);
            this.cb_Allocated.TabIndex = 4;
            this.cb_Allocated.Text = "Allocated";
            this.cb_Allocated.UseVisualStyleBackColor = true;
            this.cb_Allocated.CheckedChanged += new System.EventHandler(this.Cb_Allocated_CheckedChanged);
            // 
            // cb_NotAlloc
            // 
            this.cb_NotAlloc.AutoSize = true;
            this.cb_NotAlloc.Checked = true;
            this.cb_NotAlloc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_NotAlloc.Location = new System.Drawing.Point(17, 19);
            this.cb_NotAlloc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_NotAlloc.Name = "cb_NotAlloc";
            this.cb_NotAlloc.Size = new System.Drawing.Size(91, 19);
            this.cb_NotAlloc.TabIndex = 3;
            this.cb_NotAlloc.Text = "NotAllocated";
            this.cb_NotAlloc.UseVisualStyleBackColor = true;
            this.cb_NotAlloc.CheckedChanged += new System.EventHandler(this.Cb_NotAlloc_CheckedChanged);
            // 
            // btn_OK
            // 
            this.btn_OK.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.btn_OK.Location = new System.Drawing.Point(353, 256);
            this.btn_OK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(87, 29);
            this.btn_OK.TabIndex = 18;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.Btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.btn_Cancel.Location = new System.Drawing.Point(446, 255);
            this.btn_Cancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(87, 29);
            this.btn_Cancel.TabIndex = 19;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // cb_Lost
            // 
            this.cb_Lost.AutoSize = true;
            this.cb_Lost.Checked = true;
            this.cb_Lost.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_Lost.Location = new System.Drawing.Point(17, 57);
            this.cb_Lost.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_Lost.Name = "cb_Lost";
            this.cb_Lost.Size = new System.Drawing.Size(48, 19);
            this.cb_Lost.TabIndex = 5;
            this.cb_Lost.Text = "Lost";
            this.cb_Lost.UseVisualStyleBackColor = true;
            this.cb_Lost.CheckedChanged += new System.EventHandler(this.Cb_Lost_CheckedChanged);
            // 
            // cb_OtherNetwork
            // 
            this.cb_OtherNetwork.AutoSize = true;
            this.cb_OtherNetwork.Checked = true;
            this.cb_OtherNetwork.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_OtherNetwork.Location = new System.Drawing.Point(17, 76);
            this.cb_OtherNetwork.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_OtherNetwork.Name = "cb_OtherNetwork";
            this.cb_OtherNetwork.Size = new System.Drawing.Size(97, 19);
            this.cb_OtherNetwork.TabIndex = 6;
            this.cb_OtherNetwork.Text = "OtherNetwork";
            this.cb_OtherNetwork.UseVisualStyleBackColor = true;
            this.cb_OtherNetwork.CheckedChanged += new System.EventHandler(this.Cb_OtherNetwork_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cb_NotAlloc);
            this.groupBox4.Controls.Add(this.cb_Allocated);
            this.groupBox4.Controls.Add(this.cb_Arp);
            this.groupBox4.Controls.Add(this.cb_OtherNetwork);
            this.groupBox4.Controls.Add(this.cb_Lost);
            this.groupBox4.Location = new System.Drawing.Point(384, 13);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox4.Size = new System.Drawing.Size(149, 116);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Status Filter";
            // 
            // cb_Arp
            // 
            this.cb_Arp.AutoSize = true;
            this.cb_Arp.Location = new System.Drawing.Point(17, 95);
            this.cb_Arp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_Arp.Name = "cb_Arp";
            this.cb_Arp.Size = new System.Drawing.Size(124, 19);
            this.cb_Arp.TabIndex = 7;
            this.cb_Arp.Text = "Be detected by ARP";
            this.cb_Arp.UseVisualStyleBackColor = true;
            this.cb_Arp.CheckedChanged += new System.EventHandler(this.Cb_Arp_CheckedChanged);
            // 
            // Option_Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 290);
            this.Controls.Add(this.Default);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox4);
            this.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Option_Setting";
            this.Text = "Option Setting";
            this.Load += new System.EventHandler(this.Option_Setting_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer-created controls; each cb_ box maps to one field of Filter.StaFil, OtherFil,
        /// MacFil or ObjFil through the Load and OK handlers.
        /// </summary>
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.CheckBox cb_Allocated;
        private System.Windows.Forms.CheckBox cb_gateway;
        private System.Windows.Forms.CheckBox cb_HmsMac;
        private System.Windows.Forms.CheckBox cb_HostName;
        private System.Windows.Forms.CheckBox cb_Lost;
        private System.Windows.Forms.CheckBox cb_LoadIpFromFile;
        private System.Windows.Forms.CheckBox cb_LogMonitor;
        private System.Windows.Forms.CheckBox cb_NotAlloc;
        private System.Windows.Forms.CheckBox cb_OtherMac;
        private System.Windows.Forms.CheckBox cb_OtherNetwork;
        private System.Windows.Forms.CheckBox cb_PCode;
        private System.Windows.Forms.CheckBox cb_PName;
        private System.Windows.Forms.CheckBox cb_Rev;
        private System.Windows.Forms.CheckBox cb_SetNetworkStartup;
        private System.Windows.Forms.CheckBox cb_SellezoMac;
        private System.Windows.Forms.CheckBox cb_Subnet;
        private System.Windows.Forms.CheckBox cb_Vendor;
        /// <summary>
        /// groupBox1 holds the Other boxes, groupBox2 the hidden MAC Filter, groupBox3 the Object
        /// Filter and groupBox4 the Status Filter.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;

        #endregion designerに追加した項目のmethod
    }
}

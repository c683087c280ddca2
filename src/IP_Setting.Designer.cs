namespace CalsaRix
{
    partial class IP_Setting
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IP_Setting));
            this.tb_IP1 = new System.Windows.Forms.TextBox();
            this.tb_IP2 = new System.Windows.Forms.TextBox();
            this.tb_IP3 = new System.Windows.Forms.TextBox();
            this.tb_IP4 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Pn_IP = new System.Windows.Forms.Panel();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.tb_Subnet = new System.Windows.Forms.TextBox();
            this.tb_HostName = new System.Windows.Forms.TextBox();
            this.tb_MAC = new System.Windows.Forms.TextBox();
            this.Pn_SubnetMask = new System.Windows.Forms.Panel();
            this.tb_Subnet4 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tb_Subnet3 = new System.Windows.Forms.TextBox();
            this.tb_Subnet2 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tb_Subnet1 = new System.Windows.Forms.TextBox();
            this.gb_SubnetMask = new System.Windows.Forms.GroupBox();
            this.lb_SubnetErr = new System.Windows.Forms.Label();
            this.rb_SubnetSet = new System.Windows.Forms.RadioButton();
            this.rb_SubnetDefault = new System.Windows.Forms.RadioButton();
            this.gb_Gateway = new System.Windows.Forms.GroupBox();
            this.lb_GatewayErr = new System.Windows.Forms.Label();
            this.rb_RouterSet = new System.Windows.Forms.RadioButton();
            this.rb_RouterDefault = new System.Windows.Forms.RadioButton();
            this.tb_Gateway = new System.Windows.Forms.TextBox();
            this.Pn_Router = new System.Windows.Forms.Panel();
            this.tb_Router4 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.tb_Router3 = new System.Windows.Forms.TextBox();
            this.tb_Router2 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tb_Router1 = new System.Windows.Forms.TextBox();
            this.gb_MACAddress = new System.Windows.Forms.GroupBox();
            this.gb_IPAddress = new System.Windows.Forms.GroupBox();
            this.lb_IpErr = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gb_Hostname = new System.Windows.Forms.GroupBox();
            this.lb_HostNameErr = new System.Windows.Forms.Label();
            this.cb_setStorageMode = new System.Windows.Forms.CheckBox();
            this.statusIpSeting = new System.Windows.Forms.StatusStrip();
            this.ts_StatusIpSet = new System.Windows.Forms.ToolStripStatusLabel();
            this.ts_ProgBarIpSet = new System.Windows.Forms.ToolStripProgressBar();
            this.EnableDhcpLable = new System.Windows.Forms.Label();
            this.Pn_IP.SuspendLayout();
            this.Pn_SubnetMask.SuspendLayout();
            this.gb_SubnetMask.SuspendLayout();
            this.gb_Gateway.SuspendLayout();
            this.Pn_Router.SuspendLayout();
            this.gb_MACAddress.SuspendLayout();
            this.gb_IPAddress.SuspendLayout();
            this.gb_Hostname.SuspendLayout();
            this.statusIpSeting.SuspendLayout();
            this.SuspendLayout();
            // 
            // tb_IP1
            // 
            this.tb_IP1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tb_IP1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_IP1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_IP1.Location = new System.Drawing.Point(7, 2);
            this.tb_IP1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_IP1.MaxLength = 3;
            this.tb_IP1.Name = "tb_IP1";
            this.tb_IP1.Size = new System.Drawing.Size(38, 14);
            this.tb_IP1.TabIndex = 1;
            this.tb_IP1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_IP1.TextChanged += new System.EventHandler(this.Tb_IP1_TextChanged);
            this.tb_IP1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // tb_IP2
            // 
            this.tb_IP2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_IP2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_IP2.Location = new System.Drawing.Point(58, 2);
            this.tb_IP2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_IP2.MaxLength = 3;
            this.tb_IP2.Name = "tb_IP2";
            this.tb_IP2.Size = new System.Drawing.Size(38, 14);
            this.tb_IP2.TabIndex = 2;
            this.tb_IP2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_IP2.TextChanged += new System.EventHandler(this.Tb_IP2_TextChanged);
            this.tb_IP2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // tb_IP3
            // 
            this.tb_IP3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_IP3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_IP3.Location = new System.Drawing.Point(115, 2);
            this.tb_IP3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_IP3.MaxLength = 3;
            this.tb_IP3.Name = "tb_IP3";
            this.tb_IP3.Size = new System.Drawing.Size(38, 14);
            this.tb_IP3.TabIndex = 3;
            this.tb_IP3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_IP3.TextChanged += new System.EventHandler(this.Tb_IP3_TextChanged);
            this.tb_IP3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // tb_IP4
            // 
            this.tb_IP4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_IP4.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_IP4.Location = new System.Drawing.Point(176, 2);
            this.tb_IP4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_IP4.MaxLength = 3;
            this.tb_IP4.Name = "tb_IP4";
            this.tb_IP4.Size = new System.Drawing.Size(38, 14);
            this.tb_IP4.TabIndex = 4;
            this.tb_IP4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_IP4.TextChanged += new System.EventHandler(this.Tb_IP4_TextChanged);
            this.tb_IP4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(43, 1);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(15, 15);
            this.label3.TabIndex = 0;
            this.label3.Text = "．";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(101, 1);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 15);
            this.label4.TabIndex = 0;
            this.label4.Text = "．";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(160, 1);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(15, 15);
            this.label5.TabIndex = 0;
            this.label5.Text = "．";
            // 
            // Pn_IP
            // 
            this.Pn_IP.BackColor = System.Drawing.SystemColors.Window;
            this.Pn_IP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Pn_IP.Controls.Add(this.tb_IP2);
            this.Pn_IP.Controls.Add(this.label3);
            this.Pn_IP.Controls.Add(this.tb_IP4);
            this.Pn_IP.Controls.Add(this.label4);
            this.Pn_IP.Controls.Add(this.label5);
            this.Pn_IP.Controls.Add(this.tb_IP3);
            this.Pn_IP.Controls.Add(this.tb_IP1);
            this.Pn_IP.Location = new System.Drawing.Point(11, 39);
            this.Pn_IP.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Pn_IP.Name = "Pn_IP";
            this.Pn_IP.Size = new System.Drawing.Size(225, 21);
            this.Pn_IP.TabIndex = 2;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(362, 314);
            this.btn_OK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(87, 29);
            this.btn_OK.TabIndex = 22;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.Btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(468, 314);
            this.btn_Cancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(87, 29);
            this.btn_Cancel.TabIndex = 23;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // tb_Subnet
            // 
            this.tb_Subnet.Enabled = false;
            this.tb_Subnet.Location = new System.Drawing.Point(11, 44);
            this.tb_Subnet.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Subnet.Name = "tb_Subnet";
            this.tb_Subnet.Size = new System.Drawing.Size(225, 21);
            this.tb_Subnet.TabIndex = 6;
            // 
            // tb_HostName
            // 
            this.tb_HostName.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_HostName.Location = new System.Drawing.Point(11, 32);
            this.tb_HostName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_HostName.MaxLength = 10;
            this.tb_HostName.Name = "tb_HostName";
            this.tb_HostName.Size = new System.Drawing.Size(225, 21);
            this.tb_HostName.TabIndex = 12;
            // 
            // tb_MAC
            // 
            this.tb_MAC.Enabled = false;
            this.tb_MAC.Location = new System.Drawing.Point(13, 37);
            this.tb_MAC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_MAC.Name = "tb_MAC";
            this.tb_MAC.Size = new System.Drawing.Size(225, 21);
            this.tb_MAC.TabIndex = 13;
            // 
            // Pn_SubnetMask
            // 
            this.Pn_SubnetMask.BackColor = System.Drawing.Color.Transparent;
            this.Pn_SubnetMask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Pn_SubnetMask.Controls.Add(this.tb_Subnet4);
            this.Pn_SubnetMask.Controls.Add(this.label7);
            this.Pn_SubnetMask.Controls.Add(this.label8);
            this.Pn_SubnetMask.Controls.Add(this.tb_Subnet3);
            this.Pn_SubnetMask.Controls.Add(this.tb_Subnet2);
            this.Pn_SubnetMask.Controls.Add(this.label6);
            this.Pn_SubnetMask.Controls.Add(this.tb_Subnet1);
            this.Pn_SubnetMask.Enabled = false;
            this.Pn_SubnetMask.Location = new System.Drawing.Point(11, 100);
            this.Pn_SubnetMask.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Pn_SubnetMask.Name = "Pn_SubnetMask";
            this.Pn_SubnetMask.Size = new System.Drawing.Size(225, 21);
            this.Pn_SubnetMask.TabIndex = 3;
            // 
            // tb_Subnet4
            // 
            this.tb_Subnet4.BackColor = System.Drawing.SystemColors.Window;
            this.tb_Subnet4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_Subnet4.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_Subnet4.Location = new System.Drawing.Point(178, 2);
            this.tb_Subnet4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Subnet4.MaxLength = 3;
            this.tb_Subnet4.Name = "tb_Subnet4";
            this.tb_Subnet4.Size = new System.Drawing.Size(38, 14);
            this.tb_Subnet4.TabIndex = 11;
            this.tb_Subnet4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_Subnet4.Visible = false;
            this.tb_Subnet4.TextChanged += new System.EventHandler(this.Tb_Subnet4_TextChanged);
            this.tb_Subnet4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(100, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(15, 15);
            this.label7.TabIndex = 0;
            this.label7.Text = "．";
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(159, 1);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(15, 15);
            this.label8.TabIndex = 0;
            this.label8.Text = "．";
            // 
            // tb_Subnet3
            // 
            this.tb_Subnet3.BackColor = System.Drawing.SystemColors.Window;
            this.tb_Subnet3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_Subnet3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_Subnet3.Location = new System.Drawing.Point(116, 2);
            this.tb_Subnet3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Subnet3.MaxLength = 3;
            this.tb_Subnet3.Name = "tb_Subnet3";
            this.tb_Subnet3.Size = new System.Drawing.Size(38, 14);
            this.tb_Subnet3.TabIndex = 10;
            this.tb_Subnet3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_Subnet3.Visible = false;
            this.tb_Subnet3.TextChanged += new System.EventHandler(this.Tb_Subnet3_TextChanged);
            this.tb_Subnet3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // tb_Subnet2
            // 
            this.tb_Subnet2.BackColor = System.Drawing.SystemColors.Window;
            this.tb_Subnet2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_Subnet2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_Subnet2.Location = new System.Drawing.Point(61, 2);
            this.tb_Subnet2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Subnet2.MaxLength = 3;
            this.tb_Subnet2.Name = "tb_Subnet2";
            this.tb_Subnet2.Size = new System.Drawing.Size(38, 14);
            this.tb_Subnet2.TabIndex = 9;
            this.tb_Subnet2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_Subnet2.Visible = false;
            this.tb_Subnet2.TextChanged += new System.EventHandler(this.Tb_Subnet2_TextChanged);
            this.tb_Subnet2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(42, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(15, 15);
            this.label6.TabIndex = 0;
            this.label6.Text = "．";
            // 
            // tb_Subnet1
            // 
            this.tb_Subnet1.BackColor = System.Drawing.SystemColors.Window;
            this.tb_Subnet1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_Subnet1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_Subnet1.Location = new System.Drawing.Point(4, 2);
            this.tb_Subnet1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Subnet1.MaxLength = 3;
            this.tb_Subnet1.Name = "tb_Subnet1";
            this.tb_Subnet1.Size = new System.Drawing.Size(38, 14);
            this.tb_Subnet1.TabIndex = 8;
            this.tb_Subnet1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_Subnet1.Visible = false;
            this.tb_Subnet1.TextChanged += new System.EventHandler(this.Tb_Subnet1_TextChanged);
            this.tb_Subnet1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // gb_SubnetMask
            // 
            this.gb_SubnetMask.Controls.Add(this.lb_SubnetErr);
            this.gb_SubnetMask.Controls.Add(this.rb_SubnetSet);
            this.gb_SubnetMask.Controls.Add(this.rb_SubnetDefault);
            this.gb_SubnetMask.Controls.Add(this.tb_Subnet);
            this.gb_SubnetMask.Controls.Add(this.Pn_SubnetMask);
            this.gb_SubnetMask.Location = new System.Drawing.Point(12, 99);
            this.gb_SubnetMask.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_SubnetMask.Name = "gb_SubnetMask";
            this.gb_SubnetMask.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_SubnetMask.Size = new System.Drawing.Size(269, 138);
            this.gb_SubnetMask.TabIndex = 3;
            this.gb_SubnetMask.TabStop = false;
            this.gb_SubnetMask.Text = "SubnetMask";
            // 
            // lb_SubnetErr
            // 
            this.lb_SubnetErr.AutoSize = true;
            this.lb_SubnetErr.ForeColor = System.Drawing.Color.Red;
            this.lb_SubnetErr.Location = new System.Drawing.Point(129, 75);
            this.lb_SubnetErr.Name = "lb_SubnetErr";
            this.lb_SubnetErr.Size = new System.Drawing.Size(49, 15);
            this.lb_SubnetErr.TabIndex = 12;
            this.lb_SubnetErr.Text = "input err";
            this.lb_SubnetErr.Visible = false;
            // 
            // rb_SubnetSet
            // 
            this.rb_SubnetSet.AutoSize = true;
            this.rb_SubnetSet.Location = new System.Drawing.Point(20, 73);
            this.rb_SubnetSet.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rb_SubnetSet.Name = "rb_SubnetSet";
            this.rb_SubnetSet.Size = new System.Drawing.Size(104, 19);
            this.rb_SubnetSet.TabIndex = 7;
            this.rb_SubnetSet.Text = "Use Other Value";
            this.rb_SubnetSet.UseVisualStyleBackColor = true;
            this.rb_SubnetSet.CheckedChanged += new System.EventHandler(this.Rb_SubnetSet_CheckedChanged);
            // 
            // rb_SubnetDefault
            // 
            this.rb_SubnetDefault.AutoSize = true;
            this.rb_SubnetDefault.Checked = true;
            this.rb_SubnetDefault.Location = new System.Drawing.Point(20, 17);
            this.rb_SubnetDefault.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rb_SubnetDefault.Name = "rb_SubnetDefault";
            this.rb_SubnetDefault.Size = new System.Drawing.Size(112, 19);
            this.rb_SubnetDefault.TabIndex = 5;
            this.rb_SubnetDefault.TabStop = true;
            this.rb_SubnetDefault.Text = "Use Default Value";
            this.rb_SubnetDefault.UseVisualStyleBackColor = true;
            this.rb_SubnetDefault.CheckedChanged += new System.EventHandler(this.Rb_SubnetDefault_CheckedChanged);
            // 
            // gb_Gateway
            // 
            this.gb_Gateway.Controls.Add(this.lb_GatewayErr);
            this.gb_Gateway.Controls.Add(this.rb_RouterSet);
            this.gb_Gateway.Controls.Add(this.rb_RouterDefault);
            this.gb_Gateway.Controls.Add(this.tb_Gateway);
            this.gb_Gateway.Controls.Add(this.Pn_Router);
            this.gb_Gateway.Location = new System.Drawing.Point(302, 99);
            this.gb_Gateway.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_Gateway.Name = "gb_Gateway";
            this.gb_Gateway.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_Gateway.Size = new System.Drawing.Size(253, 139);
            this.gb_Gateway.TabIndex = 4;
            this.gb_Gateway.TabStop = false;
            this.gb_Gateway.Text = "Gateway";
            // 
            // lb_GatewayErr
            // 
            this.lb_GatewayErr.AutoSize = true;
            this.lb_GatewayErr.ForeColor = System.Drawing.Color.Red;
            this.lb_GatewayErr.Location = new System.Drawing.Point(146, 79);
            this.lb_GatewayErr.Name = "lb_GatewayErr";
            this.lb_GatewayErr.Size = new System.Drawing.Size(49, 15);
            this.lb_GatewayErr.TabIndex = 12;
            this.lb_GatewayErr.Text = "input err";
            this.lb_GatewayErr.Visible = false;
            // 
            // rb_RouterSet
            // 
            this.rb_RouterSet.AutoSize = true;
            this.rb_RouterSet.Location = new System.Drawing.Point(11, 76);
            this.rb_RouterSet.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rb_RouterSet.Name = "rb_RouterSet";
            this.rb_RouterSet.Size = new System.Drawing.Size(104, 19);
            this.rb_RouterSet.TabIndex = 16;
            this.rb_RouterSet.Text = "Use Other Value";
            this.rb_RouterSet.UseVisualStyleBackColor = true;
            this.rb_RouterSet.CheckedChanged += new System.EventHandler(this.Rb_RouterSet_CheckedChanged);
            // 
            // rb_RouterDefault
            // 
            this.rb_RouterDefault.AutoSize = true;
            this.rb_RouterDefault.Checked = true;
            this.rb_RouterDefault.Location = new System.Drawing.Point(11, 17);
            this.rb_RouterDefault.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rb_RouterDefault.Name = "rb_RouterDefault";
            this.rb_RouterDefault.Size = new System.Drawing.Size(112, 19);
            this.rb_RouterDefault.TabIndex = 14;
            this.rb_RouterDefault.TabStop = true;
            this.rb_RouterDefault.Text = "Use Default Value";
            this.rb_RouterDefault.UseVisualStyleBackColor = true;
            this.rb_RouterDefault.CheckedChanged += new System.EventHandler(this.Rb_RouterDefault_CheckedChanged);
            // 
            // tb_Gateway
            // 
            this.tb_Gateway.Enabled = false;
            this.tb_Gateway.Location = new System.Drawing.Point(13, 44);
            this.tb_Gateway.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Gateway.Name = "tb_Gateway";
            this.tb_Gateway.Size = new System.Drawing.Size(225, 21);
            this.tb_Gateway.TabIndex = 15;
            // 
            // Pn_Router
            // 
            this.Pn_Router.BackColor = System.Drawing.Color.Transparent;
            this.Pn_Router.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Pn_Router.Controls.Add(this.tb_Router4);
            this.Pn_Router.Controls.Add(this.label11);
            this.Pn_Router.Controls.Add(this.label12);
            this.Pn_Router.Controls.Add(this.tb_Router3);
            this.Pn_Router.Controls.Add(this.tb_Router2);
            this.Pn_Router.Controls.Add(this.label15);
            this.Pn_Router.Controls.Add(this.tb_Router1);
            this.Pn_Router.Enabled = false;
            this.Pn_Router.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Pn_Router.Location = new System.Drawing.Point(13, 103);
            this.Pn_Router.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Pn_Router.Name = "Pn_Router";
            this.Pn_Router.Size = new System.Drawing.Size(225, 21);
            this.Pn_Router.TabIndex = 3;
            // 
            // tb_Router4
            // 
            this.tb_Router4.BackColor = System.Drawing.SystemColors.Window;
            this.tb_Router4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_Router4.Location = new System.Drawing.Point(177, 2);
            this.tb_Router4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Router4.MaxLength = 3;
            this.tb_Router4.Name = "tb_Router4";
            this.tb_Router4.Size = new System.Drawing.Size(38, 14);
            this.tb_Router4.TabIndex = 20;
            this.tb_Router4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_Router4.Visible = false;
            this.tb_Router4.TextChanged += new System.EventHandler(this.Tb_Router4_TextChanged);
            this.tb_Router4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(100, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(15, 15);
            this.label11.TabIndex = 0;
            this.label11.Text = "．";
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Location = new System.Drawing.Point(159, 1);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(15, 15);
            this.label12.TabIndex = 0;
            this.label12.Text = "．";
            // 
            // tb_Router3
            // 
            this.tb_Router3.BackColor = System.Drawing.SystemColors.Window;
            this.tb_Router3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_Router3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_Router3.Location = new System.Drawing.Point(116, 2);
            this.tb_Router3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Router3.MaxLength = 3;
            this.tb_Router3.Name = "tb_Router3";
            this.tb_Router3.Size = new System.Drawing.Size(38, 14);
            this.tb_Router3.TabIndex = 19;
            this.tb_Router3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_Router3.Visible = false;
            this.tb_Router3.TextChanged += new System.EventHandler(this.Tb_Router3_TextChanged);
            this.tb_Router3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // tb_Router2
            // 
            this.tb_Router2.BackColor = System.Drawing.SystemColors.Window;
            this.tb_Router2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_Router2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_Router2.Location = new System.Drawing.Point(61, 2);
            this.tb_Router2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Router2.MaxLength = 3;
            this.tb_Router2.Name = "tb_Router2";
            this.tb_Router2.Size = new System.Drawing.Size(38, 14);
            this.tb_Router2.TabIndex = 18;
            this.tb_Router2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_Router2.Visible = false;
            this.tb_Router2.TextChanged += new System.EventHandler(this.Tb_Router2_TextChanged);
            this.tb_Router2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Location = new System.Drawing.Point(42, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(15, 15);
            this.label15.TabIndex = 0;
            this.label15.Text = "．";
            // 
            // tb_Router1
            // 
            this.tb_Router1.BackColor = System.Drawing.SystemColors.Window;
            this.tb_Router1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_Router1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb_Router1.Location = new System.Drawing.Point(5, 2);
            this.tb_Router1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tb_Router1.MaxLength = 3;
            this.tb_Router1.Name = "tb_Router1";
            this.tb_Router1.Size = new System.Drawing.Size(38, 14);
            this.tb_Router1.TabIndex = 17;
            this.tb_Router1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_Router1.Visible = false;
            this.tb_Router1.TextChanged += new System.EventHandler(this.Tb_Router1_TextChanged);
            this.tb_Router1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_IP_KeyPress);
            // 
            // gb_MACAddress
            // 
            this.gb_MACAddress.Controls.Add(this.tb_MAC);
            this.gb_MACAddress.Location = new System.Drawing.Point(302, 13);
            this.gb_MACAddress.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_MACAddress.Name = "gb_MACAddress";
            this.gb_MACAddress.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_MACAddress.Size = new System.Drawing.Size(253, 78);
            this.gb_MACAddress.TabIndex = 0;
            this.gb_MACAddress.TabStop = false;
            this.gb_MACAddress.Text = "MAC Address";
            // 
            // gb_IPAddress
            // 
            this.gb_IPAddress.Controls.Add(this.lb_IpErr);
            this.gb_IPAddress.Controls.Add(this.label2);
            this.gb_IPAddress.Controls.Add(this.Pn_IP);
            this.gb_IPAddress.Location = new System.Drawing.Point(12, 13);
            this.gb_IPAddress.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_IPAddress.Name = "gb_IPAddress";
            this.gb_IPAddress.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_IPAddress.Size = new System.Drawing.Size(269, 78);
            this.gb_IPAddress.TabIndex = 1;
            this.gb_IPAddress.TabStop = false;
            this.gb_IPAddress.Text = "IP Address";
            // 
            // lb_IpErr
            // 
            this.lb_IpErr.AutoSize = true;
            this.lb_IpErr.ForeColor = System.Drawing.Color.Red;
            this.lb_IpErr.Location = new System.Drawing.Point(28, 20);
            this.lb_IpErr.Name = "lb_IpErr";
            this.lb_IpErr.Size = new System.Drawing.Size(49, 15);
            this.lb_IpErr.TabIndex = 3;
            this.lb_IpErr.Text = "input err";
            this.lb_IpErr.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(233, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 15);
            this.label2.TabIndex = 13;
            this.label2.Text = "*";
            // 
            // gb_Hostname
            // 
            this.gb_Hostname.Controls.Add(this.lb_HostNameErr);
            this.gb_Hostname.Controls.Add(this.tb_HostName);
            this.gb_Hostname.Location = new System.Drawing.Point(12, 245);
            this.gb_Hostname.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_Hostname.Name = "gb_Hostname";
            this.gb_Hostname.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gb_Hostname.Size = new System.Drawing.Size(269, 62);
            this.gb_Hostname.TabIndex = 2;
            this.gb_Hostname.TabStop = false;
            this.gb_Hostname.Text = "HostName";
            // 
            // lb_HostNameErr
            // 
            this.lb_HostNameErr.AutoSize = true;
            this.lb_HostNameErr.ForeColor = System.Drawing.Color.Red;
            this.lb_HostNameErr.Location = new System.Drawing.Point(14, 13);
            this.lb_HostNameErr.Name = "lb_HostNameErr";
            this.lb_HostNameErr.Size = new System.Drawing.Size(49, 15);
            this.lb_HostNameErr.TabIndex = 14;
            this.lb_HostNameErr.Text = "input err";
            this.lb_HostNameErr.Visible = false;
            // 
            // cb_setStorageMode
            // 
            this.cb_setStorageMode.AutoSize = true;
            this.cb_setStorageMode.Location = new System.Drawing.Point(12, 314);
            this.cb_setStorageMode.Name = "cb_setStorageMode";
            this.cb_setStorageMode.Size = new System.Drawing.Size(288, 19);
            this.cb_setStorageMode.TabIndex = 21;
            this.cb_setStorageMode.Text = "No Storage Mode(Setting will be lost at power cycled)";
            this.cb_setStorageMode.UseVisualStyleBackColor = true;
            this.cb_setStorageMode.CheckedChanged += new System.EventHandler(this.CheckBox1_CheckedChanged);
            // 
            // statusIpSeting
            // 
            this.statusIpSeting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ts_StatusIpSet,
            this.ts_ProgBarIpSet});
            this.statusIpSeting.Location = new System.Drawing.Point(0, 350);
            this.statusIpSeting.Name = "statusIpSeting";
            this.statusIpSeting.Size = new System.Drawing.Size(564, 23);
            this.statusIpSeting.TabIndex = 8;
            this.statusIpSeting.Text = "statusStrip1";
            // 
            // ts_StatusIpSet
            // 
            this.ts_StatusIpSet.AutoSize = false;
            this.ts_StatusIpSet.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ts_StatusIpSet.Name = "ts_StatusIpSet";
            this.ts_StatusIpSet.Size = new System.Drawing.Size(230, 18);
            this.ts_StatusIpSet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ts_ProgBarIpSet
            // 
            this.ts_ProgBarIpSet.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ts_ProgBarIpSet.Margin = new System.Windows.Forms.Padding(150, 3, 1, 3);
            this.ts_ProgBarIpSet.Name = "ts_ProgBarIpSet";
            this.ts_ProgBarIpSet.Size = new System.Drawing.Size(120, 17);
            this.ts_ProgBarIpSet.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.ts_ProgBarIpSet.Visible = false;
            // 
            // EnableDhcpLable
            // 
            this.EnableDhcpLable.AutoSize = true;
            this.EnableDhcpLable.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EnableDhcpLable.ForeColor = System.Drawing.Color.Black;
            this.EnableDhcpLable.Location = new System.Drawing.Point(28, 333);
            this.EnableDhcpLable.Name = "EnableDhcpLable";
            this.EnableDhcpLable.Size = new System.Drawing.Size(75, 15);
            this.EnableDhcpLable.TabIndex = 24;
            this.EnableDhcpLable.Text = "Enable DHCP";
            // 
            // IP_Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(564, 373);
            this.Controls.Add(this.EnableDhcpLable);
            this.Controls.Add(this.statusIpSeting);
            this.Controls.Add(this.cb_setStorageMode);
            this.Controls.Add(this.gb_Hostname);
            this.Controls.Add(this.gb_IPAddress);
            this.Controls.Add(this.gb_MACAddress);
            this.Controls.Add(this.gb_Gateway);
            this.Controls.Add(this.gb_SubnetMask);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IP_Setting";
            this.Text = "IP Address Setting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IP_Setting_FormClosing);
            this.Load += new System.EventHandler(this.IP_Setting_Load);
            this.Pn_IP.ResumeLayout(false);
            this.Pn_IP.PerformLayout();
            this.Pn_SubnetMask.ResumeLayout(false);
            this.Pn_SubnetMask.PerformLayout();
            this.gb_SubnetMask.ResumeLayout(false);
            this.gb_SubnetMask.PerformLayout();
            this.gb_Gateway.ResumeLayout(false);
            this.gb_Gateway.PerformLayout();
            this.Pn_Router.ResumeLayout(false);
            this.Pn_Router.PerformLayout();
            this.gb_MACAddress.ResumeLayout(false);
            this.gb_MACAddress.PerformLayout();
            this.gb_IPAddress.ResumeLayout(false);
            this.gb_IPAddress.PerformLayout();
            this.gb_Hostname.ResumeLayout(false);
            this.gb_Hostname.PerformLayout();
            this.statusIpSeting.ResumeLayout(false);
            this.statusIpSeting.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
        public System.Windows.Forms.TextBox tb_MAC;
        public System.Windows.Forms.TextBox tb_IP1;
        public System.Windows.Forms.TextBox tb_IP2;
        public System.Windows.Forms.TextBox tb_IP3;
        public System.Windows.Forms.TextBox tb_IP4;
        public System.Windows.Forms.Panel Pn_IP;
        public System.Windows.Forms.TextBox tb_Subnet;
        public System.Windows.Forms.TextBox tb_HostName;
        public System.Windows.Forms.Panel Pn_SubnetMask;
        public System.Windows.Forms.TextBox tb_Subnet2;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox tb_Subnet4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.TextBox tb_Subnet3;
        public System.Windows.Forms.TextBox tb_Subnet1;
        private System.Windows.Forms.GroupBox gb_SubnetMask;
        private System.Windows.Forms.GroupBox gb_Gateway;
        public System.Windows.Forms.TextBox tb_Gateway;
        public System.Windows.Forms.Panel Pn_Router;
        public System.Windows.Forms.TextBox tb_Router4;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        public System.Windows.Forms.TextBox tb_Router3;
        public System.Windows.Forms.TextBox tb_Router2;
        private System.Windows.Forms.Label label15;
        public System.Windows.Forms.TextBox tb_Router1;
        private System.Windows.Forms.GroupBox gb_MACAddress;
        private System.Windows.Forms.GroupBox gb_IPAddress;
        private System.Windows.Forms.GroupBox gb_Hostname;
        public System.Windows.Forms.RadioButton rb_SubnetSet;
        public System.Windows.Forms.RadioButton rb_SubnetDefault;
        public System.Windows.Forms.RadioButton rb_RouterSet;
        public System.Windows.Forms.RadioButton rb_RouterDefault;
        private System.Windows.Forms.Label lb_SubnetErr;
        private System.Windows.Forms.Label lb_GatewayErr;
        private System.Windows.Forms.Label lb_IpErr;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.StatusStrip statusIpSeting;
        private System.Windows.Forms.ToolStripStatusLabel ts_StatusIpSet;
        private System.Windows.Forms.ToolStripProgressBar ts_ProgBarIpSet;
        public System.Windows.Forms.CheckBox cb_setStorageMode;
        private System.Windows.Forms.Label lb_HostNameErr;
        private System.Windows.Forms.Label EnableDhcpLable;
    }
}

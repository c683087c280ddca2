/*
 * Shows a modal dialog for choosing the local network adapter that serves DHCP, plus its subnet
 * mask and gateway, and persists those choices together with the filter and global options in a
 * CSV beside the executable. On load, the adapter list comes from Computer and is kept in
 * PC_interface, index-aligned with the combo box items, so each selection can refill the octet
 * boxes from the matching adapter. On OK, the form validates the input, applies changed values
 * through DHCP_COMM, updates NetworkParam and the interface MAC, and then writes the file with
 * SaveSettings. LoadSettings is static and reads the same file back into NetworkParam, Filter and
 * GlobalValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Remoting;

namespace CalsaRix
{
    /// <summary>
    /// Most fields are designer controls. The four Tb_Subnet and four Tb_Gateway boxes each hold
    /// one dotted-decimal octet, and Btn_OK_Click joins them back into an address string.
    /// </summary>
    public class Network_Setting : System.Windows.Forms.Form
    {
        #region auto create
        private System.Windows.Forms.ComboBox cb_Interface;
        public System.Windows.Forms.Panel Pn_SubnetMask;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox Tb_Subnet1;
        public System.Windows.Forms.Panel Pn_Gateway;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button bt_OK;
        private System.Windows.Forms.Button bt_Cancel;
        public System.Windows.Forms.TextBox Tb_Subnet4;
        public System.Windows.Forms.TextBox Tb_Subnet3;
        public System.Windows.Forms.TextBox Tb_Subnet2;
        public System.Windows.Forms.TextBox Tb_Gateway4;
        public System.Windows.Forms.TextBox Tb_Gateway1;
        public System.Windows.Forms.TextBox Tb_Gateway3;
        public System.Windows.Forms.TextBox Tb_Gateway2;
        #endregion
        private Label label11;
        private Label lb_suberr;
        private Label lb_gateerr;
        private CheckBox cb_NetworkFormDisp;
        private Label lb_iperr;

        /// <summary>
        /// Disposes the designer component container when one exists, then lets the base form
        /// release its controls.
        /// </summary>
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
        /// Designer layout. It wires every octet box to Tb_KeyPress and to its own TextChanged
        /// handler, so focus can advance from box to box. bt_Cancel carries DialogResult.Cancel, so
        /// clicking it closes the form through NetworkSettingForm_Closing with a non-OK result.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Network_Setting));
            this.cb_Interface = new System.Windows.Forms.ComboBox();
            this.Pn_SubnetMask = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Tb_Subnet4 = new System.Windows.Forms.TextBox();
            this.Tb_Subnet3 = new System.Windows.Forms.TextBox();
            this.Tb_Subnet2 = new System.Windows.Forms.TextBox();
            this.Tb_Subnet1 = new System.Windows.Forms.TextBox();
            this.Pn_Gateway = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.Tb_Gateway4 = new System.Windows.Forms.TextBox();
            this.Tb_Gateway1 = new System.Windows.Forms.TextBox();
            this.Tb_Gateway3 = new System.Windows.Forms.TextBox();
            this.Tb_Gateway2 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.bt_OK = new System.Windows.Forms.Button();
            this.bt_Cancel = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.lb_suberr = new System.Windows.Forms.Label();
            this.lb_gateerr = new System.Windows.Forms.Label();
            this.cb_NetworkFormDisp = new System.Windows.Forms.CheckBox();
            this.lb_iperr = new System.Windows.Forms.Label();
            this.Pn_SubnetMask.SuspendLayout();
            this.Pn_Gateway.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_Interface
            // 
            this.cb_Interface.BackColor = System.Drawing.SystemColors.Window;
            this.cb_Interface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Interface.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cb_Interface.FormattingEnabled = true;
            this.cb_Interface.Location = new System.Drawing.Point(12, 31);
            this.cb_Interface.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_Interface.Name = "cb_Interface";
            this.cb_Interface.Size = new System.Drawing.Size(431, 23);
            this.cb_Interface.TabIndex = 1;
            this.cb_Interface.SelectedValueChanged += new System.EventHandler(this.Cb_Interface_SelectedValueChanged);
            // 
            // Pn_SubnetMask
            // 
            this.Pn_SubnetMask.BackColor = System.Drawing.SystemColors.MenuBar;
            this.Pn_SubnetMask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Pn_SubnetMask.Controls.Add(this.label3);
            this.Pn_SubnetMask.Controls.Add(this.label4);
            this.Pn_SubnetMask.Controls.Add(this.label5);
            this.Pn_SubnetMask.Controls.Add(this.Tb_Subnet4);
            this.Pn_SubnetMask.Controls.Add(this.Tb_Subnet3);
            this.Pn_SubnetMask.Controls.Add(this.Tb_Subnet2);
            this.Pn_SubnetMask.Controls.Add(this.Tb_Subnet1);
            this.Pn_SubnetMask.Location = new System.Drawing.Point(12, 77);
            this.Pn_SubnetMask.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Pn_SubnetMask.Name = "Pn_SubnetMask";
            this.Pn_SubnetMask.Size = new System.Drawing.Size(302, 23);
            this.Pn_SubnetMask.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label3.Location = new System.Drawing.Point(63, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(15, 15);
            this.label3.TabIndex = 0;
            this.label3.Text = "．";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label4.Location = new System.Drawing.Point(140, 2);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 15);
            this.label4.TabIndex = 0;
            this.label4.Text = "．";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label5.Location = new System.Drawing.Point(216, 2);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(15, 15);
            this.label5.TabIndex = 0;
            this.label5.Text = "．";
            // 
            // Tb_Subnet4
            // 
            this.Tb_Subnet4.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tb_Subnet4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Tb_Subnet4.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Tb_Subnet4.Location = new System.Drawing.Point(234, 2);
            this.Tb_Subnet4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Subnet4.Name = "Tb_Subnet4";
            this.Tb_Subnet4.ReadOnly = true;
            this.Tb_Subnet4.Size = new System.Drawing.Size(58, 14);
            this.Tb_Subnet4.TabIndex = 5;
            this.Tb_Subnet4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Tb_Subnet4.TextChanged += new System.EventHandler(this.Tb_Subnet4_TextChanged);
            this.Tb_Subnet4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_KeyPress);
            // 
            // Tb_Subnet3
            // 
            this.Tb_Subnet3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tb_Subnet3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Tb_Subnet3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Tb_Subnet3.Location = new System.Drawing.Point(157, 2);
            this.Tb_Subnet3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Subnet3.Name = "Tb_Subnet3";
            this.Tb_Subnet3.ReadOnly = true;
            this.Tb_Subnet3.Size = new System.Drawing.Size(58, 14);
            this.Tb_Subnet3.TabIndex = 4;
            this.Tb_Subnet3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Tb_Subnet3.TextChanged += new System.EventHandler(this.Tb_Subnet3_TextChanged);
            this.Tb_Subnet3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_KeyPress);
            // 
            // Tb_Subnet2
            // 
            this.Tb_Subnet2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tb_Subnet2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Tb_Subnet2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Tb_Subnet2.Location = new System.Drawing.Point(80, 2);
            this.Tb_Subnet2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Subnet2.Name = "Tb_Subnet2";
            this.Tb_Subnet2.ReadOnly = true;
            this.Tb_Subnet2.Size = new System.Drawing.Size(58, 14);
            this.Tb_Subnet2.TabIndex = 3;
            this.Tb_Subnet2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Tb_Subnet2.TextChanged += new System.EventHandler(this.Tb_Subnet2_TextChanged);
            this.Tb_Subnet2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_KeyPress);
            // 
            // Tb_Subnet1
            // 
            this.Tb_Subnet1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tb_Subnet1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Tb_Subnet1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Tb_Subnet1.Location = new System.Drawing.Point(6, 2);
            this.Tb_Subnet1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Subnet1.Name = "Tb_Subnet1";
            this.Tb_Subnet1.ReadOnly = true;
            this.Tb_Subnet1.Size = new System.Drawing.Size(58, 14);
            this.Tb_Subnet1.TabIndex = 2;
            this.Tb_Subnet1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Tb_Subnet1.TextChanged += new System.EventHandler(this.Tb_Subnet1_TextChanged);
            this.Tb_Subnet1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_KeyPress);
            // 
            // Pn_Gateway
            // 
            this.Pn_Gateway.BackColor = System.Drawing.SystemColors.MenuBar;
            this.Pn_Gateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Pn_Gateway.Controls.Add(this.label1);
            this.Pn_Gateway.Controls.Add(this.label2);
            this.Pn_Gateway.Controls.Add(this.label6);
            this.Pn_Gateway.Controls.Add(this.Tb_Gateway4);
            this.Pn_Gateway.Controls.Add(this.Tb_Gateway1);
            this.Pn_Gateway.Controls.Add(this.Tb_Gateway3);
            this.Pn_Gateway.Controls.Add(this.Tb_Gateway2);
            this.Pn_Gateway.Location = new System.Drawing.Point(12, 140);
            this.Pn_Gateway.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Pn_Gateway.Name = "Pn_Gateway";
            this.Pn_Gateway.Size = new System.Drawing.Size(299, 23);
            this.Pn_Gateway.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label1.Location = new System.Drawing.Point(62, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "．";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label2.Location = new System.Drawing.Point(139, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "．";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label6.Location = new System.Drawing.Point(214, 2);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(15, 15);
            this.label6.TabIndex = 0;
            this.label6.Text = "．";
            // 
            // Tb_Gateway4
            // 
            this.Tb_Gateway4.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tb_Gateway4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Tb_Gateway4.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Tb_Gateway4.Location = new System.Drawing.Point(233, 2);
            this.Tb_Gateway4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Gateway4.Name = "Tb_Gateway4";
            this.Tb_Gateway4.ReadOnly = true;
            this.Tb_Gateway4.Size = new System.Drawing.Size(58, 14);
            this.Tb_Gateway4.TabIndex = 9;
            this.Tb_Gateway4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Tb_Gateway4.TextChanged += new System.EventHandler(this.Tb_Router4_TextChanged);
            this.Tb_Gateway4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_KeyPress);
            // 
            // Tb_Gateway1
            // 
            this.Tb_Gateway1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tb_Gateway1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Tb_Gateway1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Tb_Gateway1.Location = new System.Drawing.Point(4, 2);
            this.Tb_Gateway1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Gateway1.Name = "Tb_Gateway1";
            this.Tb_Gateway1.ReadOnly = true;
            this.Tb_Gateway1.Size = new System.Drawing.Size(58, 14);
            this.Tb_Gateway1.TabIndex = 6;
            this.Tb_Gateway1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Tb_Gateway1.TextChanged += new System.EventHandler(this.Tb_Router1_TextChanged);
            this.Tb_Gateway1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_KeyPress);
            // 
            // Tb_Gateway3
            // 
            this.Tb_Gateway3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tb_Gateway3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Tb_Gateway3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Tb_Gateway3.Location = new System.Drawing.Point(160, 2);
            this.Tb_Gateway3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Gateway3.Name = "Tb_Gateway3";
            this.Tb_Gateway3.ReadOnly = true;
            this.Tb_Gateway3.Size = new System.Drawing.Size(58, 14);
            this.Tb_Gateway3.TabIndex = 8;
            this.Tb_Gateway3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Tb_Gateway3.TextChanged += new System.EventHandler(this.Tb_Router3_TextChanged);
            this.Tb_Gateway3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_KeyPress);
            // 
            // Tb_Gateway2
            // 
            this.Tb_Gateway2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tb_Gateway2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Tb_Gateway2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Tb_Gateway2.Location = new System.Drawing.Point(81, 2);
            this.Tb_Gateway2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Gateway2.Name = "Tb_Gateway2";
            this.Tb_Gateway2.ReadOnly = true;
            this.Tb_Gateway2.Size = new System.Drawing.Size(58, 14);
            this.Tb_Gateway2.TabIndex = 7;
            this.Tb_Gateway2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Tb_Gateway2.TextChanged += new System.EventHandler(this.Tb_Router2_TextChanged);
            this.Tb_Gateway2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tb_KeyPress);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(10, 12);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 15);
            this.label7.TabIndex = 4;
            this.label7.Text = "Interface";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(9, 58);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 15);
            this.label8.TabIndex = 4;
            this.label8.Text = "Subnet Mask";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(10, 121);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(51, 15);
            this.label9.TabIndex = 4;
            this.label9.Text = "Gateway";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Red;
            this.label10.Location = new System.Drawing.Point(323, 83);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(13, 15);
            this.label10.TabIndex = 5;
            this.label10.Text = "*";
            // 
            // bt_OK
            // 
            this.bt_OK.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bt_OK.Location = new System.Drawing.Point(307, 184);
            this.bt_OK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Size = new System.Drawing.Size(87, 29);
            this.bt_OK.TabIndex = 11;
            this.bt_OK.Text = "OK";
            this.bt_OK.UseVisualStyleBackColor = true;
            this.bt_OK.Click += new System.EventHandler(this.Btn_OK_Click);
            // 
            // bt_Cancel
            // 
            this.bt_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bt_Cancel.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bt_Cancel.Location = new System.Drawing.Point(402, 184);
            this.bt_Cancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Size = new System.Drawing.Size(87, 29);
            this.bt_Cancel.TabIndex = 12;
            this.bt_Cancel.Text = "Cancel";
            this.bt_Cancel.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.Color.Red;
            this.label11.Location = new System.Drawing.Point(451, 36);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(13, 15);
            this.label11.TabIndex = 5;
            this.label11.Text = "*";
            // 
            // lb_suberr
            // 
            this.lb_suberr.AutoSize = true;
            this.lb_suberr.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_suberr.ForeColor = System.Drawing.Color.Red;
            this.lb_suberr.Location = new System.Drawing.Point(96, 58);
            this.lb_suberr.Name = "lb_suberr";
            this.lb_suberr.Size = new System.Drawing.Size(49, 15);
            this.lb_suberr.TabIndex = 7;
            this.lb_suberr.Text = "input err";
            // 
            // lb_gateerr
            // 
            this.lb_gateerr.AutoSize = true;
            this.lb_gateerr.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_gateerr.ForeColor = System.Drawing.Color.Red;
            this.lb_gateerr.Location = new System.Drawing.Point(96, 121);
            this.lb_gateerr.Name = "lb_gateerr";
            this.lb_gateerr.Size = new System.Drawing.Size(49, 15);
            this.lb_gateerr.TabIndex = 7;
            this.lb_gateerr.Text = "input err";
            // 
            // cb_NetworkFormDisp
            // 
            this.cb_NetworkFormDisp.AutoSize = true;
            this.cb_NetworkFormDisp.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_NetworkFormDisp.Location = new System.Drawing.Point(6, 189);
            this.cb_NetworkFormDisp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_NetworkFormDisp.Name = "cb_NetworkFormDisp";
            this.cb_NetworkFormDisp.Size = new System.Drawing.Size(211, 19);
            this.cb_NetworkFormDisp.TabIndex = 10;
            this.cb_NetworkFormDisp.Text = "Do not show this dialog box at startup";
            this.cb_NetworkFormDisp.UseVisualStyleBackColor = true;
            // 
            // lb_iperr
            // 
            this.lb_iperr.AutoSize = true;
            this.lb_iperr.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_iperr.ForeColor = System.Drawing.Color.Red;
            this.lb_iperr.Location = new System.Drawing.Point(96, 12);
            this.lb_iperr.Name = "lb_iperr";
            this.lb_iperr.Size = new System.Drawing.Size(49, 15);
            this.lb_iperr.TabIndex = 7;
            this.lb_iperr.Text = "input err";
            // 
            // Network_Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 221);
            this.Controls.Add(this.cb_NetworkFormDisp);
            this.Controls.Add(this.lb_gateerr);
            this.Controls.Add(this.lb_iperr);
            this.Controls.Add(this.lb_suberr);
            this.Controls.Add(this.bt_Cancel);
            this.Controls.Add(this.bt_OK);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.Pn_Gateway);
            this.Controls.Add(this.Pn_SubnetMask);
            this.Controls.Add(this.cb_Interface);
            this.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Network_Setting";
            this.Text = "Network Setting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NetworkSettingForm_Closing);
            this.Load += new System.EventHandler(this.Network_Setting_Load);
            this.Pn_SubnetMask.ResumeLayout(false);
            this.Pn_SubnetMask.PerformLayout();
            this.Pn_Gateway.ResumeLayout(false);
            this.Pn_Gateway.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Designer container; Dispose releases it only when it is non-null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Holds only the adapters that have an IP, in the same order they were added to
        /// cb_Interface, so cb_Interface.SelectedIndex indexes this list directly; adding or
        /// removing items in one without the other breaks the mask/gateway lookup.
        /// </summary>
        public List<INTERFACE_> PC_interface = new List<INTERFACE_>();
        public Network_Setting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes one "key,values" line per setting, overwriting the file. The keys match the
        /// switch cases in LoadSettings, which dispatches by key, so line order is not significant
        /// to the reader.
        /// </summary>
        public static void SaveSettings()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + @"SettingConfig.csv";
            // Counts the "file in use" prompts. The check runs before each prompt, so the user
            // gets at most three; if the file is still busy after the third, the method returns
            // without writing anything.
            int iErr = 0;
            while (GlobalValue.FileIsUsed(path))//test file open?
            {
                MessageBox.Show("'SettingConfig.csv' has been opened.Please close the file.", "SELLEZO IP Setting Tool", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (++iErr > 2) return;
            }
            // Shift-JIS is used here and in LoadSettings. Both sides must use the same encoding or
            // non-ASCII text will not round-trip.
            StreamWriter sw = new StreamWriter(path, false, Encoding.GetEncoding("shift-jis"));
            string str = string.Empty;
            // PhysicalAddress.ToString yields twelve hex digits without separators, e.g.
            // "001122AABBCC", which the next line splits into pairs as "00:11:22:AA:BB:CC";
            // LoadSettings strips the colons again before parsing.
            string macStr = NetworkParam.InterfaceMAC.ToString();
            str = "Mac," + macStr.Substring(0, 2) + ":" + macStr.Substring(2, 2) + ":" + macStr.Substring(4, 2) + ":" + macStr.Substring(6, 2) + ":" + macStr.Substring(8, 2) + ":" + macStr.Substring(10, 2);
            sw.WriteLine(str);
            str = "Interface," + NetworkParam.InterfaceIP;
            sw.WriteLine(str);
            str = "Subnet," + NetworkParam.Subnet;
            sw.WriteLine(str);
            str = "Gateway," + NetworkParam.Gateway;
            sw.WriteLine(str);
            // Concatenating a bool produces "True" or "False", which LoadSettings compares against
            // bool.TrueString; the field order on each filter line is the order LoadSettings reads
            // by index.
            str = "MacFilter," + Filter.MacFil.Sellezo + "," + Filter.MacFil.Hms + "," + Filter.MacFil.Oth;
            sw.WriteLine(str);
            str = "ObjectFilter," + Filter.ObjFil.IPStorageMark + "," + Filter.ObjFil.Subnet + "," + Filter.ObjFil.Gateway + "," + Filter.ObjFil.Hostname + "," + Filter.ObjFil.VenID
                + "," + Filter.ObjFil.PCode + "," + Filter.ObjFil.Rev + "," + Filter.ObjFil.PName + "," + Filter.ObjFil.IPMode + "," + Filter.ObjFil.Comment;
            sw.WriteLine(str);
            str = "StatusFilter," + Filter.StaFil.NotAlloc + "," + Filter.StaFil.Alloc + "," + Filter.StaFil.Lost + "," + Filter.StaFil.OtherNet + "," + Filter.StaFil.Arp;
            sw.WriteLine(str);
            str = "OtherFilter," + Filter.OtherFil.LogMonitor + "," + Filter.OtherFil.SetNetworkStartup + "," + Filter.OtherFil.LoadIpFromFile;
            sw.WriteLine(str);
            str = "Delay," + GlobalValue.DELAY_ONLINECHECK;
            sw.WriteLine(str);
            str = "LogLevel," + GlobalValue.LOG_LEVEL;
            sw.WriteLine(str);
            str = "MaxRows," + GlobalValue.DEVICE_LIST_MAX_ROW_NUM;
            sw.WriteLine(str);
            sw.Close();
        }

        /// <summary>
        /// Reads back every line SaveSettings writes; without the file the defaults stay.
        /// </summary>
        public static void LoadSettings()
        {
            // Same file name as SaveSettings, resolved against the application base directory
            // rather than the current working directory.
            string path = AppDomain.CurrentDomain.BaseDirectory + @"SettingConfig.csv";
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.GetEncoding("shift-jis")))
            {
                // Splitting on ',' means any value containing a comma would shift the later
                // fields, so stored values are expected to be comma-free.
                string[] str = line.Split(',');
                // Maps every field after the key to a bool: only the exact text "True" is true,
                // and anything else, including "true", becomes false. The array is built for every
                // line, but only the filter cases read it.
                bool[] flag = str.Skip(1).Select(x => x == bool.TrueString).ToArray();
                // Keys not listed below are silently skipped. Each filter line must carry at least
                // as many fields as its case indexes, e.g. ten after "ObjectFilter".
                switch (str[0])
                {
                    case "Mac": NetworkParam.InterfaceMAC = PhysicalAddress.Parse(str[1].Replace(":", "")); break;
                    case "Interface": NetworkParam.InterfaceIP = str[1]; break;
                    case "Subnet": NetworkParam.Subnet = str[1]; break;
                    case "Gateway": NetworkParam.Gateway = str[1]; break;
                    case "MacFilter": Filter.MacFil = new MAC_FILTER_ { Sellezo = flag[0], Hms = flag[1], Oth = flag[2] }; break;
                    case "ObjectFilter":
                        Filter.ObjFil = new OBJ_FILTER_ { IPStorageMark = flag[0], Subnet = flag[1], Gateway = flag[2], Hostname = flag[3], VenID = flag[4],
                            PCode = flag[5], Rev = flag[6], PName = flag[7], IPMode = flag[8], Comment = flag[9] };
                        break;
                    case "StatusFilter": Filter.StaFil = new STATUS_FILTER_ { NotAlloc = flag[0], Alloc = flag[1], Lost = flag[2], OtherNet = flag[3], Arp = flag[4] }; break;
                    case "OtherFilter": Filter.OtherFil = new OTHER_FILTER_ { LogMonitor = flag[0], SetNetworkStartup = flag[1], LoadIpFromFile = flag[2] }; break;
                    case "Delay": GlobalValue.DELAY_ONLINECHECK = str[1]; break;
                    // int.Parse throws on non-numeric text; nothing in this method catches it, so
                    // the exception reaches the caller.
                    case "LogLevel": GlobalValue.LOG_LEVEL = int.Parse(str[1]); break;
                    case "MaxRows": GlobalValue.DEVICE_LIST_MAX_ROW_NUM = int.Parse(str[1]); break;
                }
            }
        }

        #region event

        #region KeyDown
        /// <summary>
        /// Auto-advance: when a box reaches three characters and nothing is selected, focus jumps
        /// to the next octet and its text is selected so the next typing replaces it. This handler
        /// also fires when code assigns Text, e.g. "255" set during load moves focus the same way.
        /// </summary>
        private void Tb_Subnet1_TextChanged(object sender, EventArgs e)
        {
            if (Tb_Subnet1.Text.Length == 3 && Tb_Subnet1.SelectionLength == 0)
            {
                Tb_Subnet2.Focus(); Tb_Subnet2.Select(0, Tb_Subnet2.Text.Length);
            }
        }
        /// <summary>
        /// Same three-character advance, second mask octet to the third.
        /// </summary>
        private void Tb_Subnet2_TextChanged(object sender, EventArgs e)
        {
            if (Tb_Subnet2.Text.Length == 3 && Tb_Subnet2.SelectionLength == 0)
            {
                Tb_Subnet3.Focus(); Tb_Subnet3.Select(0, Tb_Subnet3.Text.Length);
            }
        }
        /// <summary>
        /// Same three-character advance, third mask octet to the fourth.
        /// </summary>
        private void Tb_Subnet3_TextChanged(object sender, EventArgs e)
        {
            if (Tb_Subnet3.Text.Length == 3 && Tb_Subnet3.SelectionLength == 0)
            {
                Tb_Subnet4.Focus(); Tb_Subnet4.Select(0, Tb_Subnet4.Text.Length);
            }
        }
        /// <summary>
        /// The last mask octet hands focus to the first gateway octet, following the tab order of
        /// the two panels.
        /// </summary>
        private void Tb_Subnet4_TextChanged(object sender, EventArgs e)
        {
            if (Tb_Subnet4.Text.Length == 3 && Tb_Subnet4.SelectionLength == 0)
            {
                Tb_Gateway1.Focus(); Tb_Gateway1.Select(0, Tb_Gateway1.Text.Length);
            }
        }
        /// <summary>
        /// Same three-character advance, first gateway octet to the second.
        /// </summary>
        private void Tb_Router1_TextChanged(object sender, EventArgs e)
        {
            if (Tb_Gateway1.Text.Length == 3 && Tb_Gateway1.SelectionLength == 0)
            {
                Tb_Gateway2.Focus(); Tb_Gateway2.Select(0, Tb_Gateway2.Text.Length);
            }
        }
        /// <summary>
        /// Same three-character advance, second gateway octet to the third.
        /// </summary>
        private void Tb_Router2_TextChanged(object sender, EventArgs e)
        {
            if (Tb_Gateway2.Text.Length == 3 && Tb_Gateway2.SelectionLength == 0)
            {
                Tb_Gateway3.Focus(); Tb_Gateway3.Select(0, Tb_Gateway3.Text.Length);
            }
        }
        /// <summary>
        /// Same three-character advance, third gateway octet to the fourth.
        /// </summary>
        private void Tb_Router3_TextChanged(object sender, EventArgs e)
        {
            if (Tb_Gateway3.Text.Length == 3 && Tb_Gateway3.SelectionLength == 0)
            {
                Tb_Gateway4.Focus(); Tb_Gateway4.Select(0, Tb_Gateway4.Text.Length);
            }
        }
        /// <summary>
        /// The last gateway octet moves focus to OK instead of to another box.
        /// </summary>
        private void Tb_Router4_TextChanged(object sender, EventArgs e)
        {
            if (Tb_Gateway4.Text.Length == 3 && Tb_Gateway4.SelectionLength == 0)
            {
                this.bt_OK.Focus();
            }
        }

        /// <summary>
        /// Shared by all eight octet boxes. It lets through only characters that char.IsNumber
        /// accepts, plus Enter and Backspace, and swallows the rest by setting Handled; range
        /// checking of the octet is left to NetworkInputCheck.
        /// </summary>
        private void Tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            // input check
            if ((!char.IsNumber(e.KeyChar)) && (e.KeyChar != (char)Keys.Return)// 0~9 and Enter
                    && (e.KeyChar != (char)Keys.Back))// Back            
                e.Handled = true;
        }

        #endregion
        /// <summary>
        /// Rebuilds the adapter list, preselects the adapter whose IP matches the saved
        /// NetworkParam.InterfaceIP, and fills the octet boxes. Any exception, including one from
        /// an empty adapter list where SelectedIndex stays -1 and the lookup below throws, is
        /// logged at level 0 and leaves the form open.
        /// </summary>
        private void Network_Setting_Load(object sender, EventArgs e)
        {
            Computer myPC = new Computer();
            string msgStr;
            try
            {
                if (cb_Interface.Items.Count != 0)
                {
                    cb_Interface.Items.Clear();
                }

                foreach (INTERFACE_ device in myPC.Inter_face)
                {
                    // Adapters with a null IP are neither shown nor stored, which keeps the combo
                    // and PC_interface the same length.
                    if (device.Ip != null)
                    {
                        ComboBoxItem item = new ComboBoxItem();//the same ComboBoxItem，is needed to add in once
                        item.Text = device.Descrip + "-[" + device.Ip + "]";
                        item.IP = device.Ip;
                        cb_Interface.Items.Add(item);
                        PC_interface.Add(device);
                    }
                }

                for (int i = 0; i < cb_Interface.Items.Count; ++i)
                {
                    // Resetting to 0 on every pass means index 0 is chosen when no saved IP
                    // matches. Each assignment also raises SelectedValueChanged, which refills the
                    // boxes before the code below fills them again.
                    cb_Interface.SelectedIndex = 0;//avoid index error 

                    // Exact string match against the IP saved by the last OK or by LoadSettings;
                    // the first match wins.
                    if (((ComboBoxItem)cb_Interface.Items[i]).IP == NetworkParam.InterfaceIP)
                    {
                        cb_Interface.SelectedIndex = i;
                        break;
                    }
                }
                // exception display
                lb_iperr.Text = string.Empty;
                // Error labels start hidden; NetworkInputCheck shows them only after OK finds a
                // bad value.
                lb_iperr.Visible = false;
                lb_suberr.Text = string.Empty;
                lb_suberr.Visible = false;
                lb_gateerr.Text = string.Empty;
                lb_gateerr.Visible = false;
                // subet
                string subnet = PC_interface[cb_Interface.SelectedIndex].Subnet;
                // A mask that does not split into exactly four parts leaves the boxes unchanged,
                // while an empty or null mask writes "0" into each box, e.g. a null mask shows as
                // 0.0.0.0.
                if (subnet != string.Empty && subnet != null)
                {
                    string[] substr = subnet.Split('.');
                    if (substr.Length == 4)
                    {
                        Tb_Subnet1.Text = substr[0]; Tb_Subnet2.Text = substr[1]; Tb_Subnet3.Text = substr[2]; Tb_Subnet4.Text = substr[3];
                    }
                }
                else
                {
                    Tb_Subnet1.Text = "0"; Tb_Subnet2.Text = "0"; Tb_Subnet3.Text = "0"; Tb_Subnet4.Text = "0";
                }
                // gateway
                string gateway = PC_interface[cb_Interface.SelectedIndex].Gateway;
                // Same rule as the mask: four parts fill the boxes, and empty or null shows
                // 0.0.0.0.
                if (gateway != string.Empty && gateway != null)
                {
                    string[] routestr = gateway.Split('.');
                    if (routestr.Length == 4)
                    {
                        Tb_Gateway1.Text = routestr[0]; Tb_Gateway2.Text = routestr[1]; Tb_Gateway3.Text = routestr[2]; Tb_Gateway4.Text = routestr[3];
                    }
                }
                else
                {
                    Tb_Gateway1.Text = "0"; Tb_Gateway2.Text = "0"; Tb_Gateway3.Text = "0"; Tb_Gateway4.Text = "0";
                }
                // interface
                if (Filter.OtherFil.SetNetworkStartup)
                {
                    // The checkbox is the inverse of SetNetworkStartup: checked means the dialog
                    // is not shown at startup. Btn_OK_Click writes the inverse back.
                    cb_NetworkFormDisp.Checked = false;
                }
                else
                {
                    cb_NetworkFormDisp.Checked = true;
                }
            }
            catch (Exception Log)
            {
                msgStr = "An exception was thrown: " + "Network_Setting_Load " + Log.ToString(); Tool_Logger.WriteLog(msgStr, 0);
            }

        }
        /// <summary>
        /// Applies the dialog. It builds dotted strings from the boxes, validates them, applies
        /// them only when they differ from NetworkParam, updates the startup flag, saves, and
        /// closes with DialogResult.OK. When validation fails, the form stays open with the error
        /// labels visible.
        /// </summary>
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            string newGateway;
            string msgStr = string.Empty;
            // Clears labels left by a previous attempt so that only the errors of this click show.
            lb_iperr.Visible = false; lb_gateerr.Visible = false; lb_suberr.Visible = false;
            try
            {
                string newIP = ((ComboBoxItem)cb_Interface.SelectedItem).IP;
                string newSubnet = int.Parse(Tb_Subnet1.Text).ToString() + "." + int.Parse(Tb_Subnet2.Text).ToString() + "." + int.Parse(Tb_Subnet3.Text).ToString() + "." + int.Parse(Tb_Subnet4.Text).ToString();
                if (Tb_Gateway1.Text == string.Empty && Tb_Gateway2.Text == string.Empty && Tb_Gateway3.Text == string.Empty && Tb_Gateway4.Text == string.Empty)
                {
                    newGateway = "0.0.0.0";
                }
                else
                {
                    newGateway = int.Parse(Tb_Gateway1.Text).ToString() + "." + int.Parse(Tb_Gateway2.Text) + "." + int.Parse(Tb_Gateway3.Text).ToString() + "." + int.Parse(Tb_Gateway4.Text).ToString();
                }
                bool okFlag = NetworkInputCheck(newIP, newSubnet, newGateway);
                if (okFlag)
                {
                    // Returns true only when the values differed and every DHCP_COMM call
                    // succeeded. In every other case NetworkParam keeps its old values, but the
                    // startup flag and the save below still run.
                    bool changedFlag = CheckNetworkSettingChanged(newIP, newSubnet, newGateway);
                    if (changedFlag)
                    {
                        NetworkParam.InterfaceIP = newIP;
                        NetworkParam.Subnet = newSubnet;
                        NetworkParam.Gateway = newGateway;
                        // Must come after InterfaceIP is updated; it looks up the adapter by the
                        // new IP to refresh the stored MAC. Any DialogResult it sets is replaced
                        // by OK a few lines below.
                        InterfaceChangeARP(newIP);
                    }
                    if (cb_NetworkFormDisp.Checked)
                    {
                        Filter.OtherFil.SetNetworkStartup = false;
                    }
                    else
                    {
                        Filter.OtherFil.SetNetworkStartup = true;
                    }
                    // Saves even when nothing changed, so that a toggle of the startup checkbox
                    // alone is still persisted.
                    SaveSettings();//save the settings
                    // Setting OK before Close lets NetworkSettingForm_Closing skip its
                    // confirmation prompt.
                    this.DialogResult = DialogResult.OK;//this is necessary
                    this.Close();
                }

            }
            catch (Exception Log)
            {
                msgStr = "An exception was thrown: " + "Network setting Btn_OK_Click" + Log.ToString(); Tool_Logger.WriteLog(msgStr, 0);
            }
        }

        /// <summary>
        /// interface change -> arp mac change
        /// </summary>
        private void InterfaceChangeARP(string ip)
        {
            // Looks for the first PC_interface entry whose IP equals ip. If that entry has a MAC
            // different from NetworkParam.InterfaceMAC, the MAC is copied in. A null MAC or an
            // identical one leaves it unchanged, marked by DialogResult No or Cancel. When no
            // entry matches, nothing is set or logged.
            PhysicalAddress tempMac;
            string msgStr = string.Empty;
            for (int i = 0; i < PC_interface.Count; i++)
            {
                if (string.Equals(ip, PC_interface[i].Ip))//find the same in the interface list
                {
                    tempMac = PC_interface[i].Mac_adapter;
                    if (tempMac != null && !tempMac.Equals(NetworkParam.InterfaceMAC))//if find ip，and the mac is not null
                    {
                        NetworkParam.InterfaceMAC = tempMac;
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        msgStr = "[Fuction:InterfaceChangeARP]: interface mac setting success!MAC" + tempMac;
                    }
                    else
                    {
                        if (tempMac == null)
                        {
                            this.DialogResult = System.Windows.Forms.DialogResult.No;
                            msgStr = "[Fuction:InterfaceChangeARP]: interface mac is null!";
                        }
                        else
                        {
                            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            msgStr = "[Fuction:InterfaceChangeARP]: interface mac is the same with the current one!";
                        }
                    }
                    Tool_Logger.WriteLog(msgStr, 0);
                    return;
                }
            }
        }
        #endregion
        #region Form events
        /// <summary>
        /// A close that is not an OK triggers a confirmation, but only while GlobalValue.FirstFlag
        /// is 0. Confirming records Cancel as the result, and declining records Ignore. This
        /// handler does not set e.Cancel.
        /// </summary>
        private void NetworkSettingForm_Closing(object sender, FormClosingEventArgs e)
        {
            //confirm cancel form close           
            if (this.DialogResult != System.Windows.Forms.DialogResult.OK && GlobalValue.FirstFlag == 0)
            {
                if (MessageBox.Show("Are you sure to close the Network Setting Dialog?", "Warning", MessageBoxButtons.OKCancel)
                        == DialogResult.OK)
                { this.DialogResult = System.Windows.Forms.DialogResult.Cancel; }//close           
                else
                {
                    this.DialogResult = DialogResult.Ignore;
                }
            }
        }

        #endregion

        /// <summary>
        /// Applies ip, subnet and gateway through DHCP_COMM when any of them differs from
        /// NetworkParam, and returns false when none differs. All three set calls run even after
        /// one fails, and a failure triggers an attempt to restore the values still held in
        /// NetworkParam.
        /// </summary>
        private bool CheckNetworkSettingChanged(string ip, string subnet, string gateway)
        {
            bool ret = true;
            byte cmdResult = 0;//normal return 0
            int subnetResult = 0;
            int gatewayResult = 0;
            string msgStr = string.Empty;

            if (NetworkParam.Gateway == null || NetworkParam.Gateway == string.Empty || NetworkParam.Gateway == " ")
            {
                NetworkParam.Gateway = "0.0.0.0";
            }
            if (ip != NetworkParam.InterfaceIP || subnet != NetworkParam.Subnet || gateway != NetworkParam.Gateway)
            {
                DHCP_COMM dhcpcomm_send = new DHCP_COMM();
                dhcpcomm_send.Initialize();
                dhcpcomm_send.StopDhcpScan();
                // As the main window does: the running scan thread must see the stop before
                // StartDhcpScan below clears it, or two threads would read one queue.
                for (int i = 0; i < 30 && !dhcpcomm_send.IsScanEnd(); i++)
                {
                    System.Threading.Thread.Sleep(10);
                }
                // The server is stopped before the address calls and restarted below on both the
                // success and the failure paths.
                dhcpcomm_send.StopServer();
                //ip
                cmdResult = dhcpcomm_send.SetServerIP(ip);
                // A cmdResult of 0 means success. Only the IP failure shows a message box; mask
                // and gateway failures are only logged.
                if (cmdResult == 0)
                {
                    msgStr = "NetworkSetting:Btn_OK_Click - Interface IP setting success! IP" + ip;
                }
                else
                {
                    ret = false;
                    msgStr = "NetworkSetting:Btn_OK_Click - Interface IP setting failed! IP" + ip;
                    MessageBox.Show("Settings are refused.\r\nCheck whether the IP address is invalid or the DHCP port is occupied and try again.", "SELLEZO IP Setting Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Tool_Logger.WriteLog(msgStr, 0);
                //subnet
                subnetResult = dhcpcomm_send.SetSubnetForNetwork(subnet);
                if (subnetResult == 0)
                {
                    msgStr = "NetworkSetting:Btn_OK_Click - subnet setting success! subnet" + subnet;
                }
                else
                {
                    ret = false;
                    msgStr = "NetworkSetting:Btn_OK_Click - subnet setting failed! subnet" + subnet;
                }
                Tool_Logger.WriteLog(msgStr, 0);
                //gateway
                gatewayResult = dhcpcomm_send.SetGatewayForNetwork(gateway);
                if (gatewayResult == 0)
                {
                    msgStr = "NetworkSetting:Btn_OK_Click - gateway setting success! gateway" + gateway;
                }
                else
                {
                    ret = false;
                    msgStr = "NetworkSetting:Btn_OK_Click - gateway setting failed! gateway" + gateway;
                }
                Tool_Logger.WriteLog(msgStr, 0);
                //if some setting is dailed，reverse it 
                if (ret == false)
                {
                    // The old values are revalidated before they are reapplied. This reuses
                    // NetworkInputCheck, so a bad stored value can also make the form's error
                    // labels visible.
                    bool reverseResult = NetworkInputCheck(NetworkParam.InterfaceIP, NetworkParam.Subnet, NetworkParam.Gateway);
                    if (reverseResult)
                    {
                        cmdResult = dhcpcomm_send.SetServerIP(NetworkParam.InterfaceIP);
                        subnetResult = dhcpcomm_send.SetSubnetForNetwork(NetworkParam.Subnet);
                        gatewayResult = dhcpcomm_send.SetGatewayForNetwork(NetworkParam.Gateway);
                        if (cmdResult != 0 || subnetResult != 0 || gatewayResult != 0)
                        {
                            reverseResult = false;
                        }
                    }
                    if (!reverseResult)
                    {
                        msgStr = "NetworkSetting:Btn_OK_Click -  Reverse Network settings failed!";
                    }
                    else
                    {
                        msgStr = "NetworkSetting:Btn_OK_Click - Reverse Network settings success!";
                    }
                    Tool_Logger.WriteLog(msgStr, 0);
                }
                dhcpcomm_send.StartServer();
                // The thread counter is reset before StartDhcpScan so that the new scan starts
                // from zero.
                GlobalValue.DHCPThreadCount = 0;
                dhcpcomm_send.StartDhcpScan();

            }
            else
            {
                // Reports "unchanged" as false, so the caller skips updating NetworkParam and the
                // MAC.
                ret = false;
            }
            return ret;
        }

        private bool NetworkInputCheck(string ip, string subnet, string gateway)
        {
            bool okFlag = true; InputCheck ipcheck = new InputCheck();
            if (ip == string.Empty || ip == "0.0.0.0")
            {
                lb_iperr.Text = "IP Address Input Error !";
                lb_iperr.Visible = true; okFlag = false;
            }
            bool subnetrightFlag = ipcheck.CheckSubnetmask(subnet);
            // An empty, "..." or null gateway is checked as 0.0.0.0. The substitution affects only
            // this local copy, not the caller's string.
            if (gateway == string.Empty || gateway == "..." || gateway == null)
            {
                gateway = "0.0.0.0";
            }
            bool gatewayrightFlag = ipcheck.CheckGateway(gateway);
            if (!subnetrightFlag)
            {
                lb_suberr.Text = "SubnetMask Input Error !";
                lb_suberr.Visible = true; okFlag = false;
            }
            if (!gatewayrightFlag)
            {
                lb_gateerr.Text = "Gateway Input Error !";
                lb_gateerr.Visible = true; okFlag = false;
            }
            return okFlag;
        }

        /// <summary>
        /// Refills the mask and gateway boxes from the newly chosen adapter and clears the old
        /// error labels. NetworkParam keeps the applied values until OK applies new ones.
        /// </summary>
        private void Cb_Interface_SelectedValueChanged(object sender, EventArgs e)
        {
            lb_iperr.Visible = false;
            lb_gateerr.Visible = false;
            lb_suberr.Visible = false;
            // Relies on PC_interface and the combo items being index-aligned. The handler also
            // runs during Network_Setting_Load each time SelectedIndex is assigned.
            string subnet = PC_interface[cb_Interface.SelectedIndex].Subnet;
            if (subnet != string.Empty && subnet != null)
            {
                string[] substr = subnet.Split('.');
                // A value that does not split into four parts leaves the previous adapter's octets
                // in the boxes.
                if (substr.Length == 4)
                {
                    Tb_Subnet1.Text = substr[0]; Tb_Subnet2.Text = substr[1]; Tb_Subnet3.Text = substr[2]; Tb_Subnet4.Text = substr[3];
                }
            }
            else
            {
                Tb_Subnet1.Text = "0"; Tb_Subnet2.Text = "0"; Tb_Subnet3.Text = "0"; Tb_Subnet4.Text = "0";
            }
            // gateway
            string gateway = PC_interface[cb_Interface.SelectedIndex].Gateway;
            if (gateway != string.Empty && gateway != null)
            {
                string[] routestr = gateway.Split('.');
                if (routestr.Length == 4)
                {
                    Tb_Gateway1.Text = routestr[0]; Tb_Gateway2.Text = routestr[1]; Tb_Gateway3.Text = routestr[2]; Tb_Gateway4.Text = routestr[3];
                }
            }
            else
            {
                Tb_Gateway1.Text = "0"; Tb_Gateway2.Text = "0"; Tb_Gateway3.Text = "0"; Tb_Gateway4.Text = "0";
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using agsXMPP.Xml.Dom;
using org.rendarex.db;
using agsXMPP.net.client;
using agsXMPP;
using agsXMPP.protocol.iq.auth;
using agsXMPP.protocol.client;
using cylatec;

namespace cylatec
{
    partial class frmLogin
    {
        private System.ComponentModel.IContainer components;
 
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogin));
            this.btnOK = new System.Windows.Forms.Button();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnRegister = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.oProgressAnimate = new System.Windows.Forms.ToolStripProgressBar();
            this.cboUserName = new System.Windows.Forms.ComboBox();
            this.cbSavePassword = new System.Windows.Forms.CheckBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.cbUseProxy = new System.Windows.Forms.CheckBox();
            this.linkProxyHelp = new System.Windows.Forms.LinkLabel();
            this.picBanner = new System.Windows.Forms.PictureBox();
            this.linkLoginHelp = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(254, 139);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "登录";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtPassword.Location = new System.Drawing.Point(59, 141);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(181, 20);
            this.txtPassword.TabIndex = 1;
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(254, 106);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(75, 25);
            this.btnRegister.TabIndex = 3;
            this.btnRegister.Text = "注册账号";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.oProgressAnimate,
            this.linkLoginHelp});
            this.statusStrip.Location = new System.Drawing.Point(0, 199);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(344, 23);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = false;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(200, 18);
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // oProgressAnimate
            // 
            this.oProgressAnimate.Name = "oProgressAnimate";
            this.oProgressAnimate.Size = new System.Drawing.Size(120, 17);
            // 
            // cboUserName
            // 
            this.cboUserName.FormattingEnabled = true;
            this.cboUserName.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.cboUserName.Location = new System.Drawing.Point(59, 108);
            this.cboUserName.Name = "cboUserName";
            this.cboUserName.Size = new System.Drawing.Size(181, 21);
            this.cboUserName.TabIndex = 0;
            this.cboUserName.SelectedIndexChanged += new System.EventHandler(this.cboUserName_SelectedIndexChanged);
            // 
            // cbSavePassword
            // 
            this.cbSavePassword.AutoSize = true;
            this.cbSavePassword.Location = new System.Drawing.Point(59, 176);
            this.cbSavePassword.Name = "cbSavePassword";
            this.cbSavePassword.Size = new System.Drawing.Size(74, 17);
            this.cbSavePassword.TabIndex = 5;
            this.cbSavePassword.Text = "记住密码";
            this.cbSavePassword.UseVisualStyleBackColor = false;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 112);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(43, 13);
            this.lblName.TabIndex = 6;
            this.lblName.Text = "账号：";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 145);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(43, 13);
            this.lblPassword.TabIndex = 7;
            this.lblPassword.Text = "密码：";
            // 
            // cbUseProxy
            // 
            this.cbUseProxy.AutoSize = true;
            this.cbUseProxy.Location = new System.Drawing.Point(166, 176);
            this.cbUseProxy.Name = "cbUseProxy";
            this.cbUseProxy.Size = new System.Drawing.Size(74, 17);
            this.cbUseProxy.TabIndex = 8;
            this.cbUseProxy.Text = "使用代理";
            this.cbUseProxy.UseVisualStyleBackColor = false;
            // 
            // linkProxyHelp
            // 
            this.linkProxyHelp.AutoSize = true;
            this.linkProxyHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkProxyHelp.ImageIndex = 0;
            this.linkProxyHelp.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.linkProxyHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkProxyHelp.LinkColor = System.Drawing.Color.Blue;
            this.linkProxyHelp.Location = new System.Drawing.Point(249, 176);
            this.linkProxyHelp.Name = "linkProxyHelp";
            this.linkProxyHelp.Size = new System.Drawing.Size(79, 17);
            this.linkProxyHelp.TabIndex = 10;
            this.linkProxyHelp.TabStop = true;
            this.linkProxyHelp.Text = "代理设置帮助";
            this.linkProxyHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkProxyHelp.UseCompatibleTextRendering = true;
            this.linkProxyHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkProxyHelp_LinkClicked);
            // 
            // picBanner
            // 
            this.picBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.picBanner.Location = new System.Drawing.Point(0, 0);
            this.picBanner.Name = "picBanner";
            this.picBanner.Size = new System.Drawing.Size(344, 98);
            this.picBanner.TabIndex = 11;
            this.picBanner.TabStop = false;
            // 
            // linkLoginHelp
            // 
            this.linkLoginHelp.IsLink = true;
            this.linkLoginHelp.Name = "linkLoginHelp";
            this.linkLoginHelp.Size = new System.Drawing.Size(127, 18);
            this.linkLoginHelp.Text = "账号为什么无法登陆？";
            this.linkLoginHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLoginHelp.Visible = false;
            this.linkLoginHelp.Click += new System.EventHandler(this.linkLoginHelp_Click);
            // 
            // frmLogin
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 222);
            this.Controls.Add(this.picBanner);
            this.Controls.Add(this.linkProxyHelp);
            this.Controls.Add(this.cbUseProxy);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.cbSavePassword);
            this.Controls.Add(this.cboUserName);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "登录";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmLogin_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public Button btnOK;
        private TextBox txtPassword;
        public Button btnRegister;
        private StatusStrip statusStrip;
        public ToolStripStatusLabel lblStatus;
        public ToolStripProgressBar oProgressAnimate;
        private ComboBox cboUserName;
        private CheckBox cbSavePassword;
        private Label lblName;
        private Label lblPassword;
        private CheckBox cbUseProxy;
        private LinkLabel linkProxyHelp;
        private PictureBox picBanner;
        public ToolStripStatusLabel linkLoginHelp;
    }
}

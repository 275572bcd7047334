using System.Windows.Forms;

namespace cylatec
{
    partial class frmAdvertisement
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

        private void InitializeComponent()
        {
            this.webBrowserAd = new System.Windows.Forms.WebBrowser();
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // webBrowserAd
            // 
            this.webBrowserAd.AllowWebBrowserDrop = false;
            this.webBrowserAd.Location = new System.Drawing.Point(0, 200);
            this.webBrowserAd.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserAd.Name = "webBrowserAd";
            this.webBrowserAd.ScriptErrorsSuppressed = true;
            this.webBrowserAd.ScrollBarsEnabled = false;
            this.webBrowserAd.Size = new System.Drawing.Size(284, 67);
            this.webBrowserAd.TabIndex = 2;
            this.webBrowserAd.Url = new System.Uri("", System.UriKind.Relative);
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(0, 97);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(284, 18);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.Text = "label1";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmAdvertisement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 268);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.webBrowserAd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdvertisement";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统公告";
            this.ResumeLayout(false);

        }

        #endregion

        public WebBrowser webBrowserAd;
        private Label lblMessage;

    }
}

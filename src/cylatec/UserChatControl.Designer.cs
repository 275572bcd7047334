using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cylatec
{
    partial class UserChatControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserChatControl));
            this.axChatWidget = new AxChatWidgetLib.AxChatWidget();
            ((System.ComponentModel.ISupportInitialize)(this.axChatWidget)).BeginInit();
            this.SuspendLayout();
            // 
            // axChatWidget
            // 
            this.axChatWidget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axChatWidget.Enabled = true;
            this.axChatWidget.Location = new System.Drawing.Point(0, 0);
            this.axChatWidget.Name = "axChatWidget";
            this.axChatWidget.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axChatWidget.OcxState")));
            this.axChatWidget.Size = new System.Drawing.Size(413, 280);
            this.axChatWidget.TabIndex = 0;
            this.axChatWidget.OnClickLogLink += new AxChatWidgetLib._DChatWidgetEvents_OnClickLogLinkEventHandler(this.axChatWidget_OnClickLogLink);
            this.axChatWidget.SendChatMessages += new AxChatWidgetLib._DChatWidgetEvents_SendChatMessagesEventHandler(this.axChatWidget_SendChatMessages);
            // 
            // UserChatControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.axChatWidget);
            this.Name = "UserChatControl";
            this.Size = new System.Drawing.Size(413, 280);
            ((System.ComponentModel.ISupportInitialize)(this.axChatWidget)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AxChatWidgetLib.AxChatWidget axChatWidget;
    }
}

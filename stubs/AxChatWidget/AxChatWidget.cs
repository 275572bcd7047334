// Stand-in for the ActiveX chat widget AxChatWidgetLib.AxChatWidget (no COM here).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxChatWidgetLib
{
    public delegate void _DChatWidgetEvents_OnClickLogLinkEventHandler(object sender, _DChatWidgetEvents_OnClickLogLinkEvent e);

    public delegate void _DChatWidgetEvents_SendChatMessagesEventHandler(object sender, _DChatWidgetEvents_SendChatMessagesEvent e);

    public class _DChatWidgetEvents_OnClickLogLinkEvent
    {
        public string linkUrl;

        public _DChatWidgetEvents_OnClickLogLinkEvent(string linkUrl)
        {
            this.linkUrl = linkUrl;
        }
    }

    public class _DChatWidgetEvents_SendChatMessagesEvent
    {
        public string body;

        public _DChatWidgetEvents_SendChatMessagesEvent(string body)
        {
            this.body = body;
        }
    }

    /// <summary>
    /// This class derives from UserControl and builds its chat view from WinForms controls, so it
    /// hosts no ActiveX control, unlike the AxHost-based wrapper it imitates.
    /// </summary>
    public class AxChatWidget : UserControl, ISupportInitialize
    {
        private static readonly Regex rich = new Regex(@"\[rich\](.*?)\[/rich\]", RegexOptions.Singleline);
        private RichTextBox txtHistory = new RichTextBox();
        private TextBox txtInput = new TextBox();
        private Button btnSend = new Button();
        private Panel pnlInput = new Panel();

        public event _DChatWidgetEvents_OnClickLogLinkEventHandler OnClickLogLink;
        public event _DChatWidgetEvents_SendChatMessagesEventHandler SendChatMessages;

        /// <summary>
        /// OcxState is only stored here and changes nothing, while on an AxHost wrapper it carries
        /// the ActiveX control's saved state.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public AxChatWidget()
        {
            txtHistory.Name = "txtHistory";
            txtHistory.ReadOnly = true;
            txtHistory.DetectUrls = true;
            txtHistory.Dock = DockStyle.Fill;
            txtHistory.LinkClicked += txtHistory_LinkClicked;
            txtInput.Name = "txtInput";
            txtInput.Multiline = true;
            txtInput.Dock = DockStyle.Fill;
            btnSend.Name = "btnSend";
            btnSend.Text = "发送";
            btnSend.Dock = DockStyle.Right;
            btnSend.Click += btnSend_Click;
            pnlInput.Name = "pnlInput";
            pnlInput.Height = 60;
            pnlInput.Dock = DockStyle.Bottom;
            pnlInput.Controls.Add(txtInput);
            pnlInput.Controls.Add(btnSend);
            Controls.Add(txtHistory);
            Controls.Add(pnlInput);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void clearHistoryMessage()
        {
            txtHistory.Clear();
        }

        public void flushChatMessages(string userName, string body, string time)
        {
            Match m = rich.Match(body);
            append(userName + " " + time.Substring(time.IndexOf(' ') + 1) + "\n", Color.Black);
            append(rich.Replace(body, "") + "\n", m.Success && m.Groups[1].Value.StartsWith("0B00FF") ? Color.Red : Color.Black);
        }

        private void append(string text, Color color)
        {
            txtHistory.SelectionStart = txtHistory.TextLength;
            txtHistory.SelectionLength = 0;
            txtHistory.SelectionColor = color;
            txtHistory.AppendText(text);
        }

        private void txtHistory_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (OnClickLogLink != null)
            {
                OnClickLogLink(this, new _DChatWidgetEvents_OnClickLogLinkEvent(e.LinkText));
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (SendChatMessages != null)
            {
                SendChatMessages(this, new _DChatWidgetEvents_SendChatMessagesEvent(txtInput.Text));
            }
            txtInput.Clear();
        }
    }
}

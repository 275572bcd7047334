/*
 * Runs the XMPP session through one shared instance. logon opens a connection and wires its
 * events, whose UI work is passed to the login or main window with BeginInvoke. A successful login
 * saves the user on the login form and closes it, which lets Program open the main window. An auth
 * or socket error before that shows the reason on the login form. Once online, stock, notice and
 * plain chat messages go to the main window, and a lost connection is reported once unless the
 * program is exiting.
 */
using System;
using System.Media;
using System.Net;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.Factory;
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.client;
using MiniClient;

namespace cylatec
{
    /// <summary>
    /// 与服务器的连接：登录、注销、收发消息
    /// </summary>
    public class XMPPControler
    {
        private static XMPPControler m_instance = null;

        public bool isByProxy = false;
        /// <summary>
        /// When true, onClose shows no disconnect message; logon resets it to false.
        /// </summary>
        public bool isProcessExit = false;

        private XmppClientConnection m_connection = null;
        private string m_password;
        /// <summary>
        /// True from onLogin until logout or the first reported close; it decides whether a socket
        /// error is a failed login or a lost connection.
        /// </summary>
        private bool m_isOnline = false;
        internal NotifyIcon m_notifyIcon = null;

        public static XMPPControler getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new XMPPControler();
            }
            return m_instance;
        }

        /// <summary>
        /// Being private, this runs only when getInstance first builds the instance, so the element
        /// types are registered before any logon can receive them.
        /// </summary>
        private XMPPControler()
        {
            // 收到的消息里这些标签按标签名和命名空间还原为对应的类
            ElementFactory.AddElementType("noticeMessage", "agsoftware:noticeMessage", typeof(NoticeMessage));
            ElementFactory.AddElementType("stockMessage", "agsoftware:stockMessage", typeof(StockMessage));
            ElementFactory.AddElementType("cylatecQuery", "agsoftware:cylatecQuery", typeof(cylatecQuery));
        }

        public void logon(string userName, string password)
        {
            isProcessExit = false;
            m_password = password;

            m_connection = new XmppClientConnection(AppManager.XMPP_SERVER, AppManager.XMPP_PORT);
            m_connection.Username = userName;
            m_connection.Password = password;
            m_connection.Resource = userName;
            if (isByProxy)
            {
                // 使用系统代理 (HTTP CONNECT)
                Uri target = new Uri(string.Format("http://{0}:{1}/", AppManager.XMPP_SERVER, AppManager.XMPP_PORT));
                // GetProxy returns the target itself when no proxy applies, so that case stays a
                // direct connection.
                Uri proxy = WebRequest.GetSystemWebProxy().GetProxy(target);
                if (proxy != null && proxy != target)
                    m_connection.Proxy = proxy;
            }
            m_connection.OnLogin += new ObjectHandler(onLogin);
            m_connection.OnAuthError += new XmppElementHandler(onAuthError);
            m_connection.OnSocketError += new ErrorHandler(onSocketError);
            m_connection.OnMessage += new MessageHandler(onMessage);
            m_connection.OnClose += new ObjectHandler(onClose);
            // Open returns at once; the outcome arrives through the handlers wired above.
            m_connection.Open();
        }

        public void logout()
        {
            // Cleared before Close so the resulting close event is ignored by onClose instead of
            // reported as a lost connection.
            m_isOnline = false;
            if (m_connection != null)
                m_connection.Close();
            if (m_notifyIcon != null)
                m_notifyIcon.Visible = false;
        }

        public void sendMessage(string body, string sendTime)
        {
            agsXMPP.protocol.client.Message msg = new agsXMPP.protocol.client.Message(new Jid(AppManager.XMPP_SERVER), MessageType.chat, body);
            msg.SetTag("sendtime", sendTime);
            m_connection.Send(msg);
        }

        /// <summary>
        /// 清空聊天窗口，向服务器请求今天的聊天记录
        /// </summary>
        public void queryHistory()
        {
            // Cleared first so the history sent in reply does not repeat lines already shown.
            AppManager.MainUI.MainFrame.chatControl.clearHistoryMessage();
            cylatecQueryIq iq = new cylatecQueryIq(IqType.get, new Jid(AppManager.XMPP_SERVER));
            // The range runs from 00:00:00 today to now, both as yyyy-MM-dd HH:mm:ss on a 24-hour
            // clock.
            iq.Query.startTime = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
            iq.Query.endTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            m_connection.Send(iq);
        }

        private static void invoke(Form form, MethodInvoker action)
        {
            // Events for a window that is gone or not yet created are dropped; BeginInvoke does
            // not wait, so the UI does not block the caller.
            if (form != null && form.IsHandleCreated && !form.IsDisposed)
                form.BeginInvoke(action);
        }

        private void onLogin(object sender)
        {
            // Set before the UI work so that any later socket error counts as a lost connection.
            m_isOnline = true;
            frmLogin login = AppManager.LoginWindow;
            invoke(login, delegate
            {
                login.saveLoginUser(m_connection.Username, m_password);
                // m_Jid must be set before Close, because Close ends Application.Run(login) in
                // Program, which then checks it.
                login.m_Jid = m_connection.MyJID;
                login.Close();
            });
        }

        private void onAuthError(object sender, Element e)
        {
            // m_isOnline is still false here, so the close this causes shows nothing.
            m_connection.Close();
            logonFailed("登录失败：用户名或密码错误");
        }

        private void onSocketError(object sender, Exception ex)
        {
            if (m_isOnline)
                onClose(sender);
            else
                logonFailed("登录失败：无法连接服务器，请检查网络或代理设置");
        }

        private void logonFailed(string reason)
        {
            frmLogin login = AppManager.LoginWindow;
            invoke(login, delegate
            {
                login.btnOK.Enabled = true;
                login.btnRegister.Enabled = true;
                login.oProgressAnimate.Style = ProgressBarStyle.Blocks;
                login.oProgressAnimate.Visible = false;
                login.lblStatus.Text = reason;
                login.linkLoginHelp.Visible = true;
            });
        }

        private void onClose(object sender)
        {
            // Only the first close of an online session is reported.
            if (!m_isOnline || isProcessExit) return;
            m_isOnline = false;
            frmContainer ui = AppManager.MainUI;
            invoke(ui, delegate
            {
                // Checked again because the program may have begun exiting between the event and
                // this delegate running.
                if (!isProcessExit)
                    MessageBox.Show(ui, "与服务器的连接已断开，请重新登录", AppManager.PRODUCTNAME);
            });
        }

        private void onMessage(object sender, agsXMPP.protocol.client.Message msg)
        {
            frmContainer ui = AppManager.MainUI;
            invoke(ui, delegate
            {
                // A stock element wins over a notice, and a notice wins over a plain body; stock
                // alerts are also stored by addStockMessage, and a message with none of these
                // returns before the flash below.
                StockMessage stock = msg.SelectSingleElement(typeof(StockMessage)) as StockMessage;
                NoticeMessage notice = msg.SelectSingleElement(typeof(NoticeMessage)) as NoticeMessage;
                if (stock != null)
                {
                    ui.MainFrame.addStockMessage(stock.MessageContent, DateTime.Now);
                    notify(ui, stock.MessageContent);
                }
                else if (notice != null)
                {
                    ui.printBannerText(notice.MessageContent);
                    notify(ui, notice.MessageContent);
                }
                else if (msg.Body != null)
                {
                    ui.MainFrame.chatControl.flushHistoryMessages(msg);
                }
                else
                {
                    return;
                }
                // Flashes only when another window is active; the flash stops by itself once the
                // window comes to the foreground.
                if (Form.ActiveForm != ui)
                    FlashWindow.Start(ui);
            });
        }

        /// <summary>
        /// 右下角弹窗和提示音，选项中可以禁止
        /// </summary>
        private void notify(frmContainer ui, string text)
        {
            if (AppManager.prefs.isHideNotification) return;
            // One tray icon is created on first use and reused; logout hides it.
            if (m_notifyIcon == null)
                m_notifyIcon = new NotifyIcon();
            m_notifyIcon.Icon = ui.Icon;
            m_notifyIcon.Text = AppManager.PRODUCTNAME;
            m_notifyIcon.Visible = true;
            m_notifyIcon.BalloonTipTitle = AppManager.PRODUCTNAME;
            m_notifyIcon.BalloonTipText = text;
            m_notifyIcon.ShowBalloonTip(5000);
            SystemSounds.Asterisk.Play();
        }
    }
}

/*
 * Shows stock alerts in a list on the left and the chat control on the right, inside the main
 * window. At construction it fills the list from the MessageRecord table, so the database must
 * already be open. addStockMessage, called by XMPPControler, stores each new alert and puts it at
 * the top. The send button's event goes to XMPPControler.sendMessage, and changeLayout resizes the
 * hosting main window and hides panes for five layouts.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using org.rendarex.db;

namespace cylatec
{
    /// <summary>
    /// 主界面：左边是预警信息，右边是聊天窗口
    /// </summary>
    public class frmMainFrame : Form
    {
        /// <summary>
        /// These are the bounds layout 1 restores before maximizing; until something sets them,
        /// they form an empty rectangle at 0,0.
        /// </summary>
        public Rectangle m_rect2Restore;
        public static readonly Size MINI_SIZE = new Size(320, 400);

        private SplitContainer splitPanes;
        public ListView lvStockMessages;
        public UserChatControl chatControl;

        public frmMainFrame()
        {
            splitPanes = new SplitContainer();
            lvStockMessages = new ListView();
            chatControl = new UserChatControl();

            lvStockMessages.Dock = DockStyle.Fill;
            lvStockMessages.View = View.Details;
            lvStockMessages.FullRowSelect = true;
            lvStockMessages.Columns.Add("时间", 130);
            lvStockMessages.Columns.Add("预警信息", 400);

            chatControl.Dock = DockStyle.Fill;
            chatControl.onSendClick += new SendMessageEventHandler(chatControl_onSendClick);

            splitPanes.Dock = DockStyle.Fill;
            splitPanes.Panel1.Controls.Add(lvStockMessages);
            splitPanes.Panel2.Controls.Add(chatControl);
            Controls.Add(splitPanes);
            Text = "frmMainFrame";

            loadStockMessages();
        }

        private void chatControl_onSendClick(object sender, MessageEventArgs e)
        {
            XMPPControler.getInstance().sendMessage(e.MessageBody, e.SendTime);
        }

        private void loadStockMessages()
        {
            // Rows come oldest first and each is inserted at the top, so the newest ends up first;
            // sorting RecvTime as text matches time order because of the yyyy-MM-dd HH:mm:ss
            // format.
            SQLiteDataReader reader = SQLiteProvider.getInstance().ExecuteReader("select * from MessageRecord order by RecvTime");
            while (reader.Read())
            {
                showStockMessage(reader["Content"].ToString(), reader["RecvTime"].ToString());
            }
            reader.Close();
            reader.Dispose();
        }

        private void showStockMessage(string content, string time)
        {
            // The time fills the first column and the content is added as the sub-item shown in
            // the second.
            lvStockMessages.Items.Insert(0, time).SubItems.Add(content);
        }

        /// <summary>
        /// 显示一条预警信息并保存到 MessageRecord
        /// </summary>
        public void addStockMessage(string content, DateTime recvTime)
        {
            string time = recvTime.ToString("yyyy-MM-dd HH:mm:ss");
            SQLiteProvider.getInstance().executeSQL("insert into MessageRecord(Content,RecvTime) values(@content,@time)",
                new SQLiteParameter("@content", content), new SQLiteParameter("@time", time));
            showStockMessage(content, time);
        }

        /// <summary>
        /// 0 迷你窗口，1 主界面，2 仅预警信息，3 仅聊天窗体，4 迷你导航
        /// </summary>
        public void changeLayout(int layout)
        {
            Form container = AppManager.MainUI;
            // At most one pane collapses for any layout: 3 leaves only chat, 2 leaves only alerts,
            // and 4 hides the whole split.
            splitPanes.Visible = layout != 4;
            splitPanes.Panel1Collapsed = layout == 3;
            splitPanes.Panel2Collapsed = layout == 2;

            if (layout == 1)
            {
                // Setting Bounds while Normal makes them the size the window returns to when it is
                // un-maximized.
                container.WindowState = FormWindowState.Normal;
                container.Bounds = m_rect2Restore;
                container.WindowState = FormWindowState.Maximized;
            }
            else if (layout == 0 || layout == 4)
            {
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                container.WindowState = FormWindowState.Normal;
                // Places a 320x400 window at the bottom right of the primary work area, so a
                // 1920x1040 area puts it at 1600,640; layouts 2 and 3 keep the current size.
                container.Bounds = new Rectangle(area.Right - MINI_SIZE.Width, area.Bottom - MINI_SIZE.Height, MINI_SIZE.Width, MINI_SIZE.Height);
            }

            if (layout == 4 && !string.IsNullOrEmpty(AppManager.prefs.extTool))
            {
                // The name is a process name without .exe; only the first match is switched to,
                // and no match does nothing.
                foreach (Process proc in Process.GetProcessesByName(AppManager.prefs.extTool))
                {
                    AppManager.SwitchToThisWindow(proc.MainWindowHandle, true);
                    break;
                }
            }
        }
    }
}

/*
 * Tests of the main window. Each test logs alice in through the login window, opens the main
 * window, and drives it with menu clicks, typed input, lines typed at the XMPP server's console,
 * or a second user from Harness.Other. They check the layout menu, chat delivery and history, link
 * masking and screenshot refusal, admin highlighting and image download. They also check stock
 * warnings and their storage, banner notices, the hide hotkey, and behaviour on exit and on a lost
 * connection. Results that travel through the server arrive asynchronously, so each one is awaited
 * with Wait. The Message alias selects the XMPP stanza, and the WinForms message is named in full
 * where it is needed.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.client;
using Xunit;
using Message = agsXMPP.protocol.client.Message;

namespace cylatec.Tests
{
    public class MainWindowTests : Harness
    {
        static RichTextBox History(frmContainer ui)
        {
            return Find<RichTextBox>(ui, "txtHistory");
        }

        static void Say(frmContainer ui, string text)
        {
            // Fills the input box and clicks Send. Callers wait for any effect themselves.
            Find<TextBox>(ui, "txtInput").Text = text;
            Find<Button>(ui, "btnSend").PerformClick();
        }

        [Fact]
        public void LayoutMenuShowsThePanesAndPlacesTheWindow()
        {
            frmContainer ui = Main();
            // The panes are MainFrame's first control. The layout items change which of its two
            // panels is collapsed.
            SplitContainer panes = (SplitContainer)ui.MainFrame.Controls[0];
            ui.oShowWarningWin.PerformClick();
            Assert.True(panes.Panel2Collapsed);
            Assert.False(panes.Panel1Collapsed);
            Assert.Equal("cylatec - 仅显示预警信息", ui.Text);
            ui.oShowChatWin.PerformClick();
            Assert.True(panes.Panel1Collapsed);
            Assert.False(panes.Panel2Collapsed);

            ui.oShowMiniWin.PerformClick();
            // The mini layout puts a 320 by 400 window at the bottom right of the working area.
            // For a 1920 by 1040 area its bounds are (1600, 640, 320, 400).
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Assert.Equal(FormWindowState.Normal, ui.WindowState);
            Assert.Equal(new Rectangle(area.Right - 320, area.Bottom - 400, 320, 400), ui.Bounds);
            Assert.False(panes.Panel1Collapsed || panes.Panel2Collapsed);

            ui.oShowStockTrend.PerformClick();
            // The stock trend view hides the panes and shrinks the window to MINI_SIZE.
            Assert.False(panes.Visible);
            Assert.Equal(frmMainFrame.MINI_SIZE, ui.Size);

            ui.oShowMainLayout.PerformClick();
            Assert.True(panes.Visible);
            // Without a window manager (Xvfb) X11 keeps the window in its normal state.
            Assert.True(ui.WindowState == FormWindowState.Maximized || ui.Bounds == ui.MainFrame.m_rect2Restore);
            Assert.Equal("cylatec - 显示主界面", ui.Text);
        }

        [Fact]
        public void ChatLinesReachEveryUserAndTodaysHistoryIsShownAfterLogin()
        {
            var inbox = new ConcurrentQueue<Message>();
            XmppClientConnection bob = Other("bob", inbox);
            // bob sends to the server's bare Jid before alice is online. His own inbox receiving
            // the line shows it goes back to the sender as well.
            bob.Send(new Message(new Jid("127.0.0.1"), MessageType.chat, "早上好"));
            Assert.True(Wait(() => inbox.Count == 1));

            frmContainer ui = Main();
            // A line sent earlier today appears in alice's history after login, after the sender's
            // name.
            Assert.True(Wait(() => History(ui).Text.Contains("早上好")));
            Assert.Contains("bob ", History(ui).Text);

            Say(ui, "hello bob");
            Assert.True(Wait(() => inbox.Any(m => m.Body == "hello bob")));
            Message got = inbox.First(m => m.Body == "hello bob");
            // bob receives the line from alice's resource as a chat message carrying a sendtime
            // child element.
            Assert.Equal("alice", got.From.Resource);
            Assert.Equal(MessageType.chat, got.Type);
            Assert.NotNull(got.GetTag("sendtime"));
            Assert.True(Wait(() => History(ui).Text.Contains("hello bob")));

            // An empty input sends nothing.
            Say(ui, "");
            Say(ui, "last");
            Assert.True(Wait(() => inbox.Any(m => m.Body == "last")));
            // bob's own line, hello bob and last make three, so the empty input sent nothing.
            Assert.Equal(3, inbox.Count);
            bob.Close();
        }

        [Fact]
        public void SentLinksToOtherSitesAreMaskedAndScreenshotsRefused()
        {
            var inbox = new ConcurrentQueue<Message>();
            XmppClientConnection bob = Other("bob", inbox);
            frmContainer ui = Main();
            Say(ui, "see http://evil.example.com/x?a=1 and http://www.cylatec.org/bbs");
            Assert.True(Wait(() => inbox.Count == 1));
            // The link to another site becomes ***, while the cylatec.org link is kept.
            Assert.Equal("see *** and http://www.cylatec.org/bbs", inbox.First().Body);

            // A screenshot tag is refused with a message box, which Dialogs answers. Because after
            // then arrives as only the second message, the refused line was not sent.
            var texts = Dialogs(t => Say(ui, "[ekimg]abc.bmp[/ekimg]"));
            Assert.Equal(new[] { "您无法发送截图，如果需要请到论坛发帖，然后发送帖子的地址" }, texts);
            Say(ui, "after");
            Assert.True(Wait(() => inbox.Count == 2));
            Assert.Equal("after", inbox.Last().Body);
            bob.Close();
        }

        [Fact]
        public void AdminLinesAreHighlightedAndScreenshotsInRichLinesDownloaded()
        {
            frmContainer ui = Main();
            RichTextBox history = History(ui);
            // A say line typed at the console reaches the history under admin, and its text is
            // shown in red.
            Console("say 大家好");
            Assert.True(Wait(() => history.Text.Contains("大家好")));
            Assert.Contains("admin ", history.Text);
            // Selecting the line's three characters makes SelectionColor report their color.
            history.Select(history.Text.IndexOf("大家好"), 3);
            Assert.Equal(Color.Red.ToArgb(), history.SelectionColor.ToArgb());

            string image = AppManager.getAppDir() + "\\image\\shot.jpg";
            // The file is deleted first, so the image checked below, 32 pixels wide, must come
            // from a new download from the web server.
            File.Delete(image);
            // Each \\n in this C# literal is a backslash followed by n, typed that way at the
            // console.
            Console("say 看图#截图#\\n" + AppManager.CYLATEC_DOMAIN + "/image/shot.jpg\\n[rich]0B00000000[/rich]");
            Assert.True(Wait(() => history.Text.Contains("[ekimg]shot.jpg[/ekimg]")));
            using (Bitmap b = new Bitmap(image))
                Assert.Equal(32, b.Width);
        }

        [Fact]
        public void StockWarningsAreListedStoredAndPoppedUpUnlessDisabled()
        {
            frmContainer ui = Main();
            ListView warnings = ui.MainFrame.lvStockMessages;
            // Counts rows kept by earlier tests so the checks below can compare against it.
            int stored = Count("MessageRecord");
            Console("stock 600000 浦发银行 涨停");
            Assert.True(Wait(() => warnings.Items.Count > 0 && warnings.Items[0].SubItems[1].Text == "600000 浦发银行 涨停"));
            Assert.Equal(stored + 1, Count("MessageRecord"));
            Assert.Equal("600000 浦发银行 涨停", XMPPControler.getInstance().m_notifyIcon.BalloonTipText);

            // With notifications hidden, the list still gets the new warning but the balloon keeps
            // its earlier text. The shared setting is reset in finally.
            AppManager.prefs.isHideNotification = true;
            try
            {
                Console("stock 000001 平安银行 跌停");
                Assert.True(Wait(() => warnings.Items[0].SubItems[1].Text == "000001 平安银行 跌停"));
                Assert.Equal("600000 浦发银行 涨停", XMPPControler.getInstance().m_notifyIcon.BalloonTipText);
            }
            finally
            {
                AppManager.prefs.isHideNotification = false;
            }

            // The next start lists the kept warnings, newest first.
            ListView again = new frmMainFrame().lvStockMessages;
            Assert.Equal(stored + 2, again.Items.Count);
            Assert.Equal("000001 平安银行 跌停", again.Items[0].SubItems[1].Text);
        }

        [Fact]
        public void NoticesGoToTheBanner()
        {
            frmContainer ui = Main();
            // The banner shows this text until a notice arrives.
            Assert.Equal("Good News", Field<string>(ui, "m_bannerText"));
            Console("notice 今晚维护");
            Assert.True(Wait(() => Field<string>(ui, "m_bannerText") == "今晚维护"));
            Assert.Equal("今晚维护", XMPPControler.getInstance().m_notifyIcon.BalloonTipText);
        }

        [Fact]
        public void BossKeyHidesAndShowsTheMainWindow()
        {
            frmContainer ui = Main();
            // 0x0312 is WM_HOTKEY. With wParam 0x0C01, PreFilterMessage returns true and each call
            // toggles the main window. With wParam 7 it returns false and changes nothing.
            var hotkey = System.Windows.Forms.Message.Create(ui.Handle, 0x0312, (IntPtr)0x0C01, IntPtr.Zero);
            Assert.True(Hotkey.getInstance().PreFilterMessage(ref hotkey));
            Assert.False(ui.Visible);
            Assert.True(Hotkey.getInstance().PreFilterMessage(ref hotkey));
            Assert.True(ui.Visible);
            var other = System.Windows.Forms.Message.Create(ui.Handle, 0x0312, (IntPtr)7, IntPtr.Zero);
            Assert.False(Hotkey.getInstance().PreFilterMessage(ref other));
            Assert.True(ui.Visible);
        }

        [Fact]
        public void ExitLogsOutAndALostConnectionIsTold()
        {
            frmContainer ui = Main();
            // oExit is private, so it is read by reflection. Clicking it disposes the window and
            // sets isProcessExit.
            Field<ToolStripMenuItem>(ui, "oExit").PerformClick();
            Assert.True(ui.IsDisposed);
            Assert.True(XMPPControler.getInstance().isProcessExit);

            int port = FreePort();
            // A separate server on its own port, so killing it leaves servers[0] running for other
            // tests.
            var server = Spawn("stubs/xmpp-server/server.py --port " + port);
            AppManager.XMPP_PORT = port;
            try
            {
                // Pauses 1.5 seconds while still pumping messages, giving the new server time to
                // start listening.
                Wait(() => false, 1500);
                ui = Main();
                server.Kill();
                // Waits until the disconnect message box has been seen. Dialogs answers it and
                // returns its text.
                var texts = Dialogs(t => Wait(() => t.Count > 0));
                Assert.Equal(new[] { "与服务器的连接已断开，请重新登录" }, texts);
            }
            finally
            {
                // Points the program back at the shared server for later tests.
                AppManager.XMPP_PORT = XmppPort;
            }
        }
    }
}

/*
 * Checks the program's outward links and its network-backed windows without a real browser: login,
 * menu and chat controls are clicked and the URLs handed to the desktop are read back through
 * Opened. WithDomain points AppManager.CYLATEC_DOMAIN at a port with nothing listening, a silent
 * TCP listener or a local http.server process. This drives the notice window, the information
 * menus and the update check through unreachable, stalled and working sites. The domain is
 * restored in a finally block, so later code sees the default again even when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace cylatec.Tests
{
    public class SiteTests : Harness
    {
        /// <summary>
        /// A property, so each use reads the current value of the shared domain field.
        /// </summary>
        static string Domain { get { return AppManager.CYLATEC_DOMAIN; } }

        /// <summary>Clicks and returns the URLs handed to the desktop's xdg-open.</summary>
        static string[] Opens(int count, Action click)
        {
            // Counting from the length before the click skips URLs opened earlier; with count 0
            // the wait ends at once and the result holds only what had already appeared.
            int before = Opened().Length;
            click();
            Wait(() => Opened().Length >= before + count);
            return Opened().Skip(before).ToArray();
        }

        static void WithDomain(string domain, Action action)
        {
            string saved = AppManager.CYLATEC_DOMAIN;
            AppManager.CYLATEC_DOMAIN = domain;
            try { action(); }
            finally { AppManager.CYLATEC_DOMAIN = saved; }
        }

        [Fact]
        public void WebLinksOpenTheirPages()
        {
            frmLogin login = new frmLogin();
            login.Show();
            LinkLabel proxyHelp = Find<LinkLabel>(login, "linkProxyHelp");
            // OnLinkClicked is not public on LinkLabel, so reflection is used to raise the
            // proxy-help click.
            MethodInfo linkClicked = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(new[] { Domain + "/bbs/register.php", Domain + "/goto.php?id=1", Domain + "/goto.php?id=2" }, Opens(3, () =>
            {
                login.btnRegister.PerformClick();
                // Each click waits for its own URL before the next one, so the three arrive in the
                // asserted order.
                Wait(() => Opened().Length > 0 && Opened().Last().Contains("register"));
                login.linkLoginHelp.PerformClick();
                Wait(() => Opened().Last().EndsWith("id=1"));
                linkClicked.Invoke(proxyHelp, new object[] { new LinkLabelLinkClickedEventArgs(proxyHelp.Links[0]) });
            }));
            login.Dispose();

            frmContainer ui = Main();
            string[] opened = Opens(3, () =>
            {
                Field<ToolStripMenuItem>(ui, "oChangePasswordCtrl").PerformClick();
                Field<ToolStripMenuItem>(ui, "oHelpOnline").PerformClick();
                Field<ToolStripMenuItem>(ui, "oAccountBuy").PerformClick();
            });
            // The menu clicks are not waited on one by one, so their URLs are sorted before
            // comparing.
            Array.Sort(opened);
            Assert.Equal(new[] { Domain + "/bbs/memcp.php?action=profile&typeid=1", Domain + "/buy/", Domain + "/help/" }, opened);
        }

        [Fact]
        public void ChatLogLinksOpenOnlyWebPages()
        {
            frmContainer ui = Main();
            AxChatWidgetLib.AxChatWidget widget = Find<AxChatWidgetLib.AxChatWidget>(ui, "axChatWidget");
            MethodInfo click = typeof(UserChatControl).GetMethod("axChatWidget_OnClickLogLink", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(new[] { "http://www.cylatec.org/a" }, Opens(1, () =>
            {
                // The file URL is sent first; if it were opened it would appear in the result and
                // break the single-entry match.
                click.Invoke(ui.MainFrame.chatControl, new object[] { widget, new AxChatWidgetLib._DChatWidgetEvents_OnClickLogLinkEvent("file:///etc/passwd") });
                click.Invoke(ui.MainFrame.chatControl, new object[] { widget, new AxChatWidgetLib._DChatWidgetEvents_OnClickLogLinkEvent("http://www.cylatec.org/a") });
            }));
        }

        /// <summary>Shows the notice window; the window must open without holding up the program.</summary>
        static frmAdvertisement ShowNotice(Action show)
        {
            Stopwatch sw = Stopwatch.StartNew();
            show();
            // The call that shows the window must return within 900 ms, whatever the network does.
            Assert.InRange(sw.ElapsedMilliseconds, 0, 900);
            Assert.True(frmAdvertisement.getInstance().Visible);
            return frmAdvertisement.getInstance();
        }

        [Fact]
        public void NoticeWindowTakesItsSizeFromTheSiteOrSaysTheNetworkIsDown()
        {
            frmContainer ui = Main();
            frmAdvertisement ad = frmAdvertisement.getInstance();
            // Right after Main the window reaches a 480x360 client area by itself, with the error
            // label hidden.
            Assert.True(Wait(() => ad.ClientSize == new System.Drawing.Size(480, 360)));
            Assert.False(Find<Label>(ad, "lblMessage").Visible);
            ad.Dispose();

            // After login the window opens at once and fills after its random delay.
            ad = ShowNotice(() => frmAdvertisement.getInstance().doShow(ui));
            // Shown through doShow the Tag stays null, while the menu path below leaves 1; the 12
            // second wait allows for the fill delay.
            Assert.Null(ad.Tag);
            Assert.True(Wait(() => ad.ClientSize == new System.Drawing.Size(480, 360), 12000));
            ad.Dispose();

            // A site that doesn't answer holds up nothing; a dropped connection is told.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            WithDomain("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port, () =>
            {
                ad = ShowNotice(() => Field<ToolStripMenuItem>(ui, "oShowNotice").PerformClick());
                Assert.Equal(1, ad.Tag);
                Label message = Find<Label>(ad, "lblMessage");
                // The message must stay hidden for 500 ms while the request hangs; stopping the
                // listener drops the connection, and the network error text must then appear.
                Assert.False(Wait(() => message.Visible, 500));
                silent.Stop();
                Assert.True(Wait(() => message.Visible));
                Assert.Equal("网络问题，暂时无法访问公告", message.Text);
            });
        }

        [Fact]
        public void InformationMenusFillOnFirstClickAndRetryAfterAFailedDownload()
        {
            frmContainer ui = Main();
            ToolStripDropDownButton news = Field<ToolStripDropDownButton>(ui, "oBrowserCtrl");
            ToolStripMenuItem blogs = Field<ToolStripMenuItem>(ui, "oBlogCtrl");
            // Nothing listens on the free port, so this first fill fails: Tag stays null and the
            // menu keeps its 4 items.
            WithDomain("http://127.0.0.1:" + FreePort(), () => news.PerformClick());
            Assert.Null(news.Tag);
            Assert.Equal(4, news.DropDownItems.Count);

            // A click on the default domain fills the menu to 6 items and sets Tag to 1, with 2
            // items in each of the other three menus; a third click still gives 6, so nothing is
            // added twice.
            news.PerformClick();
            Assert.Equal(1, news.Tag);
            Assert.Equal(6, news.DropDownItems.Count);
            Assert.Equal(2, blogs.DropDownItems.Count);
            Assert.Equal(2, Field<ToolStripMenuItem>(ui, "oVideoCtrl").DropDownItems.Count);
            Assert.Equal(2, Field<ToolStripMenuItem>(ui, "oFinanceSiteCtrl").DropDownItems.Count);
            news.PerformClick();
            Assert.Equal(6, news.DropDownItems.Count);

            ToolStripItem item = blogs.DropDownItems[0];
            // Each filled item keeps its target URL in Tag, and that URL is what the click must
            // open.
            Assert.Equal(new[] { (string)item.Tag }, Opens(1, () => item.PerformClick()));
            // Only http and https addresses are opened.
            item.Tag = "file:///etc/passwd";
            // Opens(0) returns at once, so the 500 ms wait, which never succeeds, gives the click
            // time to open something before the empty check.
            Assert.Empty(Opens(0, () => { item.PerformClick(); Wait(() => false, 500); }));
        }

        [Fact]
        public void UpdateCheckComparesTheSiteVersionWithTheProgram()
        {
            Assert.Equal(new[] { "当前版本 1.0.0.0 已是最新版本" }, Dialogs(t => Assert.Equal(0, AppManager.checkUpdates(null))));

            WithDomain("http://127.0.0.1:" + FreePort(), () =>
                Assert.Equal(new[] { "无法连接服务器，暂时不能检查更新" }, Dialogs(t => Assert.Equal(-1, AppManager.checkUpdates(null)))));

            string site = Path.Combine(Path.GetTempPath(), "cylatec-site-" + WebPort);
            Directory.CreateDirectory(Path.Combine(site, "update"));
            File.WriteAllText(Path.Combine(site, "update", "version.txt"), "1.2.0.0\n");
            int port = FreePort();
            var server = Spawn("-m http.server " + port + " --bind 127.0.0.1 --directory " + site);
            WithDomain("http://127.0.0.1:" + port, () =>
            {
                // The site may still be starting: each miss is answered like a user would.
                string[] texts = null;
                // Every box is answered Yes, so misses while the server starts are dismissed and
                // the final prompt is accepted, which opens the download page.
                Assert.Equal(new[] { "http://127.0.0.1:" + port + "/download/" }, Opens(1, () =>
                    texts = Dialogs(t => Assert.True(Wait(() => AppManager.checkUpdates(null) == 1)), DialogResult.Yes).ToArray()));
                Assert.Equal("发现新版本 1.2.0.0，是否现在下载？", texts.Last());
            });
            // The server process is stopped only after the domain has been restored.
            server.Kill();
        }

        [Fact]
        public void AboutShowsTheProductAndVersion()
        {
            frmContainer ui = Main();
            // The About menu must raise exactly one dialog with this text; the version label is
            // read from a separate new frmAbout.
            Assert.Equal(new[] { "关于 cylatec" }, Dialogs(t => Field<ToolStripMenuItem>(ui, "oAboutCtrl").PerformClick()));
            Assert.Equal("版本 1.0.0.0", new frmAbout().lblVersion.Text);
        }
    }
}

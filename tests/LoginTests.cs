/*
 * Tests of the login window, run against the shared local XMPP server through Harness. They cover
 * creating a fresh schema with default preferences and listing remembered accounts. They also
 * check that the password is stored encrypted or blank depending on the remember box, and the
 * status shown for a wrong password or an unreachable port. Further tests cover the field checks
 * that stop a login early, logging in through an HTTP CONNECT proxy, and filling the password when
 * a saved account is picked. Tests that change the server, port or proxy variable restore them in
 * finally, because later tests rely on them.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using org.rendarex.db;
using Xunit;

namespace cylatec.Tests
{
    public class LoginTests : Harness
    {
        [Fact]
        public void StartOnFreshDatabaseCreatesSchemaAndListsRememberedAccounts()
        {
            // The database opens again after it was closed.
            SQLiteProvider.getInstance().closeDatabase();
            SQLiteProvider.getInstance().openDatabase();
            // Dropping the three tables also clears accounts and settings left by earlier tests,
            // so the counts below start from nothing.
            foreach (string table in new[] { "LoginUser", "MessageRecord", "sysconfig" })
                SQLiteProvider.getInstance().executeSQL("drop table " + table);
            AppManager.createTables();
            // Loading with an empty sysconfig table gives the defaults checked here and leaves
            // exactly one stored row.
            AppManager.prefs = Preferences.load();
            Assert.Equal(100, AppManager.prefs.opacity);
            Assert.False(AppManager.prefs.isHideNotification);
            Assert.Equal((int)Keys.Q, AppManager.prefs.hideAppHotkey);
            Assert.Equal((int)Keys.Control, AppManager.prefs.hideAppHotkeyModifiers);
            Assert.Equal("", AppManager.prefs.extTool);
            Assert.Equal(1, Count("sysconfig"));

            new frmLogin().saveLoginUser("bob", "x");
            // The pause keeps the two saves more than a second apart. The test then expects the
            // later account, carol, to be preselected.
            Thread.Sleep(1100);
            new frmLogin().saveLoginUser("carol", "y");
            frmLogin login = new frmLogin();
            login.Show();
            ComboBox names = Find<ComboBox>(login, "cboUserName");
            Assert.Equal(2, names.Items.Count);
            Assert.Equal("carol", names.Text);
            login.Dispose();
        }

        [Fact]
        public void GoodCredentialsSaveTheAccountAndCloseTheLoginWindow()
        {
            // With remember on, the stored value differs from the typed password but decrypts back
            // to it.
            frmLogin login = Login("bob", "bob123", remember: true);
            Assert.True(login.IsDisposed);
            Assert.Equal("bob@127.0.0.1/bob", login.m_Jid.ToString());
            using (var r = SQLiteProvider.getInstance().ExecuteReader("select Password from LoginUser where UserName='bob'"))
            {
                Assert.True(r.Read());
                Assert.Equal("bob123", AppManager.AESDecrypt(r[0].ToString()));
                Assert.NotEqual("bob123", r[0].ToString());
            }
            XMPPControler.getInstance().logout();
            // After the logout, a second login with remember off leaves an empty password in the
            // same row.
            Login("bob", "bob123", remember: false);
            using (var r = SQLiteProvider.getInstance().ExecuteReader("select Password from LoginUser where UserName='bob'"))
            {
                r.Read();
                Assert.Equal("", r[0].ToString());
            }
        }

        [Fact]
        public void WrongPasswordOrNoServerLeaveTheLoginWindowUsable()
        {
            // A wrong password keeps the window open with no Jid and its controls ready for
            // another try.
            frmLogin login = Login("alice", "wrong");
            Assert.False(login.IsDisposed);
            Assert.Null(login.m_Jid);
            Assert.True(login.btnRegister.Enabled);
            Assert.False(login.oProgressAnimate.Visible);
            Assert.Contains("密码错误", login.lblStatus.Text);
            Assert.True(login.linkLoginHelp.Visible);
            login.Dispose();

            int port = AppManager.XMPP_PORT;
            // Nothing listens on a port that was free a moment ago, which produces the
            // cannot-connect status. The real port is restored in finally for later tests and for
            // Dispose's logout.
            AppManager.XMPP_PORT = FreePort();
            try
            {
                login = Login("alice", "alice123");
                Assert.True(login.btnOK.Enabled);
                Assert.Contains("无法连接服务器", login.lblStatus.Text);
                login.Dispose();
            }
            finally
            {
                AppManager.XMPP_PORT = port;
            }
        }

        [Theory]
        [InlineData("", "x", "请输入用户名")]
        [InlineData("Alice", "x", "用户名非法，用户名必须为小写字母或数字，或两者的组合")]
        [InlineData("alice", "", "请输入密码")]
        public void RefusedFieldsAreToldAndNothingIsSent(string user, string password, string message)
        {
            frmLogin login = null;
            // The validation message box blocks PerformClick, and its modal loop lets the Dialogs
            // timer close it. Exactly one dialog, with the given text, is expected.
            var texts = Dialogs(t => login = Login(user, password));
            Assert.Equal(new[] { message }, texts);
            // Once the product title is removed, the status must be empty, meaning no login
            // progress was reported.
            Assert.Equal("", login.lblStatus.Text.Replace(AppManager.PRODUCTNAME + " - 天涯共此时", ""));
            login.Dispose();
        }

        [Fact]
        public void ProxyLoginGoesThroughHttpConnect()
        {
            // A small CONNECT proxy on loopback, named by the system proxy setting; only it knows
            // the server's name.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            string request = null;
            Thread t = new Thread(() =>
            {
                NetworkStream s;
                // Serves a single client. Stopping the listener makes a pending accept throw,
                // which ends the thread.
                try { s = proxy.AcceptTcpClient().GetStream(); } catch (SocketException) { return; }
                string head = "";
                while (!head.EndsWith("\r\n\r\n")) head += (char)s.ReadByte();
                request = head;
                TcpClient server = new TcpClient("127.0.0.1", XmppPort);
                byte[] ok = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                s.Write(ok, 0, ok.Length);
                // After the 200 reply, bytes are copied in both directions, server to client on a
                // second thread. An IOException ends that direction's copy.
                new Thread(() => { try { server.GetStream().CopyTo(s); } catch (IOException) { } }) { IsBackground = true }.Start();
                try { s.CopyTo(server.GetStream()); } catch (IOException) { }
            });
            t.IsBackground = true;
            t.Start();
            string proxyUrl = "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port + "/";
            Environment.SetEnvironmentVariable("http_proxy", proxyUrl);
            // The .test domain is reserved and does not resolve, so this login succeeds only if
            // the name is handed to the proxy, which connects to the real port.
            AppManager.XMPP_SERVER = "xmpp.test";
            try
            {
                frmLogin login = Login("alice", "alice123", proxy: true);
                Assert.NotNull(login.m_Jid);
                // With XmppPort 5222, for example, the request must begin with CONNECT
                // xmpp.test:5222 followed by a space.
                Assert.StartsWith("CONNECT xmpp.test:" + XmppPort + " ", request);
            }
            finally
            {
                AppManager.XMPP_SERVER = "127.0.0.1";
                Environment.SetEnvironmentVariable("http_proxy", null);
                proxy.Stop();
            }
        }

        [Fact]
        public void PickingARememberedAccountFillsItsPassword()
        {
            // dave is saved from a form whose remember box is left as created, and erin from one
            // whose box is checked.
            new frmLogin().saveLoginUser("dave", "");
            frmLogin remember = new frmLogin();
            Find<CheckBox>(remember, "cbSavePassword").Checked = true;
            remember.saveLoginUser("erin", "secret");
            frmLogin login = new frmLogin();
            login.Show();
            ComboBox names = Find<ComboBox>(login, "cboUserName");
            // Choosing a saved account sets the password field and the remember box from that
            // account's row.
            names.SelectedItem = "erin";
            Assert.Equal("secret", Find<TextBox>(login, "txtPassword").Text);
            Assert.True(Find<CheckBox>(login, "cbSavePassword").Checked);
            names.SelectedItem = "dave";
            Assert.Equal("", Find<TextBox>(login, "txtPassword").Text);
            Assert.False(Find<CheckBox>(login, "cbSavePassword").Checked);
            login.Dispose();
        }
    }
}

/*
 * Shared setup for testing the program's WinForms UI. A static constructor runs once per test run:
 * it deletes data.db from the program's directory, runs AppManager.init, and starts a Python XMPP
 * server and a Python static web server on free loopback ports. It then points AppManager at them
 * and puts a recording xdg-open first on PATH. Test classes derive from Harness, so xUnit creates
 * an instance for each test and calls Dispose after it. The static helpers pump the message loop,
 * answer modal dialogs, read private fields by reflection and query the database. Tests run one at
 * a time because they share AppManager's statics, singleton windows, environment variables and
 * server processes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using agsXMPP;
using org.rendarex.db;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cylatec.Tests
{
    /// <summary>
    /// Starts the stand-in servers once, opens the program's database and drives its windows.
    /// </summary>
    public class Harness : IDisposable
    {
        /// <summary>
        /// Repo is the nearest folder, at or above the program's directory, that holds a stubs
        /// folder. OpenedLog is the file the xdg-open script appends to.
        /// </summary>
        public static string Repo, OpenedLog;
        public static int XmppPort, WebPort;
        /// <summary>
        /// Holds every process started by Spawn, in start order. Index 0 is the XMPP server, which
        /// Console writes to.
        /// </summary>
        static List<Process> servers = new List<Process>();

        static Harness()
        {
            // Climbs one directory at a time until a stubs folder appears there, since the
            // servers' script paths are relative to that folder.
            Repo = AppManager.getAppDir();
            while (!Directory.Exists(Path.Combine(Repo, "stubs"))) Repo = Path.GetDirectoryName(Repo);
            File.Delete(Path.Combine(AppManager.getAppDir(), "data.db"));
            AppManager.init();
            XmppPort = FreePort();
            WebPort = FreePort();
            // This server is spawned first, so it is servers[0].
            Spawn("stubs/xmpp-server/server.py --port " + XmppPort);
            Spawn("-m http.server " + WebPort + " --bind 127.0.0.1 --directory stubs/www");
            // The program takes its server address, port and web domain from these statics, so
            // they are set before any login or download.
            AppManager.XMPP_SERVER = "127.0.0.1";
            AppManager.XMPP_PORT = XmppPort;
            AppManager.CYLATEC_DOMAIN = "http://127.0.0.1:" + WebPort;
            // An xdg-open of our own records the URLs handed to the desktop.
            string bin = Path.Combine(Path.GetTempPath(), "cylatec-bin-" + XmppPort);
            Directory.CreateDirectory(bin);
            OpenedLog = Path.Combine(bin, "opened.txt");
            // The script appends its first argument to OpenedLog as one line. Putting its folder
            // first on PATH makes it the xdg-open that is found, so URLs the program opens are
            // recorded.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + OpenedLog + "\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            AppDomain.CurrentDomain.DomainUnload += delegate { foreach (Process p in servers) if (!p.HasExited) p.Kill(); };
            // Waits up to Wait's default 10 seconds for both servers to accept connections. The
            // result is not checked.
            Wait(() => CanConnect(XmppPort) && CanConnect(WebPort));
        }

        public static Process Spawn(string args)
        {
            // Runs python3 from the repository root so relative script paths resolve. Output and
            // error are read asynchronously with no handler, which keeps the pipes drained.
            // Standard input stays open for Console.
            ProcessStartInfo psi = new ProcessStartInfo("python3", args);
            psi.WorkingDirectory = Repo;
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            Process p = Process.Start(psi);
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            servers.Add(p);
            return p;
        }

        /// <summary>A line typed at the XMPP server stand-in's console.</summary>
        public static void Console(string line)
        {
            servers[0].StandardInput.WriteLine(line);
            servers[0].StandardInput.Flush();
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port. The listener stops at once, so the
            // port is only known to have been free at that moment.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static bool CanConnect(int port)
        {
            try { new TcpClient("127.0.0.1", port).Close(); return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>Pumps the UI until the condition holds; false on timeout.</summary>
        public static bool Wait(Func<bool> cond, int ms = 10000)
        {
            // Each round pumps pending window messages with DoEvents, so work queued for the UI
            // thread runs while the test waits, and then sleeps 20 ms. With the default 10000 ms
            // that gives about 500 checks before false.
            Stopwatch sw = Stopwatch.StartNew();
            while (!cond())
            {
                if (sw.ElapsedMilliseconds > ms) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Runs the action; every dialog it opens is answered and its text kept.</summary>
        public static List<string> Dialogs(Action<List<string>> action, DialogResult answer = DialogResult.OK)
        {
            List<string> texts = new List<string>();
            // A WinForms timer ticks on the UI thread only while messages are pumped, either by a
            // modal dialog's own loop or by a Wait inside the action.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // OpenForms is copied first because closing a form removes it from that collection
                // during the loop.
                Form[] forms = new Form[Application.OpenForms.Count];
                ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
                foreach (Form f in forms)
                {
                    if (!f.Modal) continue;
                    // A form with a private msgbox_text field reports that text. Any other modal
                    // form reports its title.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    texts.Add(text == null ? f.Text : (string)text.GetValue(f));
                    f.DialogResult = answer;
                    f.Close();
                }
            };
            timer.Start();
            // The list is also passed to the action, so the action can wait until a dialog is
            // seen. The timer is disposed even if the action throws.
            try { action(texts); }
            finally { timer.Dispose(); }
            return texts;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches nested controls too. Indexing [0] throws when no control has that name.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static T Field<T>(object o, string name)
        {
            // Only fields declared on the runtime type are found. A wrong name makes GetField
            // return null, and the call then throws.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static string[] Opened()
        {
            return File.Exists(OpenedLog) ? File.ReadAllLines(OpenedLog) : new string[0];
        }

        public static int Count(string table)
        {
            // The table name goes straight into the SQL. count(*) always yields one row.
            using (var r = SQLiteProvider.getInstance().ExecuteReader("select count(*) from " + table))
            {
                r.Read();
                return Convert.ToInt32(r[0]);
            }
        }

        /// <summary>Fills the login window and presses 登录, as a user does.</summary>
        public static frmLogin Login(string user, string password, bool remember = false, bool proxy = false)
        {
            frmLogin login = new frmLogin();
            // Showing the form raises its Load event first, so the values below are set after
            // whatever it loads.
            login.Show();
            Find<ComboBox>(login, "cboUserName").Text = user;
            Find<TextBox>(login, "txtPassword").Text = password;
            Find<CheckBox>(login, "cbSavePassword").Checked = remember;
            Find<CheckBox>(login, "cbUseProxy").Checked = proxy;
            login.btnOK.PerformClick();
            // Success disposes the window and failure re-enables btnOK, so either one ends the
            // wait. The form is returned in both cases for callers to inspect.
            Wait(() => login.IsDisposed || login.btnOK.Enabled);
            return login;
        }

        /// <summary>Logs in and opens the main window as Program.Main does.</summary>
        public static frmContainer Main(string user = "alice", string password = "alice123")
        {
            Assert.NotNull(Login(user, password).m_Jid);
            frmAdvertisement.getInstance().Tag = 1;
            frmContainer ui = AppManager.createMainUI();
            ui.Show();
            Wait(() => ui.Visible && frmAdvertisement.getInstance().Visible);
            return ui;
        }

        /// <summary>A second user of the service, straight through the XMPP library.</summary>
        public static XmppClientConnection Other(string user, ConcurrentQueue<agsXMPP.protocol.client.Message> inbox)
        {
            // A second client that connects to the XMPP server directly, not through the program.
            // Its password follows the user-plus-123 pattern the tests use. Incoming messages go
            // into the caller's queue, and the test fails unless login completes within 10
            // seconds.
            XmppClientConnection c = new XmppClientConnection("127.0.0.1", XmppPort);
            c.Username = c.Resource = user;
            c.Password = user + "123";
            bool ok = false;
            c.OnLogin += delegate { ok = true; };
            c.OnMessage += (s, m) => inbox.Enqueue(m);
            c.Open();
            Assert.True(Wait(() => ok));
            return c;
        }

        public void Dispose()
        {
            // Runs after each test: closes any open main window, disposes both singleton windows,
            // logs out, and pumps pending messages once.
            if (AppManager.MainUI != null && !AppManager.MainUI.IsDisposed)
                AppManager.MainUI.Close();
            frmAdvertisement.getInstance().Dispose();
            frmOptions.getInstance().Dispose();
            XMPPControler.getInstance().logout();
            Application.DoEvents();
        }
    }
}

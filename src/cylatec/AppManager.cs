/*
 * Holds the settings and shared objects of the program: service addresses from App.config, the
 * loaded preferences, the main and login windows, and helpers for database setup, the shell,
 * string encryption and update checks. Program calls init first, which opens the SQLite database,
 * creates missing tables and only then loads Preferences, because that load needs the sysconfig
 * table. After login, createMainUI builds the main window. Once that window is shown, it registers
 * the boss key, asks the server for today's chat history and shows frmAdvertisement. Other classes
 * read prefs and MainUI directly from here.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using org.rendarex.db;

namespace cylatec
{
    public static class AppManager
    {
        public const string PRODUCTNAME = "cylatec";

        // 服务地址都来自程序配置文件 (App.config)
        public static string CYLATEC_DOMAIN = ConfigurationManager.AppSettings["CylatecDomain"];
        public static string XMPP_SERVER = ConfigurationManager.AppSettings["XmppServer"];
        /// <summary>
        /// A missing XmppPort gives 0, since Convert.ToInt32 of a null string returns 0; text that
        /// is not a number throws FormatException while the class initializes, so the first use of
        /// AppManager fails.
        /// </summary>
        public static int XMPP_PORT = Convert.ToInt32(ConfigurationManager.AppSettings["XmppPort"]);

        /// <summary>
        /// Built on every read from CYLATEC_DOMAIN: a domain D gives D/bbs, and WEBAPP_RIGISTER
        /// then gives D/bbs/register.php.
        /// </summary>
        public static string WEBAPP_ROOT
        {
            get { return CYLATEC_DOMAIN + "/bbs"; }
        }

        public static string WEBAPP_RIGISTER
        {
            get { return WEBAPP_ROOT + "/register.php"; }
        }

        public static string WEBAPP_GOTO_URL
        {
            get { return CYLATEC_DOMAIN + "/goto.php?id="; }
        }

        public static Preferences prefs;
        public static frmContainer MainUI;
        public static frmLogin LoginWindow;

        [DllImport("user32.dll")]
        public static extern int IsWindowVisible(int hWnd);

        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// 打开数据库，建立缺少的表，读取系统配置
        /// </summary>
        public static void init()
        {
            // The order matters: the tables must exist before Preferences.load selects from
            // sysconfig and, if it is empty, inserts the default row.
            SQLiteProvider.getInstance().openDatabase();
            createTables();
            prefs = Preferences.load();
        }

        public static void createTables()
        {
            SQLiteProvider.getInstance().executeSQL("create table if not exists LoginUser(UserName text primary key, Password text, LastTime text)");
            SQLiteProvider.getInstance().executeSQL("create table if not exists MessageRecord(Content text, RecvTime text)");
            // The defaults make the boss key Ctrl+Q, stored as (int)Keys.Q = 81 and
            // (int)Keys.Control = 131072. They apply only when the table is first created, because
            // create table if not exists leaves an existing table as it is.
            SQLiteProvider.getInstance().executeSQL("create table if not exists sysconfig(opacity integer default 100, hide_notification integer default 0, hide_app_hotkey integer default " + (int)Keys.Q + ", hide_app_hotkey_modifiers integer default " + (int)Keys.Control + ", ext_tool text default '')");
        }

        /// <summary>
        /// 登录成功后建立主窗体，显示后注册老板键、读取今天的聊天记录并弹出系统公告
        /// </summary>
        public static frmContainer createMainUI()
        {
            MainUI = new frmContainer();
            // Opacity is stored as a percentage, so 80 becomes 0.8.
            MainUI.Opacity = prefs.opacity / 100.0;
            // The hotkey needs the main window's handle, and queryHistory writes into its chat
            // control, so this work waits for Shown.
            MainUI.Shown += delegate
            {
                Hotkey.getInstance().RegisterHotKeys();
                XMPPControler.getInstance().queryHistory();
                frmAdvertisement.getInstance().doShow(MainUI);
            };
            return MainUI;
        }

        public static string getAppDir()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        public static void shellExecute(string url)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start(url);
            else
                Process.Start("xdg-open", url);
        }

        private static SymmetricAlgorithm createAES()
        {
            Rijndael aes = Rijndael.Create();
            // The key is the 32-byte SHA-256 hash of PRODUCTNAME and the IV is the 16-byte MD5
            // hash, which matches the 128-bit block size; both are the same on every run, so
            // AESDecrypt can reverse any string AESEncrypt produced earlier.
            aes.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(PRODUCTNAME));
            aes.IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(PRODUCTNAME));
            return aes;
        }

        public static string AESEncrypt(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (SymmetricAlgorithm aes = createAES())
            {
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string AESDecrypt(string text)
        {
            // Null, empty or non-Base64 text and data that fails to decrypt all give an empty
            // string, so an empty result does not show which case occurred.
            if (string.IsNullOrEmpty(text)) return "";
            try
            {
                byte[] data = Convert.FromBase64String(text);
                using (SymmetricAlgorithm aes = createAES())
                {
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 读取网站上的版本号，与本程序的版本比较：1 有新版本，0 已是最新，-1 无法连接
        /// </summary>
        public static int checkUpdates(IWin32Window owner)
        {
            Version current = Assembly.GetExecutingAssembly().GetName().Version;
            Version latest;
            try
            {
                // A malformed version text throws in the Version constructor inside this try, so
                // it is reported like a failed connection and returns -1.
                using (WebClient client = new WebClient())
                    latest = new Version(client.DownloadString(CYLATEC_DOMAIN + "/update/version.txt").Trim());
            }
            catch
            {
                MessageBox.Show(owner, "无法连接服务器，暂时不能检查更新", PRODUCTNAME);
                return -1;
            }
            if (latest > current)
            {
                if (MessageBox.Show(owner, string.Format("发现新版本 {0}，是否现在下载？", latest), PRODUCTNAME, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    shellExecute(CYLATEC_DOMAIN + "/download/");
                // 1 is returned whether or not the user chose to download.
                return 1;
            }
            MessageBox.Show(owner, string.Format("当前版本 {0} 已是最新版本", current), PRODUCTNAME);
            return 0;
        }
    }
}

/*
 * Lets the user log in with an account remembered in the local LoginUser table or typed by hand.
 * Saved accounts are read newest first into a map from user name to stored password and into the
 * combo box, and choosing one fills in the decrypted password. On OK the input is validated, the
 * controls are locked, and login is passed to the XMPP controller. saveLoginUser later records the
 * account, encrypting the password only when the user asked to remember it. The constructor
 * registers the form as AppManager.LoginWindow.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Data.SQLite;
using agsXMPP.Xml.Dom;
using org.rendarex.db;
using agsXMPP.net.client;
using agsXMPP;
using agsXMPP.protocol.iq.auth;
using agsXMPP.protocol.client;
using cylatec;

namespace cylatec
{
    public partial class frmLogin : Form
    {
        public Jid m_Jid;
        /// <summary>
        /// Maps each user name to its stored password value, which is either encrypted text or
        /// empty. saveLoginUser uses it to decide between INSERT and UPDATE.
        /// </summary>
        private Hashtable m_usersHashTable = new Hashtable();

        public frmLogin()
        {
            InitializeComponent();

            AppManager.LoginWindow = this;
        }

        private void frmLogin_Load(object sender, EventArgs e)
        {
            lblStatus.Text = AppManager.PRODUCTNAME + " - 天涯共此时";

            try
            {
                // The banner is copied into a new Bitmap so that the file stream can be closed. A
                // missing or unreadable file leaves the banner empty.
                System.IO.Stream imgStream = System.IO.File.Open(AppManager.getAppDir() + "\\loginbanner.png", System.IO.FileMode.Open);
                // A copy of the image, so that it doesn't need the stream once the stream is closed
                using (Image banner = Image.FromStream(imgStream))
                {
                    picBanner.Image = new Bitmap(banner);
                }
                imgStream.Close();
            }
            catch
            {
            }

            loadLoginUsers();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string userName = cboUserName.Text.Trim();
            string password = txtPassword.Text.Trim();
            if (userName == "")
            {
                MessageBox.Show("请输入用户名");
                cboUserName.Focus();
                return;
            }
            // User names must be lowercase ASCII letters and digits only. "Bob" and "bob_1" are
            // rejected, while "bob1" passes.
            if (!Regex.IsMatch(userName, @"^[a-z0-9]+$"))
            {
                MessageBox.Show("用户名非法，用户名必须为小写字母或数字，或两者的组合");
                cboUserName.Focus();
                return;
            }
            if (password == "")
            {
                MessageBox.Show("请输入密码");
                txtPassword.Focus();
                return;
            }

            btnOK.Enabled = false;
            btnRegister.Enabled = false;

            lblStatus.Text = "正在登陆，请稍后...";

            linkLoginHelp.Visible = false;

            oProgressAnimate.Visible = true;
            oProgressAnimate.Style = ProgressBarStyle.Marquee;

            // The proxy flag has to be set before logon is called so that the connection attempt
            // uses it. Both buttons stay disabled here.
            XMPPControler.getInstance().isByProxy = this.cbUseProxy.Checked;
            XMPPControler.getInstance().logon(userName, password);
        }

        private void loadLoginUsers()
        {
            //如果本地有登陆过的账户信息，加载. 缺省是最近上次登陆的账户
            SQLiteDataReader reader = SQLiteProvider.getInstance().ExecuteReader("select * from LoginUser order by lasttime desc");
            // Hashtable.Add throws if two rows share a user name. Because the rows arrive ordered
            // by lasttime descending, index 0 is the most recent account.
            while (reader.Read())
            {
                m_usersHashTable.Add(reader["UserName"].ToString(), reader["Password"].ToString());
                cboUserName.Items.Add(reader["UserName"].ToString());
            }
            reader.Close();
            reader.Dispose();

            if (cboUserName.Items.Count > 0)
            {
                cboUserName.SelectedIndex = 0;
            }
        }

        public void saveLoginUser(string account, string password)
        {
            // With "remember password" unchecked, an empty password is stored, which also clears
            // any previously saved one on UPDATE. Only a non-empty password is encrypted.
            if (cbSavePassword.Checked == false) password = "";

            string sql = "";

            if (password != "")
            {
                password = AppManager.AESEncrypt(password);
            }

            // Single quotes are doubled because the values are spliced into SQL string literals.
            string safeAccount = account == null ? account : account.Replace("'", "''");
            string safePassword = password == null ? password : password.Replace("'", "''");

            if (m_usersHashTable[account] == null)
            {
              // The "s" format produces sortable ISO-style text, so the descending string order in
              // loadLoginUsers matches time order.
              sql = string.Format("INSERT INTO LoginUser(UserName,Password,LastTime) VALUES('{0}','{1}','{2}')", safeAccount, safePassword, System.DateTime.Now.ToString("s"));
            }else
            {
                sql = string.Format("update loginuser set password='{0}', lasttime='{1}' where username='{2}'", safePassword, System.DateTime.Now.ToString("s"), safeAccount);
            }
            SQLiteProvider.getInstance().BeginTransaction();
            SQLiteProvider.getInstance().executeSQL(sql);
            SQLiteProvider.getInstance().Commit();
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            AppManager.shellExecute(AppManager.WEBAPP_RIGISTER);
        }

        private void cboUserName_SelectedIndexChanged(object sender, EventArgs e)
        {
         // The checkbox follows whether a password was stored for the chosen account.
         txtPassword.Text = AppManager.AESDecrypt((string)m_usersHashTable[(sender as ComboBox).SelectedItem]);
        
         cbSavePassword.Checked = txtPassword.Text != "";

        }

        private void linkLoginHelp_Click(object sender, EventArgs e)
        {
            AppManager.shellExecute(AppManager.WEBAPP_GOTO_URL + "1");
        }

        private void linkProxyHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppManager.shellExecute(AppManager.WEBAPP_GOTO_URL + "2");
        }

    }
}

/*
 * Hosts a single frmMainFrame docked inside the client panel, under a banner and a toolbar of
 * drop-down menus. The constructor sizes the window to two thirds of the primary screen and
 * centres it. It gives those bounds to the main frame as its restore rectangle, then maximizes the
 * window, embeds the frame and raises it. All five layout items share one click handler, which
 * passes the item's Tag to changeLayout and puts the item's Text in the caption. The link menus
 * are filled from an XML list the first time that list downloads and parses, and a link item's URL
 * goes to AppManager.shellExecute only if it is http or https.
 */
using System;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.XPath;

namespace cylatec
{
    public class frmContainer : System.Windows.Forms.Form
    {
        /// <summary>
        /// Drawn over the banner picture box by its Paint handler; printBannerText replaces it and
        /// asks for a repaint.
        /// </summary>
        private string m_bannerText = "Good News";
        /// <summary>
        /// Created with the form, embedded by the constructor and exposed through MainFrame.
        /// </summary>
        private frmMainFrame m_mainFrame = new frmMainFrame();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlClient;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlToolbar;
        public System.Windows.Forms.ToolStrip MainToolbar;
        private System.Windows.Forms.ToolStripDropDownButton oBrowserCtrl;
        private System.Windows.Forms.ToolStripDropDownButton oLayoutMenu;
        private System.Windows.Forms.ToolStripDropDownButton oHelpMenu;
        private System.Windows.Forms.ToolStripMenuItem oCheckUpdate;
        private System.Windows.Forms.ToolStripMenuItem oHelpOnline;
        private System.Windows.Forms.ToolStripMenuItem oAboutCtrl;
        private System.Windows.Forms.PictureBox pictureBoxTopLeft;
        private System.Windows.Forms.PictureBox pictureBoxTopClient;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem oChangePasswordCtrl;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem oExit;
        private System.Windows.Forms.ToolStripMenuItem oShowNotice;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem oBlogCtrl;
        private System.Windows.Forms.ToolStripMenuItem oVideoCtrl;
        private System.Windows.Forms.ToolStripMenuItem oFinanceSiteCtrl;
        private System.Windows.Forms.ToolStripMenuItem oAccountBuy;
        public System.Windows.Forms.ToolStripMenuItem oShowMainLayout;
        public System.Windows.Forms.ToolStripMenuItem oShowChatWin;
        public System.Windows.Forms.ToolStripMenuItem oShowWarningWin;
        public System.Windows.Forms.ToolStripMenuItem oShowStockTrend;
        public System.Windows.Forms.ToolStripMenuItem oShowMiniWin;
        private ToolStripSeparator toolStripMenuItem5;
        public ToolStripMenuItem oShowSystemOptions;

        public frmContainer()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must follow InitializeComponent, which is where MainToolbar is created; before that
            // the field is null.
            MainToolbar.Renderer = new NoneBorderToolStripSystemRenderer();
            // On a 1920x1080 screen this gives 1280x720 at left (1920-1280)/2 = 320 and top
            // (1080-720)/2 = 180.
            this.Width = Screen.PrimaryScreen.Bounds.Width * 2 / 3;
            this.Height = Screen.PrimaryScreen.Bounds.Height * 2 / 3;
            this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;
            this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
            // Taken before maximizing, so the frame keeps the centred normal bounds and not the
            // maximized ones.
            m_mainFrame.m_rect2Restore = Bounds;

            WindowState = FormWindowState.Maximized;

            addChildWindow(m_mainFrame);
            // Null makes setCaption fall back to the main layout item's text.
            setCaption(null);
            activeWindow(m_mainFrame);
        }

        public frmMainFrame MainFrame
        {
            get { return m_mainFrame; }
        }

        private void loadSubMenuItem()
        {

        }

        /// <summary>
        /// Reads the text and the URL by attribute position, first then second, not by name, so a
        /// node with fewer than two attributes throws. Each item is inserted at index 0, so nodes
        /// A, B, C appear as C, B, A, above any items already in the menu.
        /// </summary>
        private void addSubMenuItem(ToolStripDropDownItem oMenu, XmlNodeList urlList)
        {
            ToolStripMenuItem newSubMenu = null;
            foreach (XmlNode oNode in urlList)
            {
                newSubMenu = new ToolStripMenuItem();
                newSubMenu.Text = oNode.Attributes.Item(0).Value;
                newSubMenu.Tag = oNode.Attributes.Item(1).Value;
                newSubMenu.Click += new EventHandler(oSubItem_Click);
                oMenu.DropDownItems.Insert(0, newSubMenu);
            }
        }

        //点击子菜单项
        private void oSubItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem oSubItem = sender as ToolStripMenuItem;
            if (oSubItem == null)
                return;
            // Items made by addSubMenuItem always carry a string Tag, so ToString does not meet a
            // null here.
            string sUrl = oSubItem.Tag.ToString();
            if (!isWebUrl(sUrl))
                return;
            activateAndNavigate(sender, sUrl);
        }

        private static bool isWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        private void addChildWindow(Form frmObj)
        {
            // A top-level form cannot be given a control as its Parent, so TopLevel is cleared
            // before Parent is set; Dock then fills pnlClient.
            frmObj.TopLevel = false;
            frmObj.MdiParent = null;
            frmObj.FormBorderStyle = FormBorderStyle.None;
            frmObj.Dock = DockStyle.Fill;
            frmObj.Parent = pnlClient;
            frmObj.Show();
        }

        private void activeWindow(Form frmObj)
        {
            frmObj.BringToFront();
        }

        public void printBannerText(string s)
        {
            m_bannerText = s;
            // Invalidate only queues the repaint; the new text appears when
            // pictureBoxTopClient_Paint runs.
            pictureBoxTopClient.Invalidate();
        }

        private void pictureBoxTopClient_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Drawn with the form's Font, and cut with an ellipsis when the text is wider than the
            // box.
            TextRenderer.DrawText(e.Graphics, m_bannerText, Font, pictureBoxTopClient.ClientRectangle, Color.DarkRed,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        private void frmContainer_SizeChanged(object sender, EventArgs e)
        {
            // Only enforced in the normal state: a width of 150 becomes 200. That assignment
            // raises SizeChanged again, which then passes the checks.
            if (WindowState != FormWindowState.Normal)
                return;
            if (Width < 200)
                Width = 200;
            if (Height < 350)
                Height = 350;
        }

        private void activateAndNavigate(object sender, string url)
        {
            AppManager.shellExecute(url);
        }

        private void oChangePasswordCtrl_Click(object sender, EventArgs e)
        {
            AppManager.shellExecute(AppManager.WEBAPP_ROOT + "/memcp.php?action=profile&typeid=1");
        }

        private void oShowMainLayout_Click(object sender, EventArgs e)
        {
            activeWindow(m_mainFrame);
            // Each layout item's designer Tag is a numeric string, "0" to "4", which
            // Convert.ToInt32 turns into the layout number. The handler assumes a
            // ToolStripMenuItem sender, and every item it is wired to is one.
            m_mainFrame.changeLayout(Convert.ToInt32((sender as ToolStripMenuItem).Tag));
            setCaption((sender as ToolStripMenuItem).Text);
        }

        private void setCaption(string suffix)
        {
            // Null or empty falls back to the main layout item, so the caption always has a
            // suffix.
            if (string.IsNullOrEmpty(suffix))
                suffix = oShowMainLayout.Text;
            Text = AppManager.PRODUCTNAME + " - " + suffix;
        }

        private void oAboutCtrl_Click(object sender, EventArgs e)
        {
            frmAbout oAboutForm = new frmAbout();
            oAboutForm.ShowDialog();
            // A form shown with ShowDialog is hidden rather than disposed when it closes, so it is
            // disposed here.
            oAboutForm.Dispose();
        }

        private void frmContainer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after the form has closed, whether that is through oExit or the window's own
            // close box.
            XMPPControler.getInstance().isProcessExit = true;
            XMPPControler.getInstance().logout();
            Hotkey.getInstance().UnregisterHotKeys();
        }

        private void oExit_Click(object sender, EventArgs e)
        {
            // Mono's Application.Exit disposes the forms without raising FormClosed, so the main
            // window is closed first to log out.
            Close();
            Application.Exit();
        }

        private void oShowNotice_Click(object sender, EventArgs e)
        {
            frmAdvertisement.getInstance().Tag = 1;
            frmAdvertisement.getInstance().doShow(this);
        }

        private void oCheckUpdate_Click(object sender, EventArgs e)
        {
            AppManager.checkUpdates(null);
        }

        private void oHelpOnline_Click(object sender, EventArgs e)
        {
            AppManager.shellExecute(AppManager.CYLATEC_DOMAIN + "/help/");
        }

        private void oAccountBuy_Click(object sender, EventArgs e)
        {
            AppManager.shellExecute(AppManager.CYLATEC_DOMAIN + "/buy/");
        }

        private void frmContainer_Activated(object sender, EventArgs e)
        {
            // Returning to the window ends any flashing started while it was inactive.
            FlashWindow.Stop(this);
        }

        private void oBrowserCtrl_Click(object sender, EventArgs e)
        {
            // The Tag marks the link menus as loaded. It is set once the list is downloaded and
            // parsed, before the menus are filled, so a node that fails later adds nothing twice. A
            // failed download or parse is swallowed and leaves the Tag null, so the next click tries
            // again.
            if (oBrowserCtrl.Tag == null)
            {
                //新闻链接资讯
                try
                {
                    string s;
                    using (System.Net.WebClient MyWebClient = new System.Net.WebClient())
                    {
                        // Decodes the reply as UTF-8 whatever the system's default code page is.
                        MyWebClient.Encoding = Encoding.UTF8;
                        // Trim drops leading whitespace, which would make LoadXml reject an XML
                        // declaration that is no longer at the very start.
                        s = MyWebClient.DownloadString(AppManager.CYLATEC_DOMAIN + "/informationUrl/urls.xml").Trim();
                    }
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities that the
                    // downloaded text names.
                    doc.XmlResolver = null;
                    doc.LoadXml(s);
                    oBrowserCtrl.Tag = 1;
                    // Top items go straight into the button's own drop-down at index 0, above the
                    // separator and the three designer submenus.
                    addSubMenuItem(oBrowserCtrl, doc.SelectNodes("/root/tops/top"));
                    addSubMenuItem(oBlogCtrl, doc.SelectNodes("/root/blogs/blog"));

                    addSubMenuItem(oVideoCtrl, doc.SelectNodes("/root/videos/video"));

                    addSubMenuItem(oFinanceSiteCtrl, doc.SelectNodes("/root/sites/site"));
                }
                catch
                {

                }
            }
        }

        private void oShowSystemOptions_Click(object sender, EventArgs e)
        {
            frmOptions.getInstance().doShow(this);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is only created when the designer adds non-control components, so it
                // may be null.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContainer));
            this.pnlClient = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pictureBoxTopClient = new System.Windows.Forms.PictureBox();
            this.pictureBoxTopLeft = new System.Windows.Forms.PictureBox();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.MainToolbar = new System.Windows.Forms.ToolStrip();
            this.oBrowserCtrl = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.oBlogCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.oVideoCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.oFinanceSiteCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.oLayoutMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.oShowMiniWin = new System.Windows.Forms.ToolStripMenuItem();
            this.oShowMainLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.oShowWarningWin = new System.Windows.Forms.ToolStripMenuItem();
            this.oShowChatWin = new System.Windows.Forms.ToolStripMenuItem();
            this.oShowStockTrend = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.oShowSystemOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.oChangePasswordCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.oExit = new System.Windows.Forms.ToolStripMenuItem();
            this.oHelpMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.oCheckUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.oHelpOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.oShowNotice = new System.Windows.Forms.ToolStripMenuItem();
            this.oAccountBuy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.oAboutCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTopClient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTopLeft)).BeginInit();
            this.pnlToolbar.SuspendLayout();
            this.MainToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlClient.Location = new System.Drawing.Point(0, 28);
            this.pnlClient.Name = "pnlClient";
            this.pnlClient.Size = new System.Drawing.Size(884, 534);
            this.pnlClient.TabIndex = 2;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.pictureBoxTopClient);
            this.pnlTop.Controls.Add(this.pictureBoxTopLeft);
            this.pnlTop.Controls.Add(this.pnlToolbar);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(884, 28);
            this.pnlTop.TabIndex = 5;
            // 
            // pictureBoxTopClient
            // 
            this.pictureBoxTopClient.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxTopClient.BackgroundImage")));
            this.pictureBoxTopClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxTopClient.Location = new System.Drawing.Point(34, 0);
            this.pictureBoxTopClient.Name = "pictureBoxTopClient";
            this.pictureBoxTopClient.Size = new System.Drawing.Size(605, 28);
            this.pictureBoxTopClient.TabIndex = 7;
            this.pictureBoxTopClient.TabStop = false;
            this.pictureBoxTopClient.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxTopClient_Paint);
            // 
            // pictureBoxTopLeft
            // 
            this.pictureBoxTopLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxTopLeft.BackgroundImage")));
            this.pictureBoxTopLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxTopLeft.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxTopLeft.Name = "pictureBoxTopLeft";
            this.pictureBoxTopLeft.Size = new System.Drawing.Size(34, 28);
            this.pictureBoxTopLeft.TabIndex = 6;
            this.pictureBoxTopLeft.TabStop = false;
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.Controls.Add(this.MainToolbar);
            this.pnlToolbar.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlToolbar.Location = new System.Drawing.Point(639, 0);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Size = new System.Drawing.Size(245, 28);
            this.pnlToolbar.TabIndex = 5;
            // 
            // MainToolbar
            // 
            this.MainToolbar.AutoSize = false;
            this.MainToolbar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MainToolbar.BackgroundImage")));
            this.MainToolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.MainToolbar.GripMargin = new System.Windows.Forms.Padding(0);
            this.MainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oHelpMenu,
            this.oBrowserCtrl,
            this.oLayoutMenu});
            this.MainToolbar.Location = new System.Drawing.Point(0, 0);
            this.MainToolbar.Name = "MainToolbar";
            this.MainToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.MainToolbar.ShowItemToolTips = false;
            this.MainToolbar.Size = new System.Drawing.Size(245, 28);
            this.MainToolbar.TabIndex = 4;
            // 
            // oBrowserCtrl
            // 
            this.oBrowserCtrl.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.oBrowserCtrl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem5,
            this.oBlogCtrl,
            this.oVideoCtrl,
            this.oFinanceSiteCtrl});
            this.oBrowserCtrl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.oBrowserCtrl.Image = ((System.Drawing.Image)(resources.GetObject("oBrowserCtrl.Image")));
            this.oBrowserCtrl.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.oBrowserCtrl.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.oBrowserCtrl.Name = "oBrowserCtrl";
            this.oBrowserCtrl.Size = new System.Drawing.Size(90, 25);
            this.oBrowserCtrl.Text = "资讯导航";
            this.oBrowserCtrl.Click += new System.EventHandler(this.oBrowserCtrl_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(119, 6);
            // 
            // oBlogCtrl
            // 
            this.oBlogCtrl.Name = "oBlogCtrl";
            this.oBlogCtrl.Size = new System.Drawing.Size(122, 22);
            this.oBlogCtrl.Text = "名家博客";
            // 
            // oVideoCtrl
            // 
            this.oVideoCtrl.Name = "oVideoCtrl";
            this.oVideoCtrl.Size = new System.Drawing.Size(122, 22);
            this.oVideoCtrl.Text = "证券视频";
            // 
            // oFinanceSiteCtrl
            // 
            this.oFinanceSiteCtrl.Name = "oFinanceSiteCtrl";
            this.oFinanceSiteCtrl.Size = new System.Drawing.Size(122, 22);
            this.oFinanceSiteCtrl.Text = "财经网站";
            // 
            // oLayoutMenu
            // 
            this.oLayoutMenu.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.oLayoutMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oShowMiniWin,
            this.oShowMainLayout,
            this.toolStripMenuItem2,
            this.oShowWarningWin,
            this.oShowChatWin,
            this.oShowStockTrend,
            this.toolStripMenuItem1,
            this.oShowSystemOptions,
            this.oChangePasswordCtrl,
            this.toolStripMenuItem3,
            this.oExit});
            this.oLayoutMenu.ForeColor = System.Drawing.SystemColors.ControlText;
            this.oLayoutMenu.Image = ((System.Drawing.Image)(resources.GetObject("oLayoutMenu.Image")));
            this.oLayoutMenu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.oLayoutMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.oLayoutMenu.Name = "oLayoutMenu";
            this.oLayoutMenu.Size = new System.Drawing.Size(66, 25);
            this.oLayoutMenu.Text = "功能";
            // 
            // oShowMiniWin
            // 
            this.oShowMiniWin.Name = "oShowMiniWin";
            this.oShowMiniWin.ShortcutKeyDisplayString = "Ctrl+0";
            this.oShowMiniWin.Size = new System.Drawing.Size(192, 22);
            this.oShowMiniWin.Tag = "0";
            this.oShowMiniWin.Text = "显示迷你窗口";
            this.oShowMiniWin.Click += new System.EventHandler(this.oShowMainLayout_Click);
            // 
            // oShowMainLayout
            // 
            this.oShowMainLayout.Name = "oShowMainLayout";
            this.oShowMainLayout.ShortcutKeyDisplayString = "Ctrl+1";
            this.oShowMainLayout.Size = new System.Drawing.Size(192, 22);
            this.oShowMainLayout.Tag = "1";
            this.oShowMainLayout.Text = "显示主界面";
            this.oShowMainLayout.Click += new System.EventHandler(this.oShowMainLayout_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(189, 6);
            // 
            // oShowWarningWin
            // 
            this.oShowWarningWin.Name = "oShowWarningWin";
            this.oShowWarningWin.ShortcutKeyDisplayString = "Ctrl+2";
            this.oShowWarningWin.Size = new System.Drawing.Size(192, 22);
            this.oShowWarningWin.Tag = "2";
            this.oShowWarningWin.Text = "仅显示预警信息";
            this.oShowWarningWin.Click += new System.EventHandler(this.oShowMainLayout_Click);
            // 
            // oShowChatWin
            // 
            this.oShowChatWin.Name = "oShowChatWin";
            this.oShowChatWin.ShortcutKeyDisplayString = "Ctrl+3";
            this.oShowChatWin.Size = new System.Drawing.Size(192, 22);
            this.oShowChatWin.Tag = "3";
            this.oShowChatWin.Text = "仅显示聊天窗体";
            this.oShowChatWin.Click += new System.EventHandler(this.oShowMainLayout_Click);
            // 
            // oShowStockTrend
            // 
            this.oShowStockTrend.Name = "oShowStockTrend";
            this.oShowStockTrend.ShortcutKeyDisplayString = "Ctrl+4";
            this.oShowStockTrend.Size = new System.Drawing.Size(192, 22);
            this.oShowStockTrend.Tag = "4";
            this.oShowStockTrend.Text = "仅显示迷你导航";
            this.oShowStockTrend.Click += new System.EventHandler(this.oShowMainLayout_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(189, 6);
            // 
            // oShowSystemOptions
            // 
            this.oShowSystemOptions.Name = "oShowSystemOptions";
            this.oShowSystemOptions.ShortcutKeyDisplayString = "Ctrl+5";
            this.oShowSystemOptions.Size = new System.Drawing.Size(192, 22);
            this.oShowSystemOptions.Text = "系统选项设置";
            this.oShowSystemOptions.Click += new System.EventHandler(this.oShowSystemOptions_Click);
            // 
            // oChangePasswordCtrl
            // 
            this.oChangePasswordCtrl.Image = ((System.Drawing.Image)(resources.GetObject("oChangePasswordCtrl.Image")));
            this.oChangePasswordCtrl.Name = "oChangePasswordCtrl";
            this.oChangePasswordCtrl.Size = new System.Drawing.Size(192, 22);
            this.oChangePasswordCtrl.Text = "修改账号密码";
            this.oChangePasswordCtrl.Click += new System.EventHandler(this.oChangePasswordCtrl_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(189, 6);
            // 
            // oExit
            // 
            this.oExit.Name = "oExit";
            this.oExit.Size = new System.Drawing.Size(192, 22);
            this.oExit.Text = "退出";
            this.oExit.Click += new System.EventHandler(this.oExit_Click);
            // 
            // oHelpMenu
            // 
            this.oHelpMenu.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.oHelpMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.oHelpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oCheckUpdate,
            this.oHelpOnline,
            this.oShowNotice,
            this.oAccountBuy,
            this.toolStripMenuItem4,
            this.oAboutCtrl});
            this.oHelpMenu.Image = ((System.Drawing.Image)(resources.GetObject("oHelpMenu.Image")));
            this.oHelpMenu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.oHelpMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.oHelpMenu.Name = "oHelpMenu";
            this.oHelpMenu.Size = new System.Drawing.Size(35, 25);
            this.oHelpMenu.Text = "toolStripDropDownButton1";
            // 
            // oCheckUpdate
            // 
            this.oCheckUpdate.Name = "oCheckUpdate";
            this.oCheckUpdate.Size = new System.Drawing.Size(151, 22);
            this.oCheckUpdate.Text = "检查更新";
            this.oCheckUpdate.Click += new System.EventHandler(this.oCheckUpdate_Click);
            // 
            // oHelpOnline
            // 
            this.oHelpOnline.Name = "oHelpOnline";
            this.oHelpOnline.Size = new System.Drawing.Size(151, 22);
            this.oHelpOnline.Text = "使用帮助";
            this.oHelpOnline.Click += new System.EventHandler(this.oHelpOnline_Click);
            // 
            // oShowNotice
            // 
            this.oShowNotice.Name = "oShowNotice";
            this.oShowNotice.ShortcutKeyDisplayString = "";
            this.oShowNotice.Size = new System.Drawing.Size(151, 22);
            this.oShowNotice.Text = "显示系统公告";
            this.oShowNotice.Click += new System.EventHandler(this.oShowNotice_Click);
            // 
            // oAccountBuy
            // 
            this.oAccountBuy.Name = "oAccountBuy";
            this.oAccountBuy.Size = new System.Drawing.Size(151, 22);
            this.oAccountBuy.Text = "升级为VIP会员";
            this.oAccountBuy.Click += new System.EventHandler(this.oAccountBuy_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(148, 6);
            // 
            // oAboutCtrl
            // 
            this.oAboutCtrl.Name = "oAboutCtrl";
            this.oAboutCtrl.Size = new System.Drawing.Size(151, 22);
            this.oAboutCtrl.Text = "关于";
            this.oAboutCtrl.Click += new System.EventHandler(this.oAboutCtrl_Click);
            // 
            // frmContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 562);
            this.Controls.Add(this.pnlClient);
            this.Controls.Add(this.pnlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmContainer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.SizeChanged += new System.EventHandler(this.frmContainer_SizeChanged);
            this.Activated += new System.EventHandler(this.frmContainer_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmContainer_FormClosed);
            this.pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTopClient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTopLeft)).EndInit();
            this.pnlToolbar.ResumeLayout(false);
            this.MainToolbar.ResumeLayout(false);
            this.MainToolbar.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

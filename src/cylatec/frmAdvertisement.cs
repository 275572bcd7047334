/*
 * Shows a single announcement window whose size and page come from a comma-separated config file
 * on the product domain. When a page load is not marked through Tag, it starts after a random
 * delay. If the download or parsing fails, the embedded browser is replaced by a status label.
 */
using System.Windows.Forms;
using System.Net;
using System.Threading.Tasks;
using System;

namespace cylatec
{
    public partial class frmAdvertisement : Form
    {
        private static frmAdvertisement _instance;
        /// <summary>
        /// Lazily creates the instance and recreates it when the previous one was disposed, for
        /// example after the window was closed.
        /// </summary>
        public static frmAdvertisement getInstance()
        {
            if (_instance == null || _instance.IsDisposed)
            {
                _instance = new frmAdvertisement();
            }
            return _instance;
        }

        public frmAdvertisement()
        {
            InitializeComponent();

            this.lblMessage.Visible = false;
            this.webBrowserAd.Dock = DockStyle.Fill;

            this.Load += new System.EventHandler(this.frmAdvertisement_Load);
        }

        /// <summary>
        /// A hidden window is shown with the given owner. A visible one is only brought to the
        /// front.
        /// </summary>
        public void doShow(IWin32Window window)
        {
            if (!this.Visible)
            {
                this.Show(window);
            }
            else
            {
               this.Activate();
            }
        }

        private async void frmAdvertisement_Load(object sender, System.EventArgs e)
        {
            try
            {
                // A null Tag triggers the delay; setting any Tag before showing skips it. The
                // delay ranges from 1000 to 8999 ms, for example 3 s plus 2500 ms gives 5500 ms.
                if (this.Tag == null)
                {
                    //为了防止同时登陆的用户出现在同一时间弹出广告，进行一个随机延时
                    System.Random rd = new System.Random(Environment.TickCount);
                    int delaySeconds = rd.Next(0, 5);
                    int delayMilliseconds = rd.Next(1000, 5000);
                    await Task.Delay(delaySeconds * 1000 + delayMilliseconds);
                }

                using (WebClient client = new WebClient())
                {
                    string result = await client.DownloadStringTaskAsync(AppManager.CYLATEC_DOMAIN + "/advertisement/config.txt");
                    // The expected config is width,height,url, so "300,200,page" sizes the client
                    // area to 300×200. Fewer than three fields or a non-numeric size throws, and
                    // the catch shows the label instead.
                    string[] config = result.Split(',');
                    this.ClientSize = new System.Drawing.Size(System.Convert.ToInt32(config[0]), System.Convert.ToInt32(config[1]));                    

                    webBrowserAd.Navigate(config[2]);
                }

            }
            catch
            {
                //网络出错，无法打开的情况
                this.webBrowserAd.Visible = false;
                this.lblMessage.Visible = true;
                this.lblMessage.Text = "网络问题，暂时无法访问公告";
            }

        }


    }
}

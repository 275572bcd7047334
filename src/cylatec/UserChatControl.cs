/*
 * Bridges XMPP chat traffic and an embedded ActiveX chat widget in both directions. Incoming
 * messages are reduced to a sender name, body and time and pushed into the widget's history;
 * bodies that already carry a rich block go through unpackMessage, which turns screenshot link
 * markers into local image tags and downloads images that are not yet on disk. Text the user sends
 * from the widget is filtered by packMessage and then raised through onSendClick. Clicked log
 * links open in the shell only when they are absolute http or https URLs.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using agsXMPP.protocol.client;
using agsXMPP.net.client;
using agsXMPP;
using agsXMPP.protocol.Base;
using System.IO;
using agsXMPP.Xml.Dom;
using cylatec;

namespace cylatec
{
    public partial class UserChatControl : UserControl
    {
        /// <summary>
        /// Raised only for outgoing text that packMessage accepted; without a subscriber, text
        /// typed in the widget is dropped before any filtering runs.
        /// </summary>
        public event SendMessageEventHandler onSendClick;

        public UserChatControl()
        {
            InitializeComponent();
        }

        public void clearHistoryMessage()
        {
            this.axChatWidget.clearHistoryMessage();
        }

        /// <summary>
        /// For chat messages the sender is the JID resource, and for normal messages it is the user
        /// part. Any other message type leaves the name empty and is skipped. All exceptions are
        /// swallowed.
        /// </summary>
        public void flushHistoryMessages(agsXMPP.protocol.client.Message msg)
        {
            try
            {
                string userName = "";
                if (msg.Type == MessageType.chat)
                {
                    userName = msg.From.Resource;
                }
                else if (msg.Type == MessageType.normal)
                {
                    userName = msg.From.User;
                }

                if (string.IsNullOrEmpty(userName)) return;

                // The time falls back in order: a sendtime child element, then the
                // delayed-delivery stamp, then the current clock, each formatted as HH:mm:ss.
                string strTime = msg.GetTag("sendtime");
                if (string.IsNullOrEmpty(strTime))
                {
                    if (msg.XDelay == null)
                    {
                        strTime = DateTime.Now.ToString("HH:mm:ss");
                    }
                    else
                    {
                        strTime = msg.XDelay.Stamp.ToString("HH:mm:ss");   
                    }
                }

                flushHistoryMessages(userName, msg.Body, strTime);
            }catch
            {
                
            }
        }

        /// <summary>
        /// Routes the body by whether it already contains a rich block. If it does, the body goes
        /// through unpackMessage. If not, a fixed rich block is appended before the body reaches
        /// the widget.
        /// </summary>
        public void flushHistoryMessages(string userName, string body, string time)
        {
          try{
              
                  // The widget is given a full date-time string, so the HH:mm:ss time gets a
                  // constant date part in front of it.
                  time = "2010-01-01 "+time;
                // The match is unanchored, so a rich block of letters and digits anywhere in the
                // body counts; "hi[rich]0A1B[/rich]" goes to unpackMessage.
                if (System.Text.RegularExpressions.Regex.IsMatch(body, @"\[rich\][A-Za-z0-9]+?\[/rich\]"))
                {
                    this.axChatWidget.flushChatMessages(userName, unpackMessage(body), time);
                }
                else
                {
                    string rebody;
                    // Two reserved sender names get a different appended block from everyone else,
                    // so their lines render differently in the widget.
                    if(userName=="admin"||userName=="cylatec"){
                        rebody = string.Format("{0}[rich]0B00FF0000008622CEA2C8EDD1C5BADA00FEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFE29[/rich]", body);}
                    else{rebody = string.Format("{0}[rich]0B00000000008622CEA2C8EDD1C5BADA00FEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFEFE29[/rich]", body);}

                    this.axChatWidget.flushChatMessages(userName, rebody, time);
                }
          }catch{
              
          }
        }

        private void axChatWidget_OnClickLogLink(object sender, AxChatWidgetLib._DChatWidgetEvents_OnClickLogLinkEvent e)
        {
            Uri uri;
            // Anything that is not an absolute http or https URL is ignored silently, including
            // relative paths and file or other schemes.
            if (Uri.TryCreate(e.linkUrl, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                AppManager.shellExecute(uri.AbsoluteUri);
            }
        }

        private void axChatWidget_SendChatMessages(object sender, AxChatWidgetLib._DChatWidgetEvents_SendChatMessagesEvent e)
        {
            try
            {
                if (this.onSendClick == null) return;

                // A null result means packMessage refused the message and has already told the
                // user; an empty result is treated the same way.
                string body = packMessage(e.body);
                if (string.IsNullOrEmpty(body))
                {
                    return;
                }

                MessageEventArgs args = new MessageEventArgs();
                args.MessageBody = body;
                // The send time here uses the long time format, unlike the HH:mm:ss strings built
                // for history.
                args.SendTime = DateTime.Now.ToLongTimeString();

                this.onSendClick(this, args);
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Returns null when the body contains a bitmap image tag, after showing a message box.
        /// Otherwise it returns the body with each URL not on the single allowed host replaced by
        /// "***".
        /// </summary>
        private static string packMessage(string body)
        {
            string retBody = body;

            if (Regex.IsMatch(body, @"\[ekimg\](.+?)\.bmp\[/ekimg\]", RegexOptions.Multiline))
            {
                MessageBox.Show("您无法发送截图，如果需要请到论坛发帖，然后发送帖子的地址");
                retBody = null;
            }
            else
            {
                //链接替换
                string pattern = @"(https?://([-\w\.]+)+(:\d+)?(/([-\w/_\.]*(\?\S+)?)?)?)";
                MatchCollection matches = Regex.Matches(retBody, pattern, RegexOptions.Multiline);
                foreach (Match match in matches)
                {
                    string link = match.Groups[1].Value;
                    // The allowed-host check is anchored at the start of the matched link. Replace
                    // substitutes every occurrence of that link text in the body, not just the one
                    // at the match position.
                    if (!Regex.IsMatch(link, @"^(https?://)?(www\.)?cylatec\.org(:\d+)?(/|$)"))
                    {
                        retBody = retBody.Replace(link, "***");
                    }
                }
            }

            return retBody;
        }

        /// <summary>
        /// Any exception during the loop restores the original body, which also undoes the
        /// replacements already made for earlier markers.
        /// </summary>
        private string unpackMessage(string body)
        {
            string retBody = body;

            try
            {
                // In this verbatim string, \\n matches a literal backslash followed by n, not a
                // newline. The link is the text between the marker and that sequence.
                string pattern = @"#截图#\\n(http.+?)\\n";
                Regex r = new Regex(pattern, RegexOptions.Multiline);

                foreach (Match m in r.Matches(body))
                {
                    string link = m.Groups[1].Value;
                    // The image is cached under the application directory's image folder using the
                    // URL's file name without its extension. An existing .bmp takes precedence
                    // over an existing .jpg.
                    string imageName = Path.GetFileNameWithoutExtension(link);

                    string filePath = string.Format("{0}\\image\\{1}", AppManager.getAppDir(), imageName);
                    if (File.Exists(filePath + ".bmp"))
                    {
                        retBody = retBody.Replace(m.Value, string.Format("[ekimg]{0}.bmp[/ekimg]", imageName));
                    }
                    else if (File.Exists(filePath + ".jpg"))
                    {
                        retBody = retBody.Replace(m.Value, string.Format("[ekimg]{0}.jpg[/ekimg]", imageName));
                    }
                    else
                    {
                        //下载图片保存到本地
                        string dirPath = Path.GetDirectoryName(filePath);
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }

                        string fileFullName = filePath + ".jpg";

                        // The tag is swapped in before the download starts. If the download or the
                        // save then throws, the catch puts back the untouched body.
                        retBody = retBody.Replace(m.Value, string.Format("[ekimg]{0}.jpg[/ekimg]", imageName));

                        System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)(System.Net.WebRequest.Create(link));
                        // The connect and read timeouts are each 10 000 ms, so a stalled image
                        // server blocks this call for at most about ten seconds per phase.
                        request.Timeout = 10 * 1000;
                        request.ReadWriteTimeout = 10 * 1000;
                        using (System.Net.HttpWebResponse rsp = (System.Net.HttpWebResponse)(request.GetResponse()))
                        using (Stream stream = rsp.GetResponseStream())
                        using (Bitmap bitmap = new Bitmap(stream))
                        {
                            bitmap.Save(fileFullName);
                        }
                    }
                }
            }
            catch
            {
                retBody = body;
            }

            return retBody;
        }

    }
}

// Stand-in for agsXMPP's client connection (XmppClientConnection) and its TCP socket (net.client.ClientSocket).
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using agsXMPP.net.client;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.auth;
using agsXMPP.Xml.Dom;

namespace agsXMPP.net.client
{
    public class ClientSocket
    {
        private TcpClient m_client;

        public NetworkStream Stream { get; private set; }

        // Connects directly, or through an HTTP proxy with CONNECT.
        public void Connect(string host, int port, Uri proxy)
        {
            m_client = new TcpClient();
            if (proxy == null)
                m_client.Connect(host, port);
            else
                m_client.Connect(proxy.Host, proxy.Port);
            Stream = m_client.GetStream();
            if (proxy == null) return;
            string target = host + ":" + port;
            Send("CONNECT " + target + " HTTP/1.1\r\nHost: " + target + "\r\n\r\n");
            string status = readLine();
            string[] parts = status.Split(' ');
            if (parts.Length < 2 || !parts[0].StartsWith("HTTP/1.") || parts[1] != "200")
                throw new IOException("Proxy refused the connection: " + status);
            while (readLine() != "")
            {
            }
        }

        // Reads byte by byte so that nothing after the proxy's answer is consumed.
        private string readLine()
        {
            MemoryStream line = new MemoryStream();
            int b;
            while ((b = Stream.ReadByte()) != '\n')
            {
                if (b < 0) throw new IOException("The proxy closed the connection.");
                line.WriteByte((byte)b);
            }
            return Encoding.ASCII.GetString(line.ToArray()).TrimEnd('\r');
        }

        public void Send(string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            lock (this) Stream.Write(bytes, 0, bytes.Length);
        }

        public void Close()
        {
            if (m_client == null) return;
            try
            {
                m_client.Client.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            m_client.Close();
        }
    }
}

namespace agsXMPP
{
    public delegate void ObjectHandler(object sender);
    public delegate void ErrorHandler(object sender, Exception ex);
    public delegate void XmppElementHandler(object sender, Element e);

    public class XmppClientConnection
    {
        private ClientSocket m_socket;
        private volatile bool m_closing;

        public XmppClientConnection(string server, int port)
        {
            Server = server;
            Port = port;
        }

        public string Server { get; private set; }
        public int Port { get; private set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Resource { get; set; }
        public Uri Proxy { get; set; }
        public Jid MyJID { get; private set; }

        public event ObjectHandler OnLogin;
        public event ObjectHandler OnClose;
        public event XmppElementHandler OnAuthError;
        public event ErrorHandler OnSocketError;
        public event MessageHandler OnMessage;
        public event IqHandler OnIq;

        public void Open()
        {
            m_closing = false;
            m_socket = new ClientSocket();
            Thread t = new Thread(run);
            t.IsBackground = true;
            t.Start(m_socket);
        }

        public void Send(Element e)
        {
            m_socket.Send(e.ToString());
        }

        public void Close()
        {
            if (m_socket == null) return;
            m_closing = true;
            try
            {
                m_socket.Send("<presence type='unavailable'/></stream:stream>");
            }
            catch (Exception)
            {
            }
            m_socket.Close();
        }

        // The reading thread: connect, log in, then hand over each stanza as its end tag arrives.
        private void run(object state)
        {
            ClientSocket socket = (ClientSocket)state;
            bool connected = false;
            try
            {
                socket.Connect(Server, Port, Proxy);
                connected = true;
                socket.Send("<stream:stream to='" + Element.escape(Server)
                    + "' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams'>");
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.DtdProcessing = DtdProcessing.Prohibit;
                XmlReader r = XmlReader.Create(socket.Stream, settings);
                while (r.Read() && r.NodeType != XmlNodeType.Element)
                {
                }
                if (r.EOF) return;

                Auth auth = new Auth();
                auth.Username = Username;
                auth.Password = Password;
                auth.Resource = Resource;
                IQ login = new IQ(IqType.set);
                login.GenerateId();
                login.Query = auth;
                socket.Send(login.ToString());

                while (r.Read() && r.NodeType != XmlNodeType.EndElement)
                {
                    if (r.NodeType != XmlNodeType.Element) continue;
                    Element e = Element.read(r);
                    IQ iq = e as IQ;
                    if (iq != null && login != null && iq.Id == login.Id)
                    {
                        login = null;
                        if (iq.Type == IqType.result)
                        {
                            MyJID = new Jid(Username, Server, Resource);
                            if (OnLogin != null) OnLogin(this);
                        }
                        else if (OnAuthError != null)
                            OnAuthError(this, iq);
                    }
                    else if (iq != null)
                    {
                        if (OnIq != null) OnIq(this, iq);
                    }
                    else if (e is Message && OnMessage != null)
                        OnMessage(this, (Message)e);
                }
            }
            catch (XmlException)
            {
                // The stream was cut without its end tag: it has ended all the same.
            }
            catch (Exception ex)
            {
                if (!m_closing && OnSocketError != null) OnSocketError(this, ex);
            }
            finally
            {
                socket.Close();
                if (connected && OnClose != null) OnClose(this);
            }
        }
    }
}

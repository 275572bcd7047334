// Stand-in for agsXMPP's Jid and stanza classes (protocol.Base, protocol.client, protocol.x, protocol.iq.auth).
using System;
using System.Globalization;
using System.Threading;
using agsXMPP.Xml.Dom;

namespace agsXMPP
{
    public class Jid
    {
        public Jid(string jid)
        {
            int slash = jid.IndexOf('/');
            if (slash >= 0)
            {
                Resource = jid.Substring(slash + 1);
                jid = jid.Substring(0, slash);
            }
            int at = jid.IndexOf('@');
            if (at >= 0)
            {
                User = jid.Substring(0, at);
                jid = jid.Substring(at + 1);
            }
            Server = jid;
        }

        public Jid(string user, string server, string resource)
        {
            User = user;
            Server = server;
            Resource = resource;
        }

        public string User { get; private set; }
        public string Server { get; private set; }
        public string Resource { get; private set; }

        public string Bare
        {
            get { return string.IsNullOrEmpty(User) ? Server : User + "@" + Server; }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Resource) ? Bare : Bare + "/" + Resource;
        }
    }
}

namespace agsXMPP.protocol.Base
{
    public class Stanza : Element
    {
        public Jid To
        {
            get { return getJid("to"); }
            set { SetAttribute("to", value == null ? null : value.ToString()); }
        }

        public Jid From
        {
            get { return getJid("from"); }
            set { SetAttribute("from", value == null ? null : value.ToString()); }
        }

        public string Id
        {
            get { return GetAttribute("id"); }
            set { SetAttribute("id", value); }
        }

        private Jid getJid(string name)
        {
            string s = GetAttribute(name);
            return s == null ? null : new Jid(s);
        }
    }
}

namespace agsXMPP.protocol.client
{
    public enum MessageType { normal, error, chat, groupchat, headline }

    public enum IqType { get, set, result, error }

    public delegate void MessageHandler(object sender, Message msg);
    public delegate void IqHandler(object sender, IQ iq);

    public class Message : agsXMPP.protocol.Base.Stanza
    {
        public Message()
        {
            TagName = "message";
            Namespace = "jabber:client";
        }

        public Message(Jid to, MessageType type, string body)
            : this()
        {
            To = to;
            Type = type;
            Body = body;
        }

        public MessageType Type
        {
            get
            {
                MessageType t;
                return Enum.TryParse(GetAttribute("type"), out t) ? t : MessageType.normal;
            }
            set { SetAttribute("type", value.ToString()); }
        }

        public string Body
        {
            get { return GetTag("body"); }
            set { SetTag("body", value); }
        }

        public agsXMPP.protocol.x.Delay XDelay
        {
            get { return (agsXMPP.protocol.x.Delay)SelectSingleElement(typeof(agsXMPP.protocol.x.Delay)); }
        }
    }

    public class IQ : agsXMPP.protocol.Base.Stanza
    {
        private static int s_lastId;

        public IQ()
        {
            TagName = "iq";
            Namespace = "jabber:client";
        }

        public IQ(IqType type)
            : this()
        {
            Type = type;
        }

        public IqType Type
        {
            get
            {
                IqType t;
                return Enum.TryParse(GetAttribute("type"), out t) ? t : IqType.get;
            }
            set { SetAttribute("type", value.ToString()); }
        }

        public Element Query
        {
            get { return ChildNodes.Count > 0 ? ChildNodes[0] : null; }
            set
            {
                if (ChildNodes.Count > 0)
                    ChildNodes.RemoveAt(0);
                if (value != null)
                    ChildNodes.Insert(0, value);
            }
        }

        public void GenerateId()
        {
            Id = "iq" + Interlocked.Increment(ref s_lastId);
        }
    }
}

namespace agsXMPP.protocol.x
{
    public class Delay : Element
    {
        public Delay()
        {
            TagName = "x";
            Namespace = "jabber:x:delay";
        }

        // The stamp is UTC; the result is local time.
        public DateTime Stamp
        {
            get
            {
                return DateTime.ParseExact(GetAttribute("stamp"), "yyyyMMdd'T'HH:mm:ss",
                    CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
            }
        }
    }
}

namespace agsXMPP.protocol.iq.auth
{
    public class Auth : Element
    {
        public Auth()
        {
            TagName = "query";
            Namespace = "jabber:iq:auth";
        }

        public string Username
        {
            get { return GetTag("username"); }
            set { SetTag("username", value); }
        }

        public string Password
        {
            get { return GetTag("password"); }
            set { SetTag("password", value); }
        }

        public string Resource
        {
            get { return GetTag("resource"); }
            set { SetTag("resource", value); }
        }
    }
}

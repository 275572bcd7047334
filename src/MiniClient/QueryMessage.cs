/*
 * Defines custom XML payloads built on agsXMPP's Element DOM. Two wrappers each carry one text
 * child, and cylatecQuery carries startTime and endTime children. cylatecQueryIq attaches a
 * cylatecQuery as an IQ's query child and assigns an id at construction. Its constructor overloads
 * then set type, recipient and sender on top.
 */
using System;
using agsXMPP.Xml.Dom;

using cylatec;
using System.Windows.Forms;

namespace MiniClient
{
    public class NoticeMessage : Element
    {
        public NoticeMessage()
        {
            this.TagName = "noticeMessage";
            this.Namespace = "agsoftware:noticeMessage";
        }

        public NoticeMessage(string Info)
            : this()
        {
            this.MessageContent = Info;
        }


        public string MessageContent
        {
            // The text sits in a child element also named noticeMessage, one level below this
            // element, not in this element's own value. The setter calls ToString on value, so
            // null throws.
            get { return this.GetTag("noticeMessage"); }
            set { this.SetTag("noticeMessage", value.ToString()); }
        }

    }

    public class StockMessage : Element
    {
        public StockMessage()
        {
            this.TagName = "stockMessage";
            this.Namespace = "agsoftware:stockMessage";
        }

        public StockMessage(string Info)
            : this()
        {
            this.MessageContent = Info;
        }

        public string MessageContent
        {
            // The text uses the same nesting as NoticeMessage: it lives in a stockMessage child of
            // stockMessage.
            get { return this.GetTag("stockMessage"); }
            set { this.SetTag("stockMessage", value.ToString()); }
        }
        
    }

    public class cylatecQuery : Element
    {
        public cylatecQuery()
        {
            this.TagName = "cylatecQuery";
            this.Namespace = "agsoftware:cylatecQuery";
        }

        public cylatecQuery(string Info)
            : this()
        {
            // Both children are written as empty strings, so a new query carries startTime and
            // endTime tags before any value is set.
            this.startTime = "";
            this.endTime = "";
        }
        public string startTime
        {
            get { return this.GetTag("startTime"); }
            set { this.SetTag("startTime", value.ToString()); }
        }
        public string endTime
        {
            get { return this.GetTag("endTime"); }
            set { this.SetTag("endTime", value.ToString()); }
        }
       
    }

    public class cylatecQueryIq : agsXMPP.protocol.client.IQ
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so this element already exists
        /// when it is assigned as the IQ's query.
        /// </summary>
        private cylatecQuery m_cylatecQuery = new cylatecQuery();

        public cylatecQueryIq()
        {
            base.Query = m_cylatecQuery;
            GenerateId();
        }
        public cylatecQueryIq(agsXMPP.protocol.client.IqType type) : this()
        {
            this.Type = type;
        }

        public cylatecQueryIq(agsXMPP.protocol.client.IqType type, agsXMPP.Jid to)
            : this(type)
        {
            this.To = to;
        }
        public cylatecQueryIq(agsXMPP.protocol.client.IqType type, agsXMPP.Jid to, agsXMPP.Jid from)
            : this(type, to)
        {
            this.From = from;
        }

        /// <summary>
        /// Returns the same instance attached in the constructor, so setting its startTime or
        /// endTime changes the outgoing stanza directly.
        /// </summary>
        public cylatecQuery Query
        {
            get { return m_cylatecQuery; }
        }
    }
}

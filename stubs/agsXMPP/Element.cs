// Stand-in for agsXMPP's XML element model (agsXMPP.Xml.Dom) and element factory (agsXMPP.Factory).
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using agsXMPP.Xml.Dom;

namespace agsXMPP.Xml.Dom
{
    public class Element
    {
        private Dictionary<string, string> m_attributes = new Dictionary<string, string>();
        private List<Element> m_children = new List<Element>();

        public Element()
        {
        }

        public Element(string tagName)
        {
            TagName = tagName;
        }

        public Element(string tagName, string ns)
            : this(tagName)
        {
            Namespace = ns;
        }

        public string TagName { get; set; }
        public string Namespace { get; set; }
        public string Value { get; set; }

        public List<Element> ChildNodes
        {
            get { return m_children; }
        }

        public string GetAttribute(string name)
        {
            string v;
            return m_attributes.TryGetValue(name, out v) ? v : null;
        }

        public void SetAttribute(string name, string value)
        {
            if (value == null)
                m_attributes.Remove(name);
            else
                m_attributes[name] = value;
        }

        public void AddChild(Element e)
        {
            m_children.Add(e);
        }

        public string GetTag(string tagName)
        {
            Element e = SelectSingleElement(tagName);
            return e == null ? null : (e.Value ?? "");
        }

        public void SetTag(string tagName, string text)
        {
            Element e = SelectSingleElement(tagName);
            if (e == null)
            {
                e = new Element(tagName);
                AddChild(e);
            }
            e.Value = text;
        }

        public Element SelectSingleElement(string tagName)
        {
            return m_children.Find(c => c.TagName == tagName);
        }

        public Element SelectSingleElement(Type t)
        {
            return m_children.Find(c => t.IsInstanceOfType(c));
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            write(sb, null);
            return sb.ToString();
        }

        private void write(StringBuilder sb, string parentNs)
        {
            string ns = string.IsNullOrEmpty(Namespace) ? parentNs : Namespace;
            sb.Append('<').Append(TagName);
            if (ns != parentNs)
                sb.Append(" xmlns='").Append(escape(ns)).Append('\'');
            foreach (KeyValuePair<string, string> a in m_attributes)
                sb.Append(' ').Append(a.Key).Append("='").Append(escape(a.Value)).Append('\'');
            if (m_children.Count == 0 && string.IsNullOrEmpty(Value))
            {
                sb.Append("/>");
                return;
            }
            sb.Append('>').Append(escape(Value));
            foreach (Element c in m_children)
                c.write(sb, ns);
            sb.Append("</").Append(TagName).Append('>');
        }

        internal static string escape(string s)
        {
            if (s == null) return "";
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                .Replace("'", "&apos;").Replace("\"", "&quot;");
        }

        // Reads the element the reader stands on, with its children, up to its end tag.
        internal static Element read(XmlReader r)
        {
            string ns = r.NamespaceURI;
            if (ns == "" && r.Depth == 1) ns = "jabber:client";
            Element e = agsXMPP.Factory.ElementFactory.GetElement(r.LocalName, ns);
            if (r.MoveToFirstAttribute())
            {
                do
                {
                    if (r.Prefix != "xmlns" && r.Name != "xmlns") e.SetAttribute(r.Name, r.Value);
                } while (r.MoveToNextAttribute());
                r.MoveToElement();
            }
            if (r.IsEmptyElement) return e;
            while (r.Read() && r.NodeType != XmlNodeType.EndElement)
            {
                if (r.NodeType == XmlNodeType.Element)
                    e.AddChild(read(r));
                else if (r.NodeType == XmlNodeType.Text || r.NodeType == XmlNodeType.CDATA
                    || r.NodeType == XmlNodeType.Whitespace || r.NodeType == XmlNodeType.SignificantWhitespace)
                    e.Value += r.Value;
            }
            return e;
        }
    }
}

namespace agsXMPP.Factory
{
    public static class ElementFactory
    {
        private static Dictionary<string, Type> m_types = new Dictionary<string, Type>();

        static ElementFactory()
        {
            // Only these three tag and namespace pairs become typed classes in this stub.
            // agsXMPP's own factory registers many more, so any other element comes back here as a
            // plain Element.
            AddElementType("message", "jabber:client", typeof(agsXMPP.protocol.client.Message));
            AddElementType("iq", "jabber:client", typeof(agsXMPP.protocol.client.IQ));
            AddElementType("x", "jabber:x:delay", typeof(agsXMPP.protocol.x.Delay));
        }

        public static void AddElementType(string tag, string ns, Type t)
        {
            lock (m_types) m_types[tag + " " + ns] = t;
        }

        public static Element GetElement(string tag, string ns)
        {
            Type t;
            lock (m_types) m_types.TryGetValue(tag + " " + ns, out t);
            Element e = t == null ? new Element() : (Element)Activator.CreateInstance(t);
            e.TagName = tag;
            e.Namespace = ns;
            return e;
        }
    }
}

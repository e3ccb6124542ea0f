/*
 * An XmlTextWriter that drops every attribute with a prefix or a namespace, together with its
 * value text. It also writes qualified names with no namespace.
 */
using System.IO;
using System.Xml;

namespace Zaldaren.Windows.Forms
{
    public sealed class XmlWorkspaceWriter : XmlTextWriter
    {
        private bool skip;

        public XmlWorkspaceWriter(TextWriter writer) : base(writer)
        {
        }

        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            // Decided again for each attribute; a dropped attribute writes nothing until
            // WriteEndAttribute clears the flag.
            skip = !string.IsNullOrEmpty(prefix) || !string.IsNullOrEmpty(ns);
            if (!skip)
            {
                base.WriteStartAttribute(null, localName, null);
            }
        }

        /// <summary>
        /// The skip flag suppresses the value text of a dropped attribute, until the end call of
        /// that attribute resets it.
        /// </summary>
        public override void WriteString(string text)
        {
            if (!skip)
            {
                base.WriteString(text);
            }
        }

        public override void WriteEndAttribute()
        {
            if (!skip)
            {
                base.WriteEndAttribute();
            }
            skip = false;
        }

        /// <summary>
        /// The namespace is replaced by null, so the name is written without looking up a prefix.
        /// </summary>
        public override void WriteQualifiedName(string localName, string ns)
        {
            base.WriteQualifiedName(localName, null);
        }
    }
}

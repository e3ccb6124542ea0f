/*
 * A serializable hyperlink that adds only its XML element name, hLink, to HyperlinkBase. Each
 * constructor forwards to the matching base constructor for default, copy, XML or
 * binary-serialization creation.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    [Serializable]
    public sealed class Hyperlink : HyperlinkBase
    {
        public const string LocalName = "hLink";

        protected override XName XName => LocalName;

        public Hyperlink()
        {
        }

        public Hyperlink(Hyperlink other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Hyperlink(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private Hyperlink(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

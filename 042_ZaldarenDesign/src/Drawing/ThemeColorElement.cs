/*
 * Common base for theme color transforms: each subclass names its XML element through LocalName
 * and changes a WPF color in place through Apply. The base supplies reading and writing of an XML
 * element with no content, empty serialization hooks, shallow cloning through ObjectCloner, and
 * null-aware equality operators. Its copy, reader and serialization constructors store no state at
 * this level.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal abstract class ThemeColorElement : IThemeColorElement
    {
        public abstract string LocalName { get; }

        public abstract void Apply(ref System.Windows.Media.Color color);

        public XName XName
        {
            // LocalName converts implicitly to an XName with no namespace.
            get { return LocalName; }
        }


        public virtual string InnerText
        {
            get { return string.Empty; }
        }

        protected ThemeColorElement()
        {

        }

        protected ThemeColorElement(
            ThemeColorElement other,
            CopyOptions copyOptions)
        {
        }

        protected ThemeColorElement(
            SerializationInfo info,
            StreamingContext context)
        {
        }

        /// <summary>
        /// Consumes the element the reader is positioned on and ignores its content.
        /// </summary>
        protected ThemeColorElement(XmlReader reader)
        {
            // WriteToXml writes an empty element; the caller's next Read steps past it.
            if (reader.IsEmptyElement)
            {
                return;
            }

            // Steps into the content. Each child is then skipped as a whole subtree, so the first
            // EndElement met is this element's own closing tag, and skipping it leaves the reader
            // on the following node.
            reader.Read();

            // If the input ends before a closing tag is found, the loop simply stops.
            while (!reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.Skip();
                    return;
                }

                reader.Skip();
            }
        }


        public void WriteToXml(XmlWriter writer)
        {
            // Writes LocalName with InnerText as its text; with the default empty InnerText the
            // element has no content.
            writer.WriteElementString(LocalName, InnerText);
        }

        public virtual void GetObjectData(SerializationInfo info,
                                          StreamingContext context)
        {
        }

        public virtual XElement CreateXElement(IXWriter writer, XName name = null)
        {
            // Uses the given name when one is passed and otherwise falls back to XName. At this
            // level the element gets no attributes or content.
            return new XElement(name ?? XName);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public ThemeColorElement Clone()
        {
            // Delegates to ObjectCloner with CopyOptions.ShallowCopy.
            return ObjectCloner.Clone(this, copyOptions: CopyOptions.ShallowCopy);
        }


        /// <summary>
        /// GetHashCode and Equals both fall back to object, so equality is by reference unless a
        /// subclass overrides Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public static bool operator ==(ThemeColorElement left,
                                       IThemeColorElement right)
        {
            // Casting left to object avoids calling this operator recursively. Two nulls compare
            // equal and one null compares unequal; otherwise the virtual Equals decides.
            if (((object)left == null) != (right == null)) return false;
            return ((object)left == null || left.Equals(right));
        }

        public static bool operator !=(ThemeColorElement left,
                                       IThemeColorElement right)
        {
            return !(left == right);
        }
    }
}

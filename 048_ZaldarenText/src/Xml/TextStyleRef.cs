/*
 * Names a text style by a unique key string, stored in XML as a Name attribute. It equals any
 * ITextStyleRef with the same key, including two null keys. The hash comes from the key alone, so
 * equal references hash alike.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.Model;

namespace Zaldaren.Text.Xml
{
    [Serializable]
    public sealed class TextStyleRef : ITextStyleRef, IXmlSerializable, IEquatable<ITextStyleRef>
    {

        #region ITextStyleRef Members

        public string UniqueKey { get; private set; }

        #endregion
        #region Construction

        public TextStyleRef(string uniqueKey)
        {
            UniqueKey = uniqueKey;
        }
        public TextStyleRef(ITextStyleRef that)
        {
            this.UniqueKey = that.UniqueKey;
        }

        public TextStyleRef()
        {
        }

        /// <summary>
        /// The copy options are not consulted; only the key is copied.
        /// </summary>
        public TextStyleRef(TextStyleRef other, CopyOptions copyOptions)
        {
            this.UniqueKey = other.UniqueKey;
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // A missing Name attribute leaves the key null.
            this.UniqueKey = reader.GetAttribute("Name");

            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            else
            {
                // Child content is not read, so only whitespace may come between the start tag and
                // the end tag.
                reader.Read();
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttribute("Name", this.UniqueKey);
        }

        #endregion

        #region IEquatable<ITextStyleRef> Members

        public bool Equals(ITextStyleRef other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // object.Equals returns true when both keys are null and otherwise compares the
            // strings ordinally.
            return object.Equals(other.UniqueKey, this.UniqueKey);
        }

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            return Equals(obj as ITextStyleRef);
        }

        public override int GetHashCode()
        {
            // A null key hashes to 0, which is consistent with Equals treating two null keys as
            // equal.
            return UniqueKey?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return this.UniqueKey;
        }

        #endregion
    }
}

/*
 * Wraps a Text.ListStyle so it can be written to and read from XML. Every IListStyle property,
 * equality and hashing pass through to the inner style, while the bullet picture is also held here
 * as an ImageGlyph so it can be serialized. Wrap turns an IListStyle into this wrapper, and
 * ReadXml builds a fresh inner style from attributes and an optional BulletPicture child. A
 * wrapper from the default constructor has no inner style until ReadXml runs, so its delegating
 * members throw if called before then.
 */
using Zaldaren.Drawing;
using Zaldaren.Model.Text;
using DrawingColor = System.Drawing.Color;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using static System.StringComparison;

namespace Zaldaren.Text.Xml
{
    [Serializable]
    public class ListStyle : IListStyle, IEquatable<IListStyle>, IXmlSerializable
    {
        #region Constants

        private const string ArialFontName = "Arial";
        private const string WingdingsFontName = "Wingdings";

        #endregion

        #region Fields

        private Text.ListStyle inner;
        private ImageGlyph bulletPicture;

        #endregion

        #region Construction

        public ListStyle()
        {

        }

        /// <summary>
        /// Keeps the inner style by reference, but copies its bullet picture into a new ImageGlyph
        /// through the BulletPicture setter.
        /// </summary>
        private ListStyle(Text.ListStyle inner)
        {
            if (inner == null)
            {
                throw new ArgumentNullException("inner");
            }

            this.inner = inner;

            this.BulletPicture = inner.BulletPicture;

        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Each attribute is optional, and a missing one stays null in the new inner style.
            ListType? listType = reader.GetAttributeAsEnum<ListType>("ListType");
            ListTypeFormat? listTypeFormat = reader.GetAttributeAsEnum<ListTypeFormat>("ListTypeFormat");
            int? start = reader.GetAttributeAsInt("Start");
            TextColor? color = reader.GetAttributeAsColor("Color");
            int? size = reader.GetAttributeAsInt("Size");
            char? bulletChar = reader.GetAttributeAsChar("BulletChar");
            string bulletFont = reader.GetAttribute("BulletFont");

            // Rewrites three control-range bullet codes to U+2022 or U+00B7 in Arial, but only
            // when the font matches. For example, U+009E with font "wingdings" becomes U+00B7 with
            // font "Arial". Any other character, or a missing or different font, passes through
            // unchanged.
            switch (bulletChar)
            {
                // This code is rewritten only when the font is Arial, whereas the next two also
                // accept Wingdings.
                case '\u0095':
                    if (ArialFontName.Equals(bulletFont, OrdinalIgnoreCase))
                    {
                        bulletChar = '\u2022';
                        bulletFont = ArialFontName;
                    }

                    break;
                case '\u009F':
                    if (ArialFontName.Equals(bulletFont, OrdinalIgnoreCase) || WingdingsFontName.Equals(bulletFont, OrdinalIgnoreCase))
                    {
                        bulletChar = '\u2022';
                        bulletFont = ArialFontName;
                    }

                    break;
                case '\u009E':
                    if (ArialFontName.Equals(bulletFont, OrdinalIgnoreCase) || WingdingsFontName.Equals(bulletFont, OrdinalIgnoreCase))
                    {
                        bulletChar = '\u00B7';
                        bulletFont = ArialFontName;
                    }

                    break;
            }

            // Replaces any earlier inner style, so ReadXml also completes a default-constructed
            // wrapper.
            this.inner = new Text.ListStyle
            {
                ListType = listType,
                ListTypeFormat = listTypeFormat,
                Start = start,
                Color = color,
                SizePercent = size,
                BulletChar = bulletChar,
                BulletFont = bulletFont
            };

            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.Read();

            // Only a BulletPicture child is read. Anything else stays unconsumed, and
            // ReadEndElement must then meet the closing tag.
            if (reader.IsStartElement("BulletPicture"))
            {
                this.bulletPicture = new ImageGlyph();
                this.bulletPicture.ReadXml(reader);
                // The same ImageGlyph instance is given to the inner style, so both report one
                // picture.
                inner.BulletPicture = this.bulletPicture;
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // These two are passed even when null, while the other attributes are written only
            // when set.
            writer.WriteAttribute("ListType", this.ListType);
            writer.WriteAttribute("ListTypeFormat", this.ListTypeFormat);

            if (this.Start.HasValue)
            {
                writer.WriteAttribute("Start", this.Start);
            }

            if (this.Color.HasValue)
            {
                writer.WriteAttribute("Color", this.Color);
            }

            if (this.SizePercent.HasValue)
            {
                writer.WriteAttribute("Size", this.SizePercent);
            }

            if (this.BulletChar.HasValue)
            {
                writer.WriteAttribute("BulletChar", this.BulletChar);
            }

            if (this.BulletFont != null)
            {
                writer.WriteAttribute("BulletFont", this.BulletFont);
            }

            // Writes the picture held by the wrapper, which may differ from the inner style's
            // picture after the setter has been used.
            if (this.bulletPicture != null)
            {
                writer.WriteStartElement("BulletPicture");
                this.bulletPicture.WriteXml(writer);
                writer.WriteEndElement();
            }

        }

        #endregion

        #region IListStyle Members

        public bool IsNumbered => this.inner.IsNumbered;

        public bool IsPictureBullet => this.inner.IsPictureBullet;

        public bool IsNone => this.inner.IsNone;

        public ListType? ListType => this.inner.ListType;

        public ListTypeFormat? ListTypeFormat => this.inner.ListTypeFormat;

        public int? Start => this.inner.Start;

        public TextColor? Color => this.inner.Color;

        public int? SizePercent => this.inner.SizePercent;

        public float EffectiveSizePercent => this.inner.EffectiveSizePercent;

        public char? BulletChar => this.inner.BulletChar;

        public string BulletFont => this.inner.BulletFont;

        public IImageGlyph BulletPicture
        {
            get => this.bulletPicture;
            // Setting copies the value into a new ImageGlyph but changes only this field; the
            // inner style keeps its own picture.
            set => this.bulletPicture = (value == null ? null : new ImageGlyph(value));
        }

        /// <summary>
        /// Returns the wrapper itself rather than the inner style's explicit properties.
        /// </summary>
        public IListStyle ExplicitProperties => this;

        public ISpan GetMarker(int itemNumber, ISpanStyle firstCharSpanStyle)
        {
            return this.inner.GetMarker(itemNumber, firstCharSpanStyle);
        }

        public void SetStart(int? start)
        {
            this.inner.SetStart(start);
        }

        #endregion

        #region IEquatable<IListStyle> Members

        /// <summary>
        /// Equality and hashing come only from the inner style; the wrapper's bullet picture field
        /// takes no part.
        /// </summary>
        public bool Equals(IListStyle other)
        {
            return this.inner.Equals(other);
        }

        public override bool Equals(object other)
        {
            return this.inner.Equals(other);
        }

        public override int GetHashCode()
        {
            return this.inner.GetHashCode();
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Returns null for null and an existing wrapper as it is, and wraps a Text.ListStyle. Any
        /// other IListStyle implementation throws an ArgumentException.
        /// </summary>
        public static ListStyle Wrap(IListStyle value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is ListStyle wrapper)
            {
                return wrapper;
            }

            if (value is Text.ListStyle concreteValue)
            {
                return new ListStyle(concreteValue);
            }

            throw new ArgumentException("Unrecognized concrete type", "value");
        }

        #endregion

    }

}

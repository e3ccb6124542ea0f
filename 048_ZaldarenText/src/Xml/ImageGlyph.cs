/*
 * Holds an image and its size, and reads and writes them as XML. The size is stored as a Size
 * attribute. The image is stored as base64 text inside the element, converted to and from bytes by
 * the type converter registered for Image. The default constructor leaves both fields empty for
 * ReadXml to fill, and the copying constructor takes both values from any IImageGlyph.
 */
using Zaldaren.Drawing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zaldaren.Text.Xml
{
    /// <summary>
    /// Represents an image glyph.
    /// </summary>
    [Serializable]
    public sealed class ImageGlyph : ImageGlyphBase, IXmlSerializable
    {

        #region Fields

        private Image image;
        private System.Drawing.Size size;

        #endregion

        #region Construction

        public ImageGlyph()
        {
            
        }

        /// <summary>
        /// Copies the reference to that.Image, not the pixels. A null argument throws a
        /// NullReferenceException.
        /// </summary>
        public ImageGlyph(IImageGlyph that)
        {

            this.image = that.Image;
            this.size = that.Size;
        }

        #endregion

        #region IImageGlyph Members

        public override Image Image
        {
            get
            {
                return this.image;
            }
        }

        public override Size Size
        {
            get
            {
                return this.size;
            }
        }

        #endregion
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // When the attribute yields no size, the glyph falls back to Size.Empty.
            this.size = reader.GetAttributeAsSize("Size") ?? System.Drawing.Size.Empty;

            // An empty element carries no image, so the image field keeps its current value, which
            // is null for a new glyph.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.Read();

            // Only a text node is decoded. For any other first child, ReadEndElement must find the
            // closing tag at once.
            if (reader.NodeType == XmlNodeType.Text)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Image));
                // ReadString also returns the newlines written around the data, which is harmless
                // because FromBase64String skips whitespace.
                this.image = (Image)converter.ConvertFrom(Convert.FromBase64String(reader.ReadString()));
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {

            // The size is written even when it is Size.Empty, while the image text is written only
            // when an image is present.
            writer.WriteAttribute("Size", this.Size);

            if (this.Image != null)
            {
                // These newlines only lay out the text and are ignored when the base64 is decoded.
                writer.WriteString("\n");
                TypeConverter converter = TypeDescriptor.GetConverter(this.Image.GetType());
                writer.WriteString(Convert.ToBase64String((byte[])converter.ConvertTo(this.Image, typeof(byte[]))));
                writer.WriteString("\n");
            }
        }

        #endregion

    }
}

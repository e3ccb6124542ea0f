/*
 * Holds a shadow offset and color, copied from any IShadowStyle or read from XML attributes, with
 * an empty offset and a transparent color as defaults. Both values are always written as
 * attributes, and the element carries no child content.
 */
using DrawingColor = System.Drawing.Color;
using SD = System.Drawing;
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.Model.Text;

namespace Zaldaren.Text.Xml
{
    /// <summary>
    /// Represents a shadow style.
    /// </summary>
    [Serializable]
    public sealed class ShadowStyle : ShadowStyleBase, IXmlSerializable
    {

        #region IShadowStyle Members

        public override SizeF Offset { get; set; }

        public override Color Color { get; set; }

        #endregion
        #region Construction

        public ShadowStyle()
        {
            Offset = System.Drawing.SizeF.Empty;
            Color = System.Drawing.Color.Transparent;
        }

        public ShadowStyle(IShadowStyle that)
        {

            this.Offset = that.Offset;
            this.Color = that.Color;
        }

        #endregion
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            this.Offset = reader.GetAttributeAsSizeF("Offset") ?? System.Drawing.SizeF.Empty;
            // A missing Color attribute gives Transparent, and only the Color part of the parsed
            // TextColor is kept.
            this.Color = (reader.GetAttributeAsColor("Color") ?? new TextColor(System.Drawing.Color.Transparent)).Color;

            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            // Steps into a non-empty element and reads its end tag straight away. Any child other
            // than whitespace makes ReadEndElement throw.
            reader.Read();
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {

            writer.WriteAttribute("Offset", this.Offset);
            writer.WriteAttribute("Color", this.Color);

        }

        #endregion

    }
}

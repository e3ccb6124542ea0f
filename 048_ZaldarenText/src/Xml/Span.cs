/*
 * Pairs a text string with a SpanStyle for XML. The text goes in a Text attribute, and a style
 * that differs from SpanStyles.None goes in a Style child element. Either field may be null, in
 * which case the Text and Style properties return an empty string and SpanStyles.None.
 */
using DrawingColor = System.Drawing.Color;
using SD = System.Drawing;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zaldaren.Text.Xml
{
    /// <summary>
    /// Represents a text span.
    /// </summary>
    [Serializable]
    public class Span : SpanBase, IXmlSerializable
    {
        #region Fields

        public SpanStyle style;
        public string text;

        #endregion

        #region Construction

        public Span()
        {

        }

        public Span(ISpan that)
        {

            // Copies only the source style's explicit properties, so values it inherits are not
            // stored.
            this.style = new SpanStyle(that.Style.ExplicitProperties);
            this.text = that.Text;

        }

        public Span(string text, ISpanStyle style)
        {

            // A null style is stored as a copy of SpanStyles.None, so this constructor never
            // leaves the field null.
            this.style = new SpanStyle(style ?? SpanStyles.None);
            this.text = text;

        }

        #endregion
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            this.text = reader.GetAttributeAsString("Text");

            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.Read();

            // MoveToContent skips whitespace before the check. Without a Style child, the style
            // field stays null.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.IsStartElement("Style"))
            {

                this.style = new SpanStyle();
                this.style.ReadXml(reader);

            }

            reader.ReadEndElement();

        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttribute("Text", this.text);

            // A style equal to SpanStyles.None is omitted. Reading it back leaves the field null,
            // which the Style property maps back to None.
            if (this.style != null && !Equals(this.style, SpanStyles.None))
            {
                writer.WriteStartElement("Style");
                style.WriteXml(writer);
                writer.WriteEndElement();
            }

        }

        #endregion

        #region ISpan Members

        public override ISpanStyle Style => this.style ?? SpanStyles.None;

        public override string Text => this.text ?? string.Empty;

        #endregion
    }
}

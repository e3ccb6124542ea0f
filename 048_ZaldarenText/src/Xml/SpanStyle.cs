using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using DrawingColor = System.Drawing.Color;

namespace Zaldaren.Text.Xml
{
    /// <summary>
    /// Represents a span style.
    /// </summary>
    [Serializable]
    public sealed class SpanStyle : SpanStyleBase, IXmlSerializable
    {

        #region Constants

        public const string ForegroundColorAttributeName = "ForegroundColor";
        public const string BackgroundColorAttributeName = "BackgroundColor";
        public const string UnderlineColorAttributeName = "UnderlineColor";

        public const string IsFontBoldAttributeName = "FontIsBold";
        public const string IsFontItalicAttributeName = "FontIsItalic";
        public const string IsFontUnderlineAttributeName = "FontIsUnderline";

        #endregion
        #region Fields

        private ImageGlyph image;
        private ShadowStyle shadow;

        #endregion
        #region Construction

        public SpanStyle()
        {

        }

        /// <summary>
        /// This copies every property except TextStyleFactory and ThemeTextStyleFactory. The Shadow
        /// and Image setters store copies rather than the given objects.
        /// </summary>
        public SpanStyle(ISpanStyle that)
        {

            // Font attributes
            this.FontFamily = that.FontFamily;
            this.FontSize = that.FontSize;
            this.FontIsBold = that.FontIsBold;
            this.FontIsItalic = that.FontIsItalic;
            this.FontIsUnderline = that.FontIsUnderline;
            this.FontIsStrikeout = that.FontIsStrikeout;
            this.UnderlineStyle = that.UnderlineStyle;

            // Visual effects attributes
            this.ForegroundColor = that.ForegroundColor;
            this.BackgroundColor = that.BackgroundColor;
            this.UnderlineColor = that.UnderlineColor;

            // Miscellanea attributes.
            this.Shadow = that.Shadow;
            this.Elevation = that.Elevation;
            this.Spacing = that.Spacing;
            this.IgnoreKerningTable = that.IgnoreKerningTable;
            this.DisplayCase = that.DisplayCase;
            this.LanguageId = that.LanguageId;
            this.LinkId = that.LinkId;
            this.Image = that.Image;
            this.WavyUnderlineColor = that.WavyUnderlineColor;
            this.LinkColor = that.LinkColor;
            this.VariableName = that.VariableName;
            this.BoxedLightColor = that.BoxedLightColor;
            this.BoxedDarkColor = that.BoxedDarkColor;
            this.BoxedStyle = that.BoxedStyle;
            this.TextStyle = that.TextStyle;

        }

        #endregion
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// WavyUnderlineColor and TextStyle are not read from XML, so after loading they stay null.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {

            // Font attributes
            this.FontFamily = reader.GetAttributeAsString("FontFamily");
            this.FontSize = reader.GetAttributeAsFloat("FontSize");
            this.FontIsBold = reader.GetAttributeAsBool(IsFontBoldAttributeName);
            this.FontIsItalic = reader.GetAttributeAsBool(IsFontItalicAttributeName);
            this.FontIsUnderline = reader.GetAttributeAsBool(IsFontUnderlineAttributeName);
            this.FontIsStrikeout = reader.GetAttributeAsBool("FontIsStrikeout");
            this.UnderlineStyle = reader.GetAttributeAsEnum<TextUnderlineStyle>("UnderlineStyle");

            // Visual effects attributes
            this.ForegroundColor = reader.GetAttributeAsColor(ForegroundColorAttributeName);
            this.BackgroundColor = reader.GetAttributeAsColor(BackgroundColorAttributeName);
            this.UnderlineColor = reader.GetAttributeAsColor(UnderlineColorAttributeName);

            // Miscellanea attributes
            this.Elevation = reader.GetAttributeAsEnum<Elevation>("Elevation");
            this.Spacing = reader.GetAttributeAsFloat("Spacing");
            this.IgnoreKerningTable = reader.GetAttributeAsBool("IgnoreKerningTable");
            this.DisplayCase = reader.GetAttributeAsEnum<TextCase>("DisplayCase");
            this.LanguageId = reader.GetAttributeAsInt("LanguageId");
            this.LinkId = reader.GetAttributeAsGuid("LinkId");
            this.LinkColor = reader.GetAttributeAsColor("LinkColor");
            this.VariableName = reader.GetAttributeAsString("VariableName");
            this.BoxedLightColor = reader.GetAttributeAsColor("BoxedLightColor");
            this.BoxedDarkColor = reader.GetAttributeAsColor("BoxedDarkColor");
            this.BoxedStyle = reader.GetAttributeAsEnum<BoxedStyle>("BoxedStyle");

            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.Read();

            // Find out what the next node is and read it accordingly.
            if (reader.IsStartElement("Shadow"))
            {
                // Read the immediate child element. This is just one instruction.
                this.shadow = new ShadowStyle();
                this.shadow.ReadXml(reader);
            }

            if (reader.IsStartElement("Image"))
            {
                // Read the immediate child element. This is just one instruction.            
                this.image = new ImageGlyph();
                this.image.ReadXml(reader);
            }

            reader.ReadEndElement();

        }

        /// <summary>
        /// The attribute names and the order of the child elements must match ReadXml. Every
        /// attribute is passed to WriteAttribute, even when its value is null. WavyUnderlineColor
        /// and TextStyle are not written.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Font attributes
            writer.WriteAttribute("FontFamily", this.FontFamily);
            writer.WriteAttribute("FontSize", this.FontSize);
            writer.WriteAttribute(IsFontBoldAttributeName, this.FontIsBold);
            writer.WriteAttribute(IsFontItalicAttributeName, this.FontIsItalic);
            writer.WriteAttribute(IsFontUnderlineAttributeName, this.FontIsUnderline);
            writer.WriteAttribute("FontIsStrikeout", this.FontIsStrikeout);
            writer.WriteAttribute("UnderlineStyle", this.UnderlineStyle);

            // Visual effects attributes
            writer.WriteAttribute(ForegroundColorAttributeName, this.ForegroundColor);
            writer.WriteAttribute(BackgroundColorAttributeName, this.BackgroundColor);
            writer.WriteAttribute(UnderlineColorAttributeName, this.UnderlineColor);

            // Miscellanea attributes
            writer.WriteAttribute("Elevation", this.Elevation);
            writer.WriteAttribute("Spacing", this.Spacing);
            writer.WriteAttribute("IgnoreKerningTable", this.IgnoreKerningTable);
            writer.WriteAttribute("DisplayCase", this.DisplayCase);
            writer.WriteAttribute("LanguageId", this.LanguageId);
            writer.WriteAttribute("LinkId", this.LinkId);
            writer.WriteAttribute("LinkColor", this.LinkColor);
            writer.WriteAttribute("VariableName", this.VariableName);
            writer.WriteAttribute("BoxedLightColor", this.BoxedLightColor);
            writer.WriteAttribute("BoxedDarkColor", this.BoxedDarkColor);
            writer.WriteAttribute("BoxedStyle", this.BoxedStyle);

            // The Shadow getter returns the shadow field, so this check guards the direct use of
            // shadow below.
            if (Shadow != null)
            {
                writer.WriteStartElement("Shadow");
                shadow.WriteXml(writer);
                writer.WriteEndElement();
            }

            if (image != null)
            {
                writer.WriteStartElement("Image");
                image.WriteXml(writer);
                writer.WriteEndElement();
            }

        }

        #endregion

        #region ISpanStyle Members

        #region Font attributes

        /// <summary>
        /// Gets or sets the preferred font family to use when formatting this Span.
        /// </summary>
        /// <value>Null means that the property hasn't been explicitly set.</value>
        public override string FontFamily { get; set; }

        /// <summary>
        /// Gets or sets whether this Span should be formatted with a font size different than that of its Slide's default span style. 
        /// </summary>
        /// <value>Null means that the property hasn't been explicitly set.</value>
        public override float? FontSize { get; set; }

        /// <summary>
        /// Gets or sets whether this Span should be formatted with a bold font.
        /// </summary>
        /// <value>Null means that the property hasn't been explicitly set.</value>
        public override bool? FontIsBold { get; set; }

        /// <summary>
        /// Gets or sets whether this Span should be formatted with an italic font.
        /// </summary>
        /// <value>Null means that the property hasn't been explicitly set.</value>
        public override bool? FontIsItalic { get; set; }

        /// <summary>
        /// Gets or sets whether this Span should be formatted with underline.
        /// </summary>
        /// <value>Null means that the property hasn't been explicitly set.</value>
        public override bool? FontIsUnderline { get; set; }

        /// <summary>
        /// Gets or sets whether this Span should be formatted with strikethrough.
        /// </summary>
        /// <value>Null means that the property hasn't been explicitly set.</value>
        public override bool? FontIsStrikeout { get; set; }

        public override TextUnderlineStyle? UnderlineStyle { get; set; }

        #endregion
        #region Graphical realization attributes

        /// <summary>
        /// Gets or sets the foreground color of the Span.
        /// </summary>
        /// <value>Null means that the property hasn't been explicitly set.</value>
        public override TextColor? ForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the background color of the Span.
        /// </summary>
        /// <value>Null means that the property hasn't been explicitly set.</value>
        public override TextColor? BackgroundColor { get; set; }

        public override TextColor? UnderlineColor { get; set; }

        /// <summary>
        /// Gets or sets the color to use for formatting when this span is a link to a web page.
        /// </summary>
        public override TextColor? LinkColor { get; set; }

        /// <summary>
        /// Gets the shadow style, or null if none is set.
        /// Sets a copy of the given shadow style, or null if the value is null.
        /// </summary>
        public override IShadowStyle Shadow
        {
            get => shadow;
            set => shadow = value != null ? new ShadowStyle(value) : null;
        }

        public override Elevation? Elevation { get; set; }

        public override float? Spacing { get; set; }

        public override bool? IgnoreKerningTable { get; set; }

        public override TextCase? DisplayCase { get; set; }

        public override int? LanguageId { get; set; }

        public override Guid? LinkId { get; set; }

        /// <summary>
        /// This stores an ImageGlyph copy, for the same reason as Shadow.
        /// </summary>
        public override IImageGlyph Image
        {
            get => image;
            set => image = value == null ? null : new ImageGlyph(value);
        }

        public override DrawingColor? WavyUnderlineColor { get; set; }

        public override ITextStyleRef TextStyle { get; set; }

        public override ITextStyleFactory TextStyleFactory { get; set; }

        public override IThemeTextStyleFactory ThemeTextStyleFactory { get; set; }

        public override ISpanStyle ExplicitProperties => this;

        /// <summary>
        /// This type only carries explicit values for serialization. Operations that reset
        /// formatting are not supported and throw.
        /// </summary>
        public override void ResetMatchingProperties(ISpanStyle spanStyle)
        {
            throw new NotSupportedException();
        }

        public override void ResetMatchingProperties(ITextStyleSpanStyle textStyleSpanStyle)
        {
            throw new NotSupportedException();
        }

        public override void ResetFormatting(bool preserveFont)
        {
            throw new NotSupportedException();
        }

        public override string VariableName { get; set; }
        public override TextColor? BoxedLightColor { get; set; }
        public override TextColor? BoxedDarkColor { get; set; }
        public override BoxedStyle? BoxedStyle { get; set; }

        #endregion

        #endregion

    }
}

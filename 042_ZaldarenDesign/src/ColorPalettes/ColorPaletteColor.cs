/*
 * Wraps a Color so XmlSerializer stores it as one Value attribute in HTML form, since the Color
 * property itself is ignored by XML serialization.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace Zaldaren.Design.ColorPalettes
{
    /// <summary>
    /// Wrapper class for custom serialization.
    /// </summary>
    [XmlType(TypeName = "Color")]
    public sealed class ColorPaletteColor
    {
        [XmlAttribute]
        public string Value
        {
            // ToHtml drops alpha and writes hex for unnamed colors, so FromArgb(192, 0, 0) becomes
            // "#C00000".
            get => ColorTranslator.ToHtml(this.Color);
            set => this.Color = ColorTranslator.FromHtml(value);
        }

        [XmlIgnore]
        public Color Color
        {
            get;
            private set;
        }

        public ColorPaletteColor(Color color)
        {
            this.Color = color;
        }

        public ColorPaletteColor()
        {
            //needed for deserialize
        }
    }
}

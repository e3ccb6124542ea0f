using System.Drawing;
using System.Globalization;
using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Writes a colour as an attribute of hex digits (RRGGBB, or AARRGGBB when it is not opaque)
    /// and reads it back.
    /// </summary>
    public static class ColorXAttributeExtensions
    {
        public static XAttribute ToRgbXAttribute(this Color color, XName name)
        {
            var value = color.A == 255
                ? (color.ToArgb() & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture)
                : color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
            return new XAttribute(name, value);
        }

        /// <summary>A missing attribute reads as Color.Empty.</summary>
        public static Color ToColor(this XAttribute attribute)
        {
            if (attribute == null || string.IsNullOrEmpty(attribute.Value))
            {
                return Color.Empty;
            }

            var digits = attribute.Value.TrimStart('#');
            var argb = int.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return digits.Length <= 6 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
        }
    }
}

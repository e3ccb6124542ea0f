/*
 * Wraps a System.Drawing.Color as a simple value stored as hex text. GetText writes eight digits
 * in alpha, red, green, blue order, and Parse reads them back, or reads six digits as an opaque
 * color, so written values round-trip with alpha intact. Implicit conversions connect it with
 * Color, string and XAttribute.
 */
using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.Design.Shapes
{
    [DebuggerDisplay("{InnerText}")]
    public sealed class ShapeColorKeyValue : SimpleValue<Color>
    {
        private ShapeColorKeyValue()
        {
        }

        public ShapeColorKeyValue(Color value) : base(value)
        {
        }

        public ShapeColorKeyValue(ShapeColorKeyValue source) : base(source)
        {
        }

        public ShapeColorKeyValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator Color(ShapeColorKeyValue value)
        {
            // Converting null to Color throws, whereas the string conversion below returns null.
            if (value == null)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }
            return value.Value;
        }

        private static string ColorToArgbColorModelHex(Color color)
        {
            if (color.IsEmpty)
            {
                return string.Empty;
            }
            // For example, alpha 255, red 16, green 32 and blue 48 give "FF102030", while an empty
            // color gives empty text.
            return String.Format("{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        private static Color RgbColorModelHexToColor(string rgbHex)
        {
            if (string.IsNullOrEmpty(rgbHex))
            {
                return Color.Empty;
            }
            // With more than six characters, the first pair is read as alpha, so "FF102030" gives
            // A 255, R 16, G 32, B 48. Otherwise the three-argument FromArgb builds an opaque
            // color. Non-hex characters make Convert.ToInt32 throw.
            if (rgbHex.Length > 6)
            {
                return Color.FromArgb(Convert.ToInt32(rgbHex.Substring(0, 2), 16), Convert.ToInt32(rgbHex.Substring(2, 2), 16), Convert.ToInt32(rgbHex.Substring(4, 2), 16), Convert.ToInt32(rgbHex.Substring(6, 2), 16));
            }
            return Color.FromArgb(Convert.ToInt32(rgbHex.Substring(0, 2), 16), Convert.ToInt32(rgbHex.Substring(2, 2), 16), Convert.ToInt32(rgbHex.Substring(4, 2), 16));
        }

        public static implicit operator ShapeColorKeyValue(Color value)
        {
            return new ShapeColorKeyValue(value);
        }

        public static implicit operator ShapeColorKeyValue(XAttribute attribute)
        {
            return new ShapeColorKeyValue(attribute);
        }

        public static implicit operator string(ShapeColorKeyValue value)
        {
            if (value == null)
            {
                return null;
            }
            return value.InnerText;
        }

        /// <summary>
        /// Only null skips parsing, so empty text is still parsed and yields Color.Empty.
        /// </summary>
        private protected override bool ShouldParse(string value) => value != null;

        private protected override string GetText(Color input) => ColorToArgbColorModelHex(input);

        private protected override Color Parse(string input) => RgbColorModelHexToColor(input);

        private protected override SimpleType CloneImpl()
        {
            return new ShapeColorKeyValue(Value);
        }
    }
}

using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A color written as ARGB hex, such as "FF3366CC"; six digits are read as RGB with full alpha.
    /// </summary>
    public sealed class ColorValue : SimpleValue<Color>
    {
        public ColorValue()
        {
        }

        public ColorValue(Color value) : base(value)
        {
        }

        public ColorValue(Color? value) : base(value)
        {
        }

        public ColorValue(ColorValue source) : base(source)
        {
        }

        public ColorValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator ColorValue(Color value) => new ColorValue(value);

        public static implicit operator ColorValue(Color? value) => new ColorValue(value);

        /// <summary>
        /// A null or empty value cannot become a Color, so the conversion throws.
        /// </summary>
        public static implicit operator Color(ColorValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(Color input) => string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}{3:X2}", input.A, input.R, input.G, input.B);

        private protected override Color Parse(string input) => Color.FromArgb(input.Length > 6 ? int.Parse(input, NumberStyles.HexNumber, CultureInfo.InvariantCulture) : unchecked((int)0xFF000000) | int.Parse(input, NumberStyles.HexNumber, CultureInfo.InvariantCulture));

        private protected override SimpleType CloneImpl() => new ColorValue(this);
    }
}

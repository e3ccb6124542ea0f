using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A color written as RGB hex, such as "3366CC"; an empty color is written as empty text and read back as Color.Empty.
    /// </summary>
    public sealed class RgbColorValue : SimpleValue<Color>
    {
        public RgbColorValue()
        {
        }

        public RgbColorValue(Color value) : base(value)
        {
        }

        public RgbColorValue(Color? value) : base(value)
        {
        }

        public RgbColorValue(RgbColorValue source) : base(source)
        {
        }

        public RgbColorValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator RgbColorValue(Color value) => new RgbColorValue(value);

        public static implicit operator RgbColorValue(Color? value) => new RgbColorValue(value);

        /// <summary>
        /// A null or empty value cannot become a Color, so the conversion throws.
        /// </summary>
        public static implicit operator Color(RgbColorValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        /// <summary>
        /// Empty text is a value here (Color.Empty); only a missing text is no value.
        /// </summary>
        private protected override bool ShouldParse(string value) => value != null;

        private protected override string GetText(Color input) => (input.IsEmpty ? string.Empty : string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", input.R, input.G, input.B));

        private protected override Color Parse(string input) => (input.Length == 0 ? Color.Empty : Color.FromArgb(unchecked((int)0xFF000000) | int.Parse(input, NumberStyles.HexNumber, CultureInfo.InvariantCulture)));

        private protected override SimpleType CloneImpl() => new RgbColorValue(this);
    }
}

using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A double in invariant text form.
    /// </summary>
    public sealed class DoubleValue : SimpleValue<double>
    {
        public DoubleValue()
        {
        }

        public DoubleValue(double value) : base(value)
        {
        }

        public DoubleValue(double? value) : base(value)
        {
        }

        public DoubleValue(DoubleValue source) : base(source)
        {
        }

        public DoubleValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator DoubleValue(double value) => new DoubleValue(value);

        public static implicit operator DoubleValue(double? value) => new DoubleValue(value);

        /// <summary>
        /// A null or empty value cannot become a double, so the conversion throws.
        /// </summary>
        public static implicit operator double(DoubleValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(double input) => XmlConvert.ToString(input);

        private protected override double Parse(string input) => XmlConvert.ToDouble(input);

        private protected override SimpleType CloneImpl() => new DoubleValue(this);
    }
}

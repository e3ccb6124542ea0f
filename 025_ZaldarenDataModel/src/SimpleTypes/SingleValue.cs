using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A float in invariant text form ("INF", "-INF" and "NaN" included).
    /// </summary>
    public sealed class SingleValue : SimpleValue<float>
    {
        public SingleValue()
        {
        }

        public SingleValue(float value) : base(value)
        {
        }

        public SingleValue(float? value) : base(value)
        {
        }

        public SingleValue(SingleValue source) : base(source)
        {
        }

        public SingleValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator SingleValue(float value) => new SingleValue(value);

        public static implicit operator SingleValue(float? value) => new SingleValue(value);

        /// <summary>
        /// A null or empty value cannot become a float, so the conversion throws.
        /// </summary>
        public static implicit operator float(SingleValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(float input) => XmlConvert.ToString(input);

        private protected override float Parse(string input) => XmlConvert.ToSingle(input);

        private protected override SimpleType CloneImpl() => new SingleValue(this);
    }
}

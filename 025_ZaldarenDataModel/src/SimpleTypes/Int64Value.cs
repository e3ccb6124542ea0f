using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A 64-bit integer in invariant text form.
    /// </summary>
    public sealed class Int64Value : SimpleValue<long>
    {
        public Int64Value()
        {
        }

        public Int64Value(long value) : base(value)
        {
        }

        public Int64Value(long? value) : base(value)
        {
        }

        public Int64Value(Int64Value source) : base(source)
        {
        }

        public Int64Value(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator Int64Value(long value) => new Int64Value(value);

        public static implicit operator Int64Value(long? value) => new Int64Value(value);

        /// <summary>
        /// A null or empty value cannot become a long, so the conversion throws.
        /// </summary>
        public static implicit operator long(Int64Value value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(long input) => XmlConvert.ToString(input);

        private protected override long Parse(string input) => XmlConvert.ToInt64(input);

        private protected override SimpleType CloneImpl() => new Int64Value(this);
    }
}

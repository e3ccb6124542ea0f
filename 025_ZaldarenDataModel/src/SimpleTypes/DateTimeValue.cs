using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A date and time in ISO 8601 form, keeping its kind.
    /// </summary>
    public sealed class DateTimeValue : SimpleValue<DateTime>
    {
        public DateTimeValue()
        {
        }

        public DateTimeValue(DateTime value) : base(value)
        {
        }

        public DateTimeValue(DateTime? value) : base(value)
        {
        }

        public DateTimeValue(DateTimeValue source) : base(source)
        {
        }

        public DateTimeValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator DateTimeValue(DateTime value) => new DateTimeValue(value);

        public static implicit operator DateTimeValue(DateTime? value) => new DateTimeValue(value);

        /// <summary>
        /// A null or empty value cannot become a DateTime, so the conversion throws.
        /// </summary>
        public static implicit operator DateTime(DateTimeValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(DateTime input) => XmlConvert.ToString(input, XmlDateTimeSerializationMode.RoundtripKind);

        private protected override DateTime Parse(string input) => XmlConvert.ToDateTime(input, XmlDateTimeSerializationMode.RoundtripKind);

        private protected override SimpleType CloneImpl() => new DateTimeValue(this);
    }
}

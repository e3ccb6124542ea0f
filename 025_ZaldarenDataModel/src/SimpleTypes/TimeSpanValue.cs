using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A time span in the invariant "c" form, such as "00:00:05.5000000".
    /// </summary>
    public sealed class TimeSpanValue : SimpleValue<TimeSpan>
    {
        public TimeSpanValue()
        {
        }

        public TimeSpanValue(TimeSpan value) : base(value)
        {
        }

        public TimeSpanValue(TimeSpan? value) : base(value)
        {
        }

        public TimeSpanValue(TimeSpanValue source) : base(source)
        {
        }

        public TimeSpanValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator TimeSpanValue(TimeSpan value) => new TimeSpanValue(value);

        public static implicit operator TimeSpanValue(TimeSpan? value) => new TimeSpanValue(value);

        /// <summary>
        /// A null or empty value cannot become a TimeSpan, so the conversion throws.
        /// </summary>
        public static implicit operator TimeSpan(TimeSpanValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(TimeSpan input) => input.ToString("c", CultureInfo.InvariantCulture);

        private protected override TimeSpan Parse(string input) => TimeSpan.Parse(input, CultureInfo.InvariantCulture);

        private protected override SimpleType CloneImpl() => new TimeSpanValue(this);
    }
}

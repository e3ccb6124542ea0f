using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A boolean written as "True" or "False", as bool.ToString gives it; any case is read.
    /// </summary>
    public sealed class EnumBooleanValue : SimpleValue<bool>
    {
        public EnumBooleanValue()
        {
        }

        public EnumBooleanValue(bool value) : base(value)
        {
        }

        public EnumBooleanValue(bool? value) : base(value)
        {
        }

        public EnumBooleanValue(EnumBooleanValue source) : base(source)
        {
        }

        public EnumBooleanValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator EnumBooleanValue(bool value) => new EnumBooleanValue(value);

        public static implicit operator EnumBooleanValue(bool? value) => new EnumBooleanValue(value);

        /// <summary>
        /// A null or empty value cannot become a bool, so the conversion throws.
        /// </summary>
        public static implicit operator bool(EnumBooleanValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(bool input) => input.ToString(CultureInfo.InvariantCulture);

        private protected override bool Parse(string input) => bool.Parse(input);

        private protected override SimpleType CloneImpl() => new EnumBooleanValue(this);
    }
}

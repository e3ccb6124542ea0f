using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// Text "true" or "false"; "1" and "0" are read as well.
    /// </summary>
    public sealed class BooleanValue : SimpleValue<bool>
    {
        public BooleanValue()
        {
        }

        public BooleanValue(bool value) : base(value)
        {
        }

        public BooleanValue(bool? value) : base(value)
        {
        }

        public BooleanValue(BooleanValue source) : base(source)
        {
        }

        public BooleanValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator BooleanValue(bool value) => new BooleanValue(value);

        public static implicit operator BooleanValue(bool? value) => new BooleanValue(value);

        /// <summary>
        /// A null or empty value cannot become a bool, so the conversion throws.
        /// </summary>
        public static implicit operator bool(BooleanValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(bool input) => XmlConvert.ToString(input);

        private protected override bool Parse(string input) => XmlConvert.ToBoolean(input);

        private protected override SimpleType CloneImpl() => new BooleanValue(this);
    }
}

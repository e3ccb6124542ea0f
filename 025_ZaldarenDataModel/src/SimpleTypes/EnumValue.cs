using System;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// An enum attribute value, written under the member's [XmlEnum] name (see EnumValueParser).
    /// </summary>
    public class EnumValue<T> : SimpleValue<T> where T : struct
    {
        public EnumValue()
        {
        }

        public EnumValue(T value) : base(value)
        {
        }

        public EnumValue(T? value) : base(value)
        {
        }

        public EnumValue(EnumValue<T> source) : base(source)
        {
        }

        public EnumValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator EnumValue<T>(T value) => new EnumValue<T>(value);

        public static implicit operator EnumValue<T>(T? value) => new EnumValue<T>(value);

        /// <summary>
        /// A null or empty value cannot become an enum member, so the conversion throws.
        /// </summary>
        public static implicit operator T(EnumValue<T> value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(T input) => EnumValueParser.ToText(typeof(T), input);

        private protected override T Parse(string input) => (T)EnumValueParser.Parse(typeof(T), input);

        private protected override SimpleType CloneImpl() => new EnumValue<T>(this);
    }
}

using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// An unsigned 64-bit integer in invariant text form.
    /// </summary>
    public sealed class UInt64Value : SimpleValue<ulong>
    {
        public UInt64Value()
        {
        }

        public UInt64Value(ulong value) : base(value)
        {
        }

        public UInt64Value(ulong? value) : base(value)
        {
        }

        public UInt64Value(UInt64Value source) : base(source)
        {
        }

        public UInt64Value(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator UInt64Value(ulong value) => new UInt64Value(value);

        public static implicit operator UInt64Value(ulong? value) => new UInt64Value(value);

        /// <summary>
        /// A null or empty value cannot become a ulong, so the conversion throws.
        /// </summary>
        public static implicit operator ulong(UInt64Value value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(ulong input) => XmlConvert.ToString(input);

        private protected override ulong Parse(string input) => XmlConvert.ToUInt64(input);

        private protected override SimpleType CloneImpl() => new UInt64Value(this);
    }
}

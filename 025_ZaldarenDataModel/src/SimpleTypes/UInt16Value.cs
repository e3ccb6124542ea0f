using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// An unsigned 16-bit integer in invariant text form.
    /// </summary>
    public sealed class UInt16Value : SimpleValue<ushort>
    {
        public UInt16Value()
        {
        }

        public UInt16Value(ushort value) : base(value)
        {
        }

        public UInt16Value(ushort? value) : base(value)
        {
        }

        public UInt16Value(UInt16Value source) : base(source)
        {
        }

        public UInt16Value(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator UInt16Value(ushort value) => new UInt16Value(value);

        public static implicit operator UInt16Value(ushort? value) => new UInt16Value(value);

        /// <summary>
        /// A null or empty value cannot become a ushort, so the conversion throws.
        /// </summary>
        public static implicit operator ushort(UInt16Value value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(ushort input) => XmlConvert.ToString(input);

        private protected override ushort Parse(string input) => XmlConvert.ToUInt16(input);

        private protected override SimpleType CloneImpl() => new UInt16Value(this);
    }
}

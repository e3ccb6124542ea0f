using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// An unsigned 32-bit integer in invariant text form.
    /// </summary>
    public sealed class UInt32Value : SimpleValue<uint>
    {
        public UInt32Value()
        {
        }

        public UInt32Value(uint value) : base(value)
        {
        }

        public UInt32Value(uint? value) : base(value)
        {
        }

        public UInt32Value(UInt32Value source) : base(source)
        {
        }

        public UInt32Value(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator UInt32Value(uint value) => new UInt32Value(value);

        public static implicit operator UInt32Value(uint? value) => new UInt32Value(value);

        /// <summary>
        /// A null or empty value cannot become a uint, so the conversion throws.
        /// </summary>
        public static implicit operator uint(UInt32Value value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(uint input) => XmlConvert.ToString(input);

        private protected override uint Parse(string input) => XmlConvert.ToUInt32(input);

        private protected override SimpleType CloneImpl() => new UInt32Value(this);
    }
}

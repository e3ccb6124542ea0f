using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A 32-bit integer in invariant text form.
    /// </summary>
    public sealed class Int32Value : SimpleValue<int>
    {
        public Int32Value()
        {
        }

        public Int32Value(int value) : base(value)
        {
        }

        public Int32Value(int? value) : base(value)
        {
        }

        public Int32Value(Int32Value source) : base(source)
        {
        }

        public Int32Value(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator Int32Value(int value) => new Int32Value(value);

        public static implicit operator Int32Value(int? value) => new Int32Value(value);

        /// <summary>
        /// A null or empty value cannot become a int, so the conversion throws.
        /// </summary>
        public static implicit operator int(Int32Value value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        private protected override string GetText(int input) => XmlConvert.ToString(input);

        private protected override int Parse(string input) => XmlConvert.ToInt32(input);

        private protected override SimpleType CloneImpl() => new Int32Value(this);
    }
}

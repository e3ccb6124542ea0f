using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A Guid in its plain hyphenated form; any Guid text form is read.
    /// </summary>
    public sealed class GuidValue : SimpleValue<Guid>
    {
        public GuidValue()
        {
        }

        public GuidValue(Guid value) : base(value)
        {
        }

        public GuidValue(Guid? value) : base(value)
        {
        }

        public GuidValue(GuidValue source) : base(source)
        {
        }

        public GuidValue(XAttribute attribute) : base(attribute)
        {
        }

        public static implicit operator GuidValue(Guid value) => new GuidValue(value);

        public static implicit operator GuidValue(Guid? value) => new GuidValue(value);

        /// <summary>
        /// A null or empty value cannot become a Guid, so the conversion throws.
        /// </summary>
        public static implicit operator Guid(GuidValue value)
        {
            if (value == null || !value.HasValue)
            {
                throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
            }

            return value.Value;
        }

        /// <summary>
        /// An optional Guid attribute is written only when it is not Guid.Empty.
        /// </summary>
        internal override bool IsWriteable(bool required) => required || (this.HasValue && this.Value != Guid.Empty);

        private protected override string GetText(Guid input) => input.ToString();

        private protected override Guid Parse(string input) => new Guid(input);

        private protected override SimpleType CloneImpl() => new GuidValue(this);
    }
}

using System;
using System.Diagnostics;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// Base of the attribute values: each holds the text written to the XML and, for typed values,
    /// the parsed value.
    /// </summary>
    [DebuggerDisplay("{InnerText}")]
    public abstract class SimpleType : ICloneable
    {
        private protected SimpleType()
        {
        }

        private protected SimpleType(SimpleType source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            this.InnerText = source.InnerText;
        }

        /// <summary>
        /// The text form as written to the XML; null when there is no value.
        /// </summary>
        public abstract string InnerText { get; set; }

        public abstract bool HasValue { get; }

        /// <summary>
        /// A required attribute (or any attribute not written to a file) is written whenever it has
        /// a value; an optional one only when its value says something.
        /// </summary>
        internal virtual bool IsWriteable(bool required) => required || this.HasValue;

        public object Clone() => this.CloneImpl();

        private protected abstract SimpleType CloneImpl();

        public override string ToString() => this.InnerText;

        public static explicit operator string(SimpleType value) => value?.InnerText;
    }
}

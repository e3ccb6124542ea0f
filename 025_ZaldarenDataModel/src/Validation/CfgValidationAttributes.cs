/*
 * Two property validation attributes. IgnoreAttribute reuses DefaultValueAttribute's constructors
 * to carry a value, or keeps a Func<bool>. ValidateAttribute only rejects a missing tag.
 */
using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Validation
{
    /// <summary>
    /// AllowMultiple lets one property carry several ignore values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class IgnoreAttribute : DefaultValueAttribute
    {
        public IgnoreAttribute(Type type, string value)
            : base(type, value)
        {
        }

        public IgnoreAttribute(char value) : base(value)
        {
        }
        public IgnoreAttribute(byte value) : base(value)
        {
        }

        public IgnoreAttribute(short value) : base(value)
        {
        }

        public IgnoreAttribute(int value) : base(value)
        {
        }

        public IgnoreAttribute(long value) : base(value)
        {
        }

        public IgnoreAttribute(float value) : base(value)
        {
        }

        public IgnoreAttribute(double value) : base(value)
        {
        }

        public IgnoreAttribute(bool value) : base(value)
        {
        }

        public IgnoreAttribute(string value) : base(value)
        {
        }

        public IgnoreAttribute(object value) : base(value)
        {
        }

        private Func<bool> validateFunc;

        /// <summary>
        /// The cast sets the base value to a null string; the function is kept in validateFunc
        /// instead.
        /// </summary>
        public IgnoreAttribute(Func<bool> func)
            : base((string)null)
        {
            this.validateFunc = func;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ValidateAttribute : System.Attribute
    {
        public ValidateAttribute(string tag)
        {
            // Empty strings throw too, and both cases raise ArgumentNullException naming tag.
            if (string.IsNullOrEmpty(tag)) { throw new ArgumentNullException("tag"); }
        }
    }
}

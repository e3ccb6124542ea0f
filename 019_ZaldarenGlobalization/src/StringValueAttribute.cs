using System;

namespace Zaldaren.Globalization
{
    /// <summary>
    /// The text that an enum member stands for in requests and files (read by
    /// <see cref="Zaldaren.EnumExtensions.StringValue"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}

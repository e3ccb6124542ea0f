using System;

namespace Zaldaren.Attributes
{
    /// <summary>
    /// The text that an enum member stands for in messages (read by
    /// <see cref="Zaldaren.EnumExtensions.StringValue"/>), and whether it is matched without regard
    /// to case.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value, bool ignoreCase)
        {
            Value = value;
            IgnoreCase = ignoreCase;
        }

        public string Value { get; }

        public bool IgnoreCase { get; }
    }
}

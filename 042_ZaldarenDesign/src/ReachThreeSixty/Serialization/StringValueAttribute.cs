using System;

namespace Zaldaren.Design.ReachThreeSixty.Serialization
{
    /// <summary>
    /// Names the text a Reach 360 enum member stands for, and whether that text is matched without
    /// regard to case.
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

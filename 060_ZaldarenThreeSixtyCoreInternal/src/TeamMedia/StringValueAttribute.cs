using System;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia;

/// <summary>
/// Names the text an enum member stands for on the wire. Nothing here reads the flag yet; it is
/// kept as given.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class StringValueAttribute : Attribute
{
    public StringValueAttribute(string value, bool ignoreCase)
    {
        Value = value;
        IgnoreCase = ignoreCase;
    }

    public string Value { get; }

    public bool IgnoreCase { get; }
}

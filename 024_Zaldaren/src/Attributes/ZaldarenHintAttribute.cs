using System;

namespace Zaldaren.Attributes;

/// <summary>
/// Names the hint (the name of its text in the resources) that a value stands for, such as the
/// hint a dialog type shows.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class ZaldarenHintAttribute : Attribute
{
    public ZaldarenHintAttribute(string hint)
    {
        Hint = hint;
    }

    public string Hint { get; }
}

using System;
using System.ComponentModel;

namespace Zaldaren.Enums;

/// <summary>
/// Carries a compound line's name and its pen compound array (positions from 0 to 1 across the
/// line width) on its enum field.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class CompoundTypeAttribute : DescriptionAttribute
{
    public CompoundTypeAttribute(string description, params float[] pattern)
        : base(description)
    {
        Pattern = pattern;
    }

    public float[] Pattern { get; }

    /// <summary>Null when the field carries no attribute.</summary>
    public static float[]? GetCompoundTypePattern(CompoundType compoundType) => Get(compoundType)?.Pattern;

    /// <summary>Empty when the field carries no attribute.</summary>
    public static string GetCompoundTypeDescription(CompoundType compoundType) => Get(compoundType)?.Description ?? string.Empty;

    private static CompoundTypeAttribute? Get(CompoundType compoundType)
    {
        var attributes = (CompoundTypeAttribute[])compoundType.GetType().GetField(compoundType.ToString())?.GetCustomAttributes(typeof(CompoundTypeAttribute), false);
        return attributes == null || attributes.Length == 0 ? null : attributes[0];
    }
}

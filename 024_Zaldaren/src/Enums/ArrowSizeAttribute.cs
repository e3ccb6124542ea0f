using System;
using System.ComponentModel;
using System.Drawing;

namespace Zaldaren.Enums;

/// <summary>
/// Carries an arrow head's width and length, in multiples of the line width, on its enum field.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class ArrowSizeAttribute : DescriptionAttribute
{
    public ArrowSizeAttribute(float width, float length)
    {
        Size = new SizeF(width, length);
    }

    public SizeF Size { get; }

    /// <summary>SizeF.Empty when the field carries no attribute.</summary>
    public static SizeF GetArrowSize(ArrowSize arrowSize)
    {
        var attributes = (ArrowSizeAttribute[])arrowSize.GetType().GetField(arrowSize.ToString())?.GetCustomAttributes(typeof(ArrowSizeAttribute), false);
        return attributes == null || attributes.Length == 0 ? SizeF.Empty : attributes[0].Size;
    }
}

/*
 * Tags each PictureRecolor field with its recolor category and, optionally, a theme color. It
 * reads that tag back by reflection for a given value and returns null when the field has none.
 */
using System;
using System.ComponentModel;
using Zaldaren.Properties;

namespace Zaldaren.Enums;

[AttributeUsage(AttributeTargets.Field)]
public sealed class PictureRecolorAttribute : DescriptionAttribute
{
    public PictureRecolorAttribute(PictureRecolorType type)
    {
        Type = type;
    }

    /// <summary>
    /// Chains to the one-argument constructor for Type. When that constructor is used alone, Color
    /// keeps its default value.
    /// </summary>
    public PictureRecolorAttribute(PictureRecolorType type, ThemeColorType color)
        : this(type)
    {
        Color = color;
    }

    public PictureRecolorType Type { get; }

    public ThemeColorType Color { get; }

    public static PictureRecolorAttribute? GetPictureRecolor(PictureRecolor recolor)
    {
        PictureRecolorAttribute[] attribute = (PictureRecolorAttribute[])recolor.GetType().GetField(recolor.ToString()).GetCustomAttributes(typeof(PictureRecolorAttribute), false);
        return attribute.Length == 0 ? null : attribute[0];
    }
}

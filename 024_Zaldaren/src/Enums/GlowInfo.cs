/*
 * Describes glow presets. GlowAttribute pins a theme color and a spread to each GlowType field,
 * read back by reflection. GlowTypeInfo maps each GlowType to a localized label. The attribute
 * carries the values and the extension carries the text, and neither calls the other.
 */
using System;
using System.ComponentModel;
using Zaldaren.Properties;

namespace Zaldaren.Enums;

using Resources = Zaldaren.Properties.Resources;

[AttributeUsage(AttributeTargets.Field)]
public sealed class GlowAttribute : DescriptionAttribute
{
    /// <summary>
    /// Both values are set only by this constructor, so they are fixed once the attribute is built.
    /// </summary>
    public GlowAttribute(ThemeColorType themeColorType, int spread)
    {
        ThemeColorType = themeColorType;
        Spread = spread;
    }

#pragma warning disable CA1721
    public ThemeColorType ThemeColorType { get; } = ThemeColorType.Accent1;
#pragma warning restore CA1721

    public int Spread { get; }

    /// <summary>
    /// Returns null when the field carries no GlowAttribute. The lookup goes by the value's name,
    /// so the value must be a declared GlowType member.
    /// </summary>
    public static GlowAttribute? GetGlow(GlowType glowType)
    {
        GlowAttribute[] attribute = (GlowAttribute[])glowType.GetType().GetField(glowType.ToString()).GetCustomAttributes(typeof(GlowAttribute), false);
        return attribute.Length == 0 ? null : attribute[0];
    }
}

public static class GlowTypeInfo
{
    /// <summary>
    /// Default and Custom both give an empty string, and any unlisted value throws
    /// ArgumentOutOfRangeException. For example, Accent3_15px yields the resource
    /// AccentColor315PxGlow.
    /// </summary>
    public static string GetDescription(this GlowType glow)
    {
        return glow switch
        {
            GlowType.Default => string.Empty,
            GlowType.Custom => string.Empty,
            GlowType.None => Resources.NoGlow,
            GlowType.Accent1_7px => Resources.AccentColor17PxGlow,
            GlowType.Accent2_7px => Resources.AccentColor27PxGlow,
            GlowType.Accent3_7px => Resources.AccentColor37PxGlow,
            GlowType.Accent4_7px => Resources.AccentColor47PxGlow,
            GlowType.Accent5_7px => Resources.AccentColor57PxGlow,
            GlowType.Accent6_7px => Resources.AccentColor67PxGlow,
            GlowType.Accent1_11px => Resources.AccentColor111PxGlow,
            GlowType.Accent2_11px => Resources.AccentColor211PxGlow,
            GlowType.Accent3_11px => Resources.AccentColor311PxGlow,
            GlowType.Accent4_11px => Resources.AccentColor411PxGlow,
            GlowType.Accent5_11px => Resources.AccentColor511PxGlow,
            GlowType.Accent6_11px => Resources.AccentColor611PxGlow,
            GlowType.Accent1_15px => Resources.AccentColor115PxGlow,
            GlowType.Accent2_15px => Resources.AccentColor215PxGlow,
            GlowType.Accent3_15px => Resources.AccentColor315PxGlow,
            GlowType.Accent4_15px => Resources.AccentColor415PxGlow,
            GlowType.Accent5_15px => Resources.AccentColor515PxGlow,
            GlowType.Accent6_15px => Resources.AccentColor615PxGlow,
            GlowType.Accent1_24px => Resources.AccentColor124PxGlow,
            GlowType.Accent2_24px => Resources.AccentColor224PxGlow,
            GlowType.Accent3_24px => Resources.AccentColor324PxGlow,
            GlowType.Accent4_24px => Resources.AccentColor424PxGlow,
            GlowType.Accent5_24px => Resources.AccentColor524PxGlow,
            GlowType.Accent6_24px => Resources.AccentColor624PxGlow,
            _ => throw new ArgumentOutOfRangeException(nameof(glow))
        };
    }
}

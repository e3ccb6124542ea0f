/*
 * Carries picture adjustment presets. PictureBrightnessAttribute and PictureContrastAttribute each
 * pin an integer level to an enum field and read it back by reflection. PictureInfo maps the
 * brightness, contrast, recolor type, recolor and style enums to localized labels. The level
 * lookups and the labels are independent, so a caller needing both makes two calls. Default and
 * Custom give an empty label where those members exist, as does None for styles, and unlisted
 * values throw ArgumentOutOfRangeException.
 */
using System;
using System.ComponentModel;
using Zaldaren.Properties;

namespace Zaldaren.Enums;

using Resources = Zaldaren.Properties.Resources;

[AttributeUsage(AttributeTargets.Field)]
public sealed class PictureBrightnessAttribute : DescriptionAttribute
{
    /// <summary>
    /// Level is set only here and stays fixed. The values it can take are whatever the enum fields
    /// declare.
    /// </summary>
    public PictureBrightnessAttribute(int level)
    {
        Level = level;
    }

    public int Level { get; }

    /// <summary>
    /// Finds the enum field by the value's name and returns its PictureBrightnessAttribute, or null
    /// when the field has none. At most one can be present because AllowMultiple keeps its default
    /// of false.
    /// </summary>
    public static PictureBrightnessAttribute? GetPictureBrightness(PictureBrightness brightness)
    {
        PictureBrightnessAttribute[] attribute = (PictureBrightnessAttribute[])brightness.GetType().GetField(brightness.ToString()).GetCustomAttributes(typeof(PictureBrightnessAttribute), false);
        return attribute.Length == 0 ? null : attribute[0];
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class PictureContrastAttribute : DescriptionAttribute
{
    public PictureContrastAttribute(int level)
    {
        Level = level;
    }

    public int Level { get; }

    /// <summary>
    /// Same lookup as GetPictureBrightness, applied to PictureContrast fields.
    /// </summary>
    public static PictureContrastAttribute? GetPictureContrast(PictureContrast contrast)
    {
        PictureContrastAttribute[] attribute = (PictureContrastAttribute[])contrast.GetType().GetField(contrast.ToString()).GetCustomAttributes(typeof(PictureContrastAttribute), false);
        return attribute.Length == 0 ? null : attribute[0];
    }
}

/// <summary>
/// Groups the GetDescription extensions. Overload resolution on the enum type picks the right one,
/// so brightness.GetDescription() and contrast.GetDescription() need no separate names.
/// </summary>
public static class PictureInfo
{
    /// <summary>
    /// Lighter40 through Darker40 each map to the resource of the same name, e.g. Darker20 to
    /// Resources.Darker20. Default and Custom give empty text.
    /// </summary>
    public static string GetDescription(this PictureBrightness pictureBrightness)
    {
        return pictureBrightness switch
        {
            PictureBrightness.Default => string.Empty,
            PictureBrightness.Custom => string.Empty,
            PictureBrightness.Lighter40 => Resources.Lighter40,
            PictureBrightness.Lighter30 => Resources.Lighter30,
            PictureBrightness.Lighter20 => Resources.Lighter20,
            PictureBrightness.Lighter10 => Resources.Lighter10,
            PictureBrightness.Normal => Resources.Normal,
            PictureBrightness.Darker10 => Resources.Darker10,
            PictureBrightness.Darker20 => Resources.Darker20,
            PictureBrightness.Darker30 => Resources.Darker30,
            PictureBrightness.Darker40 => Resources.Darker40,
            _ => throw new ArgumentOutOfRangeException(nameof(pictureBrightness))
        };
    }

    /// <summary>
    /// Each step uses a brightness resource of the same size, in the same order: Increase30 gives
    /// Lighter30 and Decrease10 gives Darker10. Default and Custom give empty text.
    /// </summary>
    public static string GetDescription(this PictureContrast pictureContrast)
    {
        return pictureContrast switch
        {
            PictureContrast.Default => string.Empty,
            PictureContrast.Custom => string.Empty,
            PictureContrast.Increase40 => Resources.Lighter40,
            PictureContrast.Increase30 => Resources.Lighter30,
            PictureContrast.Increase20 => Resources.Lighter20,
            PictureContrast.Increase10 => Resources.Lighter10,
            PictureContrast.Normal => Resources.Normal,
            PictureContrast.Decrease10 => Resources.Darker10,
            PictureContrast.Decrease20 => Resources.Darker20,
            PictureContrast.Decrease30 => Resources.Darker30,
            PictureContrast.Decrease40 => Resources.Darker40,
            _ => throw new ArgumentOutOfRangeException(nameof(pictureContrast))
        };
    }

    /// <summary>
    /// Custom gives empty text, but None has a visible label, NoRecolor, which PictureRecolor.None
    /// also uses.
    /// </summary>
    public static string GetDescription(this PictureRecolorType pictureRecolorType)
    {
        return pictureRecolorType switch
        {
            PictureRecolorType.Custom => string.Empty,
            PictureRecolorType.None => Resources.NoRecolor,
            PictureRecolorType.Color => Resources.ColorModes,
            PictureRecolorType.Dark => Resources.DarkVariations,
            PictureRecolorType.Light => Resources.LightVariations,
            _ => throw new ArgumentOutOfRangeException(nameof(pictureRecolorType))
        };
    }

    /// <summary>
    /// Dark and light variants exist for the background and for Accent1 through Accent6, each with
    /// its own resource, e.g. Accent4Light gives Resources.Accent4Light.
    /// </summary>
    public static string GetDescription(this PictureRecolor pictureRecolor)
    {
        return pictureRecolor switch
        {
            PictureRecolor.Default => string.Empty,
            PictureRecolor.Custom => string.Empty,
            PictureRecolor.None => Resources.NoRecolor,
            PictureRecolor.Grayscale => Resources.Grayscale,
            PictureRecolor.Sepia => Resources.Sepia,
            PictureRecolor.Washout => Resources.Washout,
            PictureRecolor.BlackAndWhite => Resources.BlackAndWhite,
            PictureRecolor.BackgroundDark => Resources.BackgroundDark,
            PictureRecolor.Accent1Dark => Resources.Accent1Dark,
            PictureRecolor.Accent2Dark => Resources.Accent2Dark,
            PictureRecolor.Accent3Dark => Resources.Accent3Dark,
            PictureRecolor.Accent4Dark => Resources.Accent4Dark,
            PictureRecolor.Accent5Dark => Resources.Accent5Dark,
            PictureRecolor.Accent6Dark => Resources.Accent6Dark,
            PictureRecolor.BackgroundLight => Resources.BackgroundLight,
            PictureRecolor.Accent1Light => Resources.Accent1Light,
            PictureRecolor.Accent2Light => Resources.Accent2Light,
            PictureRecolor.Accent3Light => Resources.Accent3Light,
            PictureRecolor.Accent4Light => Resources.Accent4Light,
            PictureRecolor.Accent5Light => Resources.Accent5Light,
            PictureRecolor.Accent6Light => Resources.Accent6Light,
            _ => throw new ArgumentOutOfRangeException(nameof(pictureRecolor))
        };
    }

    /// <summary>
    /// Unlike the other enums here, None rather than Default gives empty text, alongside Custom.
    /// The Increase and Decrease steps reuse the brightness resources, as contrast does.
    /// </summary>
    public static string GetDescription(this PictureStyleType pictureStyleType)
    {
        return pictureStyleType switch
        {
            PictureStyleType.None => string.Empty,
            PictureStyleType.Custom => string.Empty,
            PictureStyleType.Increase40 => Resources.Lighter40,
            PictureStyleType.Increase30 => Resources.Lighter30,
            PictureStyleType.Increase20 => Resources.Lighter20,
            PictureStyleType.Increase10 => Resources.Lighter10,
            PictureStyleType.Normal => Resources.Normal,
            PictureStyleType.Decrease10 => Resources.Darker10,
            PictureStyleType.Decrease20 => Resources.Darker20,
            PictureStyleType.Decrease30 => Resources.Darker30,
            PictureStyleType.Decrease40 => Resources.Darker40,
            _ => throw new ArgumentOutOfRangeException(nameof(pictureStyleType))
        };
    }
}

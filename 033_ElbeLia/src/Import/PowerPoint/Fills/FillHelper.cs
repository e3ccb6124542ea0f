/*
 * Copies an imported fill description onto a target appearance. `ApplyFillImport` switches on the
 * fill type and hands off to a helper for each kind. Each helper first switches the appearance's
 * `FillType`, then writes each property only when its value differs, so a setter runs only on a
 * real change. Colours are resolved through `colorMapImport` into theme colours before they are
 * compared. Picture fills also load an image file from disk, copy crop offsets, tile settings and
 * scales, and finish with any recolouring.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Media;
using System.IO;
using Image = System.Drawing.Image;

namespace ElbeLia.Import.PowerPoint.Fills;

internal static class FillHelper
{
    public static void ApplyFillImport(ColorMapImport colorMapImport, ISlide storylineSlide, bool isSlideFill, IAppearance appearance, FillImport fillImport)
    {
        // The switch is on a nullable value, so `case null` is hit only when `fillImport` itself
        // is null. Such a fill resets the appearance to `Default`. Fill types not listed here fall
        // through and leave the appearance unchanged.
        switch (fillImport?.FillType)
        {
            case null:
                {
                    appearance.FillType = FillType.Default;
                    break;
                }
            case FillType.None:
            case FillType.Default:
            case FillType.Slide:
                {
                    if (appearance.FillType != fillImport.FillType)
                    {
                        appearance.FillType = fillImport.FillType;
                    }
                    break;
                }
            case FillType.Solid:
                {
                    // The `as` casts below rely on each concrete import class reporting the
                    // matching `FillType`. A mismatch hands the helper a null argument, which it
                    // then dereferences.
                    ApplySolidFillImport(colorMapImport, appearance, fillImport as SolidFillImport);
                    break;
                }
            case FillType.Gradient:
                {
                    // The fill type is set here because `ApplyGradientFillImport` is public and
                    // works on the `IGradient` alone, so it never touches the appearance's
                    // `FillType`.
                    if (appearance.FillType != FillType.Gradient)
                    {
                        appearance.FillType = FillType.Gradient;
                    }
                    ApplyGradientFillImport(colorMapImport, storylineSlide, appearance.GradientFill, fillImport as GradientFillImport);
                    break;
                }
            case FillType.Picture:
                {
                    // Gradient and picture fills both need a non-null `storylineSlide`. The
                    // picture path reads its colour scheme, and the gradient path passes the slide
                    // on for stop colours.
                    ApplyPictureFillImport(colorMapImport, storylineSlide.ColorScheme, isSlideFill, appearance, fillImport as PictureFillImport);
                    break;
                }
            case FillType.Pattern:
                {
                    ApplyPatternFillImport(colorMapImport, appearance, fillImport as PatternFillImport);
                    break;
                }
        }
    }

    private static void ApplySolidFillImport(ColorMapImport colorMapImport, IAppearance appearance, SolidFillImport fillImport)
    {
        if (appearance.FillType != FillType.Solid)
        {
            appearance.FillType = FillType.Solid;
        }
        // The colour is resolved through the colour map first, so the comparison below is between
        // theme colours, not raw imported colours.
        var color = fillImport.ColorImport.ToThemeColor(colorMapImport);
        if (appearance.SolidFill.Color != color)
        {
            appearance.SolidFill.Color = color;
        }
    }

    public static void ApplyGradientFillImport(ColorMapImport colorMapImport, ISlide storylineSlide, IGradient gradient, GradientFillImport gradientFillImport)
    {
        if (gradient.Type != gradientFillImport.GradientType)
        {
            gradient.Type = gradientFillImport.GradientType;
        }
        if (gradient.Angle != gradientFillImport.GradientAngle)
        {
            gradient.Angle = gradientFillImport.GradientAngle;
        }
        if (gradient.CenterPoint != gradientFillImport.GradientCenterPoint)
        {
            gradient.CenterPoint = gradientFillImport.GradientCenterPoint;
        }
        if (gradient.RotateWithShape != gradientFillImport.RotateWithShape)
        {
            gradient.RotateWithShape = gradientFillImport.RotateWithShape;
        }

        // `SetStops` receives every stop in a single call, in the order of `GradientStops`. Those
        // stops were sorted by position when they were imported.
        var positionAndThemeColors = gradientFillImport.PositionsAndThemeColors(colorMapImport, storylineSlide);
        gradient.SetStops(positionAndThemeColors.ToArray());
    }

    private static void ApplyPictureFillImport(ColorMapImport colorMapImport, ThemeColorScheme themeColorScheme, bool isSlideFill, IAppearance appearance, PictureFillImport pictureFillImport)
    {
        if (appearance.FillType != FillType.Picture)
        {
            appearance.FillType = FillType.Picture;
        }
        // The image is replaced only when the path names an existing file. Otherwise the picture
        // fill keeps whatever image it already had.
        if (pictureFillImport.PngPath != null && !string.IsNullOrEmpty(pictureFillImport.PngPath) && File.Exists(pictureFillImport.PngPath))
        {
            appearance.PictureFill.Image = Image.FromFile(pictureFillImport.PngPath);
        }

        if (pictureFillImport.StretchRectangle is not null)
        {
            // Each stretch side is multiplied by 100, so a side of 0.25 becomes 25. A negative
            // result is skipped and the existing offset is kept. For example, a side of -0.1 gives
            // -10, which is not applied.
            var offsetLeft = pictureFillImport.StretchRectangle.Left * 100;
            if (offsetLeft >= 0 && appearance.PictureFill.OffsetLeft != offsetLeft)
            {
                appearance.PictureFill.OffsetLeft = offsetLeft;
            }
            var offsetRight = pictureFillImport.StretchRectangle.Right * 100;
            if (offsetRight >= 0 && appearance.PictureFill.OffsetRight != offsetRight)
            {
                appearance.PictureFill.OffsetRight = offsetRight;
            }
            var offsetBottom = pictureFillImport.StretchRectangle.Bottom * 100;
            if (offsetBottom >= 0 && appearance.PictureFill.OffsetBottom != offsetBottom)
            {
                appearance.PictureFill.OffsetBottom = offsetBottom;
            }
            var offsetTop = pictureFillImport.StretchRectangle.Top * 100;
            if (offsetTop >= 0 && appearance.PictureFill.OffsetTop != offsetTop)
            {
                appearance.PictureFill.OffsetTop = offsetTop;
            }
        }
        if (appearance.PictureFill.RotateWithShape != pictureFillImport.RotateWithShape)
        {
            appearance.PictureFill.RotateWithShape = pictureFillImport.RotateWithShape;
        }
        if (appearance.PictureFill.Transparency != pictureFillImport.Transparency)
        {
            appearance.PictureFill.Transparency = pictureFillImport.Transparency;
        }

        // The tile details below are copied only when tiling is on. When tiling is off, only the
        // `Tile` flag is cleared, and the earlier alignment, offsets and scales stay as they were.
        if (pictureFillImport.Tile)
        {
            if (!appearance.PictureFill.Tile)
            {
                appearance.PictureFill.Tile = true;
            }
            if (appearance.PictureFill.Alignment != pictureFillImport.TileImport.Alignment)
            {
                appearance.PictureFill.Alignment = pictureFillImport.TileImport.Alignment;
            }
            if (appearance.PictureFill.OffsetX != pictureFillImport.TileImport.OffsetX)
            {
                appearance.PictureFill.OffsetX = pictureFillImport.TileImport.OffsetX;
            }
            if (appearance.PictureFill.OffsetY != pictureFillImport.TileImport.OffsetY)
            {
                appearance.PictureFill.OffsetY = pictureFillImport.TileImport.OffsetY;
            }

            // The scale is chosen by the target: a slide background uses the slide scales, and any
            // other fill uses the shape scales.
            var scaleX = isSlideFill ? pictureFillImport.TileImport.SlideScaleX : pictureFillImport.TileImport.ShapeScaleX;
            var scaleY = isSlideFill ? pictureFillImport.TileImport.SlideScaleY : pictureFillImport.TileImport.ShapeScaleY;
            if (appearance.PictureFill.ScaleX != scaleX)
            {
                appearance.PictureFill.ScaleX = scaleX;
            }
            if (appearance.PictureFill.ScaleY != scaleY)
            {
                appearance.PictureFill.ScaleY = scaleY;
            }
            if (appearance.PictureFill.MirrorType != pictureFillImport.TileImport.MirrorType)
            {
                appearance.PictureFill.MirrorType = pictureFillImport.TileImport.MirrorType;
            }
        }
        else if (appearance.PictureFill.Tile)
        {
            appearance.PictureFill.Tile = false;
        }

        // Recolouring is applied last, and only when both a picture import and a recolour import
        // exist. It writes into the same picture fill.
        var recolorImport = pictureFillImport.PictureImport?.RecolorImport;
        recolorImport?.Apply(colorMapImport, appearance.PictureFill);
    }

    private static void ApplyPatternFillImport(ColorMapImport colorMapImport, IAppearance appearance, PatternFillImport patternFillImport)
    {
        if (appearance.FillType != FillType.Pattern)
        {
            appearance.FillType = FillType.Pattern;
        }
        if (appearance.PatternFill.PatternType != patternFillImport.PatternType)
        {
            appearance.PatternFill.PatternType = patternFillImport.PatternType;
        }
        // Background and foreground colours are resolved separately through the colour map, and
        // each is written only if it changed.
        var backColor = patternFillImport.BackgroundColor.ToThemeColor(colorMapImport);
        if (appearance.PatternFill.BackColor != backColor)
        {
            appearance.PatternFill.BackColor = backColor;
        }
        var foreColor = patternFillImport.ForegroundColor.ToThemeColor(colorMapImport);
        if (appearance.PatternFill.ForeColor != foreColor)
        {
            appearance.PatternFill.ForeColor = foreColor;
        }
    }
}

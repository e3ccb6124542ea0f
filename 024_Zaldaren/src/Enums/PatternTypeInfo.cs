/*
 * Produces the localized label for every PatternType member. The percentage patterns share one
 * format string, XZoomPercent, filled with the number under the current culture. Every named
 * pattern has its own resource. Any value not listed throws ArgumentOutOfRangeException.
 */
using System;
using System.Globalization;
using Zaldaren.Properties;

namespace Zaldaren.Enums;

using Resources = Zaldaren.Properties.Resources;

/// <summary>
/// Static holder of the GetDescription extension, so callers write patternType.GetDescription() on
/// a PatternType value.
/// </summary>
public static class PatternTypeInfo
{
    /// <summary>
    /// Default has its own resource rather than a percentage. The twelve percentage members map to
    /// 5, 10, 20, 25, 30, 40, 50, 60, 70, 75, 80 and 90. For example, SeventyFivePercent formats
    /// XZoomPercent with 75, so the resource's placeholder receives 75, formatted under
    /// CultureInfo.CurrentCulture.
    /// </summary>
    public static string GetDescription(this PatternType patternType)
    {
        // The format call runs on each lookup of a percentage pattern, so the label follows the
        // culture in effect at call time. If XZoomPercent has no {0} placeholder the number is
        // dropped, and a placeholder index above 0 makes string.Format throw FormatException. Each
        // of the 36 named patterns reads the resource named PatternType plus the member name, e.g.
        // Wave reads PatternTypeWave.
        return patternType switch
        {
            PatternType.Default => Resources.PatternTypeDefault,
            PatternType.FivePercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 5),
            PatternType.TenPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 10),
            PatternType.TwentyPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 20),
            PatternType.TwentyFivePercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 25),
            PatternType.ThirtyPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 30),
            PatternType.FourtyPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 40),
            PatternType.FiftyPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 50),
            PatternType.SixtyPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 60),
            PatternType.SeventyPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 70),
            PatternType.SeventyFivePercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 75),
            PatternType.EightyPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 80),
            PatternType.NintyPercent => string.Format(CultureInfo.CurrentCulture, Resources.XZoomPercent, 90),
            PatternType.LightDownwardDiagonal => Resources.PatternTypeLightDownwardDiagonal,
            PatternType.LightUpwardDiagonal => Resources.PatternTypeLightUpwardDiagonal,
            PatternType.DarkDownwardDiagonal => Resources.PatternTypeDarkDownwardDiagonal,
            PatternType.DarkUpwardDiagonal => Resources.PatternTypeDarkUpwardDiagonal,
            PatternType.WideDownwardDiagonal => Resources.PatternTypeWideDownwardDiagonal,
            PatternType.WideUpwardDiagonal => Resources.PatternTypeWideUpwardDiagonal,
            PatternType.LightVertical => Resources.PatternTypeLightVertical,
            PatternType.LightHorizontal => Resources.PatternTypeLightHorizontal,
            PatternType.NarrowVertical => Resources.PatternTypeNarrowVertical,
            PatternType.NarrowHorizontal => Resources.PatternTypeNarrowHorizontal,
            PatternType.DarkVertical => Resources.PatternTypeDarkVertical,
            PatternType.DarkHorizontal => Resources.PatternTypeDarkHorizontal,
            PatternType.DashedDownwardDiagonal => Resources.PatternTypeDashedDownwardDiagonal,
            PatternType.DashedUpwardDiagonal => Resources.PatternTypeDashedUpwardDiagonal,
            PatternType.DashedHorizontal => Resources.PatternTypeDashedHorizontal,
            PatternType.DashedVertical => Resources.PatternTypeDashedVertical,
            PatternType.SmallConfetti => Resources.PatternTypeSmallConfetti,
            PatternType.LargeConfetti => Resources.PatternTypeLargeConfetti,
            PatternType.ZigZag => Resources.PatternTypeZigZag,
            PatternType.Wave => Resources.PatternTypeWave,
            PatternType.DiagonalBrick => Resources.PatternTypeDiagonalBrick,
            PatternType.HorizontalBrick => Resources.PatternTypeHorizontalBrick,
            PatternType.Weave => Resources.PatternTypeWeave,
            PatternType.Plaid => Resources.PatternTypePlaid,
            PatternType.Divot => Resources.PatternTypeDivot,
            PatternType.DottedGrid => Resources.PatternTypeDottedGrid,
            PatternType.DottedDiamond => Resources.PatternTypeDottedDiamond,
            PatternType.Shingle => Resources.PatternTypeShingle,
            PatternType.Trellis => Resources.PatternTypeTrellis,
            PatternType.Sphere => Resources.PatternTypeSphere,
            PatternType.SmallGrid => Resources.PatternTypeSmallGrid,
            PatternType.LargeGrid => Resources.PatternTypeLargeGrid,
            PatternType.SmallCheckerBoard => Resources.PatternTypeSmallCheckerBoard,
            PatternType.LargeCheckerBoard => Resources.PatternTypeLargeCheckerBoard,
            PatternType.OutlinedDiamond => Resources.PatternTypeOutlinedDiamond,
            PatternType.SolidDiamond => Resources.PatternTypeSolidDiamond,
            _ => throw new ArgumentOutOfRangeException(nameof(patternType))
        };
    }
}

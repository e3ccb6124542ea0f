/*
 * Gives each PatternType value a localized description for display. Percentage patterns share one
 * format resource, XZoomPercent, filled with the percentage as an integer, while every other
 * pattern, including Default, reads its own resource. Any value not covered by a case, such as an
 * integer cast to PatternType, ends in ArgumentOutOfRangeException rather than a fallback string,
 * so adding a pattern means adding a case here.
 */
using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class PatternTypeInfo
    {
        /// <summary>
        /// Extension method, so callers write patternType.GetDescription(); the switch has no
        /// default branch, which makes the throw after it the only path for unlisted values.
        /// </summary>
        public static String GetDescription(this PatternType patternType)
        {
            switch (patternType)
            {
                case Zaldaren.DataModel.Enums.PatternType.Default:
                    return Resources.PatternTypeDefault;

                // String.Format inserts the integer into XZoomPercent's placeholder; for example
                // FivePercent becomes the format text with 5 substituted, so any wording around
                // the number comes from the resource.
                case Zaldaren.DataModel.Enums.PatternType.FivePercent:
                    return String.Format(Resources.XZoomPercent, 5);

                case Zaldaren.DataModel.Enums.PatternType.TenPercent:
                    return String.Format(Resources.XZoomPercent, 10);

                case Zaldaren.DataModel.Enums.PatternType.TwentyPercent:
                    return String.Format(Resources.XZoomPercent, 20);

                case Zaldaren.DataModel.Enums.PatternType.TwentyFivePercent:
                    return String.Format(Resources.XZoomPercent, 25);

                case Zaldaren.DataModel.Enums.PatternType.ThirtyPercent:
                    return String.Format(Resources.XZoomPercent, 30);

                // Each number is a literal written per case and is not derived from the member, so
                // FourtyPercent shows 40 only because 40 is written here.
                case Zaldaren.DataModel.Enums.PatternType.FourtyPercent:
                    return String.Format(Resources.XZoomPercent, 40);

                case Zaldaren.DataModel.Enums.PatternType.FiftyPercent:
                    return String.Format(Resources.XZoomPercent, 50);

                case Zaldaren.DataModel.Enums.PatternType.SixtyPercent:
                    return String.Format(Resources.XZoomPercent, 60);

                case Zaldaren.DataModel.Enums.PatternType.SeventyPercent:
                    return String.Format(Resources.XZoomPercent, 70);

                case Zaldaren.DataModel.Enums.PatternType.SeventyFivePercent:
                    return String.Format(Resources.XZoomPercent, 75);

                case Zaldaren.DataModel.Enums.PatternType.EightyPercent:
                    return String.Format(Resources.XZoomPercent, 80);

                // NintyPercent closes the percentage run with 90; the formatted percentages are 5,
                // 10, 20, 25, 30, 40, 50, 60, 70, 75, 80 and 90.
                case Zaldaren.DataModel.Enums.PatternType.NintyPercent:
                    return String.Format(Resources.XZoomPercent, 90);

                // From here on every case returns a fixed resource string with no formatting, one
                // resource per pattern.
                case Zaldaren.DataModel.Enums.PatternType.LightDownwardDiagonal:
                    return Resources.PatternTypeLightDownwardDiagonal;

                case Zaldaren.DataModel.Enums.PatternType.LightUpwardDiagonal:
                    return Resources.PatternTypeLightUpwardDiagonal;

                case Zaldaren.DataModel.Enums.PatternType.DarkDownwardDiagonal:
                    return Resources.PatternTypeDarkDownwardDiagonal;

                case Zaldaren.DataModel.Enums.PatternType.DarkUpwardDiagonal:
                    return Resources.PatternTypeDarkUpwardDiagonal;

                case Zaldaren.DataModel.Enums.PatternType.WideDownwardDiagonal:
                    return Resources.PatternTypeWideDownwardDiagonal;

                case Zaldaren.DataModel.Enums.PatternType.WideUpwardDiagonal:
                    return Resources.PatternTypeWideUpwardDiagonal;

                // Vertical and horizontal line patterns come in light, narrow and dark variants,
                // each with its own resource rather than a shared format.
                case Zaldaren.DataModel.Enums.PatternType.LightVertical:
                    return Resources.PatternTypeLightVertical;

                case Zaldaren.DataModel.Enums.PatternType.LightHorizontal:
                    return Resources.PatternTypeLightHorizontal;

                case Zaldaren.DataModel.Enums.PatternType.NarrowVertical:
                    return Resources.PatternTypeNarrowVertical;

                case Zaldaren.DataModel.Enums.PatternType.NarrowHorizontal:
                    return Resources.PatternTypeNarrowHorizontal;

                case Zaldaren.DataModel.Enums.PatternType.DarkVertical:
                    return Resources.PatternTypeDarkVertical;

                case Zaldaren.DataModel.Enums.PatternType.DarkHorizontal:
                    return Resources.PatternTypeDarkHorizontal;

                // Dashed patterns cover both diagonals and both axes, each mapped to its own
                // resource.
                case Zaldaren.DataModel.Enums.PatternType.DashedDownwardDiagonal:
                    return Resources.PatternTypeDashedDownwardDiagonal;

                case Zaldaren.DataModel.Enums.PatternType.DashedUpwardDiagonal:
                    return Resources.PatternTypeDashedUpwardDiagonal;

                case Zaldaren.DataModel.Enums.PatternType.DashedHorizontal:
                    return Resources.PatternTypeDashedHorizontal;

                case Zaldaren.DataModel.Enums.PatternType.DashedVertical:
                    return Resources.PatternTypeDashedVertical;

                // The remaining textures, confetti through diamonds, follow the same
                // one-resource-per-member rule.
                case Zaldaren.DataModel.Enums.PatternType.SmallConfetti:
                    return Resources.PatternTypeSmallConfetti;

                case Zaldaren.DataModel.Enums.PatternType.LargeConfetti:
                    return Resources.PatternTypeLargeConfetti;

                case Zaldaren.DataModel.Enums.PatternType.ZigZag:
                    return Resources.PatternTypeZigZag;

                case Zaldaren.DataModel.Enums.PatternType.Wave:
                    return Resources.PatternTypeWave;

                case Zaldaren.DataModel.Enums.PatternType.DiagonalBrick:
                    return Resources.PatternTypeDiagonalBrick;

                case Zaldaren.DataModel.Enums.PatternType.HorizontalBrick:
                    return Resources.PatternTypeHorizontalBrick;

                case Zaldaren.DataModel.Enums.PatternType.Weave:
                    return Resources.PatternTypeWeave;

                case Zaldaren.DataModel.Enums.PatternType.Plaid:
                    return Resources.PatternTypePlaid;

                case Zaldaren.DataModel.Enums.PatternType.Divot:
                    return Resources.PatternTypeDivot;

                // Grid, checkerboard and diamond variants are separate members, so small and large
                // forms each need their own case.
                case Zaldaren.DataModel.Enums.PatternType.DottedGrid:
                    return Resources.PatternTypeDottedGrid;

                case Zaldaren.DataModel.Enums.PatternType.DottedDiamond:
                    return Resources.PatternTypeDottedDiamond;

                case Zaldaren.DataModel.Enums.PatternType.Shingle:
                    return Resources.PatternTypeShingle;

                case Zaldaren.DataModel.Enums.PatternType.Trellis:
                    return Resources.PatternTypeTrellis;

                case Zaldaren.DataModel.Enums.PatternType.Sphere:
                    return Resources.PatternTypeSphere;

                case Zaldaren.DataModel.Enums.PatternType.SmallGrid:
                    return Resources.PatternTypeSmallGrid;

                case Zaldaren.DataModel.Enums.PatternType.LargeGrid:
                    return Resources.PatternTypeLargeGrid;

                case Zaldaren.DataModel.Enums.PatternType.SmallCheckerBoard:
                    return Resources.PatternTypeSmallCheckerBoard;

                case Zaldaren.DataModel.Enums.PatternType.LargeCheckerBoard:
                    return Resources.PatternTypeLargeCheckerBoard;

                case Zaldaren.DataModel.Enums.PatternType.OutlinedDiamond:
                    return Resources.PatternTypeOutlinedDiamond;

                case Zaldaren.DataModel.Enums.PatternType.SolidDiamond:
                    return Resources.PatternTypeSolidDiamond;
            }
            // Reached for any value without a case; there is no empty-string fallback like the one
            // some other description methods use for Default.
            throw new ArgumentOutOfRangeException("patternType");
        }
    }
}

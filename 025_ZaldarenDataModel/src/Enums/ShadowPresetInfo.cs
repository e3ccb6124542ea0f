/*
 * Extension methods that sort each ShadowPreset into a ShadowPresetGroup and turn it into a
 * localised label read from Resources. Both methods work by an exhaustive switch and throw
 * ArgumentOutOfRangeException for any value they have no case for, so a new preset must be added
 * to both switches. Only GetDescription handles Custom; the grouping method is internal.
 */
namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class ShadowPresetInfo
    {
        /// <summary>
        /// Nine Offset presets fall in Outer, nine Inside presets in Inner, and five presets (the
        /// four perspective diagonals plus Below) in Perspective; None and NoShadow both give the
        /// None group.
        /// </summary>
        internal static ShadowPresetGroup GetShadowPresetGroup(this ShadowPreset shadowPreset)
        {
            switch (shadowPreset)
            {
                case ShadowPreset.None:
                case ShadowPreset.NoShadow:
                    return ShadowPresetGroup.None;
                case ShadowPreset.OffsetDiagonalBottomRight:
                case ShadowPreset.OffsetBottom:
                case ShadowPreset.OffsetDiagonalBottomLeft:
                case ShadowPreset.OffsetRight:
                case ShadowPreset.OffsetCenter:
                case ShadowPreset.OffsetLeft:
                case ShadowPreset.OffsetDiagonalTopRight:
                case ShadowPreset.OffsetTop:
                case ShadowPreset.OffsetDiagonalTopLeft:
                    return ShadowPresetGroup.Outer;
                case ShadowPreset.InsideDiagonalTopLeft:
                case ShadowPreset.InsideTop:
                case ShadowPreset.InsideDiagonalTopRight:
                case ShadowPreset.InsideLeft:
                case ShadowPreset.InsideCenter:
                case ShadowPreset.InsideRight:
                case ShadowPreset.InsideDiagonalBottomLeft:
                case ShadowPreset.InsideBottom:
                case ShadowPreset.InsideDiagonalBottomRight:
                    return ShadowPresetGroup.Inner;
                case ShadowPreset.PerspectiveDiagonalUpperLeft:
                case ShadowPreset.PerspectiveDiagonalUpperRight:
                case ShadowPreset.Below:
                case ShadowPreset.PerspectiveDiagonalLowerLeft:
                case ShadowPreset.PerspectiveDiagonalLowerRight:
                    return ShadowPresetGroup.Perspective;
            }

            // Reached by Custom, which has no case above, and by any value cast from an integer
            // that matches no named preset.
            throw new System.ArgumentOutOfRangeException("shadowPreset");
        }

        public static string GetDescription(this ShadowPreset shadowPreset)
        {
            switch (shadowPreset)
            {
                // Custom and None both yield an empty string rather than a resource, while
                // NoShadow has its own label.
                case ShadowPreset.Custom:
                    return string.Empty;
                case ShadowPreset.None:
                    return string.Empty;
                case ShadowPreset.NoShadow:
                    return Resources.NoShadow;
                case ShadowPreset.OffsetDiagonalBottomRight:
                    return Resources.OffsetDiagonalBottomRight;
                case ShadowPreset.OffsetBottom:
                    return Resources.OffsetBottom;
                case ShadowPreset.OffsetDiagonalBottomLeft:
                    return Resources.OffsetDiagonalBottomLeft;
                case ShadowPreset.OffsetRight:
                    return Resources.OffsetRight;
                case ShadowPreset.OffsetCenter:
                    return Resources.OffsetCenter;
                case ShadowPreset.OffsetLeft:
                    return Resources.OffsetLeft;
                case ShadowPreset.OffsetDiagonalTopRight:
                    return Resources.OffsetDiagonalTopRight;
                case ShadowPreset.OffsetTop:
                    return Resources.OffsetTop;
                case ShadowPreset.OffsetDiagonalTopLeft:
                    return Resources.OffsetDiagonalTopLeft;
                case ShadowPreset.InsideDiagonalTopLeft:
                    return Resources.InsideDiagonalTopLeft;
                case ShadowPreset.InsideTop:
                    return Resources.InsideTop;
                case ShadowPreset.InsideDiagonalTopRight:
                    return Resources.InsideDiagonalTopRight;
                case ShadowPreset.InsideLeft:
                    return Resources.InsideLeft;
                case ShadowPreset.InsideCenter:
                    return Resources.InsideCenter;
                case ShadowPreset.InsideRight:
                    return Resources.InsideRight;
                case ShadowPreset.InsideDiagonalBottomLeft:
                    return Resources.InsideDiagonalBottomLeft;
                case ShadowPreset.InsideBottom:
                    return Resources.InsideBottom;
                case ShadowPreset.InsideDiagonalBottomRight:
                    return Resources.InsideDiagonalBottomRight;
                case ShadowPreset.PerspectiveDiagonalUpperLeft:
                    return Resources.PerspectiveDiagonalUpperLeft;
                case ShadowPreset.PerspectiveDiagonalUpperRight:
                    return Resources.PerspectiveDiagonalUpperRight;
                case ShadowPreset.Below:
                    return Resources.Below;
                case ShadowPreset.PerspectiveDiagonalLowerLeft:
                    return Resources.PerspectiveDiagonalLowerLeft;
                case ShadowPreset.PerspectiveDiagonalLowerRight:
                    return Resources.PerspectiveDiagonalLowerRight;
            }

            // Only values outside the cases above, such as an integer cast to ShadowPreset, reach
            // this throw.
            throw new System.ArgumentOutOfRangeException("shadowPreset");
        }
    }
}

/*
 * Reads a DrawingML outer shadow into alignment, scale ratios, skews and a rotate flag, adding
 * these to the blur, angle, distance and colour that the base constructor reads. Any nonzero skew
 * makes it a perspective shadow, otherwise a plain outer one. Preset combines that kind with the
 * alignment and the sign of the vertical ratio to pick a named preset. Combinations without a
 * preset go through PowerPointImportLog.AssertFailWithValue and yield ShadowPreset.None.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using Serilog;
using RectangleAlignmentValues = ElbeLia.Import.PowerPoint.OpenXml.RectangleAlignmentValues;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    internal sealed class OuterShadowImport : ShadowImport
    {
        private RectangleAlignmentValues Alignment { get; }
        private float HorizontalSkew { get; }
        private float VerticalSkew { get; }

        /// <summary>
        /// Computed on each access from the skews: skews of 0 and 0 give Outer, while a horizontal
        /// skew of 20 gives Perspective.
        /// </summary>
        protected override ShadowType Type =>
            this.HorizontalSkew != 0 || this.VerticalSkew != 0
                ? ShadowType.Perspective
                : ShadowType.Outer;

        public override ShadowPreset Preset
        {
            get
            {
                switch (Type)
                {
                    case ShadowType.Outer:
                        // Each of the nine alignments maps to the offset preset at the same
                        // position. With no alignment attribute, the default Bottom gives
                        // OffsetBottom.
                        return Alignment switch
                        {
                            RectangleAlignmentValues.TopLeft => ShadowPreset.OffsetDiagonalTopLeft,
                            RectangleAlignmentValues.Top => ShadowPreset.OffsetTop,
                            RectangleAlignmentValues.TopRight => ShadowPreset.OffsetDiagonalTopRight,
                            RectangleAlignmentValues.Left => ShadowPreset.OffsetLeft,
                            RectangleAlignmentValues.Center => ShadowPreset.OffsetCenter,
                            RectangleAlignmentValues.Right => ShadowPreset.OffsetRight,
                            RectangleAlignmentValues.BottomLeft => ShadowPreset.OffsetDiagonalBottomLeft,
                            RectangleAlignmentValues.Bottom => ShadowPreset.OffsetBottom,
                            RectangleAlignmentValues.BottomRight => ShadowPreset.OffsetDiagonalBottomRight,
                            _ => PowerPointImportLog.AssertFailWithValue(ShadowPreset.None, $"Unexpected Alignment '{Alignment}'")
                        };
                    case ShadowType.Perspective:
                        // Only the bottom alignments are mapped, and a negative vertical ratio
                        // swaps the diagonal: BottomLeft gives Below when the ratio is 0 or more,
                        // but PerspectiveDiagonalUpperRight when it is negative. The final branch
                        // is reached only when VerticalRatio is NaN, since both comparisons are
                        // then false.
                        return this.VerticalRatio >= 0 ? Alignment switch
                        {
                            RectangleAlignmentValues.BottomLeft => ShadowPreset.Below,
                            RectangleAlignmentValues.BottomRight => ShadowPreset.PerspectiveDiagonalLowerRight,
                            _ => PowerPointImportLog.AssertFailWithValue(ShadowPreset.None, $"Unexpected Alignment '{Alignment}'")
                        }
                                    : this.VerticalRatio < 0 ? Alignment switch
                                      {
                                          RectangleAlignmentValues.BottomRight => ShadowPreset.PerspectiveDiagonalUpperLeft,
                                          RectangleAlignmentValues.BottomLeft => ShadowPreset.PerspectiveDiagonalUpperRight,
                                          _ => PowerPointImportLog.AssertFailWithValue(ShadowPreset.None, $"Unexpected Alignment '{Alignment}'")
                                      }
                                      : PowerPointImportLog.AssertFailWithValue(ShadowPreset.None, $"Unexpected Alignment '{Alignment}'");
                    // Type only returns Outer or Perspective, so this branch runs only if that
                    // property changes; it logs an error instead of asserting.
                    default:
                        PowerPointImportLog.Logger.Error("Unexpected Type '{ShadowType}'", Type);
                        return ShadowPreset.None;
                }
            }
        }

        private float HorizontalRatio { get; }
        private float VerticalRatio { get; }

        /// <summary>
        /// Takes the larger of the two ratios, so 1 and 0.5 give 1, and a negative vertical ratio
        /// never wins over a positive horizontal one.
        /// </summary>
        public float Size => Math.Max(this.HorizontalRatio, this.VerticalRatio);

        public bool RotateWithShape { get; private set; }

        public override bool IsNone => false;

        public OuterShadowImport(OuterShadow outerShadow)
            : base(outerShadow)
        {
            // Missing attributes fall back to alignment Bottom, ratios 1, skews 0 and
            // RotateWithShape true. The alignment is cast from the OpenXml value to the importer's
            // own RectangleAlignmentValues.
            this.Alignment = (RectangleAlignmentValues)outerShadow.Alignment.Nullable().GetValueOrDefault(DocumentFormat.OpenXml.Drawing.RectangleAlignmentValues.Bottom);
            this.HorizontalRatio = outerShadow.HorizontalRatio.FloatFromPowerPointPercentage().GetValueOrDefault(1);
            this.VerticalRatio = outerShadow.VerticalRatio.FloatFromPowerPointPercentage().GetValueOrDefault(1);
            this.HorizontalSkew = outerShadow.HorizontalSkew.DegreesFromAngle().GetValueOrDefault();
            this.VerticalSkew = outerShadow.VerticalSkew.DegreesFromAngle().GetValueOrDefault();
            this.RotateWithShape = outerShadow.RotateWithShape.Nullable().GetValueOrDefault(true);
        }
    }
}

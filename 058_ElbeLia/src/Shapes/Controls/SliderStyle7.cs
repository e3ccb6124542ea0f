/*
 * Turns SliderStyle6's thumb upside down: rounded bottom corners and a point at the top centre, at
 * 1.95 times the track height. The highlight runs along the two slanted upper edges. Size, shadow,
 * dot and the paint and vector sequences come from SliderStyle6, which calls these overrides.
 */
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls
{
    class SliderStyle7 : SliderStyle6
    {
        public override float DefaultTrackHeight => 0.35f;
        public override float DefaultThumbHeight => DefaultTrackHeight * 1.95f;

        public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
        {
            var path = new GraphicsPath();

            var normalizedBounds = ImagingHelper.NormalizeRectangle(bounds);

            if (normalizedBounds.Width > 0 && normalizedBounds.Height > 0)
            {
                if (thumbAppearance.FillType == FillType.Picture && !thumbAppearance.PictureFill.Tile)
                {
                    path.AddRectangle(bounds);
                }
                else
                {
                    // Bottom arcs
                    path.AddArc(normalizedBounds.Right - 4, normalizedBounds.Bottom - 8, 4, 8, 0, 90);
                    // The right arc runs from its right middle, 4 pixels above Bottom, down to the
                    // bottom. The left arc runs from the bottom up to its left middle, and GDI+
                    // joins the two with the bottom edge.
                    path.AddArc(normalizedBounds.Left, normalizedBounds.Bottom - 8, 4, 8, 90, 90);

                    // Triangle
                    path.AddLines(new PointF[]
                    {
                        new PointF(normalizedBounds.Left, normalizedBounds.Top + normalizedBounds.Height * .25f),
                        new PointF (normalizedBounds.Left + normalizedBounds.Width / 2, normalizedBounds.Top),
                        new PointF (normalizedBounds.Right, normalizedBounds.Top + normalizedBounds.Height * .25f)
                    });

                    // Closing draws the right side from the tip's right shoulder down to the start
                    // of the first arc. For 14 × 20 bounds at the origin, the shoulders sit at y 5
                    // and the tip at (7, 0).
                    path.CloseAllFigures();
                }
            }

            return path;
        }

        protected override GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            var normalizedBounds = ImagingHelper.NormalizeRectangle(bounds);

            if (normalizedBounds.Width > 0 && normalizedBounds.Height > 0)
            {
                // The highlight is an open polyline over the pointed top, through the same three
                // points as the outline.
                path.AddLines(new PointF[]
                {
                        new PointF(normalizedBounds.Left, normalizedBounds.Top + normalizedBounds.Height * .25f),
                        new PointF (normalizedBounds.Left + normalizedBounds.Width / 2, normalizedBounds.Top),
                        new PointF (normalizedBounds.Right, normalizedBounds.Top + normalizedBounds.Height * .25f)
                });
            }

            return path;
        }
    }
}

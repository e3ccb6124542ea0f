/*
 * Draws a marker-shaped thumb with rounded top corners, straight sides and a point at the bottom
 * centre, plus a top-edge highlight and one centred square dot, on screen and as vector output.
 * CreateThumbPath builds the outline, and CreateThumbInnerShadowPath builds only its top arcs. The
 * private GetDotBounds scales the dot with the thumb. PaintThumb and AddThumbVectorData both go
 * through fill or outline, then highlight, then dot, so the two outputs match.
 */
using Zaldaren.Design;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls
{
    class SliderStyle6 : SliderPainterRound
    {
        public override float DefaultTrackHeight => 0.35f;
        /// <summary>
        /// The thumb is 1.87 times the track height, 0.6545.
        /// </summary>
        public override float DefaultThumbHeight => DefaultTrackHeight * 1.87f;

        public override SizeF GetThumbSize(float sliderHeight, float thumbScale)
        {
            // Narrow thumb: the width is 0.714 of the height, so a height of 20 gives a width of
            // 14.28.
            return new SizeF(thumbScale * sliderHeight * 0.714f, thumbScale * sliderHeight);
        }

        public override void AddDefaultThumbAppearance(IAppearance appearance)
        {
            // The base defaults come first, then a bottom-offset shadow with distance 1 and blur 2
            // replaces them.
            base.AddDefaultThumbAppearance(appearance);

            appearance.Shadow.Preset = ShadowPreset.OffsetBottom;
            appearance.Shadow.Distance = 1f;
            appearance.Shadow.Blur = 2;
        }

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
                    // Top arcs
                    path.AddArc(normalizedBounds.Left, normalizedBounds.Top, 4, 8, 180, 90);
                    // The corner arcs use fixed 4 × 8 pixel boxes whatever the thumb size. The
                    // left arc runs from its left middle up to the top, and the right arc from the
                    // top down to its right middle, four pixels below Top. GDI+ joins the two with
                    // the top edge.
                    path.AddArc(normalizedBounds.Right - 4, normalizedBounds.Top, 4, 8, 270, 90);

                    // Triangle
                    path.AddLines(new PointF[]
                    {
                        new PointF(normalizedBounds.Right, normalizedBounds.Bottom - normalizedBounds.Height * .25f),
                        new PointF (normalizedBounds.Left + normalizedBounds.Width / 2, normalizedBounds.Bottom),
                        new PointF (normalizedBounds.Left, normalizedBounds.Bottom - normalizedBounds.Height * .25f)
                    });

                    // The lines run from the right side, a quarter of the height above the bottom,
                    // to the tip at the bottom centre, then to the same height on the left.
                    // Closing then draws the left side up to the first arc. For 14 × 20 bounds at
                    // the origin, the sides end at y 15 and the tip is at (7, 20).
                    path.CloseAllFigures();
                }
            }

            return path;
        }

        /// <summary>
        /// Only the two top corner arcs, left open, so the highlight follows the rounded top and
        /// not the sides or tip.
        /// </summary>
        protected override GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            var normalizedBounds = ImagingHelper.NormalizeRectangle(bounds);

            if (normalizedBounds.Width > 0 && normalizedBounds.Height > 0)
            {
                path.AddArc(bounds.Left, bounds.Top, 4, 8, 180, 90);
                path.AddArc(bounds.Right - 4, bounds.Top, 4, 8, 270, 90);
            }

            return path;
        }

        protected override Color GetDotColor(IAppearance appearance, DrawingTheme drawingTheme)
        {
            // Converts the base dot color to a theme color, adds a shade element of 45000, and
            // resolves it against the theme's colors and scheme.
            var color = (ThemeColor)base.GetDotColor(appearance, drawingTheme);
            color.AddElementWithValue("shade", 45000);
            return color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme);
        }

        /// <summary>
        /// This method is private and not virtual, so only this class's PaintThumb and
        /// AddThumbVectorData call it, including when SliderStyle7 inherits them. The dot is sized
        /// at 10% of the width and 32% of the height, centred, moved 1 pixel down, then rounded. A
        /// 14 × 20 thumb at the origin gives 1.4 × 6.4 at (6.3, 7.8), which rounds to (6, 8, 1, 6).
        /// </summary>
        RectangleF GetDotBounds(RectangleF thumbBounds)
        {
            var size = new SizeF(thumbBounds.Width * .1f, thumbBounds.Height * .32f);
            return Rectangle.Round(new RectangleF(thumbBounds.Left + (thumbBounds.Width - size.Width) / 2,
                thumbBounds.Top + (thumbBounds.Height - size.Height) / 2 + 1,
                size.Width,
                size.Height));
        }

        public override void PaintThumb(PaintLayerEventArgs e, IAppearance thumbAppearance, Rectangle thumbBounds)
        {
            // Degenerate bounds draw nothing.
            if (thumbBounds.Width == 0 || thumbBounds.Height == 0)
                return;

            var g = e.Graphics;

            // HighQuality smoothing is set before the fill, so the slanted edges of the tip are
            // antialiased.
            g.SmoothingMode = SmoothingMode.HighQuality;
            PaintThumbFill(e, thumbAppearance, thumbBounds);

            if (IsThumbDotSupported(thumbAppearance))
            {
                RectangleF innerShadowBounds = thumbBounds;
                // The highlight is drawn from bounds shifted 0.75 pixel down, with the same
                // 76-alpha white pen as SliderStyle3.
                innerShadowBounds.Offset(0, .75f);

                using (var path = CreateThumbInnerShadowPath(innerShadowBounds))
                {
                    using (var pen = new Pen(Color.FromArgb(76, Color.White)))
                    {
                        g.DrawPath(pen, path);
                    }
                }

                var dotBounds = GetDotBounds(thumbBounds);
                var dotColor = GetDotColor(thumbAppearance, e.DrawingTheme);

                // Only one dot here, unlike SliderStyle3's row of three.
                PaintThumbDot(g, dotBounds, dotColor);
            }
        }

        protected override void PaintThumbDot(Graphics graphics, RectangleF dotBounds, Color dotColor)
        {
            PaintThumbSquareDot(graphics, dotBounds, dotColor);
        }

        /// <summary>
        /// Vector counterpart of PaintThumb: the outline points and types, EndFill and EndPath,
        /// then the highlight stroke and the single dot.
        /// </summary>
        public override void AddThumbVectorData(bwVectorData vectorData, Rectangle thumbBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme)
        {
            if (thumbBounds.Width != 0 && thumbBounds.Height != 0)
            {
                using (var path = CreateThumbPath(thumbBounds, thumbAppearance))
                {
                    vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
                }
                vectorData.EndFill();
                vectorData.EndPath();

                if (IsThumbDotSupported(thumbAppearance))
                {
                    RectangleF innerShadowBounds = thumbBounds;
                    innerShadowBounds.Offset(0, .75f);

                    using (var path = CreateThumbInnerShadowPath(innerShadowBounds))
                    {
                        vectorData.SetLineStyle(1, Color.FromArgb(76, Color.White), eLineCapType.square, eLineJoinType.miter, eLineScaleMode.normal);
                        vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
                    }

                    var dotBounds = GetDotBounds(thumbBounds);
                    // GetDotBounds already returns whole-pixel values, so rounding here only
                    // converts to the Rectangle parameter.
                    AddThumbDotVectorData(vectorData, Rectangle.Round(dotBounds), thumbAppearance, drawingTheme);
                }
            }
        }

        /// <summary>
        /// Vector dots go through the base square-dot helper, matching PaintThumbDot.
        /// </summary>
        protected override void AddThumbDotVectorData(bwVectorData vectorData, Rectangle dotBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme)
        {
            AddThumbSquareDotVectorData(vectorData, dotBounds, thumbAppearance, drawingTheme);
        }
    }
}

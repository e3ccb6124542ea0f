/*
 * Draws a pill-shaped slider thumb with a row of three dots, both on screen and as vector output.
 * CreateThumbPath gives the outline. CreateThumbInnerShadowPath gives an open arc along the top
 * edge, which is stroked as a faint white highlight. GetDotBounds places the first dot, and
 * PaintThumb and AddThumbVectorData then step it right twice by its width plus DotSpace.
 * GetDotBounds, DotSpace and the dot painters are virtual, so derived styles can change the dots
 * and keep this sequence.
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
    class SliderStyle3 : SliderPainterRound
    {
        public override float DefaultTrackHeight => 0.35f;

        /// <summary>
        /// The thumb takes the same height fraction as the track, so by default both are equally
        /// tall.
        /// </summary>
        public override float DefaultThumbHeight => DefaultTrackHeight;

        /// <summary>
        /// Height is thumbScale times sliderHeight, so sliderHeight 20 and thumbScale 0.5 give a
        /// thumb 10 high and 31.3 wide.
        /// </summary>
        public override SizeF GetThumbSize(float sliderHeight, float thumbScale)
        {
            // Defined by width/height ratio 3.13
            return new SizeF(thumbScale * sliderHeight * 3.13f, thumbScale * sliderHeight);
        }

        public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
        {
            var path = new GraphicsPath();

            var normalizedBounds = ImagingHelper.NormalizeRectangle(bounds);
            // The cap width equals the full height, so each AddArc below works in a Height ×
            // Height box and each end cap is a half circle with diameter Height.
            var radius = normalizedBounds.Height;

            // Empty or inverted bounds that normalize to no area return an empty path, which
            // callers still dispose.
            if (normalizedBounds.Width > 0 && normalizedBounds.Height > 0)
            {
                // A non-tiled picture fill is outlined by the whole bounds rectangle instead of
                // the rounded shape.
                if (thumbAppearance.FillType == FillType.Picture && !thumbAppearance.PictureFill.Tile)
                {
                    path.AddRectangle(bounds);
                }
                else
                {
                    // The left cap sweeps 180° from the bottom (90°) through the left point to the
                    // top. The right cap goes from the top (270°) round to the bottom, and GDI+
                    // joins the two arcs with the straight top edge. For 31.3 × 10 bounds at the
                    // origin, the caps sit in boxes at x 0 and x 21.3.
                    path.AddArc(normalizedBounds.Left, normalizedBounds.Top, radius, normalizedBounds.Height, 90, 180);
                    path.AddArc(normalizedBounds.Right - radius, normalizedBounds.Top, radius, normalizedBounds.Height, 270, 180);

                    // Closing adds the straight bottom edge, from the end of the right cap back to
                    // the start of the left cap.
                    path.CloseAllFigures();
                }
            }

            return path;
        }
        /// <summary>
        /// Builds only the upper outline: the top-left and top-right quarter arcs of the same caps,
        /// joined by a line and left open so stroking draws no bottom edge.
        /// </summary>
        protected override GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            var normalizedBounds = ImagingHelper.NormalizeRectangle(bounds);

            if (normalizedBounds.Width > 0 && normalizedBounds.Height > 0)
            {
                var radius = bounds.Height;
                path.AddArc(bounds.Left, bounds.Top, radius, bounds.Height, 180, 90);
                path.AddArc(bounds.Right - radius, bounds.Top, radius, bounds.Height, 270, 90);
            }

            return path;
        }
        protected virtual Rectangle GetDotBounds(RectangleF thumbBounds)
        {
            // Places the first 5 × 6 dot so that three dots with two 5-pixel gaps, 25 pixels in
            // all, are centred. For a thumb 31 wide at x 0 the dots start at 3, 13 and 23. The 25
            // must change together with the dot width or DotSpace.
            return Rectangle.Round(new RectangleF(thumbBounds.Left + (thumbBounds.Width - 25) / 2,
                thumbBounds.Top + (thumbBounds.Height - 6) / 2,
                5,
                6));
        }

        public override void PaintThumb(PaintLayerEventArgs e, IAppearance thumbAppearance, Rectangle thumbBounds)
        {
            // Degenerate bounds draw nothing.
            if (thumbBounds.Width == 0 || thumbBounds.Height == 0)
                return;

            var g = e.Graphics;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The fill is painted first so the highlight and dots that follow land on top of it.
            PaintThumbFill(e, thumbAppearance, thumbBounds);

            if (IsThumbDotSupported(thumbAppearance))
            {
                RectangleF innerShadowBounds = thumbBounds;
                // The highlight path is built from bounds moved 0.75 pixel down, so the white line
                // sits just inside the top edge.
                innerShadowBounds.Offset(0, .75f);

                using (var path = CreateThumbInnerShadowPath(innerShadowBounds))
                {
                    // Alpha 76 of 255 keeps the highlight roughly 30 percent opaque.
                    using (var pen = new Pen(Color.FromArgb(76, Color.White)))
                    {
                        g.DrawPath(pen, path);
                    }
                }

                var dotBounds = GetDotBounds(thumbBounds);
                // The color is resolved once and reused for all three dots.
                var dotColor = GetDotColor(thumbAppearance, e.DrawingTheme);

                PaintThumbDot(g, dotBounds, dotColor);

                // Each step moves right by the dot width plus DotSpace, 10 pixels with this
                // class's values.
                dotBounds.Offset(dotBounds.Width + DotSpace, 0);
                PaintThumbDot(g, dotBounds, dotColor);

                dotBounds.Offset(dotBounds.Width + DotSpace, 0);
                PaintThumbDot(g, dotBounds, dotColor);
            }
        }

        /// <summary>
        /// Gap in pixels between neighbouring dots; the centring constant in GetDotBounds assumes
        /// this value.
        /// </summary>
        protected virtual int DotSpace => 5;

        /// <summary>
        /// Repeats PaintThumb's steps as vector data so screen and vector output share geometry.
        /// First the outline goes out as points and path types, then the highlight stroke, then the
        /// three dots.
        /// </summary>
        public override void AddThumbVectorData(bwVectorData vectorData, Rectangle thumbBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme)
        {
            if (thumbBounds.Width != 0 && thumbBounds.Height != 0)
            {
                using (var path = CreateThumbPath(thumbBounds, thumbAppearance))
                {
                    vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
                }
                // EndFill and EndPath finish the outline before the highlight's line style is set.
                vectorData.EndFill();
                vectorData.EndPath();

                if (IsThumbDotSupported(thumbAppearance))
                {
                    RectangleF innerShadowBounds = thumbBounds;
                    innerShadowBounds.Offset(0, .75f);

                    using (var path = CreateThumbInnerShadowPath(innerShadowBounds))
                    {
                        // Width 1 and the same 76-alpha white as the pen in PaintThumb.
                        vectorData.SetLineStyle(1, Color.FromArgb(76, Color.White), eLineCapType.square, eLineJoinType.miter, eLineScaleMode.normal);
                        vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
                    }

                    var dotBounds = GetDotBounds(thumbBounds);

                    AddThumbDotVectorData(vectorData, Rectangle.Round(dotBounds), thumbAppearance, drawingTheme);

                    dotBounds.Offset(dotBounds.Width + DotSpace, 0);

                    AddThumbDotVectorData(vectorData, Rectangle.Round(dotBounds), thumbAppearance, drawingTheme);

                    dotBounds.Offset(dotBounds.Width + DotSpace, 0);

                    AddThumbDotVectorData(vectorData, Rectangle.Round(dotBounds), thumbAppearance, drawingTheme);
                }
            }
        }
    }
}

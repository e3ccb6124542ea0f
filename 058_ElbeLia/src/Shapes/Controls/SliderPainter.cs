/*
 * Draws a slider's track and thumb in two ways: raster painting onto the Graphics carried by
 * PaintLayerEventArgs, and vector commands written into a bwVectorData. Derived painters supply
 * the track and thumb shapes and the thumb painting. This class supplies default appearances for
 * full-size and mini sliders, a hover-state adjustment, and helpers that decorate the thumb with a
 * small round or square dot: a reflected ColorDodge gradient, a lighter lower edge and a darker
 * upper edge. In the shown code, every GraphicsPath is created inside a using block. The vector
 * helpers depend on call order: each section ends the open path before a new fill or line style is
 * set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Player;

namespace ElbeLia.Shapes.Controls
{
    /// <summary>
    /// Abstract base for ISliderPainter implementations. Subclasses must provide the track path,
    /// the thumb path and the thumb painting and vector output. The concrete members here build on
    /// those paths.
    /// </summary>
    internal abstract class SliderPainter : ISliderPainter
    {
        /// <summary>
        /// Define the path for the track shape.
        /// </summary>
        /// <param name="bounds">The bounding box of the track.</param>
        /// <returns>GraphPath for the track.</returns>
        protected abstract GraphicsPath CreateTrackPath(RectangleF bounds);
        /// <summary>
        /// Receives the appearance as well as the bounds, so the thumb shape may vary with it.
        /// PaintThumbFill can call this twice in one paint: once with rotated-centre bounds and
        /// once with the real bounds.
        /// </summary>
        public abstract GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance);
        protected abstract GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds);

        public abstract void PaintThumb(PaintLayerEventArgs e, IAppearance thumbAppearance, Rectangle thumbBounds);
        public abstract void AddThumbVectorData(bwVectorData vectorData, Rectangle thumbBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme);
        public virtual float DefaultTrackHeight => 0.35f;
        public virtual float DefaultThumbHeight => 0.62f;

        /// <summary>
        /// Builds a square thumb from the slider height alone. For example, height 40 and scale
        /// 0.62 give 24.8 x 24.8.
        /// </summary>
        public virtual SizeF GetThumbSize(float sliderHeight, float thumbScale)
        {
            return new SizeF(thumbScale * sliderHeight, thumbScale * sliderHeight);
        }

        /// <summary>
        /// Only the first state whose name matches "Hover" (ignoring case) is changed. If no state
        /// matches, or the match is not an IShapeStateInfo, nothing happens.
        /// </summary>
        public void UpdateStates(IShapeStates states)
        {
            if (states.FirstOrDefault(state => state.Name.Equals("Hover", StringComparison.OrdinalIgnoreCase)) is IShapeStateInfo hover)
            {
                // Add subtle shadow.
                hover.Appearance.Reset();
                // Raises the overlay alpha from the 0.25 set in AddDefaultThumbAppearance. Every
                // other value is left at whatever Reset produced.
                hover.Appearance.GradientOverlayFill.Alpha = 0.55f;
                hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            }
        }

        /// <summary>
        /// Reads SolidFill.Color even for gradient fills, which IsThumbDotSupported also accepts.
        /// The colour is resolved against the theme scheme chosen by the appearance's
        /// ColorSchemeOverride.
        /// </summary>
        protected virtual Color GetDotColor(IAppearance appearance, DrawingTheme drawingTheme)
        {
            ThemeColor themeColor = appearance.SolidFill.Color;
            return themeColor.ToColor(drawingTheme.UpdateColorScheme(appearance.ColorSchemeOverride));
        }

        /// <summary>
        /// Only solid and gradient fills qualify. Picture fills and every other fill type return
        /// false.
        /// </summary>
        protected bool IsThumbDotSupported(IAppearance thumbAppearance)
        {
            return thumbAppearance.FillType == FillType.Solid || thumbAppearance.FillType == FillType.Gradient;
        }

        /// <summary>
        /// Sets a blue fill with a darker blue 1-px outline. A linear ColorDodge overlay is added
        /// at alpha 0.25 and scale 1.5, and the Dark scheme override is applied.
        /// </summary>
        public virtual void AddDefaultThumbAppearance(IAppearance appearance)
        {
            appearance.FillType = FillType.Solid;
            appearance.SolidFill.Color = Color.FromArgb(55, 164, 226);
            appearance.LineType = LineType.Solid;
            appearance.SolidLine.Color = Color.FromArgb(49, 132, 190);
            appearance.LineStyle.LineWidth = 1;

            appearance.OverlayFillType = FillType.Gradient;
            appearance.GradientOverlayFill.BlendMode = BlendMode.ColorDodge;
            appearance.GradientOverlayFill.Type = GradientType.Linear;
            appearance.GradientOverlayFill.Scale = 1.5F;
            appearance.GradientOverlayFill.Alpha = 0.25F;
            appearance.GradientOverlayFill.AdjustY = 0;

            appearance.ColorSchemeOverride = ThemeColorScheme.Dark;
        }

        public virtual void AddDefaultTrackAppearance(IAppearance appearance)
        {
            appearance.FillType = FillType.Gradient;
            appearance.GradientFill.Angle = 90;
            appearance.GradientFill.Type = GradientType.Linear;
            // Each tuple pairs a stop position with a colour. The first two stops are close in
            // tone, so most of the shift happens over the first 20 positions.
            appearance.GradientFill.SetStops(
                (0, Color.FromArgb(204, 232, 249)),
                (20, Color.FromArgb(214, 236, 249)),
                (100, Color.FromArgb(215, 237, 249)));
            appearance.LineType = LineType.Solid;
            appearance.SolidLine.Color = Color.FromArgb(55, 164, 226);
            appearance.LineStyle.LineWidth = 1;
            appearance.ColorSchemeOverride = ThemeColorScheme.Dark;
        }

        /// <summary>
        /// Mini thumb: white fill and a black outline at alpha 127 of 255, roughly half opacity.
        /// The overlay is fainter than on the full-size thumb (0.15 against 0.25).
        /// </summary>
        protected void AddDefaultMiniThumbAppearance(IAppearance appearance)
        {
            appearance.FillType = FillType.Solid;
            appearance.SolidFill.Color = Color.White;
            appearance.LineType = LineType.Solid;
            appearance.SolidLine.Color = Color.FromArgb(127, Color.Black);
            appearance.LineStyle.LineWidth = 1;

            appearance.OverlayFillType = FillType.Gradient;
            appearance.GradientOverlayFill.BlendMode = BlendMode.ColorDodge;
            appearance.GradientOverlayFill.Type = GradientType.Linear;
            appearance.GradientOverlayFill.Scale = 1.5F;
            appearance.GradientOverlayFill.Alpha = 0.15F;
            appearance.GradientOverlayFill.AdjustY = 0;

            appearance.ColorSchemeOverride = ThemeColorScheme.Dark;
        }

        /// <summary>
        /// Mini track: a grey vertical-angle gradient with a black outline at alpha 102, about 40%
        /// opacity.
        /// </summary>
        protected void AddDefaultMiniTrackAppearance(IAppearance appearance)
        {
            appearance.FillType = FillType.Gradient;
            appearance.GradientFill.Angle = 90;
            appearance.GradientFill.Type = GradientType.Linear;
            appearance.GradientFill.SetStops(
                (0, Color.FromArgb(172, 172, 172)),
                (20, Color.FromArgb(177, 177, 177)),
                (100, Color.FromArgb(186, 186, 186)));
            appearance.LineType = LineType.Solid;
            appearance.SolidLine.Color = Color.FromArgb(102, Color.Black);
            appearance.LineStyle.LineWidth = 1;

            appearance.ColorSchemeOverride = ThemeColorScheme.Dark;
        }

        /// <summary>
        /// Returns an empty path when either normalized dimension is zero. The size test runs on
        /// the normalized copy, but the ellipse itself is added with the original bounds.
        /// </summary>
        protected virtual GraphicsPath CreateThumbDotPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();

            RectangleF normalized = bounds.NormalizeRectangle();
            if (normalized.Width > 0f && normalized.Height > 0)
            {
                path.AddEllipse(bounds);
            }

            return path;
        }

        protected virtual GraphicsPath CreateThumbDotInnerShadowPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();

            RectangleF normalized = bounds.NormalizeRectangle();
            if (normalized.Width > 0f && normalized.Height > 0)
            {
                // GDI+ measures angles clockwise from the positive x-axis. Starting at 180 and
                // sweeping 180 degrees traces the upper half of the ellipse.
                path.AddArc(bounds, 180, 180);
            }

            return path;
        }

        protected virtual GraphicsPath CreateThumbDotDropShadowPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();

            RectangleF normalized = bounds.NormalizeRectangle();
            if (normalized.Width > 0f && normalized.Height > 0)
            {
                // Sweeping from 0 to 180 degrees traces the lower half of the ellipse, where the
                // light edge is drawn.
                path.AddArc(bounds, 0, 180);
            }

            return path;
        }

        /// <summary>
        /// Rectangular track helper for subclasses. Like the dot paths, it returns an empty path
        /// for zero-size bounds.
        /// </summary>
        protected GraphicsPath CreateSquareTrackPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();

            RectangleF normalized = bounds.NormalizeRectangle();
            if (normalized.Width > 0f && normalized.Height > 0)
            {
                path.AddRectangle(bounds);
            }

            return path;
        }

        /// <summary>
        /// Zero width or height skips painting entirely. Negative sizes are passed on to
        /// CreateTrackPath unchanged.
        /// </summary>
        public void PaintTrack(PaintLayerEventArgs e, IAppearance trackAppearance, Rectangle trackBounds)
        {
            if (trackBounds.Width == 0 || trackBounds.Height == 0)
            {
                return;
            }

            // Paint the track...
            using (GraphicsPath trackPath = CreateTrackPath(trackBounds))
            {
                trackAppearance.Paint(e, e.Graphics, trackBounds, trackPath);
            }
        }

        protected void PaintThumbFill(PaintLayerEventArgs e, IAppearance thumbAppearance, Rectangle thumbBounds)
        {
            if (thumbBounds.Width == 0 || thumbBounds.Height == 0)
            {
                return;
            }

            // The fill does not rotate nicely. When using a tick based timeline, the knob has a tiny rotation
            // as the thumb is slightly offset on every tick causing it to jump about. These rotations are so small, they
            // are difficult to measure, but it causes the fill to jump about. Manually rotate the fill in this case.
            AppearanceDrawState drawState = AppearanceDrawState.All;
            // The separate fill pass runs only for a rotated layer with a picture fill and no
            // outline. Every other combination paints everything in the single pass further down.
            if (e.Rotated && thumbAppearance.FillType == FillType.Picture && thumbAppearance.LineType == LineType.None)
            {
                // Start the fill
                RectangleF gradientFillBounds = thumbBounds;
                // The thumb's centre is rotated about the layer centre by the layer angle. The
                // rect is then moved so its centre lands on that point, keeping its size. For
                // example, a thumb centred at (50,10) whose rotated centre is (90,50) is moved by
                // (40,40).
                PointF rotatedCenter = gradientFillBounds.Center().RotatePoint(e.Bounds.Center(), e.Angle);
                gradientFillBounds.Offset(rotatedCenter - new SizeF(gradientFillBounds.Center()));
                using (GraphicsPath gradientFillPath = CreateThumbPath(gradientFillBounds, thumbAppearance))
                {
                    // Rounds X, Y, width and height up, so 10.2 becomes 11. The path was already
                    // built from the unrounded bounds.
                    gradientFillBounds = Rectangle.Ceiling(gradientFillBounds);
                    thumbAppearance.Paint(e, e.Graphics, gradientFillBounds, gradientFillPath, e.Angle, AppearanceDrawState.Fill, true, e.Bounds, e.Transform);
                }
                // Clears the Fill flag so the main Paint call below draws the remaining parts
                // without filling the thumb a second time.
                drawState &= ~AppearanceDrawState.Fill; // Remove already drawn fill.
            }

            // Smoothing is disabled on the event args before the thumb is painted with all
            // remaining draw-state flags.
            e.SetPaintState(PaintState.DisableSmoothingMode);
            using (GraphicsPath thumbPath = CreateThumbPath(thumbBounds, thumbAppearance))
            {
                thumbAppearance.Paint(e, e.Graphics, thumbBounds, thumbPath, e.Angle, drawState, true, e.Bounds, e.Transform);
            }
        }

        /// <summary>
        /// Vertical gradient from fully transparent white to white at alpha 178. TileFlipX mirrors
        /// the gradient where the pen runs past the brush rectangle.
        /// </summary>
        protected virtual Brush CreateDropShadowBrush(RectangleF bounds)
        {
            return new LinearGradientBrush(bounds, Color.FromArgb(0, Color.White), Color.FromArgb(178, Color.White), LinearGradientMode.Vertical)
            {
                WrapMode = WrapMode.TileFlipX
            };
        }

        /// <summary>
        /// Vertical gradient from black at alpha 102 to transparent. It is stroked along the upper
        /// arc to darken the dot's top edge.
        /// </summary>
        protected virtual Brush CreateInnerShadowBrush(RectangleF bounds)
        {
            return new LinearGradientBrush(bounds, Color.FromArgb(102, Color.Black), Color.FromArgb(0, Color.Black), LinearGradientMode.Vertical)
            {
                WrapMode = WrapMode.TileFlipX
            };
        }

        /// <summary>
        /// Dots that are 2 px or less in either dimension are skipped. Otherwise there are three
        /// passes: the overlay fill, then the lower arc stroked with the white gradient, then the
        /// upper arc stroked with the black gradient.
        /// </summary>
        protected virtual void PaintThumbDot(Graphics graphics, RectangleF dotBounds, Color dotColor)
        {
            if (dotBounds.Width <= 2 || dotBounds.Height <= 2)
            {
                return;
            }

            // Dot gradient mimicking Storyline 360.
            using (GraphicsPath dotPath = CreateThumbDotPath(dotBounds))
            {
                GradientOverlay.PaintLinearOverlayFill(graphics, dotPath, dotBounds, dotColor, 0.25F, 1.5F, true, BlendMode.ColorDodge, GradientStyle.Reflected);
            }

            // Draw dot drop shadow.
            using (GraphicsPath dotDropShadowPath = CreateThumbDotDropShadowPath(dotBounds))
            {
                RectangleF dotDropShadowBounds = dotBounds;
                // For a dot at Y 10 with height 8, the shadow brush rect starts at 10 + 4 + 1 =
                // 15. After the next two steps its height is 4 + 1 = 5. The arc itself still uses
                // the full dot bounds.
                dotDropShadowBounds.Offset(0, dotDropShadowBounds.Height / 2f + 1);
                dotDropShadowBounds.Height /= 2f;
                dotDropShadowBounds.Height++;

                using (Brush dropShadowBrush = CreateDropShadowBrush(dotDropShadowBounds))
                using (Pen thumbDropShodowPen = new Pen(dropShadowBrush))
                {
                    graphics.DrawPath(thumbDropShodowPen, dotDropShadowPath);
                }
            }

            // Draw dot inner shadow.
            using (GraphicsPath dotInnerShadowPath = CreateThumbDotInnerShadowPath(dotBounds))
            {
                RectangleF dotInnerShadowBounds = dotBounds;
                // The brush rect keeps the dot's top edge and shrinks its height. An 8-px dot gets
                // a 3-px gradient, so the darkening fades out well before the arc's ends.
                dotInnerShadowBounds.Height /= 2f;
                dotInnerShadowBounds.Height--;

                using (Brush innerShadowBrush = CreateInnerShadowBrush(dotInnerShadowBounds))
                using (Pen innerShadowPen = new Pen(innerShadowBrush))
                {
                    graphics.DrawPath(innerShadowPen, dotInnerShadowPath);
                }
            }
        }

        /// <summary>
        /// Smoothing is switched off on the given Graphics and is not restored here, so later
        /// drawing on it also sees SmoothingMode.None.
        /// </summary>
        protected void PaintThumbSquareDot(Graphics graphics, RectangleF dotBounds, Color dotColor)
        {
            graphics.SmoothingMode = SmoothingMode.None;

            // Base gradient
            using (GraphicsPath dotPath = new GraphicsPath())
            {
                RectangleF innerBounds = new RectangleF(dotBounds.Left, dotBounds.Top, dotBounds.Width, dotBounds.Height);
                dotPath.AddRectangle(innerBounds);
                GradientOverlay.PaintLinearOverlayFill(graphics, dotPath, innerBounds, dotColor, 0.2F, 1.5F, true, BlendMode.ColorDodge, GradientStyle.Reflected);

                using (Pen pen = new Pen(Color.FromArgb(127, Color.Black)))
                {
                    // Top edge in black at alpha 127, about half opacity.
                    graphics.DrawLine(pen, dotBounds.TopLeft(), dotBounds.TopRight());
                }

                using (Pen pen = new Pen(Color.FromArgb(76, Color.White)))
                {
                    // Bottom edge in white at alpha 76, about 30% opacity.
                    graphics.DrawLine(pen, dotBounds.BottomLeft(), dotBounds.BottomRight());
                }
            }
        }

        /// <summary>
        /// The appearance styles are written into the vector data before the path is drawn, so the
        /// path picks up that fill and line. The method passes angle 0 and reuses trackBounds for
        /// both bounds arguments.
        /// </summary>
        public void AddTrackVectorData(IPlayerService service, bwVectorShape vectorShape, bwVectorData vectorData, Rectangle trackBounds, IAppearance trackAppearance)
        {
            trackAppearance.SetAppearance(service, vectorShape, vectorData, trackBounds, AppearanceDrawState.All, trackBounds, 0, false);
            // Draw the track shape...
            using (GraphicsPath trackPath = CreateTrackPath(trackBounds))
            {
                vectorData.DrawPath(trackPath.GetBounds(), trackPath.PathPoints, trackPath.PathTypes);
            }
        }

        /// <summary>
        /// Vector counterpart of PaintThumbDot. A zero-size dot is skipped, but any other size is
        /// emitted, including 1- and 2-px dots that the raster version skips.
        /// </summary>
        protected virtual void AddThumbDotVectorData(bwVectorData vectorData, Rectangle dotBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme)
        {
            if (dotBounds.Width == 0 || dotBounds.Height == 0)
            {
                return;
            }

            // Dot gradient mimicking Storyline 360.
            vectorData.EndPath();
            // Ends any open path and clears the line style, so the gradient fill pass has no
            // outline.
            vectorData.ClearLineStyle();
            using (GraphicsPath dotPath = CreateThumbDotPath(dotBounds))
            {
                RectangleF gradientBounds = dotBounds;
                // Float division on the Rectangle sizes: a 7x7 dot gives 3.5 * 1.5 = 5.25 of
                // inflation on each side. Height goes to the horizontal amount and width
                // to the vertical one, which only agree for a square dot.
                gradientBounds.Inflate((dotBounds.Height / 2f) * 1.5f, (dotBounds.Width / 2f) * 1.5f);
                GradientOverlay.SetLinearOverlayFill(vectorData, gradientBounds, GetDotColor(thumbAppearance, drawingTheme), 0.25F, true, BlendMode.ColorDodge, GradientStyle.Reflected);
                vectorData.DrawPath(dotPath.GetBounds(), dotPath.PathData.Points, dotPath.PathData.Types);
                // The fill is closed here so the shadow strokes that follow are drawn without it.
                vectorData.EndPath();
                vectorData.EndFill();
            }

            // Draw dot drop shadow.
            RectangleF dotDropShadowBounds = dotBounds;
            // The shadow arc is built one pixel higher. The gradient rect is then pushed down by
            // half the height. For a 7x7 dot at Y 10, the arc uses Y 9 and the gradient rect
            // starts at 12.5, which the int casts truncate to 12.
            dotDropShadowBounds.Y -= 1;
            using (GraphicsPath dotDropShadowPath = CreateThumbDotDropShadowPath(dotDropShadowBounds))
            {
                dotDropShadowBounds.Offset(0, dotDropShadowBounds.Height / 2f);
                // A 1-px white line whose alpha goes from 0 to 70 across ratios 0 to 100, at a
                // 90-degree angle.
                vectorData.SetGradientLineStyle(1, eGradientType.linear,
                    (int)dotDropShadowBounds.Left, (int)dotDropShadowBounds.Top, (int)dotDropShadowBounds.Width, (int)dotDropShadowBounds.Height,
                    90, [Color.White.ToRgb(), Color.White.ToRgb()], [0, 70], [0, 100]);
                vectorData.DrawPath(dotDropShadowPath.GetBounds(), dotDropShadowPath.PathData.Points, dotDropShadowPath.PathData.Types);
            }
            vectorData.EndPath();

            // Draw dot inner shadow.
            Rectangle dotInnerShadowBounds = dotBounds;
            // The upper arc is shifted one pixel down. Its stroke fades from alpha 40 to 0 over
            // the full dot height.
            dotInnerShadowBounds.Y += 1;
            using (GraphicsPath dotInnerShadowPath = CreateThumbDotInnerShadowPath(dotInnerShadowBounds))
            {
                vectorData.SetGradientLineStyle(1, eGradientType.linear,
                    dotInnerShadowBounds.Left, dotInnerShadowBounds.Top, dotInnerShadowBounds.Width, dotInnerShadowBounds.Height,
                    90, [0, 0], [40, 0], [0, 100]);
                vectorData.DrawPath(dotInnerShadowPath.GetBounds(), dotInnerShadowPath.PathData.Points, dotInnerShadowPath.PathData.Types);
            }
            vectorData.EndPath();
        }

        /// <summary>
        /// Square-dot vector output. It mirrors PaintThumbSquareDot, but draws the edges as 1-px
        /// filled rectangles instead of pen lines.
        /// </summary>
        protected void AddThumbSquareDotVectorData(bwVectorData vectorData, Rectangle dotBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme)
        {
            if (dotBounds.Width == 0 || dotBounds.Height == 0)
            {
                return;
            }
            vectorData.EndPath();
            vectorData.ClearLineStyle();
            RectangleF gradientBounds = dotBounds;
            // Uses the same inflation as the round dot, with alpha 0.2 to match the raster square
            // dot.
            gradientBounds.Inflate((dotBounds.Height / 2f) * 1.5f, (dotBounds.Width / 2f) * 1.5f);
            GradientOverlay.SetLinearOverlayFill(vectorData, gradientBounds, GetDotColor(thumbAppearance, drawingTheme), 0.2F, true, BlendMode.ColorDodge, GradientStyle.Reflected);
            vectorData.DrawRectangle(dotBounds);
            vectorData.EndPath();

            // The top-edge strip starts at dotBounds.Top, inside the dot.
            vectorData.StartSolidFill(Color.FromArgb(127, Color.Black));
            vectorData.DrawRectangle(new Rectangle(dotBounds.Left, dotBounds.Top, dotBounds.Width, 1));
            vectorData.EndPath();
            // Rectangle.Bottom is Top + Height, so this white strip sits on the row just below the
            // dot.
            vectorData.StartSolidFill(Color.FromArgb(76, Color.White));
            vectorData.DrawRectangle(new Rectangle(dotBounds.Left, dotBounds.Bottom, dotBounds.Width, 1));
        }
    }
}

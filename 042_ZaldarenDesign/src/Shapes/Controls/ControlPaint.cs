/*
 * Static GDI+ helpers that paint lookalike form controls into a caller's Graphics and recompute
 * the background colors those paintings produce. Every drawing method wraps its work in
 * Graphics.Save and a finally-block Restore, so smoothing and clip changes do not leak back to the
 * caller. The one exception is the scrollbar painter, which adds a clip exclusion after its
 * Restore so the caller's later drawing skips the scrollbar strip. The gradient color fields and
 * the combo button width are read both by the painters and by the color sampler, so a change in
 * one place must be mirrored in the other. No call order is required; every method is independent
 * and holds no state between calls.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ColorConverter = Zaldaren.Drawing.ColorConverter;

namespace Zaldaren.Design.Shapes.Controls
{
    /// <summary>
    /// Stateless painter; every method takes the target Graphics and the geometry to draw into, and
    /// the only shared data are the static color and size fields below.
    /// </summary>
    public static class ControlPaint
    {
        /// <summary>
        /// Width of the combo box drop-down button measured in from the right edge. DrawComboBox
        /// places its divider line here, and TryGetBackgroundColorAtPoint uses the same value to
        /// decide whether a point is in the white text area or the gradient button.
        /// </summary>
        private const float ComboBoxButtonWidth = 25f;
        /// <summary>
        /// Combo button gradient end colors; the sampler must read these same fields so hit-tested
        /// colors match the painted button.
        /// </summary>
        private static readonly Color ComboBoxButtonGradientBottomColor = Color.FromArgb(224, 224, 224);

        private static readonly Color ComboBoxButtonGradientTopColor = Color.FromArgb(246, 246, 246);
        /// <summary>
        /// Gradient shared by the matching drag item and drop area, both painted and sampled from
        /// these two fields.
        /// </summary>
        private static readonly Color MatchingDragDropGradientBottomColor = Color.FromArgb(234, 234, 234);
        private static readonly Color MatchingDragDropGradientTopColor = Color.FromArgb(252, 252, 252);
        /// <summary>
        /// Hotspot colors combine alpha 120 with the given RGB, so they show as translucent tints
        /// over what lies beneath. These fields are public and writable, so a change made by any
        /// caller affects every later reader.
        /// </summary>
        public static Color HotspotCorrectColor = Color.FromArgb(120, System.Drawing.Color.FromArgb(47, 145, 47));
        public static Color HotspotIncorrectColor = Color.FromArgb(120, System.Drawing.Color.FromArgb(255, 0, 0));
        public static float HotspotLineThickness = 2f;

        /// <summary>
        /// Public and writable like the hotspot colors above, so an assignment anywhere is global.
        /// </summary>
        public static int HotspotMargin = 1;
        /// <summary>
        /// Word bank pill gradient, light at the top and darker at the bottom; word bank drop spot
        /// shapes are sampled with this same pair.
        /// </summary>
        private static readonly Color WordBankItemGradientBottomColor = Color.FromArgb(234, 234, 234);
        private static readonly Color WordBankItemGradientTopColor = Color.FromArgb(253, 253, 253);

        /// <summary>
        /// Draws a 12-unit circular radio button centered on p. A checked state adds an inner dot
        /// in the given color, and an unchecked state adds a soft gray gradient instead.
        /// </summary>
        public static void DrawRadioButton(Graphics graphics, PointF p, Color color, ButtonState state)
        {
            var graphicsState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // Centers the 12x12 box on p; for p=(50,50) the circle spans 44..56 on both axes.
                RectangleF r = new RectangleF(p.X - 6, p.Y - 6, 12, 12);

                using (Brush brush = new SolidBrush(Color.FromArgb(249, 249, 249)))
                    graphics.FillEllipse(brush, r);

                using (Pen pen = new Pen(Color.FromArgb(69, 69, 69)))
                    graphics.DrawEllipse(pen, r);

                // Only the Checked flag is tested, so any other ButtonState bits passed in have no
                // effect on the drawing.
                if ((state & ButtonState.Checked) == ButtonState.Checked)
                {
                    // Shrinks the circle by 3 on every side, leaving a 6-unit dot inside the outer
                    // ring.
                    r.Inflate(-3, -3);

                    using (Brush brush = new SolidBrush(color))
                        graphics.FillEllipse(brush, r);

                    double h, s, l;
                    l = 0;
                    // The dot's outline is a darker, less saturated shade of the fill color, found
                    // by converting to HSL, adjusting, and converting back.
                    ColorConverter.RGB2HSL(new ColorRGB(color), out h, out s, out l);
                    h += h * 0 / 240d;
                    // Each component is reduced in proportion to its own value: saturation loses
                    // 6/240 of itself and lightness 17/240. For example, a lightness of 120
                    // becomes 120 - 8.5 = 111.5.
                    s += s * -6 / 240d;
                    l += l * -17 / 240d;

                    using (var pen = new Pen(ColorConverter.HSL2RGB(h, s, l)))
                        graphics.DrawEllipse(pen, r);
                }
                else
                {
                    // The unchecked state keeps a larger 8-unit inner circle, filled with a
                    // vertical light-gray gradient.
                    r.Inflate(-2, -2);

                    // use linear gradient
                    using (Brush brush = new LinearGradientBrush(r, Color.FromArgb(206, 206, 206), Color.FromArgb(234, 234, 234), LinearGradientMode.Vertical))
                        graphics.FillEllipse(brush, r);
                }
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Draws a 12-unit square checkbox centered on p. The border is drawn crisp and the inner
        /// gradient anti-aliased, and a two-segment check mark is added when the Checked flag is
        /// set.
        /// </summary>
        public static void DrawCheckBox(Graphics graphics, PointF p, Color color, ButtonState state)
        {
            var graphicsState = graphics.Save();

            try
            {
                // Smoothing is off while the border is drawn, so the square outline stays on whole
                // pixels instead of blurring.
                graphics.SmoothingMode = SmoothingMode.None;

                RectangleF r = new RectangleF(p.X - 6, p.Y - 6, 12, 12);

                // fill rectangle for white
                using (Brush brush = new SolidBrush(Color.FromArgb(249, 249, 249)))
                    graphics.FillRectangle(brush, r);

                // draw polygon around box
                using (Pen pen = new Pen(Color.FromArgb(69, 69, 69)))
                {
                    PointF[] border = new[]
                    {
                    new PointF(r.Left, r.Top),
                    new PointF(r.Right, r.Top),
                    new PointF(r.Right, r.Bottom),
                    new PointF(r.Left, r.Bottom),
                    new PointF(r.Left, r.Top),
                };

                    graphics.DrawPolygon(pen, border);
                }

                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // The gradient sits one unit inside the border so the border line stays visible.
                r.Inflate(-1, -1);

                using (Brush brush = new LinearGradientBrush(r, Color.FromArgb(206, 206, 206), Color.FromArgb(234, 234, 234), LinearGradientMode.Vertical))
                    graphics.FillRectangle(brush, r);

                // if checked, draw the check
                if ((state & ButtonState.Checked) == ButtonState.Checked)
                {
                    // Returns to the full 12x12 box so the check mark offsets below are measured
                    // from the outer corner.
                    r.Inflate(1, 1);

                    graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    using (Pen pen = new Pen(Color.FromArgb(64, 64, 64), 2))
                    {
                        // The check runs from (2,7) down to (4,9) and up to (9,3) relative to the
                        // box's top-left. For p=(50,50) the box starts at (44,44), giving the
                        // points (46,51), (48,53) and (53,47).
                        graphics.DrawLines(pen, new[]
                        {
                            new PointF(r.Left + 2, r.Top + 7),
                            new PointF(r.Left + 4, r.Top + 9),
                            new PointF(r.Left + 9, r.Top + 3),
                        });
                    }
                }
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Draws a text box as a solid fill in the given background color with a gray one-pixel
        /// border and no inner gradient.
        /// </summary>
        public static void DrawTextBox(Graphics graphics, RectangleF r, Color backgroundColor)
        {
            var graphicsState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.None;

                using (Brush brush = new SolidBrush(backgroundColor))
                    graphics.FillRectangle(brush, r);

                // draw polygon around box
                using (Pen pen = new Pen(Color.FromArgb(160, 160, 160)))
                {
                    // The closed five-point polygon traces the rectangle's edges; smoothing is off
                    // so the lines land on whole pixels.
                    PointF[] border = new[]
                    {
                    new PointF(r.Left, r.Top),
                    new PointF(r.Right, r.Top),
                    new PointF(r.Right, r.Bottom),
                    new PointF(r.Left, r.Bottom),
                    new PointF(r.Left, r.Top),
                };

                    graphics.DrawPolygon(pen, border);
                }

                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                r.Inflate(-2, -2);
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Draws a text box with the default near-white fill, a gray border, and a faint inner
        /// vertical gradient inset two units from the border.
        /// </summary>
        public static void DrawTextBox(Graphics graphics, RectangleF r)
        {
            var graphicsState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.None;

                // fill rectangle for white
                using (Brush brush = new SolidBrush(Color.FromArgb(249, 249, 249)))
                    graphics.FillRectangle(brush, r);

                // draw polygon around box
                using (Pen pen = new Pen(Color.FromArgb(160, 160, 160)))
                {
                    PointF[] border = new[]
                    {
                    new PointF(r.Left, r.Top),
                    new PointF(r.Right, r.Top),
                    new PointF(r.Right, r.Bottom),
                    new PointF(r.Left, r.Bottom),
                    new PointF(r.Left, r.Top),
                };

                    graphics.DrawPolygon(pen, border);
                }

                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // The inset keeps the gradient clear of the border line drawn just above.
                r.Inflate(-2, -2);

                using (Brush brush = new LinearGradientBrush(r, Color.FromArgb(244, 244, 244), Color.FromArgb(249, 244, 244), LinearGradientMode.Vertical))
                    graphics.FillRectangle(brush, r);
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Draws a word bank item as a pill-shaped gradient with a gray outline and an inner
        /// near-white highlight. When dropSpot is true, a darker top-edge shade is added to mark a
        /// drop target.
        /// </summary>
        public static void DrawWordBankItem(Graphics graphics, RectangleF r, bool dropSpot)
        {
            // can't draw empty rectangle
            if (r.Width == 0 || r.Height == 0)
                return;

            // Pulls the shape one unit inside r so the outline is not cut off at the rectangle's
            // right and bottom edges.
            r.Inflate(-1, -1);

            var graphicsState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (GraphicsPath path = new GraphicsPath())
                {
                    // create rounded rect
                    RectangleF arc = new RectangleF(r.Left, r.Top, r.Height, r.Height);
                    // Each end cap is a half circle whose diameter equals the height. The left arc
                    // starts at 90 degrees (bottom) and sweeps 180 through the left side, and the
                    // right arc starts at 270 degrees (top) and sweeps 180 through the right side.
                    // CloseAllFigures then joins them with straight top and bottom edges.
                    path.AddArc(arc, 90, 180);
                    arc = new RectangleF(r.Right - r.Height, r.Top, r.Height, r.Height);
                    path.AddArc(arc, 270, 180);
                    path.CloseAllFigures();

                    // use linear gradient (dark gray bottom, light gray top)
                    using (Brush brush = new LinearGradientBrush(r, WordBankItemGradientTopColor, WordBankItemGradientBottomColor, LinearGradientMode.Vertical))
                        graphics.FillPath(brush, path);

                    using (Pen pen = new Pen(Color.FromArgb(199, 199, 199)))
                        graphics.DrawPath(pen, path);

                    // The drop spot shade covers only the top half. It uses arcs from 185 to 270
                    // degrees and from 275 to 360 degrees, so it follows the top curve of each cap
                    // without reaching their ends.
                    if (dropSpot)
                    {
                        path.Reset();

                        // create rounded rect but only for top half, but fill with highlighted gradient
                        arc = new RectangleF(r.Left, r.Top, r.Height, r.Height);
                        path.AddArc(arc, 185, 85);
                        arc = new RectangleF(r.Right - r.Height, r.Top, r.Height, r.Height);
                        path.AddArc(arc, 275, 85);

                        // The gradient rectangle covers only the upper half of the item, so the
                        // stroke fades from dark at the top edge to light at mid-height.
                        using (Brush brush = new LinearGradientBrush(new RectangleF(r.Left, r.Top, r.Width, r.Height / 2), Color.FromArgb(108, 108, 108), Color.FromArgb(199, 199, 199), LinearGradientMode.Vertical))
                        using (Pen pen = new Pen(brush))
                            graphics.DrawPath(pen, path);
                    }

                    // The path is cleared so the inner highlight pill, one unit further inside,
                    // can be built from scratch.
                    path.Reset();

                    // Create rounded rect
                    r.Inflate(-1, -1);
                    arc = new RectangleF(r.Left, r.Top, r.Height, r.Height);
                    path.AddArc(arc, 90, 180);
                    arc = new RectangleF(r.Right - r.Height, r.Top, r.Height, r.Height);
                    path.AddArc(arc, 270, 180);
                    path.CloseAllFigures();

                    using (Pen pen = new Pen(Color.FromArgb(249, 249, 249)))
                        graphics.DrawPath(pen, path);
                }
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Convenience overload: clips the scrollbar out of the caller's Graphics, assumes no
        /// scroll offset, and discards the thumb rectangle.
        /// </summary>
        public static RectangleF DrawScrollableControl(Graphics graphics, RectangleF r, RectangleF childBounds)
        {
            return DrawScrollableControl(graphics, r, childBounds, true);
        }

        public static RectangleF DrawScrollableControl(Graphics graphics, RectangleF r, RectangleF childBounds, bool clip)
        {
            return DrawScrollableControl(graphics, r, childBounds, clip, PointF.Empty);
        }

        /// <summary>
        /// Same as the full overload but throws away the thumb rectangle, which only hit-testing
        /// callers need.
        /// </summary>
        public static RectangleF DrawScrollableControl(Graphics graphics, RectangleF r, RectangleF childBounds, bool clip, PointF autoScrollPosition)
        {
            var scrollbarRectangle = DrawScrollableControl(graphics, r, childBounds, clip, autoScrollPosition, out _);
            return scrollbarRectangle;
        }

        /// <summary>
        /// Draws a vertical scrollbar along the right edge of r when the content in childBounds
        /// overflows r or is scrolled. Returns the scrollbar rectangle, or RectangleF.Empty when no
        /// scrollbar is drawn. thumbRect receives the thumb for hit testing and stays Empty when no
        /// scrollbar is drawn.
        /// </summary>
        public static RectangleF DrawScrollableControl(Graphics graphics, RectangleF r, RectangleF childBounds, bool clip, PointF autoScrollPosition, out RectangleF thumbRect)
        {
            thumbRect = RectangleF.Empty;

            // When not scrolled, content that begins above r is widened so that it starts at r's
            // top-left and keeps its own right and bottom. For example, r.Top=0 and childBounds
            // from y=-10 to 300 become bounds from y=0 to 300.
            if (FloatingPointHelper.Equal(autoScrollPosition, PointF.Empty, 1e-05))
            {
                var bounds = RectangleF.FromLTRB(r.Left, r.Top, childBounds.Right, childBounds.Bottom);
                if (childBounds.Top < r.Top)
                    childBounds = bounds;
            }

            // Width and height are floored so fractional overflow below one unit does not count as
            // overflow. For example, a height of 200.7 inside an r of height 200 becomes 200.
            childBounds = new RectangleF
                (
                    childBounds.X,
                    childBounds.Y,
                    (float) System.Math.Floor(childBounds.Width),
                    (float) System.Math.Floor(childBounds.Height)
                );

            // Unscrolled content that fits inside r needs no scrollbar, so the method returns
            // before touching the Graphics at all.
            if (FloatingPointHelper.Equal(autoScrollPosition, PointF.Empty, 1e-05) && r.Contains(childBounds))
                return RectangleF.Empty;

            // The scrollbar is a fixed 19-unit strip flush against r's right edge, spanning r's
            // full height.
            var scrollbarRectangle = new RectangleF(r.Right - 19f, r.Top, 19f, r.Height);

            // This test compares the scroll position exactly, while the earlier checks allow a
            // 1e-05 tolerance. A tiny nonzero offset therefore still draws a scrollbar here.
            // Content that is only wider than r, and not scrolled, reaches this point but gets no
            // scrollbar.
            bool drawScrollbar = autoScrollPosition != PointF.Empty || childBounds.Height > r.Height;
            var graphicsState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.None;

                // Intersecting with r keeps the scrollbar from painting outside the control;
                // Restore in the finally block undoes this clip.
                graphics.SetClip(r, CombineMode.Intersect);

                if (drawScrollbar)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(230, 230, 230)))
                        graphics.FillRectangle(brush, scrollbarRectangle);

                    using (Pen pen = new Pen(Color.FromArgb(196, 194, 194)))
                        graphics.DrawRectangle(pen, scrollbarRectangle.Left, scrollbarRectangle.Top, scrollbarRectangle.Width, scrollbarRectangle.Height);

                    // draw arrows
                    var upArrow = new RectangleF(scrollbarRectangle.Left + 2, scrollbarRectangle.Top + 2, scrollbarRectangle.Width - 4, scrollbarRectangle.Width - 4);
                    // Both arrow boxes are 15x15 (19 - 4) and inset 2 units from the strip. The
                    // down box starts 17 units above the bottom, so it ends 2 units above it.
                    var downArrow = new RectangleF(scrollbarRectangle.Left + 2, scrollbarRectangle.Bottom - ((scrollbarRectangle.Width) - 2), scrollbarRectangle.Width - 4, scrollbarRectangle.Width - 4);

                    // Worked example: with r 200 high and content 400 high, the track is 200 -
                    // (15+4)*2 = 162. The thumb is 162 * (200/400) = 81 high. A scroll Y of -100
                    // moves it down 100 * 162/400 = 40.5, placing its top 2+15+2+40.5 = 59.5 below
                    // r.Top.
                    float maxHeight = scrollbarRectangle.Height - (upArrow.Height + 4) * 2;
                    float thumbSizeRatio = scrollbarRectangle.Height / childBounds.Height;
                    float thumbHeight = maxHeight * thumbSizeRatio;
                    float scrollbarSizeRatio = maxHeight / childBounds.Height;
                    // The scroll position is negative when scrolled down, so it is negated to give
                    // a downward thumb offset.
                    float scrollbarOffset = -autoScrollPosition.Y * scrollbarSizeRatio;
                    var thumb = new RectangleF(scrollbarRectangle.Left + 2, upArrow.Bottom + 2 + scrollbarOffset, scrollbarRectangle.Width - 4, thumbHeight);

                    // Expose thumb rectangle for hit testing
                    thumbRect = thumb;

                    using (Brush brush = new SolidBrush(Color.FromArgb(214, 214, 214)))
                    {
                        // A non-finite thumb size, such as from zero content height, can make the
                        // fill throw OverflowException. The exception is rethrown with every input
                        // in the message so the bad geometry can be traced.
                        try
                        {
                            graphics.FillRectangle(brush, upArrow.Left, upArrow.Top, upArrow.Width, upArrow.Height);
                            graphics.FillRectangle(brush, thumb.Left, thumb.Top, thumb.Width, thumb.Height);
                            graphics.FillRectangle(brush, downArrow.Left, downArrow.Top, downArrow.Width, downArrow.Height);
                        }
                        catch (System.OverflowException ex)
                        {
                            throw new System.OverflowException($"DrawScrollableControl(r={r}, childBounds={childBounds}, clip={clip}, autoScrollPosition={autoScrollPosition}, thumbRect={thumbRect})", ex);
                        }
                    }

                    using (Pen pen = new Pen(Color.FromArgb(187, 185, 185)))
                    {
                        graphics.DrawRectangle(pen, upArrow.Left, upArrow.Top, upArrow.Width, upArrow.Height);
                        graphics.DrawRectangle(pen, thumb.Left, thumb.Top, thumb.Width, thumb.Height);
                        graphics.DrawRectangle(pen, downArrow.Left, downArrow.Top, downArrow.Width, downArrow.Height);
                    }

                    using (Pen thumbLines = new Pen(Color.FromArgb(189, 185, 186)))
                    {
                        // Grip lines are spaced 6 units apart, starting 10 above the thumb's
                        // center: at center-10, -4, +2 and +8. Each line is drawn only if it falls
                        // strictly inside the thumb, so short thumbs show fewer lines.
                        float y = thumb.Top + thumb.Height / 2f - 10f;
                        if (y > thumb.Top && y < thumb.Bottom)
                            graphics.DrawLine(thumbLines, thumb.Left + 2, y, thumb.Right - 2, y);
                        y += 6f;
                        if (y > thumb.Top && y < thumb.Bottom)
                            graphics.DrawLine(thumbLines, thumb.Left + 2, y, thumb.Right - 2, y);
                        y += 6f;
                        if (y > thumb.Top && y < thumb.Bottom)
                            graphics.DrawLine(thumbLines, thumb.Left + 2, y, thumb.Right - 2, y);
                        y += 6f;
                        if (y > thumb.Top && y < thumb.Bottom)
                            graphics.DrawLine(thumbLines, thumb.Left + 2, y, thumb.Right - 2, y);
                    }

                    // The arrow glyphs are built from short horizontal strokes of stepped shades.
                    // The up glyph climbs one row at a time (upY--) and the down glyph descends
                    // (downY++), with the rows narrowing from 6 to 4 to 2 units to form mirrored
                    // triangles.
                    float upX = upArrow.Left + 5;
                    float upY = upArrow.Bottom - 5;
                    float downX = downArrow.Left + 5;
                    float downY = downArrow.Top + 5;
                    using (Pen pen = new Pen(Color.FromArgb(184, 184, 184)))
                    {
                        graphics.DrawLine(pen, upX, upY, upX + 6, upY);
                        graphics.DrawLine(pen, downX, downY, downX + 6, downY);
                    }

                    // Shifting x right by one while shortening the stroke by two keeps each
                    // narrower row centered over the row before it.
                    upX++;
                    downX++;
                    using (Pen pen = new Pen(Color.FromArgb(167, 167, 167)))
                    {
                        graphics.DrawLine(pen, upX, upY, upX + 4, upY);
                        graphics.DrawLine(pen, downX, downY, downX + 4, downY);
                    }

                    upY--;
                    downY++;
                    upX--;
                    downX--;
                    using (Pen pen = new Pen(Color.FromArgb(239, 239, 239)))
                    {
                        graphics.DrawLine(pen, upX, upY, upX + 6, upY);
                        graphics.DrawLine(pen, downX, downY, downX + 6, downY);
                    }

                    upX++;
                    downX++;
                    graphics.DrawLine(Pens.White, upX, upY, upX + 4, upY);
                    graphics.DrawLine(Pens.White, downX, downY, downX + 4, downY);

                    upY--;
                    downY++;

                    using (Pen pen = new Pen(Color.FromArgb(252, 252, 252)))
                    {
                        graphics.DrawLine(pen, upX, upY, upX + 4, upY);
                        graphics.DrawLine(pen, downX, downY, downX + 4, downY);
                    }

                    upX++;
                    downX++;
                    graphics.DrawLine(Pens.White, upX, upY, upX + 2, upY);
                    graphics.DrawLine(Pens.White, downX, downY, downX + 2, downY);

                    upY--;
                    downY++;
                    upX--;
                    downX--;
                    using (Pen pen = new Pen(Color.FromArgb(231, 231, 231)))
                    {
                        graphics.DrawLine(pen, upX, upY, upX + 4, upY);
                        graphics.DrawLine(pen, downX, downY, downX + 4, downY);
                    }

                    upX++;
                    downX++;
                    graphics.DrawLine(Pens.White, upX, upY, upX + 2, upY);
                    graphics.DrawLine(Pens.White, downX, downY, downX + 2, downY);

                    upY--;
                    downY++;
                    using (Pen pen = new Pen(Color.FromArgb(247, 247, 247)))
                    {
                        graphics.DrawLine(pen, upX, upY, upX + 2, upY);
                        graphics.DrawLine(pen, downX, downY, downX + 2, downY);
                    }

                    upY--;
                    downY++;
                    using (Pen pen = new Pen(Color.FromArgb(224, 224, 224)))
                    {
                        graphics.DrawLine(pen, upX, upY, upX + 2, upY);
                        graphics.DrawLine(pen, downX, downY, downX + 2, downY);
                    }
                }
            }
            finally
            {
                graphics.Restore(graphicsState);
            }

            // This clip is set after Restore on purpose, since Restore would undo it. The
            // exclusion therefore stays on the caller's Graphics and keeps its later drawing out
            // of the scrollbar strip.
            if (drawScrollbar)
            {
                if (clip)
                    graphics.SetClip(scrollbarRectangle, CombineMode.Exclude);

                return scrollbarRectangle;
            }
            else
                return RectangleF.Empty;
        }

        /// <summary>
        /// Draws a combo box as a white rounded rectangle with a gradient drop-down button on the
        /// right, separated by a divider line, plus a three-tone down-arrow glyph.
        /// </summary>
        public static void DrawComboBox(Graphics graphics, RectangleF r)
        {
            var graphicsState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // Corner arcs have diameter 12. For r=(0,0,100,24), x1=1 and x2=88, so the right
                // arcs end at 100, which is r.Right. Likewise y2=11, so the bottom arcs end at 23,
                // which is r.Bottom-1.
                const float margin = 6;
                float dx = margin * 2;
                float dy = margin * 2;
                float x1 = r.Left + 1;
                float x2 = x1 + (r.Width - (dx + 1));
                float y1 = r.Top;
                float y2 = y1 + (r.Height - (dy + 1));

                using (GraphicsPath path = new GraphicsPath())
                {
                    // draw outer border
                    path.AddArc(x2, y1, dx, dy, 270, 90);
                    path.AddArc(x2, y2, dx, dy, 360, 90);
                    path.AddArc(x1, y2, dx, dy, 90, 90);
                    path.AddArc(x1, y1, dx, dy, 180, 90);
                    path.CloseAllFigures();

                    // The body is white; TryGetBackgroundColorAtPoint returns White for points
                    // left of the button edge to match this fill.
                    graphics.FillPath(Brushes.White, path);

                    using (Pen pen = new Pen(Color.FromArgb(206, 206, 206)))
                    {
                        graphics.DrawPath(pen, path);
                        graphics.DrawLine(pen, r.Right - ComboBoxButtonWidth, r.Top, r.Right - ComboBoxButtonWidth, r.Bottom - 1);
                    }
                }

                using (GraphicsPath path = new GraphicsPath())
                {
                    // draw button part
                    x2 -= 1;
                    y1++;
                    y2--;

                    // draw outer border
                    path.AddArc(x2, y1, dx, dy, 270, 90);
                    path.AddArc(x2, y2, dx, dy, 360, 90);
                    path.AddLine(r.Right - (ComboBoxButtonWidth - 1), r.Bottom - 2, r.Right - (ComboBoxButtonWidth - 1), r.Top + 1);
                    path.CloseAllFigures();

                    // The brush spans all of r rather than just the button, so the gradient color
                    // at a given y matches what the sampler computes from the full bounds.
                    using (Brush brush = new LinearGradientBrush(r, ComboBoxButtonGradientTopColor, ComboBoxButtonGradientBottomColor, LinearGradientMode.Vertical))
                        graphics.FillPath(brush, path);

                    graphics.DrawPath(Pens.White, path);
                }

                // arrow
                float x = r.Right - ComboBoxButtonWidth + 8;
                float y = r.Top + ((r.Height - 5) / 2) + 2;

                // highlight color
                using (Pen pen = new Pen(Color.FromArgb(246, 246, 246)))
                {
                    // Three passes build the arrow. A light outline is drawn one unit lower as a
                    // highlight, then a mid-gray outline, then dark fill rows 5, 3 and 1 units
                    // wide narrowing downward.
                    graphics.DrawLines(pen, new[]
                    {
                        new PointF(x, y + 1),
                        new PointF(x + 3, y + 4),
                        new PointF(x + 4, y + 4),
                        new PointF(x + 7, y + 1)
                    });
                }

                // gradient color
                using (Pen pen = new Pen(Color.FromArgb(165, 165, 165)))
                {
                    graphics.DrawLines(pen, new[]
                    {
                        new PointF(x, y),
                        new PointF(x + 3, y + 3),
                        new PointF(x + 4, y + 3),
                        new PointF(x + 7, y)
                    });
                }

                // dark color
                using (Pen pen = new Pen(Color.FromArgb(111, 111, 111)))
                {
                    graphics.DrawLine(pen, x + 1, y, x + 6, y);
                    graphics.DrawLine(pen, x + 2, y + 1, x + 5, y + 1);
                    graphics.DrawLine(pen, x + 3, y + 2, x + 4, y + 2);
                }
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Draws the drop-area half of a matching pair. It is a gradient rectangle with an
        /// 11-unit-deep notch cut into its right edge, plus two white inner outlines.
        /// </summary>
        public static void DrawMatchingDropArea(Graphics graphics, RectangleF r)
        {
            var graphicsState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (GraphicsPath path = new GraphicsPath())
                {
                    // The notch begins y units below the top and ends y units above the bottom.
                    // For a height of 48, y is about 10 - 1 = 9, so the notch runs from 9 to 39.
                    float y = r.Height * 0.20833333f - 1;

                    path.AddPolygon(new[]
                    {
                    new PointF(r.Left, r.Top),
                    new PointF(r.Right, r.Top),
                    new PointF(r.Right, r.Top + y),
                    new PointF(r.Right - 11, r.Top + y),
                    new PointF(r.Right - 11, r.Bottom - y),
                    new PointF(r.Right, r.Bottom - y),
                    new PointF(r.Right, r.Bottom),
                    new PointF(r.Left, r.Bottom)
                    });

                    using (Brush brush = new LinearGradientBrush(r, MatchingDragDropGradientTopColor, MatchingDragDropGradientBottomColor, LinearGradientMode.Vertical))
                        graphics.FillPath(brush, path);

                    // Smoothing is turned off after the fill so the border and inner lines stay
                    // crisp on whole pixels.
                    graphics.SmoothingMode = SmoothingMode.None;

                    using (Pen pen = new Pen(Color.FromArgb(208, 208, 208)))
                        graphics.DrawPath(pen, path);

                    // Each inner outline is one unit further in on all sides and has y two units
                    // smaller. This keeps the notch edges parallel to the outer border.
                    path.Reset();
                    r.Inflate(-1, -1);
                    y -= 2;

                    path.AddPolygon(new[]
                    {
                        new PointF(r.Left, r.Top),
                        new PointF(r.Right, r.Top),
                        new PointF(r.Right, r.Top + y),
                        new PointF(r.Right - 11, r.Top + y),
                        new PointF(r.Right - 11, r.Bottom - y),
                        new PointF(r.Right, r.Bottom - y),
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Left, r.Bottom)
                    });

                    graphics.DrawPath(Pens.White, path);

                    r.Inflate(-1, -1);
                    y -= 2;

                    // No Reset comes before this polygon, so the path still holds the previous
                    // one, and the next DrawPath strokes both outlines.
                    path.AddPolygon(new[]
                    {
                        new PointF(r.Left, r.Top),
                        new PointF(r.Right, r.Top),
                        new PointF(r.Right, r.Top + y),
                        new PointF(r.Right - 11, r.Top + y),
                        new PointF(r.Right - 11, r.Bottom - y),
                        new PointF(r.Right, r.Bottom - y),
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Left, r.Bottom)
                    });

                    graphics.DrawPath(Pens.White, path);
                }
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Draws the draggable half of a matching pair. It is a gradient rectangle with an 11-unit
        /// tab sticking out of its left edge, a dotted border, and two white inner outlines.
        /// </summary>
        public static void DrawMatchingDragItem(Graphics graphics, RectangleF r)
        {
            var graphicsState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (GraphicsPath path = new GraphicsPath())
                {
                    // y is two units larger than the drop area's, so the tab is shorter than the
                    // notch at equal height. For a height of 48 the tab spans 11 to 37 while the
                    // notch spans 9 to 39, leaving 2 units of clearance at each end.
                    float y = r.Height * 0.20833333f + 1;
                    path.AddPolygon(new[]
                    {
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Right, r.Top),
                        new PointF(r.Left + 11, r.Top),
                        new PointF(r.Left + 11, r.Top + y),
                        new PointF(r.Left, r.Top + y),
                        new PointF(r.Left, r.Bottom - y),
                        new PointF(r.Left + 11, r.Bottom - y),
                        new PointF(r.Left + 11, r.Bottom),
                    });

                    using (Brush brush = new LinearGradientBrush(r, MatchingDragDropGradientTopColor, MatchingDragDropGradientBottomColor, LinearGradientMode.Vertical))
                        graphics.FillPath(brush, path);

                    graphics.SmoothingMode = SmoothingMode.None;

                    // The dotted border sets the drag item apart from the solid-bordered drop
                    // area.
                    using (Pen pen = new Pen(Color.FromArgb(181, 181, 181)) { DashStyle = DashStyle.Dot })
                        graphics.DrawPath(pen, path);

                    // Inner outlines step inward by one unit with y growing by two, so the tab
                    // edges stay parallel to the outer border.
                    path.Reset();
                    r.Inflate(-1, -1);
                    y += 2;

                    path.AddPolygon(new[]
                    {
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Right, r.Top),
                        new PointF(r.Left + 11, r.Top),
                        new PointF(r.Left + 11, r.Top + y),
                        new PointF(r.Left, r.Top + y),
                        new PointF(r.Left, r.Bottom - y),
                        new PointF(r.Left + 11, r.Bottom - y),
                        new PointF(r.Left + 11, r.Bottom),
                    });

                    graphics.DrawPath(Pens.White, path);

                    r.Inflate(-1, -1);
                    y += 2;

                    // As in the drop area, the path is not reset here, so the following draw
                    // strokes both the second and third outlines.
                    path.AddPolygon(new[]
                    {
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Right, r.Top),
                        new PointF(r.Left + 11, r.Top),
                        new PointF(r.Left + 11, r.Top + y),
                        new PointF(r.Left, r.Top + y),
                        new PointF(r.Left, r.Bottom - y),
                        new PointF(r.Left + 11, r.Bottom - y),
                        new PointF(r.Left + 11, r.Bottom),
                    });

                    graphics.DrawPath(Pens.White, path);
                }
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Determines the background color at a specific point for a gradient-filled control.
        /// </summary>
        /// <param name="shape">The shape representing the control.</param>
        /// <param name="samplePoint">Point in design coordinates.</param>
        /// <param name="color">When successful, the sampled color at the requested point.</param>
        /// <returns><c>true</c> when the shape is a gradient-filled control and the point is inside its bounds.</returns>
        internal static bool TryGetBackgroundColorAtPoint(IShape shape, PointF samplePoint, out Color color)
        {
            // color is set to default first so the out parameter is assigned on every early false
            // return.
            color = default;
            if (shape == null)
                return false;

            var bounds = ImagingHelper.NormalizeRectangle(shape.Location);
            // Writing the tests as !(x > 0) also rejects NaN sizes, and points outside the bounds
            // are rejected as well.
            if (!(bounds.Width > 0f) || !(bounds.Height > 0f) || !bounds.Contains(samplePoint))
                return false;

            // Word bank items and drop spots share one gradient, so both are sampled with the word
            // bank colors.
            if (shape is IWordBankItemShape or IWordBankDropSpotShape)
            {
                color = SampleVerticalGradientAtPoint(WordBankItemGradientTopColor, WordBankItemGradientBottomColor, bounds, samplePoint);
                return true;
            }

            if (shape is IMatchingDDDragItemShape or IMatchingDDDropAreaShape)
            {
                color = SampleVerticalGradientAtPoint(MatchingDragDropGradientTopColor, MatchingDragDropGradientBottomColor, bounds, samplePoint);
                return true;
            }

            if (shape is IComboBoxShape)
            {
                // Points at or left of the divider read as the white body; points to the right
                // read the button gradient sampled over the full bounds. This mirrors how
                // DrawComboBox fills them.
                var leftSectionRight = bounds.Right - ComboBoxButtonWidth;
                color = samplePoint.X <= leftSectionRight
                    ? Color.White
                    : SampleVerticalGradientAtPoint(ComboBoxButtonGradientTopColor, ComboBoxButtonGradientBottomColor, bounds, samplePoint);
                return true;
            }

            // Any other shape type is not a gradient control known here, so no color is reported.
            return false;
        }

        /// <summary>
        /// Interpolates a vertical linear gradient color at the requested point.
        /// </summary>
        /// <param name="topColor">Color at the top edge.</param>
        /// <param name="bottomColor">Color at the bottom edge.</param>
        /// <param name="bounds">Gradient rectangle.</param>
        /// <param name="samplePoint">Point to sample in design coordinates.</param>
        /// <returns>The blended gradient color at the requested point.</returns>
        private static Color SampleVerticalGradientAtPoint(Color topColor, Color bottomColor, RectangleF bounds, PointF samplePoint)
        {
            // ratio is the point's fractional height within the bounds; it is clamped to 0..1 so
            // points on or beyond the edges take the end colors. A zero height would divide by
            // zero, which the caller rules out.
            float ratio = (samplePoint.Y - bounds.Top) / bounds.Height;
            ratio = System.Math.Clamp(ratio, 0f, 1f);

            // Worked example: top 253, bottom 234 and ratio 0.5 give 253 - 9.5 = 243.5. Math.Round
            // rounds the midpoint to even, so the result is 244.
            byte red = (byte) System.Math.Round(topColor.R + ((bottomColor.R - topColor.R) * ratio));
            byte green = (byte) System.Math.Round(topColor.G + ((bottomColor.G - topColor.G) * ratio));
            byte blue = (byte) System.Math.Round(topColor.B + ((bottomColor.B - topColor.B) * ratio));

            // The alpha is fixed at 255, so the result is always opaque, whatever alpha the input
            // colors carry.
            return Color.FromArgb(255, red, green, blue);
        }
    }
}

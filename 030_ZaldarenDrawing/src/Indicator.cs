/*
 * Draws the round status marks shown over items (thumbnail loading ring, download button, progress
 * pie, queued spinner, completion check, failure mark, padlock and magnifying glass) into a
 * caller's Graphics, with colours from an IMetroColorTable or passed in directly. Most marks sit
 * in a centred square sized by CalculateCenterIndicatorBounds as a share of the item width, and
 * the IsMouseOver methods reuse those bounds so hit tests match what is drawn. Drawing goes
 * through Paint, or the same pattern in PaintThumbnailLoading, which turns on anti-aliasing and
 * restores the caller's graphics state afterwards. Shapes are placed by fractions of the square's
 * width, so they scale with the item.
 */
namespace Zaldaren.Drawing
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Zaldaren.Windows.Forms.Metro;

    public sealed class Indicator
    {
        /// <summary>
        /// Pen width of the thumbnail loading ring as a share of the item width; 0.05 of a 200-wide
        /// item gives a 10-pixel stroke.
        /// </summary>
        private const float ThumbnailLoadingPenWidthPercentage = 0.05f;

        public static void PaintThumbnailLoading(Graphics graphics, RectangleF bounds, Color borderColor)
        {
            // Saved so the anti-alias setting below does not leak to the caller; the finally block
            // restores it even if drawing throws.
            GraphicsState initialState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Item1 is the ring rectangle and Item2 the pen width.
                var result = CalculateThumbnailLoadingIndicatorRectangleAndPen(bounds);
                using Pen pen = new Pen(borderColor, result.Item2);
                graphics.DrawEllipse(pen, result.Item1);
            }
            finally
            {
                graphics.Restore(initialState);
            }
        }

        /// <summary>
        /// Returns a square whose side is widthPercentage of the item width, centred both ways in
        /// the item; the height never sets the size. Example: item (10, 20, 200, 100) at 0.25 gives
        /// side 50 and origin (10 + 75, 20 + 25), that is (85, 45, 50, 50).
        /// </summary>
        public static Rectangle CalculateCenterIndicatorBounds(RectangleF itemBounds, float widthPercentage)
        {
            // Rounded before centring, so the offsets below may fall on half pixels;
            // Rectangle.Round then snaps them.
            int size = (int)Math.Round(itemBounds.Width * widthPercentage);
            return Rectangle.Round(new RectangleF(
                itemBounds.X + ((itemBounds.Width - size) / 2),
                itemBounds.Y + ((itemBounds.Height - size) / 2),
                size,
                size));
        }

        /// <summary>
        /// Shrinks the ring by half its pen width on each side so the stroke, which is centred on
        /// the ellipse outline, stays inside the 45% square. For a 200-wide item: square 90, pen
        /// 10, margin 5, ring 80 by 80.
        /// </summary>
        private static Tuple<Rectangle, float> CalculateThumbnailLoadingIndicatorRectangleAndPen(RectangleF itemBounds)
        {
            Rectangle indicatorRectangle = CalculateCenterIndicatorBounds(
                itemBounds,
                0.45f);
            float penWidth = ThumbnailLoadingPenWidthPercentage * itemBounds.Width;
            int margin = (int)Math.Round(penWidth / 2f);
            return Tuple.Create(Rectangle.Inflate(indicatorRectangle, -margin, -margin), penWidth);
        }

        /// <summary>
        /// Share of the item width used for the download, progress, queued, completed and preview
        /// circles.
        /// </summary>
        private const float CenterIndicatorWidthPercentage = 0.25f;
        private const float FailureIndicatorWidthPercentage = 0.25f;
        /// <summary>
        /// Failure pen width as a share of the item width, never below one pixel.
        /// </summary>
        private const float FailurePenWidthPercentage = 0.03f;
        /// <summary>
        /// Length of one full turn of the queued arc.
        /// </summary>
        private const double QueuedRevolutionSeconds = 1.5;

        public static void PaintThumbnailLoadingDark(Graphics graphics, RectangleF bounds, IMetroColorTable colorTable)
            => PaintThumbnailLoading(graphics, bounds, colorTable.IndicatorThumbnailLoadingDarkBorderColor);

        public static void PaintThumbnailLoadingLight(Graphics graphics, RectangleF bounds, IMetroColorTable colorTable)
            => PaintThumbnailLoading(graphics, bounds, colorTable.IndicatorThumbnailLoadingLightBorderColor);

        /// <summary>
        /// The download button: a filled circle with a downward arrow, in the given rectangle.
        /// </summary>
        public static void PaintDownload(Graphics graphics, Rectangle indicatorBounds, IMetroColorTable colorTable)
            => PaintArrowCircle(graphics, indicatorBounds, colorTable.IndicatorDownloadBackgroundColor, null, colorTable.IndicatorDownloadForegroundColor);

        /// <summary>
        /// The download button of an item under the mouse, centred on the item; it lights up
        /// when the mouse is over the button itself.
        /// </summary>
        public static void PaintDownloadHover(Graphics graphics, RectangleF bounds, IMetroColorTable colorTable, bool isMouseOverIndicator)
        {
            // Same bounds as IsMouseOverDownloadIndicator, so the lit button covers exactly the
            // hit area.
            var indicatorBounds = CalculateCenterIndicatorBounds(bounds, CenterIndicatorWidthPercentage);
            if (isMouseOverIndicator)
            {
                // Hovered: hover colours plus a border ring; otherwise the plain download look
                // with no border.
                PaintArrowCircle(graphics, indicatorBounds, colorTable.IndicatorDownloadHoverBackgroundColor, colorTable.IndicatorDownloadHoverBorderColor, colorTable.IndicatorDownloadHoverForegroundColor);
            }
            else
            {
                PaintArrowCircle(graphics, indicatorBounds, colorTable.IndicatorDownloadBackgroundColor, null, colorTable.IndicatorDownloadForegroundColor);
            }
        }

        /// <summary>
        /// Tests against the circle rather than its square, so points in the square's corners do
        /// not count as over the button.
        /// </summary>
        public static bool IsMouseOverDownloadIndicator(Point mousePosition, RectangleF bounds)
            => IsInsideCircle(mousePosition, CalculateCenterIndicatorBounds(bounds, CenterIndicatorWidthPercentage));

        /// <summary>
        /// A download in progress: the share done, as a clockwise pie from the top.
        /// </summary>
        public static void PaintProgress(Graphics graphics, RectangleF bounds, IMetroColorTable colorTable, int progressPercent)
        {
            var indicatorBounds = CalculateCenterIndicatorBounds(bounds, CenterIndicatorWidthPercentage);
            Paint(graphics, () =>
            {
                using var background = new SolidBrush(colorTable.IndicatorQueuedBackgroundColor);
                graphics.FillEllipse(background, indicatorBounds);
                using var foreground = new SolidBrush(colorTable.IndicatorDownloadForegroundColor);
                // Clamped to 0..100 before scaling, so out-of-range values show an empty or full
                // pie; 25 gives a 90 degree sweep.
                var sweep = 360f * Math.Max(0, Math.Min(100, progressPercent)) / 100f;
                // At 0% only the background circle is drawn.
                if (sweep > 0f)
                {
                    // Starts at -90 degrees, the top, and positive sweeps run clockwise on the
                    // y-down surface.
                    graphics.FillPie(foreground, indicatorBounds, -90f, sweep);
                }
            });
        }

        /// <summary>
        /// A queued download: a quarter arc turning round the circle, one turn every 1.5 s from
        /// the time the item was queued.
        /// </summary>
        public static void PaintQueued(Graphics graphics, RectangleF bounds, IMetroColorTable colorTable, DateTime? queuedTime)
        {
            var indicatorBounds = CalculateCenterIndicatorBounds(bounds, CenterIndicatorWidthPercentage);
            // A null queue time counts as zero seconds, which puts the arc at the top. The angle
            // comes from DateTime.Now on each call, so the arc moves only as often as the caller
            // repaints.
            var seconds = queuedTime.HasValue ? (DateTime.Now - queuedTime.Value).TotalSeconds : 0d;
            // Fraction of the current turn times 360, shifted by -90 to start at the top. Example:
            // 2.0 s in is 0.5 s into a 1.5 s turn, one third, 120 degrees, so the arc starts at
            // 30.
            var startAngle = (float)(seconds % QueuedRevolutionSeconds / QueuedRevolutionSeconds * 360d) - 90f;
            Paint(graphics, () =>
            {
                using var background = new SolidBrush(colorTable.IndicatorQueuedBackgroundColor);
                graphics.FillEllipse(background, indicatorBounds);
                // Stroke is a tenth of the circle width but at least one pixel; the arc is inset
                // by a whole stroke width so it sits inside the filled circle.
                var penWidth = Math.Max(1f, indicatorBounds.Width * 0.1f);
                var arcBounds = RectangleF.Inflate(indicatorBounds, -penWidth, -penWidth);
                using var border = new Pen(colorTable.IndicatorQueuedBorderColor, penWidth);
                // The full border ring goes first so the quarter arc, with the same bounds and
                // width, is drawn over it.
                graphics.DrawEllipse(border, arcBounds);
                using var foreground = new Pen(colorTable.IndicatorQueuedForegroundColor, penWidth);
                graphics.DrawArc(foreground, arcBounds, startAngle, 90f);
            });
        }

        /// <summary>
        /// A finished download: a check mark on a circle, faded by alpha (0 to 1).
        /// </summary>
        public static void PaintCompleted(Graphics graphics, RectangleF bounds, IMetroColorTable colorTable, float alpha)
        {
            var indicatorBounds = CalculateCenterIndicatorBounds(bounds, CenterIndicatorWidthPercentage);
            // alpha is clamped to 0..1 and scaled to 0..255; 0.5 gives 128.
            var alphaByte = (int)Math.Round(255 * Math.Max(0f, Math.Min(1f, alpha)));
            Paint(graphics, () =>
            {
                // Multiplies the table colour's own alpha by alphaByte/255 with integer division,
                // so a colour with alpha 200 at 128 becomes 100; at alpha 0 the mark is fully
                // transparent.
                using var background = new SolidBrush(Color.FromArgb(alphaByte * colorTable.IndicatorDownloadCompleteBackgroundColor.A / 255, colorTable.IndicatorDownloadCompleteBackgroundColor));
                graphics.FillEllipse(background, indicatorBounds);
                using var pen = new Pen(Color.FromArgb(alphaByte * colorTable.IndicatorDownloadForegroundColor.A / 255, colorTable.IndicatorDownloadForegroundColor), Math.Max(1f, indicatorBounds.Width * 0.1f));
                // The check points use w for the y offsets as well, which holds because the bounds
                // are square.
                float x = indicatorBounds.X, y = indicatorBounds.Y, w = indicatorBounds.Width;
                graphics.DrawLines(pen, new[]
                {
                    new PointF(x + w * 0.28f, y + w * 0.52f),
                    new PointF(x + w * 0.44f, y + w * 0.68f),
                    new PointF(x + w * 0.72f, y + w * 0.36f),
                });
            });
        }

        /// <summary>
        /// The failure circle and the pen its mark is drawn with, centred on the item.
        /// </summary>
        public static Tuple<Rectangle, float> CalculateFailureIndicatorRectangle(RectangleF itemBounds)
            => Tuple.Create(CalculateCenterIndicatorBounds(itemBounds, FailureIndicatorWidthPercentage), Math.Max(1f, FailurePenWidthPercentage * itemBounds.Width));

        /// <summary>
        /// A failed download: an exclamation mark on a circle.
        /// </summary>
        public static void PaintDownloadError(Graphics graphics, RectangleF bounds, IMetroColorTable colorTable)
        {
            // Deconstructs into the 25% square and a pen 3% of the item width; a 200-wide item
            // gives a 50-pixel circle and a 6-pixel pen.
            var (indicatorBounds, penWidth) = CalculateFailureIndicatorRectangle(bounds);
            Paint(graphics, () =>
            {
                using var background = new SolidBrush(colorTable.IndicatorGenericFailureBackgroundColor);
                graphics.FillEllipse(background, indicatorBounds);
                using var pen = new Pen(colorTable.IndicatorDownloadForegroundColor, penWidth);
                var center = indicatorBounds.Center();
                var height = indicatorBounds.Height;
                // The bar runs from 25% to 58% of the circle height along the vertical centre
                // line.
                graphics.DrawLine(pen, center.X, indicatorBounds.Top + height * 0.25f, center.X, indicatorBounds.Top + height * 0.58f);
                using var brush = new SolidBrush(colorTable.IndicatorDownloadForegroundColor);
                // The dot is a circle 1.5 pen widths across, centred at 72% of the height, leaving
                // a gap below the bar.
                graphics.FillEllipse(brush, center.X - penWidth * 0.75f, indicatorBounds.Top + height * 0.72f - penWidth * 0.75f, penWidth * 1.5f, penWidth * 1.5f);
            });
        }

        /// <summary>
        /// A locked item: a padlock on a circle, both centred in the given rectangle.
        /// </summary>
        public static void PaintLocked(Graphics graphics, Rectangle indicatorBounds, Color baseColor, Color padlockColor)
        {
            // The base circle is drawn through Paint; PaintPadlock then calls Paint itself, so
            // each part restores the state on its own.
            Paint(graphics, () =>
            {
                using var background = new SolidBrush(baseColor);
                graphics.FillEllipse(background, indicatorBounds);
            });
            // Integer division; the padlock gets half the circle each way, e.g. 40 wide gives
            // inset 10 and a 20-by-20 padlock.
            var inset = indicatorBounds.Width / 4;
            PaintPadlock(graphics, Rectangle.Inflate(indicatorBounds, -inset, -inset), padlockColor);
        }

        /// <summary>
        /// A padlock filling the rectangle: the shackle in the upper half, the body below.
        /// </summary>
        public static void PaintPadlock(Graphics graphics, RectangleF bounds, Color color)
        {
            Paint(graphics, () =>
            {
                // The body fills from 45% of the height to the bottom; the shackle takes the space
                // above.
                var bodyTop = bounds.Top + bounds.Height * 0.45f;
                var penWidth = Math.Max(1f, bounds.Width * 0.14f);
                using var pen = new Pen(color, penWidth);
                // The shackle ellipse is 56% wide, leaving 22% either side, starts half a pen
                // below the top so the stroke stays inside, and is 1.4 times the upper part tall.
                // For a 20-square at the origin: pen 2.8, shackle (4.4, 1.4, 11.2, 12.6), legs
                // from y 7.7 down to the body at 9.
                var shackle = new RectangleF(bounds.Left + bounds.Width * 0.22f, bounds.Top + penWidth / 2f, bounds.Width * 0.56f, (bodyTop - bounds.Top) * 1.4f);
                // Start 180 and sweep 180 draw the top half of the ellipse, from its left end over
                // the top to its right end.
                graphics.DrawArc(pen, shackle, 180f, 180f);
                // The legs run from the arc ends, at the ellipse's vertical middle, down to the
                // body top.
                graphics.DrawLine(pen, shackle.Left, shackle.Top + shackle.Height / 2f, shackle.Left, bodyTop);
                graphics.DrawLine(pen, shackle.Right, shackle.Top + shackle.Height / 2f, shackle.Right, bodyTop);
                using var brush = new SolidBrush(color);
                graphics.FillRectangle(brush, bounds.Left, bodyTop, bounds.Width, bounds.Bottom - bodyTop);
            });
        }

        /// <summary>
        /// A magnifying glass of the given size centred on a point: the lens up left, the handle
        /// down right.
        /// </summary>
        public static void PaintMagnifyingGlass(Graphics graphics, Color color, int size, Point center)
        {
            Paint(graphics, () =>
            {
                var penWidth = Math.Max(1f, size * 0.08f);
                using var pen = new Pen(color, penWidth) { StartCap = LineCap.Round, EndCap = LineCap.Round };
                // Lens diameter is 65% of size, placed at the top-left of the size square and
                // inset half a pen so the stroke stays inside.
                var lensSize = size * 0.65f;
                var left = center.X - size / 2f;
                var top = center.Y - size / 2f;
                graphics.DrawEllipse(pen, left + penWidth / 2f, top + penWidth / 2f, lensSize, lensSize);
                var lensCenter = lensSize / 2f + penWidth / 2f;
                // Offset along each axis from the lens centre to its rim at 45 degrees (radius
                // over root 2), where the handle starts. For size 20: pen 1.6, lens 13, centre
                // offset 7.3, edge 4.6, so the handle runs from 11.9 to 18.4 on both axes from the
                // square's corner.
                var edge = (float)(lensSize / 2f / Math.Sqrt(2));
                // Ends one pen width short of the bottom-right corner, with rounded caps.
                graphics.DrawLine(pen, left + lensCenter + edge, top + lensCenter + edge, left + size - penWidth, top + size - penWidth);
            });
        }

        /// <summary>
        /// The preview button shown on a hovered item: a magnifying glass on a circle centred on
        /// the item, lit when the mouse is over it.
        /// </summary>
        public static void PaintPreviewHover(Graphics graphics, RectangleF itemBounds, IMetroColorTable colorTable, bool isMouseOverIndicator)
        {
            var indicatorBounds = CalculateCenterIndicatorBounds(itemBounds, CenterIndicatorWidthPercentage);
            Paint(graphics, () =>
            {
                // Only the fill colour depends on hover; the glass colour is the same either way.
                using var background = new SolidBrush(isMouseOverIndicator ? colorTable.IndicatorCenterBackgroundHoverColor : colorTable.IndicatorCenterBackgroundColor);
                graphics.FillEllipse(background, indicatorBounds);
            });
            // The glass is half the circle's width; integer division rounds odd widths down.
            PaintMagnifyingGlass(graphics, colorTable.IndicatorMagnifyingGlassStrokeColor, indicatorBounds.Width / 2, indicatorBounds.Center());
        }

        /// <summary>
        /// Same circle that PaintPreviewHover draws, so hover and painting agree.
        /// </summary>
        public static bool IsMouseOverPreviewIndicator(Point mousePosition, RectangleF itemBounds)
            => IsInsideCircle(mousePosition, CalculateCenterIndicatorBounds(itemBounds, CenterIndicatorWidthPercentage));

        /// <summary>
        /// Treats the rectangle as a circle of radius Width/2 around its centre and compares
        /// squared distances, so no square root is taken; the rim counts as inside. Radius 25 with
        /// offsets 15 and 20 gives 625 &lt;= 625, inside.
        /// </summary>
        private static bool IsInsideCircle(Point point, Rectangle circleBounds)
        {
            var center = circleBounds.Center();
            var radius = circleBounds.Width / 2d;
            var dx = point.X - center.X;
            var dy = point.Y - center.Y;
            return dx * dx + dy * dy <= radius * radius;
        }

        private static void PaintArrowCircle(Graphics graphics, Rectangle bounds, Color background, Color? border, Color foreground)
        {
            Paint(graphics, () =>
            {
                using var brush = new SolidBrush(background);
                graphics.FillEllipse(brush, bounds);
                if (border.HasValue)
                {
                    // Border stroke is 5% of the width, at least one pixel, centred on the circle
                    // edge.
                    using var borderPen = new Pen(border.Value, Math.Max(1f, bounds.Width * 0.05f));
                    graphics.DrawEllipse(borderPen, bounds);
                }

                using var pen = new Pen(foreground, Math.Max(1f, bounds.Width * 0.1f)) { StartCap = LineCap.Round, EndCap = LineCap.Round };
                float x = bounds.X, y = bounds.Y, w = bounds.Width;
                // Shaft from 25% to 72% of the height down the centre; the chevron below meets it
                // at its lower end, from 30% and 70% across at 52% down.
                graphics.DrawLine(pen, x + w / 2f, y + w * 0.25f, x + w / 2f, y + w * 0.72f);
                graphics.DrawLines(pen, new[]
                {
                    new PointF(x + w * 0.3f, y + w * 0.52f),
                    new PointF(x + w / 2f, y + w * 0.72f),
                    new PointF(x + w * 0.7f, y + w * 0.52f),
                });
            });
        }

        /// <summary>
        /// Paints with anti-aliasing and gives the caller back its graphics state.
        /// </summary>
        private static void Paint(Graphics graphics, Action paint)
        {
            // Saving first lets the caller's smoothing mode and other settings come back after
            // paint runs, and the finally block restores them even if paint throws.
            GraphicsState initialState = graphics.Save();
            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                paint();
            }
            finally
            {
                graphics.Restore(initialState);
            }
        }
    }
}

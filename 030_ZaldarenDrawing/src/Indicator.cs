namespace Zaldaren.Drawing
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public sealed class Indicator
    {
        private const float ThumbnailLoadingPenWidthPercentage = 0.05f;

        public static void PaintThumbnailLoading(Graphics graphics, RectangleF bounds, Color borderColor)
        {
            GraphicsState initialState = graphics.Save();

            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                var result = CalculateThumbnailLoadingIndicatorRectangleAndPen(bounds);
                using Pen pen = new Pen(borderColor, result.Item2);
                graphics.DrawEllipse(pen, result.Item1);
            }
            finally
            {
                // Restoring in finally gives the caller back its smoothing mode even when drawing
                // throws.
                graphics.Restore(initialState);
            }
        }

        public static Rectangle CalculateCenterIndicatorBounds(RectangleF itemBounds, float widthPercentage)
        {
            // The size comes from the width alone, so the result is square; the height only shifts
            // it to the vertical centre.
            int size = (int)Math.Round(itemBounds.Width * widthPercentage);
            return Rectangle.Round(new RectangleF(
                itemBounds.X + ((itemBounds.Width - size) / 2),
                itemBounds.Y + ((itemBounds.Height - size) / 2),
                size,
                size));
        }

        private static Tuple<Rectangle, float> CalculateThumbnailLoadingIndicatorRectangleAndPen(RectangleF itemBounds)
        {
            Rectangle indicatorRectangle = CalculateCenterIndicatorBounds(
                itemBounds,
                0.45f);
            float penWidth = ThumbnailLoadingPenWidthPercentage * itemBounds.Width;
            // The inset is half the pen width because the stroke straddles the outline. A width of
            // 100 gives a 5 px pen and an inset of 2, since Math.Round(2.5) is 2.
            int margin = (int)Math.Round(penWidth / 2f);
            return Tuple.Create(Rectangle.Inflate(indicatorRectangle, -margin, -margin), penWidth);
        }
    }
}

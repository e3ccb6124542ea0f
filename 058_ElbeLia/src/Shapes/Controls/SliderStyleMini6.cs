/*
 * A mini slider style built on SliderStyle6. Thumb and track defaults come from the base mini
 * helpers. The dot colour is the base dot colour with a shade element added, resolved against the
 * drawing theme. The thumb is outlined with a rounded top and a pointed bottom.
 */
namespace ElbeLia.Shapes.Controls
{
    using Zaldaren.Design;
    using Zaldaren.Drawing;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Enums;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal class SliderStyleMini6 : SliderStyle6
    {
        public override void AddDefaultThumbAppearance(IAppearance appearance)
        {
            AddDefaultMiniThumbAppearance(appearance);
        }

        public override void AddDefaultTrackAppearance(IAppearance appearance)
        {
            AddDefaultMiniTrackAppearance(appearance);
        }

        protected override Color GetDotColor(IAppearance appearance, DrawingTheme drawingTheme)
        {
            ThemeColor themeColor = (ThemeColor)base.GetDotColor(appearance, drawingTheme);
            themeColor.AddElementWithValue("shade", 45000);
            return themeColor.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme);
        }

        public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                // A non-tiled picture fill gets the plain bounds rectangle instead of the outline.
                // If the normalized width or height is zero or less, the path stays empty.
                if (thumbAppearance.FillType == FillType.Picture && !thumbAppearance.PictureFill.Tile)
                {
                    // don't draw out thumb shape if the
                    // fill type is set to picture, non tiled fill
                    path.AddRectangle(bounds);
                }
                else
                {
                    // For a 10x20 thumb at the origin, the arc is the top half of a 10x10 ellipse,
                    // running from (0,5) over to (10,5). The lines then reach (10,15), the tip
                    // (5,20) and (0,15), and closing returns to (0,5).
                    path.AddArc(normalized.Left, normalized.Top, normalized.Width, normalized.Height * .5f, 180, 180);
                    path.AddLines(new PointF[]
                    {
                        new PointF(normalized.Right, normalized.Bottom - normalized.Height * .25f),
                        new PointF(normalized.Left + normalized.Width / 2F, normalized.Bottom),
                        new PointF(normalized.Left, normalized.Bottom - normalized.Height * .25f)
                    });
                    path.CloseAllFigures();
                }
            }

            return path;
        }

        protected override void PaintThumbDot(Graphics graphics, RectangleF dotBounds, Color dotColor)
        {
            // The dot is drawn with a fixed translucent black fill and a white bottom line,
            // without antialiasing. The smoothing mode stays set on the graphics after the method
            // returns.
            graphics.SmoothingMode = SmoothingMode.None;

            using (SolidBrush dotBrush = new SolidBrush(Color.FromArgb(63, Color.Black)))
            {
                // draw fill
                graphics.FillRectangle(dotBrush, dotBounds);
            }

            // draw line
            graphics.DrawLine(Pens.White, dotBounds.BottomLeft(), dotBounds.BottomRight());
        }
    }
}

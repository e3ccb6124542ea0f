/*
 * Varies SliderStyle4 by drawing its three dots as narrow 2 × 9 bars, in a darker form of the base
 * dot color, through the base square-dot helpers.
 */
using Zaldaren.Design;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Theme;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls
{
    class SliderStyle5 : SliderStyle4
    {
        protected override Color GetDotColor(IAppearance appearance, DrawingTheme drawingTheme)
        {
            // Converts the base dot color to a theme color, adds a shade element of 45000, and
            // resolves the result against the drawing theme's colors and scheme.
            var color = (ThemeColor)base.GetDotColor(appearance, drawingTheme);
            color.AddElementWithValue("shade", 45000);
            return color.ToColor(drawingTheme.ThemeColors,drawingTheme.ThemeColorScheme);
        }

        protected override Rectangle GetDotBounds(RectangleF thumbBounds)
        {
            // Three 2-pixel bars with two 5-pixel gaps span 16 pixels, which gives the centring
            // constant. The extra 1 moves the row one pixel below the vertical centre.
            return Rectangle.Round(new RectangleF(thumbBounds.Left + (thumbBounds.Width - 16) / 2,
                thumbBounds.Top + (thumbBounds.Height - 9) / 2 + 1,
                2,
                9));
        }

        protected override void PaintThumbDot(Graphics graphics, RectangleF dotBounds, Color dotColor)
        {
            PaintThumbSquareDot(graphics, dotBounds, dotColor);
        }

        protected override void AddThumbDotVectorData(bwVectorData vectorData, Rectangle dotBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme)
        {
            AddThumbSquareDotVectorData(vectorData, dotBounds, thumbAppearance, drawingTheme);
        }
    }
}

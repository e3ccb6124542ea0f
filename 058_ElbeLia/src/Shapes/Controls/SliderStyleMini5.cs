/*
 * Shrinks SliderStyle5 to a mini thumb five times as wide as it is tall, with mini appearance
 * defaults. It draws three 2 × 3 bars 3 pixels apart, each a 63-alpha black rectangle with a white
 * line along its bottom edge. Vector output keeps SliderStyle5's square-dot helper.
 */
using Zaldaren.Design;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls
{
    class SliderStyleMini5 : SliderStyle5
    {
        public override float DefaultTrackHeight => .125f;
        public override float DefaultThumbHeight => .225f;

        public override SizeF GetThumbSize(float sliderHeight, float thumbScale)
        {
            return new SizeF(thumbScale * sliderHeight * 5, thumbScale * sliderHeight);
        }

        /// <summary>
        /// Only the mini defaults apply, so SliderStyle4's shadow settings are not added.
        /// </summary>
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
            var color = (ThemeColor)base.GetDotColor(appearance, drawingTheme);
            color.AddElementWithValue("shade", 45000);
            return color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme);
        }

        protected override Rectangle GetDotBounds(RectangleF thumbBounds)
        {
            // Two-pixel bars with two 3-pixel gaps span 12 pixels, which gives the centring
            // constant. Unlike SliderStyle5, there is no 1-pixel downward shift.
            return Rectangle.Round(new RectangleF(thumbBounds.Left + (thumbBounds.Width - 12) / 2,
                thumbBounds.Top + (thumbBounds.Height - 3) / 2,
                2,
                3));
        }

        protected override int DotSpace => 3;

        protected override void PaintThumbDot(Graphics graphics, RectangleF dotBounds, Color dotColor)
        {
            // Smoothing is turned off so the rectangle and line stay on whole pixels, and it stays
            // off after the call.
            graphics.SmoothingMode = SmoothingMode.None;

            using (var black = new SolidBrush(Color.FromArgb(63, Color.Black)))
            {
                graphics.FillRectangle(black, dotBounds);
            }

            // The white line is drawn after the fill so it shows over the bar's bottom edge.
            graphics.DrawLine(Pens.White,
                   dotBounds.BottomLeft(),
                   dotBounds.BottomRight());
        }
    }
}

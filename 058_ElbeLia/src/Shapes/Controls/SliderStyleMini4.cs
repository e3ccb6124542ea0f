/*
 * Shrinks SliderStyle4 to a mini thumb five times as wide as it is tall, whose mini appearance
 * defaults take the place of SliderStyle4's shadow settings. It draws three round 3-pixel dots 3
 * pixels apart, each with a white rim below.
 */
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls
{
    class SliderStyleMini4 : SliderStyle4
    {
        public override float DefaultTrackHeight => .125f;
        public override float DefaultThumbHeight => .225f;

        public override SizeF GetThumbSize(float sliderHeight, float thumbScale)
        {
            return new SizeF(thumbScale * sliderHeight * 5, thumbScale * sliderHeight);
        }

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
            // Converts the base dot color to a theme color, adds a shade element of 45000, and
            // resolves it against the theme's colors and scheme.
            var color = (ThemeColor)base.GetDotColor(appearance, drawingTheme);
            color.AddElementWithValue("shade", 45000);
            return color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme);
        }

        protected override Rectangle GetDotBounds(RectangleF thumbBounds)
        {
            // Three 3-pixel dots with two 3-pixel gaps span 15 pixels. For a thumb 30 wide at x 0
            // the first dot lands at 7.5, which rounds to 8, and the others follow at 14 and 20.
            return Rectangle.Round(new RectangleF(thumbBounds.Left + (thumbBounds.Width - 15) / 2,
                thumbBounds.Top + (thumbBounds.Height - 3) / 2,
                3,
                3));
        }

        /// <summary>
        /// Must stay in step with the 15 in GetDotBounds.
        /// </summary>
        protected override int DotSpace => 3;

        protected override void PaintThumbDot(Graphics graphics, RectangleF dotBounds, Color dotColor)
        {
            // The white ellipse goes first, shifted 0.75 pixel down, and the 63-alpha black
            // ellipse covers it. Only a thin white rim shows below each dot.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var white = new SolidBrush(Color.White))
            {
                var b = dotBounds;
                b.Offset(0, .75f);
                graphics.FillEllipse(white, b);
            }
            using (var black = new SolidBrush(Color.FromArgb(63, Color.Black)))
            {
                graphics.FillEllipse(black, dotBounds);
            }
        }
    }
}

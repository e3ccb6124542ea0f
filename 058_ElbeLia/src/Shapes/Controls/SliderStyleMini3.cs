/*
 * Stretches SliderStyle3's pill into a long, thin mini thumb with the mini appearance defaults.
 * The round dots become three 1-pixel marks, each drawn as a half-transparent black line over a
 * white one, spaced by the inherited 5-pixel DotSpace.
 */
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls
{
    class SliderStyleMini3 : SliderStyle3
    {
        public override float DefaultTrackHeight => 0.125f;
        public override float DefaultThumbHeight => DefaultTrackHeight;

        public override SizeF GetThumbSize(float sliderHeight, float thumbScale)
        {
            // The width is 8.4 times the height, so a height of 10 gives a width of 84.
            return new SizeF(thumbScale * sliderHeight * 8.4f, thumbScale * sliderHeight);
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
            var color = (ThemeColor)base.GetDotColor(appearance, drawingTheme);
            color.AddElementWithValue("shade", 45000);
            return color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme);
        }

        protected override Rectangle GetDotBounds(RectangleF thumbBounds)
        {
            // Three 1-pixel marks with two 5-pixel gaps span 13 pixels, which gives the centring
            // constant. The row sits 1 pixel below the vertical centre.
            return Rectangle.Round(new RectangleF(thumbBounds.Left + (thumbBounds.Width - 13) / 2,
                thumbBounds.Top + (thumbBounds.Height - 1) / 2 + 1,
                1,
                1));
        }
        protected override void PaintThumbDot(Graphics graphics, RectangleF dotBounds, Color dotColor)
        {
            // Turning smoothing off keeps the 1-pixel lines crisp, and the Graphics keeps this
            // mode after the call. Vector output does not use this method, because
            // AddThumbDotVectorData is inherited unchanged.
            graphics.SmoothingMode = SmoothingMode.None;

            using (var black = new Pen(Color.FromArgb(127, Color.Black)))
            {
                graphics.DrawLine(black,
                       dotBounds.TopLeft(),
                       dotBounds.TopRight());
            }

            graphics.DrawLine(Pens.White,
                   dotBounds.BottomLeft(),
                   dotBounds.BottomRight());
        }
    }
}

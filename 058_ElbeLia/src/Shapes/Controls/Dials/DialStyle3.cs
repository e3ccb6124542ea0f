/*
 * Third dial style, a pin dial. The pointer is a four-sided kite that fills its bounds, with its
 * widest point 74% of the way down. The face is a circle centred at that same height. This matches
 * a tall default size in place of the pin base's default.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;

namespace ElbeLia.Shapes.Controls.Dials
{
    internal class DialStyle3 : DialWithPinPainter
    {
        private const float JointPositionHeight = 0.74f;

        public DialStyle3(IDialPointerBoundsCalculator pointerBoundsCalculator) : base(pointerBoundsCalculator)
        {
        }

        /// <summary>
        /// Replaces the pin base's 40 by 100 default with a tall, narrow 32 by 176.
        /// </summary>
        public override Size DefaultSize =>
                new Size(32, 176);

        /// <summary>
        /// The bounds are not normalized here. The diameter is the shape width, centred at 74% of
        /// the height, and the circle is placed at the shape's left edge. For example, (0, 0, 32,
        /// 176) gives centreY 130.24 and the face (0, 114.24, 32, 32).
        /// </summary>
        public override RectangleF CalculateFaceBounds(RectangleF shapeBounds)
        {
            //Assume square face.
            var diameter = shapeBounds.Width;
            var centerY = shapeBounds.Top + (shapeBounds.Height * JointPositionHeight);

            return
                new RectangleF(
                    shapeBounds.Left,
                    centerY - diameter / 2,
                    diameter,
                    diameter);
        }

        /// <summary>
        /// Runs from top centre to the left joint, then to bottom centre, then to the right joint,
        /// and closing returns to the top. With bounds (2, 0, 28, 176), the points are (16, 0), (2,
        /// 130.24), (16, 176) and (30, 130.24).
        /// </summary>
        public override GraphicsPath CreatePointerPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            var pointerBounds = PointerBoundsCalculator.CalculatePointerBounds(bounds);

            if (pointerBounds.Width <= 0 || pointerBounds.Height <= 0)
                return path;

            var jointOffset = pointerBounds.Height * JointPositionHeight;

            path.AddLine(pointerBounds.X + pointerBounds.Width / 2,
                pointerBounds.Top,
                pointerBounds.X,
                pointerBounds.Top + jointOffset);

            path.AddLine(pointerBounds.X,
                pointerBounds.Top + jointOffset,
                pointerBounds.X + pointerBounds.Width / 2,
                pointerBounds.Bottom);

            path.AddLine(pointerBounds.X + pointerBounds.Width / 2,
                pointerBounds.Bottom, pointerBounds.Right,
                pointerBounds.Top + jointOffset);

            path.CloseAllFigures();

            return path;
        }

        public override void AddDefaultPointerAppearance(IAppearance appearance)
        {
            appearance.Reset();

            appearance.QuickStyle =
                    QuickStyles.Load()[DialPointerQuickStyleBuilder.DialStyle3Custom1];
        }
    }
}

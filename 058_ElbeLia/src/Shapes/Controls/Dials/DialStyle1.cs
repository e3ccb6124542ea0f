/*
 * Draws the first dial style's pointer and sets its default pointer appearance, while the face
 * behaviour comes from the face-painter base. The pointer outline is a circular arc with a gap
 * facing right, closed to a tip, then rotated so that the tip points up around the shape centre.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Dials
{
    internal class DialStyle1 : DialWithFacePainter
    {
        private const int PointerDrawnRotation = 90;
        private const int PointerArcStartAngle = 70;
        private const int PointerArcSweepAngle = 220;

        public DialStyle1(
            IDialFaceBevelBuilder bevelBuilder,
            IDialPointerBoundsCalculator pointerBoundsCalculator) : base(bevelBuilder,
                                                                             pointerBoundsCalculator)
        {
        }

        /// <summary>
        /// The arc's circle sits at the pointer bounds' left edge, with the bounds' height as its
        /// diameter. Starting at 70° and sweeping 220° leaves a 140° gap centred on the right. The
        /// zero-length line at the right edge, at centre height, forms the tip once the figure is
        /// closed. Rotating by -90° about the shape centre turns that tip from pointing right to
        /// pointing up.
        /// </summary>
        public override GraphicsPath CreatePointerPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            var pointerBounds = PointerBoundsCalculator.CalculatePointerBounds(bounds);

            if (pointerBounds.Width <= 0 || pointerBounds.Height <= 0)
                return path;

            var c = bounds.Center();

            path.AddArc(new RectangleF(pointerBounds.Left, pointerBounds.Top, pointerBounds.Height, pointerBounds.Height),
                PointerArcStartAngle, PointerArcSweepAngle);
            path.AddLine(pointerBounds.Right, c.Y, pointerBounds.Right, c.Y);
            path.CloseAllFigures();

            using (var matrix = new Matrix())
            {
                matrix.RotateAt(-1 * PointerDrawnRotation, c);
                path.Transform(matrix);
            }

            return path;
        }

        /// <summary>
        /// The appearance is reset before the quick style is applied, so earlier settings do not
        /// remain.
        /// </summary>
        public override void AddDefaultPointerAppearance(IAppearance appearance)
        {
            appearance.Reset();

            appearance.QuickStyle =
                    QuickStyles.Load()[DialPointerQuickStyleBuilder.DialStyle1Custom1];
        }
    }
}

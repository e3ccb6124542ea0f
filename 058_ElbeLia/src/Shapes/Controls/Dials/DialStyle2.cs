/*
 * Second dial style: the pointer is a circle filling the bounds from its calculator, and the face
 * behaviour comes from the face-painter base.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Dials
{
    internal class DialStyle2 : DialWithFacePainter
    {
        public DialStyle2(
            IDialFaceBevelBuilder bevelBuilder,
            IDialPointerBoundsCalculator pointerBoundsCalculator) : base(bevelBuilder,
                                                                         pointerBoundsCalculator)
        {
        }

        public override GraphicsPath CreatePointerPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            var pointerBounds = PointerBoundsCalculator.CalculatePointerBounds(bounds);
            
            // Bounds with no area return an empty path, which AddToPath skips as invalid.
            if (pointerBounds.Width <= 0 || pointerBounds.Height <= 0)
                return path;

            path.AddEllipse(pointerBounds);
            
            return path;
        }
        
        /// <summary>
        /// Resets the appearance, then applies the second style's custom pointer quick style.
        /// </summary>
        public override void AddDefaultPointerAppearance(IAppearance appearance)
        {
            appearance.Reset();

            appearance.QuickStyle =
                    QuickStyles.Load()[DialPointerQuickStyleBuilder.DialStyle2Custom1];
        }
    }
}

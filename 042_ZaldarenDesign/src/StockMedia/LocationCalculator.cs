/*
 * Returns a rectangle of the given shape size, centred on the active slide and offset by the slide
 * base's negated location when that base is not the active slide.
 */
using System.Drawing;

namespace Zaldaren.Design.StockMedia;

public sealed class LocationCalculator : ILocationCalculator
{
    public RectangleF CenterOnSlide(ISlideBase currentSlideBase, Size shapeSize)
    {
        int offsetX = ReferenceEquals(currentSlideBase, currentSlideBase.ActiveSlide) ? 0 : -1 * currentSlideBase.Location.X;
        int offsetY = ReferenceEquals(currentSlideBase, currentSlideBase.ActiveSlide) ? 0 : -1 * currentSlideBase.Location.Y;
        // For example, with active slide width 800, shape width 200 and a base at X 50 that is not
        // the active slide, X is (800 - 200) / 2 - 50 = 250; integer division drops odd
        // remainders.
        return new Rectangle(new Point((currentSlideBase.ActiveSlide.Size.Width - shapeSize.Width) / 2 + offsetX, (currentSlideBase.ActiveSlide.Size.Height - shapeSize.Height) / 2 + offsetY), shapeSize);
    }
}

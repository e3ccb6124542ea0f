using System.Drawing;

namespace Zaldaren.Design.StockMedia
{
    /// <summary>
    /// A component that will calculate the location for a shape.
    /// </summary>
    public interface ILocationCalculator
    {
        /// <summary>
        /// Takes the position of the centre of the slides and then offsets it based on the size required.
        /// </summary>
        /// <param name="currentSlideBase">The current slide base.</param>
        /// <param name="shapeSize">Size of the shape.</param>
        /// <returns></returns>
        RectangleF CenterOnSlide(ISlideBase currentSlideBase, Size shapeSize);
    }
}

/*
 * Measures the bounds of an image container as a float rectangle.
 */
using System.Drawing;

namespace Zaldaren.Design.Shapes
{
    internal interface IImageMeasurer
    {
        RectangleF MeasureBounds(IImageContainer imageContainer);
    }
}

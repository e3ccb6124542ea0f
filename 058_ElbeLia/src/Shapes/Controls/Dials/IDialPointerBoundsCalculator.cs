/*
 * Maps a dial shape's float bounds to the rectangle its pointer occupies.
 */
using System.Drawing;

namespace ElbeLia.Shapes.Controls.Dials;

internal interface IDialPointerBoundsCalculator
{
    RectangleF CalculatePointerBounds(RectangleF shapeBounds);
}

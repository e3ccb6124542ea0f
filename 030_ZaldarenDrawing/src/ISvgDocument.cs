/*
 * One operation on an SVG document: calculating its bounding rectangle as a RectangleF.
 */
using System.Drawing;
using System.Windows;

namespace Zaldaren.Drawing;

public interface ISvgDocument
{
    RectangleF CalculateBounds();
}

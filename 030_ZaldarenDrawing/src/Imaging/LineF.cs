using System.Drawing;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// A line through the points A and B.
/// </summary>
public struct LineF
{
    public LineF(PointF a, PointF b)
    {
        A = a;
        B = b;
    }

    public PointF A { get; set; }

    public PointF B { get; set; }
}

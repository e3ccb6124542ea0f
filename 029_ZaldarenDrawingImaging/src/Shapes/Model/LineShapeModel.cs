using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// A straight line from the first to the last point of its path.
/// </summary>
public class LineShapeModel : ShapeBase
{
    public GraphicsPath Path { get; }

    public PointF Start => Path.PathPoints[0];

    public PointF End => Path.PathPoints[Path.PointCount - 1];

    public LineShapeModel(GraphicsPath path)
    {
        Path = path;
    }

    /// <summary>
    /// A path of two points joined by a straight segment.
    /// </summary>
    public static bool IsLine(GraphicsPath path)
    {
        return path.PointCount == 2
            && (path.PathTypes[1] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Line;
    }
}

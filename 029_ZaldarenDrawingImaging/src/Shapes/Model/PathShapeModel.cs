using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// A free-form shape: the path in page coordinates and the turn it carries.
/// </summary>
public class PathShapeModel : ShapeBase
{
    public GraphicsPath Path { get; }

    public float Rotation { get; }

    public PathShapeModel(GraphicsPath path, float rotation = 0)
    {
        Path = path;
        Rotation = rotation;
    }
}

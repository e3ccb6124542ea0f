using System.Drawing;

namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// A possibly turned rectangle: Location is the rectangle before the turn (same centre),
/// RotatedLocation the bounds of the turned corners, Rotation the turn in degrees (clockwise).
/// </summary>
public struct ShapeMetrics
{
    public RectangleF Location { get; set; }

    public RectangleF RotatedLocation { get; set; }

    public float Rotation { get; set; }
}

using System.Drawing;

namespace Zaldaren.Design;

/// <summary>
/// Represents the before and after state of a shape when it is restored
/// </summary>
public class ShapeRestoreState
{
    /// <summary>
    /// Gets or sets the bounds which are the position and size of the shape
    /// </summary>
    /// <value>The bounds.</value>
    public RectangleF Bounds { get; set; }

    /// <summary>
    /// Gets or sets the rotation of the shape
    /// </summary>
    /// <value>The rotation.</value>
    public float Rotation { get; set; }
}

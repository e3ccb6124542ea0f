using System.Drawing;

using Svg;

namespace Zaldaren.Drawing;

public static class SvgBoundableExtensions {
    /// <summary>
    /// The bounds of an element in its own user units, before the transforms of its parents.
    /// </summary>
    public static RectangleF CalculateBounds(this ISvgBoundable boundable) => boundable.Bounds;
}

using System.Drawing;
using System.Linq;

using Svg;

namespace Zaldaren.Drawing;

public static class SvgBoundableExtensions {
    /// <summary>
    /// The bounds of what an element draws. A document or nested fragment gives the union of its
    /// drawn children rather than its viewport; an element without drawn children gives empty.
    /// </summary>
    public static RectangleF CalculateBounds(this ISvgBoundable boundable) {
        if (boundable is SvgFragment fragment) {
            RectangleF? union = null;
            foreach (var child in fragment.Children.OfType<ISvgBoundable>()) {
                var bounds = child.CalculateBounds();
                if (bounds.IsEmpty) {
                    continue;
                }
                union = union is null ? bounds : RectangleF.Union(union.Value, bounds);
            }
            return union ?? RectangleF.Empty;
        }
        return boundable.Bounds;
    }
}

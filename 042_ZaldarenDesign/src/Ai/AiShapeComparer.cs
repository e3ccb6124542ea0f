using System.Collections.Generic;
namespace Zaldaren.Design.Ai;

/// <summary>
/// Compares two <see cref="T:Zaldaren.Design.IShape" /> instances by
/// their location — first by Y coordinate, then by X coordinate.
/// </summary>
public class AiShapeComparer : Comparer<IShape>
{
    /// <summary>
    /// Compares two shapes by position: top-to-bottom (Y), then left-to-right (X).
    /// </summary>
    public override int Compare(IShape? x, IShape? y)
    {
        // Y is compared first, so (10, 50) sorts before (5, 60). X decides only when Y is equal.
        int num = x.Location.Y.CompareTo(y.Location.Y);
        return num != 0 ? num : x.Location.X.CompareTo(y.Location.X);
    }
}

/*
 * Option sets for polygon clipping: the boolean operation, the corner join style and the polygon
 * fill rule.
 */
namespace Zaldaren.Drawing.Drawing2D
{
    public enum ClipType
    {
        ctIntersection = 0,
        ctUnion = 1,
        ctDifference = 2,
        ctXor = 3
    };

    public enum JoinType
    {
        jtSquare = 0,
        jtMiter = 1,
        jtRound = 2
    };

    public enum PolyFillType
    {
        pftEvenOdd = 0,
        pftNonZero = 1,
        pftPositive = 2,
        pftNegative = 3
    };

    public enum PolyType
    {
        /// <summary>
        /// Marks whether a polygon is the shape being clipped or the clipping shape.
        /// </summary>
        ptSubject = 0,
        ptClip = 1
    };
}

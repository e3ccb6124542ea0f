/*
 * Gives the start indicator of a dial its geometry. The indicator is a 15 by 10 rectangle placed
 * 10 units above the interval mark's anchor point. Its extra points are rotated about that anchor
 * by the mark angle turned a further 180 degrees.
 */
using System.Collections.Generic;
namespace Zaldaren.Design;

using System.Drawing;

using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

internal class DialStartIndicatorPointsCalculator : IDialRotationIndicatorPointsCalculator
{
    private const float StartIndicatorRotationOffsetDegrees = -180f;

    public RectangleF CalculateIndicatorRect(PointF intervalMarkAnchorPoint)
    {
        // The rectangle's location, not its center, sits 10 units above the anchor.
        var center = new PointF(intervalMarkAnchorPoint.X, intervalMarkAnchorPoint.Y - 10f);
        var size = new SizeF(15f, 10f);
        return new RectangleF(center, size);
    }

    public IEnumerable<PointF> CalculateAdditionalIndicatorPoints(RectangleF indicatorRect, PointF intervalMarkAnchorPoint, float adjustedIntervalMarkDegrees)
    {
        // The start indicator points the other way; a mark at 90 degrees gives -90.
        var adjustedIntervalMarkDegreesForStartPosition = adjustedIntervalMarkDegrees + StartIndicatorRotationOffsetDegrees;
        // Top-center and bottom-right corners, both rotated about the anchor.
        return new[]
        {
            new PointF(indicatorRect.X + (indicatorRect.Width / 2f), indicatorRect.Y).RotatePoint(intervalMarkAnchorPoint, adjustedIntervalMarkDegreesForStartPosition),
            indicatorRect.BottomRight().RotatePoint(intervalMarkAnchorPoint, adjustedIntervalMarkDegreesForStartPosition)
        };
    }
}

/*
 * Computes the initial-value indicator for an interval mark. CalculateIndicatorRect places a 15 by
 * 15 square directly above the anchor point, centred on it horizontally, so the square's bottom
 * centre is the anchor. CalculateAdditionalIndicatorPoints then rotates the square's right, top
 * and left side midpoints about that bottom centre, using the mark's angle plus 90 degrees. For
 * example, anchor (100, 50) gives rect (92.5, 35, 15, 15) and points (107.5, 42.5), (100, 35) and
 * (92.5, 42.5) before rotation.
 */
using Zaldaren.Drawing.Imaging;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design;

internal class DialInitialValueIndicatorPointsCalculator : IDialRotationIndicatorPointsCalculator
{
    /// <summary>
    /// Added to the mark's angle, so a mark at 0 degrees rotates the points by 90.
    /// </summary>
    private const float InitialIndicatorRotationOffsetDegrees = 90f;
    /// <summary>
    /// Half of the 15-unit side, so the rect is centred horizontally on the anchor.
    /// </summary>
    private const float InitialIndicatorRectLocationXOffset = 7.5f;
    private const float InitialIndicatorRectWidthHeight = 15f;

    public RectangleF CalculateIndicatorRect(PointF intervalMarkAnchorPoint)
    {
        // The Y offset is the full height, so the rect ends exactly at the anchor's Y.
        var location = new PointF(intervalMarkAnchorPoint.X - InitialIndicatorRectLocationXOffset, intervalMarkAnchorPoint.Y - InitialIndicatorRectWidthHeight);
        var size = new SizeF(InitialIndicatorRectWidthHeight, InitialIndicatorRectWidthHeight);
        var rect = new RectangleF(location, size);

        return rect;
    }

    public IEnumerable<PointF> CalculateAdditionalIndicatorPoints(RectangleF indicatorRect, PointF intervalMarkAnchorPoint, float adjustedIntervalMarkDegrees)
    {
        // All there is to do is to rotate the rect points by the bottom center of the rect and angle.
        var rotationAngle = adjustedIntervalMarkDegrees + InitialIndicatorRotationOffsetDegrees;

        // The pivot is the rect's bottom centre; for a rect from CalculateIndicatorRect, it equals
        // the anchor point.
        var centerPointOfIndicatorRect = new PointF(indicatorRect.X + (indicatorRect.Width / 2f), indicatorRect.Y + indicatorRect.Height);

        var pointRightCenter = new PointF(indicatorRect.X + indicatorRect.Width, indicatorRect.Y + indicatorRect.Height / 2f);
        var pointTopCenter = new PointF(indicatorRect.X + indicatorRect.Width / 2f, indicatorRect.Y);
        var pointLeftCenter = new PointF(indicatorRect.X, indicatorRect.Y + indicatorRect.Height / 2f);

        // rotate the rect points
        var pointRightCenterRotated = pointRightCenter.RotatePoint(centerPointOfIndicatorRect, rotationAngle);
        var pointTopCenterRotated = pointTopCenter.RotatePoint(centerPointOfIndicatorRect, rotationAngle);
        var pointLeftCenterRotated = pointLeftCenter.RotatePoint(centerPointOfIndicatorRect, rotationAngle);

        // Only the three side midpoints are returned; the pivot itself is not included.
        var rotatedPoints = new[]{
            pointRightCenterRotated,
            pointTopCenterRotated,
            pointLeftCenterRotated,
        };

        // return the rotated points.
        return rotatedPoints;
    }
}

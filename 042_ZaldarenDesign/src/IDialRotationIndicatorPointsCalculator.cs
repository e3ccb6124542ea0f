/*
 * Internal contract that computes an indicator rectangle from an interval mark anchor point, and
 * extra points that take such a rectangle, the same anchor and adjusted degrees as input.
 */
using System.Collections.Generic;
using System.Drawing;
namespace Zaldaren.Design;

internal interface IDialRotationIndicatorPointsCalculator
{
    #region methods
    RectangleF CalculateIndicatorRect(PointF intervalMarkAnchorPoint);

    IEnumerable<PointF> CalculateAdditionalIndicatorPoints(RectangleF indicatorRect, PointF intervalMarkAnchorPoint, float adjustedIntervalMarkDegrees);
    #endregion
}

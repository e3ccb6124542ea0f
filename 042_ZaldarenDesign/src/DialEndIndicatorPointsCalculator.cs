/*
 * Defines the end-position handle of a dial. One class lays out the small rectangle and the turned
 * points drawn at the end mark; the other tells the drag logic which edge, mark flag and layer
 * state belong to this handle.
 */
using System.Linq;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System.Collections.Generic;

namespace Zaldaren.Design;

class DialEndIndicatorPointsCalculator : IDialRotationIndicatorPointsCalculator
{
    public RectangleF CalculateIndicatorRect(PointF intervalMarkAnchorPoint)
    {
        // The 15 by 10 rectangle has its bottom-right corner on the anchor; e.g. an anchor of
        // (100,50) gives (85,40,15,10).
        var location = new PointF(
            intervalMarkAnchorPoint.X - 15,
            intervalMarkAnchorPoint.Y - 10);
        var size = new SizeF(15, 10);

        return new RectangleF(location, size);
    }

    public IEnumerable<PointF> CalculateAdditionalIndicatorPoints(RectangleF indicatorRect, PointF intervalMarkAnchorPoint, float adjustedIntervalMarkDegrees)
    {
        // Takes the midpoint of the top edge and the bottom-left corner, and turns both about the
        // anchor by the given degrees.
        var topRight = new PointF(indicatorRect.X + indicatorRect.Width / 2, indicatorRect.Y);
        var topRightRotatedPoint = topRight.RotatePoint(intervalMarkAnchorPoint, adjustedIntervalMarkDegrees);
        var bottomLeft = indicatorRect.BottomLeft();
        var bottomLeftRotatedPoint = bottomLeft.RotatePoint(intervalMarkAnchorPoint, adjustedIntervalMarkDegrees);
        return new[] { topRightRotatedPoint, bottomLeftRotatedPoint };
    }
}

class DialEndPositionDragEdgeCalculator : IDialHandleDragEdgeCalculator
{
    public DragEdge DragEdge => DragEdge.DialEndPosition;

    public DialRotationIndicatorMarkType MarkType => DialRotationIndicatorMarkType.End;

    public bool IsShapeLayerCurrentlyDragging(ShapeLayer shapeLayer)
    {
        return shapeLayer.IsDraggingDialEndPosition;
    }

    public DialRotationIndicatorMarkData? GetIndicatorMarkDataForHandle(DialRotationIndicatorData indicatorData)
    {
        // Returns the first mark with the End flag, or null when none has it.
        return indicatorData.IntervalMarks!.FirstOrDefault(mark => mark.MarkType.Contains(DialRotationIndicatorMarkType.End));
    }
}

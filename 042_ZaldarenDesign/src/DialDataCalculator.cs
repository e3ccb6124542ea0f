using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Enums;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;




public static class DialDataCalculator
{
    private const float IndicatorArcPadding = 30f;
    private const int IndicatorArcAdjustmentDegrees = -180;
    private const int DefaultShapeAdjustmentRotationDegrees = 90;
    private const float DegreesPerRevolution = 360;
    private const int IndicatorBoundsAreaRectPadding = 25;

    public static PointF CalculateFixedRotationPointOffset(IDialData shapeDialData, RectangleF fixedPointBounds)
    {
        var rotationPoint = shapeDialData.Location.Center();
        var offsetX = fixedPointBounds.Center().X - rotationPoint.X;
        var offsetY = fixedPointBounds.Center().Y - rotationPoint.Y;
        return new PointF(offsetX, offsetY);
    }

    /// <summary>
    /// Builds everything the indicator needs in one pass, so the marks, bounds and offset all come
    /// from the same dial data snapshot.
    /// </summary>
    internal static DialRotationIndicatorData CalculateIndicatorData(IDialData shapeDialData, RectangleF shapeBounds)
    {
        var rotationPoint = CalculateRotationPoint(shapeDialData, shapeBounds);
        var rectBounds = CalculateIndicatorRectBounds(shapeDialData, shapeBounds, rotationPoint);
        var rotationIntervalData = CalculateRotationIntervalData(shapeDialData);
        // The indicator arc starts at the user offset turned back by half a revolution, minus the
        // shape's own rotation, so the marks stay fixed while the shape turns.
        var indicatorOffsetDegrees = shapeDialData.RotationIndicatorOffsetDegrees + IndicatorArcAdjustmentDegrees - shapeDialData.ShapeRotation;
        // This point is the rotation point moved by the shape's current rotation, so it tracks the
        // shape as it is drawn rather than its unrotated bounds.
        var dragEndRotationPoint = CalculateRotationPoint(shapeDialData, shapeBounds, new ScaleAndRotation(shapeDialData.ShapeRotation));
        var intervalMarks = CalculateIntervalMarks(shapeDialData, rotationIntervalData);
        return new DialRotationIndicatorData(
            dragEndRotationPoint,
            rectBounds, rotationIntervalData, intervalMarks.ToArray(),
            indicatorOffsetDegrees,
            shapeDialData.ShapeRotation);
    }

    internal static RectangleF CalculateIndicatorBoundingAreaRect(IDialData shapeDialData, RectangleF shapeBounds)
    {
        var rotationPoint = CalculateRotationPoint(shapeDialData, shapeBounds);
        var indicatorRect = CalculateIndicatorRectBounds(shapeDialData, shapeBounds, rotationPoint);
        // The hit area is 25 units larger on every side than the drawn indicator, so a drag can
        // start slightly outside the arc.
        indicatorRect.Inflate(IndicatorBoundsAreaRectPadding, IndicatorBoundsAreaRectPadding);
        return indicatorRect;
    }

    /// <summary>
    /// Returns the first visible mark whose snap range contains the mouse angle, or null when no
    /// indicator data exists or no range matches.
    /// </summary>
    internal static DialRotationIndicatorMarkData? FindClosestIntersectingIntervalMark(IDialData shapeDialData, PointF unrotatedMousePoint, DialRotationIndicatorData rotationIndicatorData)
    {
        if (rotationIndicatorData == null)
        {
            return null;
        }
        var mouseAngleDegrees = rotationIndicatorData.RotationPoint.CalculateAngleDegrees(unrotatedMousePoint);
        // Snap ranges are measured from the indicator offset, so the mouse angle must be moved
        // into the same frame before comparing.
        var adjustedMousePointAngleDegrees = (mouseAngleDegrees - shapeDialData.RotationIndicatorOffsetDegrees).NormalizeAngle();
        return rotationIndicatorData.IntervalMarks
            .Where(mark => mark.Visible)
            .Where(mark =>
                CheckForWrapAroundRange(adjustedMousePointAngleDegrees, mark.SnapDegreeRangeStart, mark.SnapDegreeRangeEnd) ||
                (adjustedMousePointAngleDegrees >= mark.SnapDegreeRangeStart && adjustedMousePointAngleDegrees <= mark.SnapDegreeRangeEnd))
            .FirstOrDefault();
    }

    /// <summary>
    /// Pass cachedIndicatorMarks to avoid rebuilding the marks on every drag step. Returns null
    /// only when there are no marks.
    /// </summary>
    internal static DialRotationIndicatorMarkData? FindClosestRotationInterval(IDialData shapeDialData, float value, IEnumerable<DialRotationIndicatorMarkData>? cachedIndicatorMarks = null)
    {
        var rotationIntervalData = CalculateRotationIntervalData(shapeDialData);
        var intervalMarks = cachedIndicatorMarks ?? CalculateIntervalMarks(shapeDialData, rotationIntervalData).ToList();
        if (!intervalMarks.Any())
        {
            return null;
        }
        // The end value may not lie on a whole interval, so its mark is rebuilt here with the full
        // Rotation as its degrees and is not visible.
        if (value.Equal(shapeDialData.EndValue))
        {
            var endMark = intervalMarks.FirstOrDefault(mark => mark.MarkType.Contains(DialRotationIndicatorMarkType.End));
            if (endMark != null)
            {
                return new DialRotationIndicatorMarkData(shapeDialData.EndValue, shapeDialData.Rotation, endMark.NormalizedDegrees, endMark.SnapDegreeRangeStart, endMark.SnapDegreeRangeEnd, false);
            }
        }
        // When two marks are equally close, OrderBy is stable, so the earlier mark wins.
        return intervalMarks
            .OrderBy(mark => Math.Abs(mark.Value - value))
            .First();
    }

    internal static int CalculateNewRotationIndicatorOffsetDegrees(IDialData shapeDialData, PointF unrotatedMousePoint, DialRotationIndicatorData rotationIndicatorData)
    {
        return (int)rotationIndicatorData!.RotationPoint.CalculateAngleDegrees(unrotatedMousePoint).NormalizeAngle();
    }

    /// <summary>
    /// A rotation of 90 degrees is taken as the baseline. The start of the initial value's
    /// revolution is removed, so the offset follows the shape's rotation.
    /// </summary>
    internal static int CalculateNewRotationIndicatorOffsetDegrees(IDialData shapeDialData, float shapeRotation)
    {
        var intervalData = CalculateRotationIntervalData(shapeDialData);
        return (int)shapeRotation + (DefaultShapeAdjustmentRotationDegrees - (int)intervalData.InitialValueRevolutionCounterClockwiseDegrees);
    }

    internal static int CalculateNewDialRotationDegrees(IDialData shapeDialData, PointF unrotatedMousePoint, DialRotationIndicatorData rotationIndicatorData)
    {
        var unrotatedAngle = rotationIndicatorData.RotationPoint.CalculateAngleDegrees(unrotatedMousePoint);
        return (int)Math.Round((unrotatedAngle - shapeDialData.RotationIndicatorOffsetDegrees).NormalizeAngle());
    }

    /// <summary>
    /// The shape moves by the angle between the target mark and the mark nearest the current value.
    /// It does not use the raw drag angle, so the result always lands on a mark.
    /// </summary>
    internal static OriginAndRotation GetNewShapePosition(IDialData shapeDialData, DialRotationIndicatorMarkData rotationInterval, float currentValue, IEnumerable<DialRotationIndicatorMarkData>? cachedIndicatorMarks = null)
    {
        var currentRotationInterval = FindClosestRotationInterval(shapeDialData, currentValue, cachedIndicatorMarks);
        var rotationDelta = rotationInterval.NormalizedDegrees - currentRotationInterval!.NormalizedDegrees;
        return GetNewShapePosition(shapeDialData, rotationDelta);
    }

    internal static OriginAndRotation GetNewShapePosition(IDialData shapeDialData, float rotationDelta)
    { 
        // With no rotation point offset the shape turns about its own centre, so only the rotation
        // changes and the top-left stays put.
        if (!IsRotationPointOffset(shapeDialData))
        {
            return new OriginAndRotation(shapeDialData.Location.TopLeft(), shapeDialData.ShapeRotation + rotationDelta);
        }
        var shapeCenter = shapeDialData.Location.Center();
        var unscaledShapeRotationPoint = CalculateRotationPoint(shapeDialData, shapeDialData.Location, new ScaleAndRotation(shapeDialData.ShapeRotation));
        // With an offset rotation point the centre travels on a circle around that point. The new
        // top-left is that centre less half the unscaled size.
        var rotatedCenter = shapeCenter.RotatePoint(unscaledShapeRotationPoint, rotationDelta);

        return new OriginAndRotation(
            new PointF(rotatedCenter.X - shapeDialData.Location.Width / 2,
                rotatedCenter.Y - shapeDialData.Location.Height / 2), 
            (shapeDialData.ShapeRotation + rotationDelta).NormalizeAngle());
    }

    internal static PointF CalculateRotationPoint(IDialData shapeDialData, RectangleF shapeBounds)
    {
        return CalculateRotationPoint(shapeDialData, shapeBounds, null);
    }

    /// <summary>
    /// Pass null for scaleAndRotation to get the point in unrotated shape space.
    /// </summary>
    internal static PointF CalculateRotationPoint(IDialData shapeDialData, RectangleF unscaledShapeBounds, ScaleAndRotation scaleAndRotation)
    {
        var shapeCenterPoint = unscaledShapeBounds.Center();
        // Use the unscaled size and fixed point to calculate the rotation point.
        // This is important as the dragging of the the rotation indicator must work independantly 
        // of the shape's apparent size (i.e. scaling) or dragging mouse would feel incorrect.
        var rotateXPos = shapeCenterPoint.X + shapeDialData.RotateXPosOffset;
        var rotateYPos = shapeCenterPoint.Y + shapeDialData.RotateYPosOffset;
        var rotationPoint = new PointF(rotateXPos, rotateYPos);
        if (scaleAndRotation == null)
        {
            return rotationPoint;
        }
        
        // The transform pivots on the bounds' centre, the same pivot the shape is drawn about. The
        // matrix is disposed after one use.
        using (var scaleRotationMatrix = scaleAndRotation.BuildScaleAndRotationMatrix(unscaledShapeBounds.Center()))
        {
            PointF[] rotatedPoint = [rotationPoint];
            scaleRotationMatrix.TransformPoints(rotatedPoint);
            rotationPoint.X = rotatedPoint[0].X;
            rotationPoint.Y = rotatedPoint[0].Y;
        }
        
        return rotationPoint;
    }

    internal static bool ShouldSyncShapeRotationToIndicator(IDialData dialData)
    {
        return dialData.DialType != DialType.Wheel;
    }

    /// <summary>
    /// Worked example: Minimum 0, Maximum 10, Increment 3, Rotation 300 gives range 10 and 3
    /// intervals. The leftover 1 gives degreesRequiredForRemainder (1 - 0.1) * 300 = 270 and
    /// remainderDegrees 30. That makes 90 degrees per interval and 4 intervals per revolution.
    /// </summary>
    internal static DialRotationIntervalData CalculateRotationIntervalData(IDialData dialData, float? initialValueOverride = null)
    {
        // value that divides several times into the range of the interval
        if (dialData.Increment.Equal(0))
        {
            throw new System.InvalidOperationException("the 'increment' of the dial data cannot be 0");
        }
        var range = dialData.Maximum - dialData.Minimum; 
        var numberOfIntervals = (int)Math.Floor(range / dialData.Increment);
        // An increment larger than the range, or a range running the wrong way, gives no intervals
        // and an all-zero result instead of a division by zero.
        if (numberOfIntervals <= 0)
        {
            return new DialRotationIntervalData(0, 0, 0, new Tuple<float, float>(0, 0));
        }
        
        // Calculate the remainder which must be included in the rotation, however there is not enough
        // to be added to the interval value - however it has to be added to the overall dial data rotation.
        // i.e., this is so the indicator can move with the shape while still maintaining the percentages
        // per interval.
        var difference = range % dialData.Increment;
        var degreesRequiredForRemainder = difference.Equal(0) 
            ? dialData.Rotation 
            : (1 - (difference / range)) * dialData.Rotation;
        var remainderDegrees = dialData.Rotation - degreesRequiredForRemainder;
        
        var degreesPerInterval = degreesRequiredForRemainder / numberOfIntervals;
        var intervalsPerRevolution = DegreesPerRevolution / degreesPerInterval;
        var initialValue = initialValueOverride ?? dialData.InitialValue;
        // The current value in terms of the number of intervals (i.e. sequence number)
        float currentValueNumberOfIntervals = Math.Abs(dialData.StartValue - initialValue) / dialData.Increment; 
        var currentValueDegrees = currentValueNumberOfIntervals * degreesPerInterval; 
        var currentValueRevolutionCountClockwise = (int) Math.Floor(currentValueNumberOfIntervals / intervalsPerRevolution);
        float currentValueRevolutionCounterClockwiseDegrees = DegreesPerRevolution * (currentValueRevolutionCountClockwise + 1);
        float currentValueRevolutionClockwiseDegreesStart = currentValueRevolutionCounterClockwiseDegrees - DegreesPerRevolution;
        var normalizedMaxDegrees = Math.Min(dialData.Rotation, currentValueRevolutionCounterClockwiseDegrees); // this caps the top end of the arc
        var initialValueRotationRange = new Tuple<float,float>(currentValueRevolutionClockwiseDegreesStart,normalizedMaxDegrees);

        var currentValueDegreesFromStart = DegreesPerRevolution * currentValueRevolutionCountClockwise;
        var currentValueDegreesDelta = currentValueDegrees - currentValueDegreesFromStart;
        return new DialRotationIntervalData(
            degreesPerInterval,
            currentValueDegreesDelta,
            remainderDegrees,
            initialValueRotationRange);
    }

    internal static bool IsRotationPointOffset(IDialData dialData)
    {
        return !dialData.RotateXPosOffset.Equal(0) ||
               !dialData.RotateYPosOffset.Equal(0);
    }

    /// <summary>
    /// Marks run from StartValue to EndValue in either direction. The list is empty when StartValue
    /// is already past EndValue in the direction of travel.
    /// </summary>
    private static IList<DialRotationIndicatorMarkData> CalculateIntervalMarks(IDialData shapeDialData, DialRotationIntervalData intervalData)
    {
        var isDialValueRangeReversed = IsDialValueRangeReversed(shapeDialData);
        var intervalIncrement = shapeDialData.Increment;
        if (isDialValueRangeReversed)
        {
            // When EndValue is below StartValue, the increment is negated and the loop test flips,
            // so marks still run from start to end.
            intervalIncrement = -intervalIncrement;
        }
        var currentNumberOfIntervals = 0;
        var intervalMarks = new List<DialRotationIndicatorMarkData>();
        float lastSnapDegreeRangeEnd = -1;
        
        
        for (var currentInterval = shapeDialData.StartValue;
             isDialValueRangeReversed ? currentInterval >= shapeDialData.EndValue : currentInterval <= shapeDialData.EndValue;
             currentInterval += intervalIncrement)
        {
            // Degrees come from the mark count, not from the value, so an accumulating float value
            // does not drift the angles.
            var intervalMarkDegrees = intervalData.DegreesPerInterval * currentNumberOfIntervals;
            var intervalMarkNormalizedDegrees = intervalMarkDegrees.NormalizeAngle();
            var snapDegreeRange = CalculateSnapDegreeRange(intervalMarkNormalizedDegrees, intervalData.DegreesPerInterval, lastSnapDegreeRangeEnd);
            var markType = GetMarkType(currentInterval, shapeDialData);
            var visible = ShouldIntervalMarkBeVisible(intervalMarkDegrees, intervalData);
            var intervalMark = new DialRotationIndicatorMarkData(currentInterval, intervalMarkDegrees, intervalMarkNormalizedDegrees, snapDegreeRange.Item1, snapDegreeRange.Item2, visible);
            intervalMark.MarkType |= markType;
            currentNumberOfIntervals++;
            lastSnapDegreeRangeEnd = snapDegreeRange.Item2;
            intervalMarks.Add(intervalMark);
        }

        if (!intervalMarks.Any())
        {
            return intervalMarks;
        }
        // The end mark must be added before the initial mark is looked for, so an initial value
        // equal to EndValue can find it.
        CheckForMissingEndValueMark(intervalMarks, intervalData, shapeDialData);
        CheckForMissingInitialValueMark(intervalMarks, intervalData, shapeDialData);
        return intervalMarks;
    }

    /// <summary>
    /// Ranges chain without overlap: each starts one degree after the previous end. Example with 90
    /// degree intervals: the mark at 0 gets 314..45 (wrapped), and the mark at 90 gets 46..135.
    /// </summary>
    private static Tuple<float, float> CalculateSnapDegreeRange(float intervalMarkNormalizedDegrees, float intervalDegrees, float lastSnapDegreeRangeEnd)
    {
        var start = lastSnapDegreeRangeEnd >= 0 ? lastSnapDegreeRangeEnd + 1 : (intervalMarkNormalizedDegrees - intervalDegrees / 2 - 1).NormalizeAngle();
        var end = (intervalMarkNormalizedDegrees + intervalDegrees / 2).NormalizeAngle();
        return new Tuple<float, float>(start, end);
    }

    private static void CheckForMissingEndValueMark(IList<DialRotationIndicatorMarkData> intervalMarks, DialRotationIntervalData intervalData, IDialData shapeDialData)
    {
        var lastIntervalMark = intervalMarks.Last();
        if (lastIntervalMark.Value.Equal(shapeDialData.EndValue))
        {
            return;
        }
        // add the additional mark where the difference between the last interval and the remainder remains  
        var endIntervalMarkDegrees = shapeDialData.Rotation;
        var endIntervalMarkNormalizedDegrees = endIntervalMarkDegrees.NormalizeAngle();
        // The last whole mark gives up half of the remainder arc to the extra end mark that
        // follows it.
        lastIntervalMark.SnapDegreeRangeEnd = lastIntervalMark.NormalizedDegrees + intervalData.RemainderDegrees / 2;
        var endSnapDegreeRange =
            CalculateSnapDegreeRange(endIntervalMarkNormalizedDegrees, intervalData.RemainderDegrees, lastIntervalMark.SnapDegreeRangeEnd);
        var visible = ShouldIntervalMarkBeVisible(endIntervalMarkDegrees, intervalData);
        var missingEndIntervalMark = new DialRotationIndicatorMarkData(shapeDialData.EndValue, endIntervalMarkDegrees,
            endIntervalMarkNormalizedDegrees, endSnapDegreeRange.Item1, endSnapDegreeRange.Item2, visible);
        missingEndIntervalMark.MarkType |= DialRotationIndicatorMarkType.End;
        intervalMarks.Add(missingEndIntervalMark);
    }

    private static void CheckForMissingInitialValueMark(IList<DialRotationIndicatorMarkData> intervalMarks, DialRotationIntervalData intervalData, IDialData shapeDialData)
    {
        if (intervalMarks.Any(r => r.MarkType.Contains(DialRotationIndicatorMarkType.Initial)))
        {
            return;
        }
        var initialMark = intervalMarks.FirstOrDefault(mark => mark.Value.Equal(shapeDialData.InitialValue));
        if (initialMark != null)
        {
            initialMark.MarkType |= DialRotationIndicatorMarkType.Initial;
            return;
        }
        /* other marks are missing as this must mean the initial value is greater than the end value or less than the start value.
         * Add a mark where it should be for the initial value. */
        var closestExistingMark = IsDialValueRangeReversed(shapeDialData)
            ? intervalMarks.OrderBy(mark => mark.Value).FirstOrDefault(mark => mark.Value > shapeDialData.InitialValue)
            : intervalMarks.OrderBy(mark => mark.Value).FirstOrDefault(mark => mark.Value < shapeDialData.InitialValue);

        // When no mark lies on the required side of the initial value, no mark is added.
        if (closestExistingMark == null)
        {
            // this shouldn't happen, but in this case, do not add the mark.
            return;
        }

        // The position is the nearest mark's unnormalized degrees plus the value gap in intervals.
        // For example, a gap of 1.5 increments at 90 degrees per interval adds 135.
        var valueDelta = Math.Abs(closestExistingMark.Value - shapeDialData.InitialValue) / shapeDialData.Increment * intervalData.DegreesPerInterval;
        var normalizedDegrees = closestExistingMark.Degrees + valueDelta;
        var normalizedInitialDegrees = normalizedDegrees.NormalizeAngle();
        // Both snap bounds are set to -1, so this mark does not form part of the chained snap
        // ranges.
        var missingInitialIntervalMark = new DialRotationIndicatorMarkData(shapeDialData.InitialValue, normalizedDegrees,
            normalizedInitialDegrees, -1, -1, true);
        missingInitialIntervalMark.MarkType |= DialRotationIndicatorMarkType.Initial;
        intervalMarks.Add(missingInitialIntervalMark);
    }

    /// <summary>
    /// A mark is visible only inside the revolution that holds the initial value, capped at
    /// Rotation.
    /// </summary>
    private static bool ShouldIntervalMarkBeVisible(float degrees, DialRotationIntervalData intervalData)
    {
        return degrees >= intervalData.InitialValueRotationRange.Item1 && degrees <= intervalData.InitialValueRotationRange.Item2;
    }

    private static bool IsDialValueRangeReversed(IDialData shapeDialData)
    {
        return shapeDialData.EndValue < shapeDialData.StartValue;
    }

    /// <summary>
    ///     Used to determine if the rotation is wrapping around the 360 degree point
    /// </summary>
    private static bool CheckForWrapAroundRange(float rotation, float startRotation, float endRotation)
    {
        // A range with start at or below end does not wrap. Such ranges are tested directly by the
        // caller.
        if (startRotation <= endRotation)
        {
            return false;
        }

        if (rotation >= startRotation && rotation <= 360)
        {
            return true;
        }

        if (rotation <= endRotation && rotation >= 0)
        {
            return true;
        }
        return false;
    }

    private static DialRotationIndicatorMarkType GetMarkType(float currentInterval, IDialData shapeDialData)
    {
        // Flags combine, so one mark can be Start, End and Initial at the same time.
        var markType = DialRotationIndicatorMarkType.Standard;
        if (currentInterval.Equal(shapeDialData.StartValue))
        {
            markType |= DialRotationIndicatorMarkType.Start;
        }

        if (currentInterval.Equal(shapeDialData.EndValue))
        {
            markType |= DialRotationIndicatorMarkType.End;
        }

        if (currentInterval.Equal(shapeDialData.InitialValue))
        {
            markType |= DialRotationIndicatorMarkType.Initial;
        }
        return markType;
    }

    private static RectangleF CalculateIndicatorRectBounds(IDialData shapeDialData, RectangleF shapeBounds, PointF rotationPoint)
    {
        var arcDistance = GetIndicatorArcRectLength(shapeDialData, rotationPoint, shapeBounds);
        // Subtracting 15 (half of IndicatorArcPadding) keeps the padded square centred on the
        // rotation point.
        return new RectangleF(
            rotationPoint.X - arcDistance / 2 - 15,
            rotationPoint.Y - arcDistance / 2 - 15,
            arcDistance + IndicatorArcPadding,
            arcDistance + IndicatorArcPadding);
    }

    private static float GetIndicatorArcRectLength(IDialData shapeDialData, PointF rotationPoint, RectangleF shapeBounds)
    {
        // for the left and right sides, take the Top Right/Bottom Left, or Top Left/Bottom Right depending on where the rotation point is.
        var rotationArcMeasurementPoint = FindRotationArcMeasurementPoint(shapeDialData, shapeBounds, rotationPoint);
        // The indicator circle must reach the chosen bounds corner, so its diameter is twice that
        // distance.
        return Math.Abs(rotationPoint.Distance(rotationArcMeasurementPoint)) * 2; // times 2 because we want the full diameter of a circle with the radius being the distance.
    }

    private static PointF FindRotationArcMeasurementPoint(IDialData shapeDialData, RectangleF shapeBounds, PointF rotationPoint)
    {
        var rotationArcMeasurementPoint = shapeBounds.TopRight();
        // Without an offset the rotation point is the centre, and every corner is the same
        // distance away.
        if (!IsRotationPointOffset(shapeDialData)) 
        { 
            return rotationArcMeasurementPoint;
        }
        var rotationPointQuadrant = shapeBounds.GetQuadrant(rotationPoint);
        switch (rotationPointQuadrant)
        {
            case Quadrant.NNE:
            case Quadrant.ENE:
                rotationArcMeasurementPoint = shapeBounds.BottomLeft();
                break;
            case Quadrant.ESE:
            case Quadrant.SSE:
                rotationArcMeasurementPoint = shapeBounds.TopLeft();
                break;
            case Quadrant.SSW:
            case Quadrant.WSW:
                rotationArcMeasurementPoint = shapeBounds.TopRight();
                break;
            case Quadrant.NNW:
            case Quadrant.WNW:
                rotationArcMeasurementPoint = shapeBounds.BottomRight();
                break;
            default:
                // Any quadrant value not listed here is rejected rather than measured against an
                // arbitrary corner.
                throw new System.InvalidOperationException("rotationPointQuadrant");
        }
        return rotationArcMeasurementPoint;
    }
}

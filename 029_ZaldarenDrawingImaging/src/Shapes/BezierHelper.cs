/*
 * Flattens a cubic Bézier curve into polyline points by recursive midpoint subdivision.
 * LineSegmentsFromBicubicBezier clears an instance-wide point list, lets the recursion append
 * interior points, appends the end point and returns a copy. At every level below the top, the
 * recursion measures how far the control points stray from the chord. When the piece is flat
 * enough and the angle and cusp settings allow it, the recursion emits a point and stops;
 * otherwise it splits the piece in two, down to the recursion limit. All calls on one instance
 * share the list, so they cannot overlap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Drawing.Imaging.Shapes;

public class BezierHelper
{
    /// <summary>
    /// Tolerance used only to decide whether cuspLimit counts as zero.
    /// </summary>
    private const float FloatEqualityDefaultDelta = 0.01f;

    /// <summary>
    /// Deepest level the subdivision may reach; a piece at this level emits no point and is not
    /// split.
    /// </summary>
    private readonly int recurseLevelLimit;

    /// <summary>
    /// A cross-product distance at or below this counts as zero, so that control point is treated
    /// as lying on the chord.
    /// </summary>
    private readonly float collinearityEpsilon;

    /// <summary>
    /// Compared with squared control-point distances scaled by the squared chord length, and in the
    /// fully collinear case with the squared gap between curve midpoint and chord midpoint.
    /// </summary>
    private readonly float distanceTolerance;

    private readonly bool useAngleProcessing;

    /// <summary>
    /// Angles are folded into 0 to π, so with the default 0 the "angle below tolerance" shortcuts
    /// can never fire.
    /// </summary>
    private readonly float angleTolerance;

    /// <summary>
    /// Cusp checks run only when this is not within 0.01 of zero.
    /// </summary>
    private readonly float cuspLimit;

    /// <summary>
    /// Shared output buffer, cleared at the start of each public call.
    /// </summary>
    private readonly List<PointF> lineSegmentPoints = new();

    public BezierHelper(
        int recurseLevelLimitValue = 32,
        float collinearityEpsilonValue = 1e-7f,
        float distanceToleranceValue = 0.25f,
        bool useAngleProcessingValue = true,
        float angleToleranceValue = 0f,
        float cuspLimitValue = 0f)
    {
        this.recurseLevelLimit = recurseLevelLimitValue;
        this.collinearityEpsilon = collinearityEpsilonValue;
        this.distanceTolerance = distanceToleranceValue;
        this.useAngleProcessing = useAngleProcessingValue;
        this.angleTolerance = angleToleranceValue;
        this.cuspLimit = cuspLimitValue;
    }

    public PointF[] LineSegmentsFromBicubicBezier(PointF startPoint, PointF controlA, PointF controlB, PointF endPoint, bool trimLeadingPoint = true)
    {
        this.lineSegmentPoints.Clear();
        // By default the start point is left out of the result; passing false makes it the first
        // point.
        if (!trimLeadingPoint) this.lineSegmentPoints.Add(startPoint);

        // Level 0 skips every flatness test, so the curve is split at least once whenever the
        // limit is 1 or more.
        this.RecurseLineSegmentsFromBicubicBezier(startPoint, controlA, controlB, endPoint, 0);
        // The recursion only emits interior points, so the end point is added here, last.
        this.lineSegmentPoints.Add(endPoint);

        // ToArray hands back a copy, so the next call's Clear does not change an array already
        // returned.
        return this.lineSegmentPoints.ToArray();
    }

    private void RecurseLineSegmentsFromBicubicBezier(PointF startPoint, PointF controlA, PointF controlB, PointF endPoint, int recurseLevel)
    {
        // De Casteljau split at t = 0.5. For start (0,0), A (0,1), B (1,1) and end (1,0), this
        // gives mid012 (0.25,0.75), mid123 (0.75,0.75) and the curve point mid0123 (0.5,0.75).
        var mid01 = GetMidpoint(startPoint, controlA);
        var mid12 = GetMidpoint(controlA, controlB);
        var mid23 = GetMidpoint(controlB, endPoint);

        var mid012 = GetMidpoint(mid01, mid12);
        var mid123 = GetMidpoint(mid12, mid23);

        var mid0123 = GetMidpoint(mid012, mid123);

        if (recurseLevel > 0)
        {
            var lineStartToEnd = new PointF(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
            // Absolute cross product of (controlA − end) with the chord, which is A's distance
            // from the chord line times the chord length. In the example above the chord is (1,0),
            // and this gives |−1·0 − 1·1| = 1.
            var highDistance = Math.Abs(((controlA.X - endPoint.X) * lineStartToEnd.Y) - ((controlA.Y - endPoint.Y) * lineStartToEnd.X));
            var lowDistance = Math.Abs(((controlB.X - endPoint.X) * lineStartToEnd.Y) - ((controlB.Y - endPoint.Y) * lineStartToEnd.X));

            // Both control points lie off the chord, which is the general case.
            if ((highDistance > this.collinearityEpsilon) && (lowDistance > this.collinearityEpsilon))
            {
                // Squares of the distances cancel the chord-length scaling. In the example, (1+1)²
                // = 4 is compared with 0.25·1 = 0.25, so the piece is split.
                if (Square(highDistance + lowDistance) <= (this.distanceTolerance * (Square(lineStartToEnd.X) + Square(lineStartToEnd.Y))))
                {
                    if (!this.useAngleProcessing)
                    {
                        this.lineSegmentPoints.Add(mid0123);
                        return;
                    }

                    var angle = Math.Atan2(controlB.Y - controlA.Y, controlB.X - controlA.X);
                    // Turning angles between consecutive legs of the control polygon; the checks
                    // below fold them back into 0 to π.
                    var startToControlAngle = Math.Abs(angle - Math.Atan2(controlA.Y - startPoint.Y, controlA.X - startPoint.X));
                    var endToControlAngle = Math.Abs(Math.Atan2(endPoint.Y - controlB.Y, endPoint.X - controlB.X) - angle);

                    if (startToControlAngle >= Math.PI)
                    {
                        startToControlAngle = (Math.PI * 2) - startToControlAngle;
                    }

                    if (endToControlAngle >= Math.PI)
                    {
                        endToControlAngle = (Math.PI * 2) - endToControlAngle;
                    }

                    if ((startToControlAngle + endToControlAngle) < this.angleTolerance)
                    {
                        this.lineSegmentPoints.Add(mid0123);
                        return;
                    }

                    // When cuspLimit is effectively zero this block is skipped and a flat piece
                    // falls through to be split further.
                    if (!EqualWithDelta(this.cuspLimit, 0f, FloatEqualityDefaultDelta))
                    {
                        if (startToControlAngle > this.cuspLimit)
                        {
                            this.lineSegmentPoints.Add(controlA);
                            return;
                        }

                        if (endToControlAngle > this.cuspLimit)
                        {
                            this.lineSegmentPoints.Add(controlB);
                        }

                        return;
                    }
                }
            }
            else if (highDistance > this.collinearityEpsilon)
            {
                if (Square(highDistance) <= (this.distanceTolerance * (Square(lineStartToEnd.X) + Square(lineStartToEnd.Y))))
                {
                    if (!this.useAngleProcessing)
                    {
                        this.lineSegmentPoints.Add(mid0123);
                        return;
                    }

                    var angle = Math.Atan2(controlB.Y - controlA.Y, controlB.X - controlA.X);
                    var startToControlAngle = Math.Abs(angle - Math.Atan2(controlA.Y - startPoint.Y, controlA.X - startPoint.X));

                    if (startToControlAngle >= Math.PI)
                    {
                        startToControlAngle = (Math.PI * 2) - startToControlAngle;
                    }

                    // In this one-sided case, a small turn emits both control points rather than
                    // the midpoint.
                    if (startToControlAngle < this.angleTolerance)
                    {
                        this.lineSegmentPoints.Add(controlA);
                        this.lineSegmentPoints.Add(controlB);
                        return;
                    }

                    if (!EqualWithDelta(this.cuspLimit, 0f, FloatEqualityDefaultDelta))
                    {
                        if (startToControlAngle > this.cuspLimit)
                        {
                            this.lineSegmentPoints.Add(controlA);
                            return;
                        }
                    }
                }
            }
            else if (lowDistance > this.collinearityEpsilon)
            {
                if (Square(lowDistance) <= (this.distanceTolerance * (Square(lineStartToEnd.X) + Square(lineStartToEnd.Y))))
                {
                    if (!this.useAngleProcessing)
                    {
                        this.lineSegmentPoints.Add(mid0123);
                        return;
                    }

                    var endToControlAngle = Math.Abs(Math.Atan2(endPoint.Y - controlB.Y, endPoint.X - controlB.X) - Math.Atan2(controlB.Y - controlA.Y, controlB.X - controlA.X));
                    if (endToControlAngle >= Math.PI)
                    {
                        endToControlAngle = (Math.PI * 2) - endToControlAngle;
                    }

                    if (endToControlAngle < this.angleTolerance)
                    {
                        this.lineSegmentPoints.Add(controlA);
                        this.lineSegmentPoints.Add(controlB);
                        return;
                    }

                    if (!EqualWithDelta(this.cuspLimit, 0f, FloatEqualityDefaultDelta))
                    {
                        if (endToControlAngle > this.cuspLimit)
                        {
                            this.lineSegmentPoints.Add(controlB);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Both control points lie on the chord, so flatness is judged by the squared gap
                // between the curve midpoint and the chord midpoint.
                var difference = new PointF(mid0123.X - ((startPoint.X + endPoint.X) / 2f), mid0123.Y - ((startPoint.Y + endPoint.Y) / 2f));

                if ((Square(difference.X) + Square(difference.Y)) <= this.distanceTolerance)
                {
                    this.lineSegmentPoints.Add(mid0123);
                    return;
                }
            }
        }

        // Left half before right half keeps the emitted points in order along the curve.
        if ((recurseLevel + 1) <= this.recurseLevelLimit)
        {
            this.RecurseLineSegmentsFromBicubicBezier(startPoint, mid01, mid012, mid0123, recurseLevel + 1);
            this.RecurseLineSegmentsFromBicubicBezier(mid0123, mid123, mid23, endPoint, recurseLevel + 1);
        }
    }

    private static PointF GetMidpoint(PointF left, PointF right) =>
        new((left.X + right.X) / 2f, (left.Y + right.Y) / 2f);

    private static float Square(float toSquare) =>
        toSquare * toSquare;

    /// <summary>
    /// Strict comparison: a difference exactly equal to delta counts as unequal.
    /// </summary>
    private static bool EqualWithDelta(float leftFloat, float rightFloat, float delta = FloatEqualityDefaultDelta) =>
        Math.Abs(leftFloat - rightFloat) < delta;
}

/*
 * Moves an element along a spiral path while scaling it. SpiralIn and SpiralOut each sample 200
 * stage points around the element's rotated origin, convert them to local coordinates, and append
 * the origin itself as point 201. AddTweenPosition joins consecutive points with straight line
 * segments. On entry the path runs from the outer end to the origin; on exit it walks the list
 * backwards, from the origin outwards. Scale goes from 100% to 0% on exit and from 10% to 100% on
 * entry, and fading is off.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal;

internal sealed class SpiralAnimator(IAnimation animation) : Animator(animation)
{
    protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
    {
        var spiral = Animation.Exit ? SpiralOut(animatable) : SpiralIn(animatable);
        var result = new bwTweenPosition(Duration, eEasingType.quadratic, eEasingDirection.easeinout);

        if (Animation.Exit)
        {
            // Walks from the last point, the origin, back to the first, so 201 points give 200
            // segments that lead away from the element's place.
            for (var i = spiral.Count - 1; i > 0; i--)
            {
                result.Segments.Add(new bwPositionSegment(spiral[i], spiral[i - 1], eSegmentType.line));
            }
        }
        else
        {
            // Pairs point i with point i+1, so 201 points give 200 segments ending at the origin.
            for (var i = 0; i < spiral.Count - 1; i++)
            {
                result.Segments.Add(new bwPositionSegment(spiral[i], spiral[i + 1], eSegmentType.line));
            }
        }

        return result;
    }

    private System.Collections.Generic.IList<bwVarPoint> SpiralOut(IAnimatable animatable)
    {
        var points = new System.Collections.Generic.List<bwVarPoint>();

        for (var i = 0; i < 200; i++)
        {
            // The angle advances by 2π/200 per step, which is one full turn over the 200 samples,
            // starting from a fixed offset; Math.Cos and Math.Sin take it as radians.
            var angle = 225f + (float)(i * 2 * System.Math.PI / 200);
            // The radius factor falls linearly from 1 at i=0 to 0.005 at i=199, so the path
            // tightens toward the origin.
            var x = 1f - i / 200f;
            // Each coordinate scales the origin by (1 ± x·cos/sin), so the spiral's size grows
            // with the origin's distance from stage zero. For example, origin X 400 with x=1 and
            // cos=0.5 gives stage X 600. Y subtracts the sine term.
            var transformedPoint =
                animatable.TransformStagePointToLocalPoint(
                    (float)(animatable.StageGeometry.RotatedOrigin.X * (1 + x * System.Math.Cos(angle))),
                    (float)(animatable.StageGeometry.RotatedOrigin.Y * (1 - x * System.Math.Sin(angle))));
            points.Add(new bwVarPoint(transformedPoint.X, transformedPoint.Y, 0, 0, 1, 1));
        }

        // Appending the exact origin makes the path end at the element's resting place on entry,
        // or start there on exit.
        var lastPoint =
            animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);
        points.Add(new bwVarPoint(lastPoint.X, lastPoint.Y, 0, 0, 1, 1));

        return points;
    }

    private static System.Collections.Generic.IList<bwVarPoint> SpiralIn(IAnimatable animatable)
    {
        var points = new System.Collections.Generic.List<bwVarPoint>();

        for (var i = 0; i < 200; i++)
        {
            var angle = (float)(i * 2 * System.Math.PI / 200);
            // The radius factor runs from 1.5 down to 1.5 - 199/200 = 0.505, so this spiral is
            // wider than SpiralOut and stays away from the centre until the final origin point.
            var x = 1.5f - i / 200f;
            var transformedPoint =
                animatable.TransformStagePointToLocalPoint(
                    (float)(animatable.StageGeometry.RotatedOrigin.X * (1.15f - x * System.Math.Cos(angle))),
                    (float)(animatable.StageGeometry.RotatedOrigin.Y * (1 - x * System.Math.Sin(angle))));
            points.Add(new bwVarPoint(transformedPoint.X, transformedPoint.Y, 0, 0, 1, 1));
        }

        var lastPoint =
            animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);
        points.Add(new bwVarPoint(lastPoint.X, lastPoint.Y, 0, 0, 1, 1));

        return points;
    }

    protected override bwTweenScale AddTweenScale(IAnimatable animatable)
    {
        return new bwTweenScale(Duration, eEasingType.cubic, eEasingDirection.easeinout)
        {
            Segments = {
                Animation.Exit
                    ? CreateRelativeBwScaleSegment(100, 100, 0, 0, false)
                    : CreateRelativeBwScaleSegment(10, 10, 100, 100, false)
            }
        };
    }

    protected override bool ShouldFade => false;
}

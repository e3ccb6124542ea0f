/*
 * Builds a two-phase animation. The first tween covers 80% of the duration: it moves the element
 * from 230 stage units left of its rotated origin to the origin while holding it at 250% wide by
 * 10% tall. The second tween starts when the first ends and covers 20%, scaling from that strip
 * back to 100% by 100%. Exit changes only the easing direction, from ease-out to ease-in; the
 * movement and scale values are the same either way.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using System;

namespace Zaldaren.Animations.Internal;

internal sealed class ThreadAnimator(IAnimation animation) : Animator(animation)
{
    private const int OffsetX = 230;
    private const int ScaleX = 250;
    private const int ScaleY = 10;

    protected override bwAnimation CreateAnimation(IAnimatable animatable)
    {
        var result = CreateBwAnimation(animatable);
        // The 80 and 20 percent spans are placed back to back, so tween B begins exactly when
        // tween A finishes.
        var firstDuration = PercentageOfDuration(80);
        var secondDuration = PercentageOfDuration(20);

        var bwAnimationTweenA = new bwAnimationTween(TimeSpan.Zero, firstDuration)
        {
            TweenPosition = AddTweenPositionA(firstDuration, animatable),
            TweenScale = AddTweenScaleA(firstDuration)
        };

        result.Tweens.Add(bwAnimationTweenA);

        var bwAnimationTweenB = new bwAnimationTween(firstDuration, secondDuration)
        {
            TweenScale = AddTweenScaleB(secondDuration)
        };

        result.Tweens.Add(bwAnimationTweenB);

        return result;
    }

    private bwTweenPosition AddTweenPositionA(TimeSpan duration, IAnimatable animatable)
    {
        var startPoint =
            animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);
        // The offset is applied in stage space before conversion, so it is horizontal on stage
        // even for a rotated element. For example, origin X 500 gives a stage point at X 270.
        var endPoint =
            animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X - OffsetX,
                animatable.StageGeometry.RotatedOrigin.Y);
        // The segment runs from endPoint, the offset point, to startPoint, the origin, so the
        // element arrives at its resting position.
        return new bwTweenPosition(duration, eEasingType.quadratic,
            Animation.Exit ? eEasingDirection.easein : eEasingDirection.easeout)
        {
            Segments =
            {
                new bwPositionSegment(new bwVarPoint(endPoint.X, endPoint.Y, 0, 0, 1, 1), new bwVarPoint(startPoint.X, startPoint.Y, 0, 0, 1, 1),
                    eSegmentType.line)
            }
        };
    }

    private bwTweenScale AddTweenScaleB(TimeSpan duration)
    {
        // Uses global axes and scales from the 250% by 10% strip to 100% by 100%.
        return new bwTweenScale(duration, eEasingType.cubic,
            Animation.Exit ? eEasingDirection.easein : eEasingDirection.easeout)
        {
            UseGlobalAxes = true,
            Segments = { CreateRelativeBwScaleSegment(ScaleX, ScaleY, 100, 100, false) }
        };
    }

    private bwTweenScale AddTweenScaleA(TimeSpan duration)
    {
        // Start and end values are equal, so this tween only holds the strip shape while the
        // position tween moves the element.
        return new bwTweenScale(duration, eEasingType.cubic,
            Animation.Exit ? eEasingDirection.easein : eEasingDirection.easeout)
        {
            UseGlobalAxes = true,
            Segments = { CreateRelativeBwScaleSegment(ScaleX, ScaleY, ScaleX, ScaleY, false) }
        };
    }
}

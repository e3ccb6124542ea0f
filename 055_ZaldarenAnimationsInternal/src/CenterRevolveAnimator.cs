/*
 * Moves the shape along half an ellipse around a point offset from its rotated origin, fading it
 * in or out as it goes. An entrance holds the shape at the far end of the arc for the first 30% of
 * the duration while fading in over 10%, then travels the arc back to the origin during the
 * remaining 70%. An exit travels the arc away from the origin during the first 70% and fades out
 * during the remaining 30%. AddTweenPosition builds the arc for both and picks its direction from
 * Animation.Exit.
 */
using System;
namespace Zaldaren.Animations.Internal;

using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model.Animations;

// Background: http://stackoverflow.com/a/856818
internal sealed class CenterRevolveAnimator : Animator
{
    /// <summary>
    /// These are the semi-axes of the ellipse in stage units: the arc's two ends lie 2 *
    /// RadiusHeight = 168 apart on Y, and its midpoint sits at X + RadiusWidth = X + 115.
    /// </summary>
    private const int RadiusHeight = 84;
    private const int RadiusWidth = 115;

    public CenterRevolveAnimator(IAnimation animation)
        : base(animation)
    {
    }

    protected override bwAnimation CreateAnimation(IAnimatable animatable)
    {
        if (!this.Animation.Exit)
        {
            return this.CreateEntranceAnimation(animatable);
        }

        return this.CreateExitAnimation(animatable);
    }

    private bwAnimation CreateEntranceAnimation(IAnimatable animatable)
    {
        var animation = this.CreateBwAnimation(animatable);

        animation.Tweens.Add(this.AddEntranceTween(animatable));

        // The tween starts at 30% and runs for 70% of the duration, which matches the 70% length
        // AddTweenPosition gives its position tween.
        var tween = new bwAnimationTween(
            this.PercentageOfDuration(30),
            this.PercentageOfDuration(70))
        {
            TweenPosition = this.AddTweenPosition(animatable),
        };

        animation.Tweens.Add(tween);

        return animation;
    }

    private bwAnimation CreateExitAnimation(IAnimatable animatable)
    {
        // This is the split point: the position tween runs from zero up to here, and the fade runs
        // from here to the end.
        var tweenStartTime = this.PercentageOfDuration(70);

        var animation = this.CreateBwAnimation(animatable);

        var tween1 = new bwAnimationTween(
            TimeSpan.Zero,
            tweenStartTime)
        {
            TweenPosition = this.AddTweenPosition(animatable),
        };

        animation.Tweens.Add(tween1);

        // The fade gets whatever remains of Duration after the split, so the two tweens together
        // cover it exactly; for example, 1000 ms with a 700 ms split leaves 300 ms for the fade.
        var dur = this.Duration - tweenStartTime;
        var tween2 = new bwAnimationTween(
            tweenStartTime,
            dur)
        {
            TweenAlpha = this.CreateTweenAlpha(dur, 100, 0, eEasingType.exponential, eEasingDirection.easeinout),
        };

        animation.Tweens.Add(tween2);

        return animation;
    }

    protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
    {
        var tweenPosition = new bwTweenPosition(this.PercentageOfDuration(70), eEasingType.cubic, eEasingDirection.easeout);

        var x1 = animatable.StageGeometry.RotatedOrigin.X;
        // The first segment starts at the origin for an exit and at origin Y + 168 for an
        // entrance, so the path begins where the shape sits at that moment.
        var y1 = this.Animation.Exit
            ? animatable.StageGeometry.RotatedOrigin.Y
            : animatable.StageGeometry.RotatedOrigin.Y + (RadiusHeight * 2);

        // This is the centre of the ellipse, halfway between the arc's two ends.
        var dx = animatable.StageGeometry.RotatedOrigin.X;
        var dy = animatable.StageGeometry.RotatedOrigin.Y + RadiusHeight;

        for (var angle = 0; angle <= 10; angle++)
        {
            // The loop takes eleven samples from 90° down to -90° in 18° steps; angle 5 gives 0°,
            // the point at centre X + 115 on the centre line.
            var degree = 90 - (angle * 18);

            // cos(90°) is not exactly zero in double arithmetic, but the int cast truncates the
            // tiny product to 0, so the first and last samples land exactly on the origin's X.
            var x2 = dx + (int)(RadiusWidth * Math.Cos(ImagingHelper.Degree2Radian(degree)));
            var offsetY = (int)(RadiusHeight * Math.Sin(ImagingHelper.Degree2Radian(degree)));

            // An entrance adds the sine offset, going from centre Y + 84 (the start point) to
            // centre Y - 84 (the origin); an exit subtracts it, going from the origin to origin Y
            // + 168. The first pass therefore gives a zero-length segment.
            var y2 = dy + (this.Animation.Exit ? -offsetY : offsetY);

            // Each point is computed in stage space and then converted to the shape's local space.
            var pt1 = animatable.TransformStagePointToLocalPoint(x1, y1);
            var pt2 = animatable.TransformStagePointToLocalPoint(x2, y2);

            tweenPosition.Segments.Add(new bwPositionSegment(
                new bwVarPoint(pt1.X, pt1.Y),
                new bwVarPoint(pt2.X, pt2.Y)));

            // Each segment starts where the previous one ended, which chains the eleven segments
            // into one path.
            x1 = x2;
            y1 = y2;
        }

        return tweenPosition;
    }

    private bwAnimationTween AddEntranceTween(IAnimatable animatable)
    {
        // This holding tween covers the first 30% of an entrance; its single segment starts and
        // ends at the same point, so the shape stays parked at the arc's start.
        var tween = new bwAnimationTween(TimeSpan.Zero, this.PercentageOfDuration(30));

        var tweenPosition = new bwTweenPosition(this.PercentageOfDuration(30), eEasingType.exponential, eEasingDirection.easeout);

        var hiddenPoint = animatable.StageGeometry.RotatedOrigin.Y + (RadiusHeight * 2);
        var point = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, hiddenPoint);
        tweenPosition.Segments.Add(new bwPositionSegment(new bwVarPoint(point.X, point.Y), new bwVarPoint(point.X, point.Y)));

        tween.TweenPosition = tweenPosition;
        // The fade-in takes only 10% of the duration, so the shape is fully visible for the rest
        // of the hold before the arc begins.
        tween.TweenAlpha = this.CreateTweenAlpha(this.PercentageOfDuration(10), 0, 100, eEasingType.exponential, eEasingDirection.easeout);

        return tween;
    }

    /// <summary>
    /// Both entrance and exit build their own alpha tweens, and fading is switched off here.
    /// </summary>
    protected override bool ShouldFade => false;
}

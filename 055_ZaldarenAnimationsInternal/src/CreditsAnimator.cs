/*
 * Rolls the shape vertically across the stage as one position segment over the full duration, with
 * exponential ease-out and no alpha tween. Entrance and exit both move from a point built from the
 * Down start point to one built from the Up start point, so the shape travels the same way in both
 * cases. They differ only in which variable holds which point.
 */
namespace Zaldaren.Animations.Internal;

using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

internal sealed class CreditsAnimator : Animator
{
    public CreditsAnimator(IAnimation animation)
        : base(animation)
    {
    }

    protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
    {
        var tweenPosition = new bwTweenPosition(this.Duration, eEasingType.exponential, eEasingDirection.easeout);

        if (this.Animation.Exit)
        {
            this.CreateExitTween(tweenPosition, animatable);
        }
        else
        {
            this.CreateEntranceTween(tweenPosition, animatable);
        }

        return tweenPosition;
    }

    private void CreateEntranceTween(bwTweenPosition tweenPosition, IAnimatable animatable)
    {
        var pt1 = DirectionAnimator.GetStartPointF(animatable, Direction.Down, true, 5);
        var pt2 = DirectionAnimator.GetStartPointF(animatable, Direction.Up, true, 5);

        // The three terms reduce to StageGeometry.BoundingBox.Top, because the local top is
        // subtracted and then added back; for example, a stage top of 200 adds 200 to pt1.Y.
        pt1.Y += animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top + animatable.LocalGeometry.BoundingBox.Top;
        // This subtracts the shape's stage offset plus the space below its local bottom: with a
        // stage top of 200, local top 20, local bottom 120 and stage height 600, pt2.Y falls by
        // 180 + 480 = 660.
        pt2.Y -= animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top + (animatable.StageSize.Height - animatable.LocalGeometry.BoundingBox.Bottom);

        tweenPosition.Segments.Add(new bwPositionSegment(new bwVarPoint(pt1.X, pt1.Y), new bwVarPoint(pt2.X, pt2.Y)));
    }

    private void CreateExitTween(bwTweenPosition tweenPosition, IAnimatable animatable)
    {
        var pt1 = DirectionAnimator.GetStartPointF(animatable, Direction.Up, true, 5);
        var pt2 = DirectionAnimator.GetStartPointF(animatable, Direction.Down, true, 5);

        // These are the same offsets as in the entrance, applied with the Up and Down points held
        // in the opposite variables.
        pt1.Y -= animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top + (animatable.StageSize.Height - animatable.LocalGeometry.BoundingBox.Bottom);
        pt2.Y += animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top + animatable.LocalGeometry.BoundingBox.Top;

        // pt2 is the point below the stage and pt1 the one above it.
        tweenPosition.Segments.Add(new bwPositionSegment(new bwVarPoint(pt2.X, pt2.Y), new bwVarPoint(pt1.X, pt1.Y)));
    }

    protected override bwTweenAlpha? AddTweenAlpha() => null;
}

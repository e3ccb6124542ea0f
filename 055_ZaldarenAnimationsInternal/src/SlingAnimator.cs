/*
 * Builds a sling move from three overlapping tweens plus a fade from 0 to 100 that spans the whole
 * Duration. The shape travels from the Left start point to near the stage's right edge in the
 * first 60%, held at 90 degrees past its own rotation. It then returns to its resting position
 * over the last 40%, and during the last 20% turns back to its own rotation. Exit only changes the
 * easing of the two moves.
 */
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class SlingAnimator : Animator
    {
        private const int Rotation = 90;

        public SlingAnimator(IAnimation animation)
            : base(animation)
        {
        }

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            bwAnimation animation = CreateBwAnimation(animatable);
            TimeSpan fadeInDuration = PercentageOfDuration(60);
            TimeSpan moveToCenterDuration = PercentageOfDuration(40);
            TimeSpan centerDuration = PercentageOfDuration(20);

            var fadeIn = new bwAnimationTween(TimeSpan.Zero, Duration)
            {
                TweenAlpha = CreateTweenAlpha(Duration, 0, 100, eEasingType.quintic, eEasingDirection.easeinout)
            };
            animation.Tweens.Add(fadeIn);

            PointF anchorBLeft = DirectionAnimator.GetStartPointF(animatable, Direction.Left, false);
            // X is the stage width minus half the box width, e.g. 800 - 100 / 2 = 750, at the
            // origin's Y.
            PointF anchorBRight = animatable.TransformStagePointToLocalPoint(animatable.StageSize.Width - animatable.StageGeometry.BoundingBox.Width / 2, animatable.StageGeometry.RotatedOrigin.Y);
            PointF anchorCenter = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            // The shape's rotation is truncated to int, so 30.7 degrees gives 90 + 30 = 120.
            int rotation = Rotation + (int)animatable.StageGeometry.RotationDegrees;

            var moveToTheRigth = new bwAnimationTween(TimeSpan.Zero, fadeInDuration)
            {
                TweenPosition = CreateTweenPosition(fadeInDuration, anchorBLeft.X, anchorBLeft.Y, anchorBRight.X, anchorBRight.Y, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein),
                TweenRotation = CreateTweenRotation(fadeInDuration, rotation, rotation, eEasingType.quintic, eEasingDirection.easeinout)
            };
            animation.Tweens.Add(moveToTheRigth);

            var moveToCenter = new bwAnimationTween(fadeInDuration, moveToCenterDuration)
            {
                TweenPosition = CreateTweenPosition(moveToCenterDuration, anchorBRight.X, anchorBRight.Y, anchorCenter.X, anchorCenter.Y, eEasingType.quintic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein)
            };
            animation.Tweens.Add(moveToCenter);

            // Starts at 60% + 20% = 80% of Duration, so the turn back overlaps the second half of
            // the move to center; with 1000 ms it runs from 800 to 1000 ms.
            var center = new bwAnimationTween(fadeInDuration + centerDuration, centerDuration)
            {
                TweenRotation = CreateTweenRotation(centerDuration, rotation, (int)animatable.StageGeometry.RotationDegrees, eEasingType.quintic, eEasingDirection.easeinout)
            };
            animation.Tweens.Add(center);

            return animation;
        }
    }
}

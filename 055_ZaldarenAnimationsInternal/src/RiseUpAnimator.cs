/*
 * Overrides the whole animation build to chain two tweens that split Duration 90 to 10 around a
 * bounce of BouncePixels above the resting position. An entrance rises from the Down start point
 * given by DirectionAnimator to the bounce top while fading in over the first 90%, then drops to
 * rest in the last 10%. An exit bounces up in the first 10%, then falls to DirectionAnimator's
 * Down start point with its flag set, fading out over the remaining 90%.
 */
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class RiseUpAnimator : Animator
    {
        /// <summary>
        /// Stage distance subtracted from the rotated origin's Y to get the top of the bounce.
        /// </summary>
        private const int BouncePixels = 15;

        public RiseUpAnimator(IAnimation animation)
            : base(animation)
        {
        }

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            // Example: a Duration of 1000 ms gives a 900 ms main move and a 100 ms bounce.
            TimeSpan animationDuration = PercentageOfDuration(90);
            bwAnimation animation = CreateBwAnimation(animatable);
            TimeSpan bouceAnimationDuration = PercentageOfDuration(10);
            if (Animation.Exit)
            {
                CreateExitRiseUp(animatable, animationDuration, animation, bouceAnimationDuration);
            }
            else
            {
                CreateEntranceRiseUp(animatable, animationDuration, animation, bouceAnimationDuration);
            }

            return animation;
        }

        private void CreateEntranceRiseUp(IAnimatable animatable, TimeSpan animationDuration, bwAnimation animation, TimeSpan bouceAnimationDuration)
        {
            var riseUp = new bwAnimationTween(TimeSpan.Zero, animationDuration)
            {
                TweenPosition = CreateTweenPositionUp(animationDuration, animatable),
                TweenAlpha = CreateTweenAlpha(animationDuration)
            };
            animation.Tweens.Add(riseUp);

            // Starts when the rise ends, at 900 ms in the example, and lasts 100 ms, so the
            // animation ends at 1000 ms.
            var fallDown = new bwAnimationTween(animationDuration, bouceAnimationDuration)
            {
                TweenPosition = CreateTweenPositionDown(bouceAnimationDuration, animatable)
            };
            animation.Tweens.Add(fallDown);
        }

        private void CreateExitRiseUp(IAnimatable animatable, TimeSpan animationDuration, bwAnimation animation, TimeSpan bouceAnimationDuration)
        {
            var bounceUp = new bwAnimationTween(TimeSpan.Zero, bouceAnimationDuration)
            {
                TweenPosition = CreateTweenPositionUp(bouceAnimationDuration, animatable)
            };
            animation.Tweens.Add(bounceUp);

            // In the example the bounce takes 0 to 100 ms and the fall 100 to 1000 ms.
            var fallDown = new bwAnimationTween(bouceAnimationDuration, animationDuration)
            {
                TweenPosition = CreateTweenPositionDown(animationDuration, animatable),
                TweenAlpha = CreateTweenAlpha(animationDuration)
            };
            animation.Tweens.Add(fallDown);
        }

        private bwTweenPosition CreateTweenPositionUp(TimeSpan duration, IAnimatable animatable)
        {
            PointF anchorB = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y - BouncePixels);
            // The bounce top is shared by both directions; only the start differs: the resting
            // position on exit, the Down start point on entrance.
            PointF anchorA = Animation.Exit ? animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y) : DirectionAnimator.GetStartPointF(animatable, Direction.Down, false);

            var bwTweenPosition = new bwTweenPosition(duration, eEasingType.cubic, eEasingDirection.easeout)
            {
                Segments =
                {
                    new bwPositionSegment(new bwVarPoint(anchorA.X, anchorA.Y), new bwVarPoint(anchorB.X, anchorB.Y), eSegmentType.line)
                }
            };

            return bwTweenPosition;
        }

        private bwTweenPosition CreateTweenPositionDown(TimeSpan duration, IAnimatable animatable)
        {
            PointF anchorA = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y - BouncePixels);
            PointF anchorB = Animation.Exit ? DirectionAnimator.GetStartPointF(animatable, Direction.Down, true) : animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);

            // The exit falls with cubic ease-out over the long part; the entrance settles with
            // quintic ease-in over the short bounce.
            var bwTweenPosition = new bwTweenPosition(duration, Animation.Exit ? eEasingType.cubic : eEasingType.quintic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein)
            {
                Segments =
                {
                    new bwPositionSegment(new bwVarPoint(anchorA.X, anchorA.Y), new bwVarPoint(anchorB.X, anchorB.Y), eSegmentType.line)
                }
            };

            return bwTweenPosition;
        }

        private bwTweenAlpha CreateTweenAlpha(TimeSpan duration)
        {
            return new bwTweenAlpha(duration, eEasingType.quintic, eEasingDirection.easein)
            {
                Segments =
                {
                    Animation.Exit ? new bwAlphaSegment(100, 0, 0, 0) : new bwAlphaSegment(0, 100, 0, 0)
                }
            };
        }
    }
}

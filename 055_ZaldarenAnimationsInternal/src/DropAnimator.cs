/*
 * Builds a drop animation from several timed tweens. On entrance the element falls from above the
 * stage while tilted, rebounds upward, settles back and swings its rotation to rest. On exit it
 * slides off the bottom of the stage while rotating, then is hidden in the last millisecond.
 * CreateAnimationTweens chooses between the two sequences using Animation.Exit, and each sequence
 * uses DirectionAnimator's static point helpers for its start and end positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class DropAnimator : Animator
    {
        /// <summary>
        /// Stage units the element rises above its rotated origin at the peak of the rebound.
        /// </summary>
        private const int OffsetBounce = 25;
        /// <summary>
        /// Rotation value used as an end or start angle in the swing and in the exit.
        /// </summary>
        private const int OffsetRotation = 45;

        private bwTweenPosition CreateEntranceTweenPosition1(TimeSpan duration, IAnimatable animatable)
        {
            // Passes exit true with the local bounding height as the offset, so the start lies
            // above the top edge by the stage bounding height plus the local bounding height; for
            // example, 100 plus 100 puts it 200 above.
            return new bwTweenPosition(duration, eEasingType.ease, eEasingDirection.easein)
            {
                Segments = {
                    new bwPositionSegment(
                        DirectionAnimator.GetStartPoint(animatable, Direction.Top, true, (int)animatable.LocalGeometry.BoundingBox.Height),
                        DirectionAnimator.GetEndPoint(animatable),
                        eSegmentType.line)
                }
            };

        }

        private bwTweenPosition CreateEntranceTweenPosition2(TimeSpan duration, IAnimatable animatable)
        {
            // Point OffsetBounce stage units above the rotated origin; the second and third
            // position tweens share it as the peak of the rebound.
            PointF startPosition = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y - OffsetBounce);

            // Runs from the resting point up to the peak.
            return new bwTweenPosition(duration, eEasingType.circular, eEasingDirection.easein)
            {
                Segments = {
                    new bwPositionSegment(DirectionAnimator.GetEndPoint(animatable), new bwVarPoint(startPosition.X, startPosition.Y), eSegmentType.line)
                }
            };

        }

        private bwTweenPosition CreateEntranceTweenPosition3(TimeSpan duration, IAnimatable animatable)
        {
            PointF startPosition = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y - OffsetBounce);

            // Same peak, reversed, so the element falls back to its resting point.
            return new bwTweenPosition(duration, eEasingType.circular, eEasingDirection.easein)
            {
                Segments = {
                    new bwPositionSegment(new bwVarPoint(startPosition.X, startPosition.Y), DirectionAnimator.GetEndPoint(animatable), eSegmentType.line)
                }
            };

        }

        private bwTweenRotation CreateEntranceTweenRotation(TimeSpan timeSpan, int startAngle, int endAngle)
        {
            return new bwTweenRotation(timeSpan, eEasingType.circular, eEasingDirection.easeout)
            {
                Segments = { CreateRelativeBwRotationSegment(startAngle,endAngle) }
            };
        }

        private bwTweenPosition CreateExitTweenPosition(TimeSpan duration, IAnimatable animatable)
        {
            // Moves from the resting point to the exit start point below the bottom edge, a
            // bounding height plus the default offset of 5 beyond it.
            return new bwTweenPosition(duration, eEasingType.circular, eEasingDirection.easeout)
            {
                Segments = {
                    new bwPositionSegment(
                        DirectionAnimator.GetEndPoint(animatable),
                        DirectionAnimator.GetStartPoint(animatable, Direction.Bottom, true),
                        eSegmentType.line)
                }
            };

        }

        protected override IList<bwAnimationTween> CreateAnimationTweens(IAnimatable animatable)
        {
            return Animation.Exit ? CreateExitAnimationTweens(animatable) : CreateEntranceAnimationTweens(animatable);
        }

        private IList<bwAnimationTween> CreateExitAnimationTweens(IAnimatable animatable)
        {
            var list = new List<bwAnimationTween>();

            // Exit reuses the entrance rotation builder to turn from 0 to OffsetRotation while
            // moving.
            var bwTween = new bwAnimationTween(TimeSpan.Zero, Duration)
            {
                TweenPosition = CreateExitTweenPosition(Duration, animatable),
                TweenRotation = CreateEntranceTweenRotation(Duration, 0, OffsetRotation)
            };
            list.Add(bwTween);

            // Starts 1 ms before Duration and lasts 1 ms, so alpha drops from 100 to 0 exactly at
            // the end; ShouldFade is false, so this tween does the hiding.
            bwTween = new bwAnimationTween(Duration - TimeSpan.FromMilliseconds(1), TimeSpan.FromMilliseconds(1))
            {
                TweenAlpha = CreateTweenAlpha(TimeSpan.FromMilliseconds(1), 100, 0, eEasingType.circular, eEasingDirection.easeout)
            };
            list.Add(bwTween);

            return list;
        }

        private IList<bwAnimationTween> CreateEntranceAnimationTweens(IAnimatable animatable)
        {
            // The four tweens abut at 0–70%, 70–80%, 80–90% and 90–100% of Duration; position is
            // driven until 90%, and only rotation runs in the last tenth.
            var list = new List<bwAnimationTween>();

            // Tween for the first 70% of the animation
            var bwTween = new bwAnimationTween(TimeSpan.Zero, PercentageOfDuration(70))
            {
                TweenPosition = CreateEntranceTweenPosition1(PercentageOfDuration(70), animatable),
                TweenRotation = CreateEntranceTweenRotation(PercentageOfDuration(70), -45, -45)
            };
            // Start and end angles are both -45, so the element holds its tilt while falling.
            list.Add(bwTween);

            //bounce at 70 -> 80%, start rotating to horizontal at the same time
            bwTween = new bwAnimationTween(PercentageOfDuration(70), PercentageOfDuration(10))
            {
                TweenPosition = CreateEntranceTweenPosition2(PercentageOfDuration(10), animatable),
                TweenRotation = CreateEntranceTweenRotation(PercentageOfDuration(10), -45, 0),
            };
            list.Add(bwTween);
            //bounce back down at 80-90%
            bwTween = new bwAnimationTween(PercentageOfDuration(80), PercentageOfDuration(10))
            {
                TweenPosition = CreateEntranceTweenPosition3(PercentageOfDuration(10), animatable),
                TweenRotation = CreateEntranceTweenRotation(PercentageOfDuration(10), 0, OffsetRotation)
            };
            list.Add(bwTween);
            //end at final rotation position
            bwTween = new bwAnimationTween(PercentageOfDuration(90), PercentageOfDuration(10))
            {
                TweenRotation = CreateEntranceTweenRotation(PercentageOfDuration(10), OffsetRotation, 0)
            };
            list.Add(bwTween);

            return list;
        }

        /// <summary>
        /// Exit visibility is handled by the 1 ms alpha tween rather than a fade.
        /// </summary>
        protected override bool ShouldFade => false;

        public DropAnimator(IAnimation animation) : base(animation)
        {


        }
    }
}

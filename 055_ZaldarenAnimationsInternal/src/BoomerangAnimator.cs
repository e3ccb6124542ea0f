/*
 * Animates an object in or out along a boomerang path built from up to three timed tweens plus an
 * alpha tween. Every position is an offset from the object's rotated stage origin, converted to a
 * local point. Entrance swings in from (250, -110) to (0, 60) while rotating back from 45 degrees
 * off, holds for 5%, then settles onto the origin. Exit moves to (0, 60) in the first 20%, then
 * swings out to (250, 20) while turning 45 degrees away. Alpha fades in or out over the first 80%.
 */
using System;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class BoomerangAnimator : Animator
    {
        #region private methods

        private const int OffsetA = 250;
        private const int OffsetB = 110;
        private const int OffsetC = 60;
        private const int OffsetD = 20;
        private const int OffsetAngle = 45;

        /// <summary>
        /// Entrance timeline: A covers 0–80%, B covers 80–85% and C covers 85–100%.
        /// </summary>
        private TimeSpan EntranceDurationA => PercentageOfDuration(80);
        private TimeSpan EntranceDurationB => PercentageOfDuration(5);
        private TimeSpan EntranceDurationC => PercentageOfDuration(15);

        /// <summary>
        /// ExitDurationA reuses OffsetD as a percentage, so it is 20% of the duration and shifts
        /// whenever OffsetD changes. Together with ExitDurationB, the exit's two tweens cover 0–20%
        /// and 20–100%.
        /// </summary>
        private TimeSpan ExitDurationA => PercentageOfDuration(OffsetD);
        private TimeSpan ExitDurationB => PercentageOfDuration(80);

        /// <summary>
        /// Tweens are added in timeline order; B exists only on entrance, since the exit goes
        /// straight from A into C.
        /// </summary>
        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            var bwAnimation = CreateBwAnimation(animatable);
            bwAnimation.Tweens.Add(CreateAnimationTweenAlpha());
            bwAnimation.Tweens.Add(CreateAnimationTweenA(animatable));
            
            if (!Animation.Exit)
                bwAnimation.Tweens.Add(CreateAnimationTweenB(animatable));

            bwAnimation.Tweens.Add(CreateAnimationTweenC(animatable));
            return bwAnimation;
        }
        
        private bwAnimationTween CreateAnimationTweenAlpha()
        {
            var fromAlpha = Animation.Exit ? 100 : 0;
            var toAlpha = Animation.Exit ? 0 : 100;
            // The alpha window is 80% in both cases, so passing ExitDurationB (also 80%) as the
            // alpha tween's length matches either branch.
            var duration = Animation.Exit ? ExitDurationB : EntranceDurationA;
            return new bwAnimationTween(TimeSpan.Zero, duration) {TweenAlpha = CreateTweenAlpha(ExitDurationB, fromAlpha, toAlpha, eEasingType.exponential, eEasingDirection.easeinout)};

        }
        

        private bwAnimationTween CreateAnimationTweenA(IAnimatable animatable)
        {
            return Animation.Exit ? GetExitAnimationTweenA(animatable) : GetEntranceAnimationTweenA(animatable);
        }

        private bwAnimationTween GetEntranceAnimationTweenA(IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X + OffsetA, animatable.StageGeometry.RotatedOrigin.Y - OffsetB);
            var toPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y + OffsetC);
            // Rotation is truncated to whole degrees before the offset is applied; for example,
            // 30.7 becomes 30, so the tween starts at -15 and ends at 30.
            var rotateFrom = (int)animatable.StageGeometry.RotationDegrees - OffsetAngle;
            return new bwAnimationTween(TimeSpan.Zero, EntranceDurationA)
            {
                TweenPosition =
                    CreateTweenPosition(EntranceDurationA, fromPoint.X, fromPoint.Y, toPoint.X, toPoint.Y, eEasingType.square, eEasingDirection.easein),
                TweenScale = CreateTweenScale(EntranceDurationA, 100, 100, 5, 100, eEasingType.exponential, eEasingDirection.easeinout, 0),
                TweenRotation = CreateTweenRotation(EntranceDurationA, rotateFrom,
                        (int)animatable.StageGeometry.RotationDegrees, eEasingType.exponential, eEasingDirection.easeinout)
            };
        }

        private bwAnimationTween GetExitAnimationTweenA(IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            var toPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y + OffsetC);
            // Exit phase one keeps X and moves 60 along Y from the origin, with the same scale
            // arguments as the entrance's first phase.
            return new bwAnimationTween(TimeSpan.Zero, ExitDurationA)
            {
                TweenPosition =
                    CreateTweenPosition(ExitDurationA, fromPoint.X, fromPoint.Y, toPoint.X, toPoint.Y, eEasingType.exponential, eEasingDirection.easeinout),
                TweenScale = CreateTweenScale(ExitDurationA, 100, 100, 5, 100, eEasingType.exponential, eEasingDirection.easeinout, 0)
            };
        }

        private bwAnimationTween CreateAnimationTweenB(IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y + OffsetC);
            // Holds still at the end of phase A for 5%: from and to are the same point, so only
            // the timing advances.
            return new bwAnimationTween(EntranceDurationA, EntranceDurationB)
            {
                TweenPosition =
                    CreateTweenPosition(EntranceDurationB, fromPoint.X, fromPoint.Y, fromPoint.X, fromPoint.Y, eEasingType.exponential, eEasingDirection.easeinout)
            };
        }

        private bwAnimationTween CreateAnimationTweenC(IAnimatable animatable)
        {
            return Animation.Exit ? GetExitAnimationTweenC(animatable) : GetEntranceAnimationTweenC(animatable);
        }

        private bwAnimationTween GetEntranceAnimationTweenC(IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y + OffsetC);
            var toPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            // Starts where the two earlier entrance tweens end (85%) and brings the object from
            // the (0, 60) offset onto its origin. Its scale pairs are swapped from phase A's, so
            // it ends on 100, 100.
            return new bwAnimationTween(EntranceDurationA + EntranceDurationB, EntranceDurationC)
            {
                TweenPosition =
                    CreateTweenPosition(EntranceDurationC, fromPoint.X, fromPoint.Y, toPoint.X, toPoint.Y, eEasingType.exponential, eEasingDirection.easeinout),
                TweenScale = CreateTweenScale(EntranceDurationC, 5, 100, 100, 100, eEasingType.exponential, eEasingDirection.easeinout, 0)
            };
        }

        private bwAnimationTween GetExitAnimationTweenC(IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y + OffsetC);
            var toPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X + OffsetA, animatable.StageGeometry.RotatedOrigin.Y + OffsetD);
            var rotateTo = (int) animatable.StageGeometry.RotationDegrees - OffsetAngle;

            // Starts at ExitDurationA (20%) and runs for 80%, ending with the overall duration. It
            // rotates from the truncated current angle to 45 degrees less, mirroring the
            // entrance's rotation.
            return new bwAnimationTween(ExitDurationA, ExitDurationB)
            {
                TweenPosition =
                    CreateTweenPosition(ExitDurationB, fromPoint.X, fromPoint.Y, toPoint.X, toPoint.Y, eEasingType.square, eEasingDirection.easein),
                TweenScale = CreateTweenScale(ExitDurationB, 5, 100, 100, 100, eEasingType.exponential, eEasingDirection.easeinout, 0),
                TweenRotation = CreateTweenRotation(ExitDurationB, (int)animatable.StageGeometry.RotationDegrees, rotateTo, eEasingType.exponential, eEasingDirection.easeinout)
            };
        }

        #endregion
        #region ctor
        public BoomerangAnimator(IAnimation animation) : base(animation)
        {
        }
        #endregion
    }
}

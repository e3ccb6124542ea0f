/*
 * Builds the flip entrance and exit effects for one animatable object as a single bwAnimation.
 * CreateAnimation picks the exit or entrance path from Animation.Exit. Both paths move the object
 * between its own origin and a point from DirectionAnimator.GetStartPointF, and spin it one full
 * turn relative to its current stage rotation. The exit packs position, scale, skew and rotation
 * into one tween, taking scale from CreateMultiTweenScale and skew from CreateMultiTweenSkew. The
 * entrance adds four scale tweens that run back to back in quarter steps.
 */
using System;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Direction = Zaldaren.Enums.Direction;

namespace Zaldaren.Animations.Internal
{
    internal sealed class FlipAnimator : Animator
    {
        /// <summary>
        /// Added to the current stage rotation to give the far end of the spin. For an object at 30
        /// degrees the spin runs between 30 and -330, one full turn. The int casts drop fractional
        /// degrees, so 30.7 is treated as 30.
        /// </summary>
        private const int Rotation = -360;

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            var bwAnimation = CreateBwAnimation(animatable);

            if (Animation.Exit)
            {
                CreateFlipExit(animatable, bwAnimation);
            }
            else
            {
                CreateFlipEntrance(animatable, bwAnimation);
            }

            return bwAnimation;
        }
        private void CreateFlipExit(IAnimatable animatable, bwAnimation animation)
        {
            var startPoint = DirectionAnimator.GetStartPointF(animatable, Direction.FromTop, true, 5);
            var endPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);
            var rotation = Rotation + (int)animatable.StageGeometry.RotationDegrees;

            // Position spans the whole Duration, from the object's origin to the FromTop start
            // point. Scale, skew and rotation are built with the shorter 70 percent length from
            // PercentageOfDuration.
            var animationTween = new bwAnimationTween(TimeSpan.Zero, Duration)
            {
                TweenPosition = CreateTweenPosition(Duration, endPoint.X, endPoint.Y, startPoint.X, startPoint.Y,
                    eEasingType.linear, eEasingDirection.none),
                TweenScale = CreateMultiTweenScale(),
                TweenSkew = CreateMultiTweenSkew(PercentageOfDuration(70), animatable),
                TweenRotation = CreateTweenRotation(PercentageOfDuration(70), (int)animatable.StageGeometry.RotationDegrees, rotation,
                    eEasingType.linear, eEasingDirection.none)
            };

            animation.Tweens.Add(animationTween);
        }

        /// <summary>
        /// Two skew segments sized from the stage bounding box. They differ only in the fifth
        /// argument, which is 20 in the first and 0 in the second.
        /// </summary>
        private bwTweenSkew CreateMultiTweenSkew(TimeSpan duration, IAnimatable animatable)
        {
            return new bwTweenSkew(duration, eEasingType.linear, eEasingDirection.easein,
                new bwVarPoint(animatable.StageGeometry.BoundingBox.Width, animatable.StageGeometry.BoundingBox.Height))
            {
                Segments =
                {
                    new bwSkewSegment(20, 0, 0, 0, 20, 0, 0, 0, 100, 100, 100, 100),
                    new bwSkewSegment(20, 0, 0, 0, 0, 0, 0, 0, 100, 100, 100, 100)
                }
            };
        }
        private void CreateFlipEntrance(IAnimatable animatable, bwAnimation animation)
        {
            // The entrance starts from the FromBottom point with false as the third argument,
            // where the exit uses FromTop with true, and it ends at the origin.
            var startPoint = DirectionAnimator.GetStartPointF(animatable, Direction.FromBottom, false, 5);
            var endPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);
            var rotation = Rotation + (int)animatable.StageGeometry.RotationDegrees;

            // Rotation runs from the full-turn value back to the current angle over the whole
            // Duration, and skew comes from the inherited AddTweenSkew.
            var animationTween = new bwAnimationTween(TimeSpan.Zero, Duration)
            {
                TweenPosition = CreateTweenPosition(Duration, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y,
                    eEasingType.linear, eEasingDirection.none),
                TweenRotation = CreateTweenRotation(Duration, rotation, (int)animatable.StageGeometry.RotationDegrees, 
                    eEasingType.linear, eEasingDirection.none),
                TweenSkew = AddTweenSkew(animatable)
            };

            animation.Tweens.Add(animationTween);

            // The scale tweens start at 0, 25, 50 and 75 percent and each lasts this quarter, so
            // together they cover the animation without overlap. Each one starts on the value pair
            // the previous one ended on, and the last returns to 100, 100.
            var animationFourthDuration = PercentageOfDuration(25);

            var animationTweenScale = new bwAnimationTween(TimeSpan.Zero, animationFourthDuration)
            {
                TweenScale = CreateTweenScale(animationFourthDuration, 100, 100, -5, 80, eEasingType.linear,
                    eEasingDirection.easein)
            };

            animation.Tweens.Add(animationTweenScale);

            var tweenScale = new bwAnimationTween(animationFourthDuration, animationFourthDuration)
            {
                TweenScale = CreateTweenScale(animationFourthDuration, -5, 80, 80, 100, eEasingType.linear,
                    eEasingDirection.easein)
            };

            animation.Tweens.Add(tweenScale);

            var tweenScale2 = new bwAnimationTween(PercentageOfDuration(50), animationFourthDuration)
            {
                TweenScale = CreateTweenScale(animationFourthDuration, 80, 100, -5, 60, eEasingType.linear,
                    eEasingDirection.easein)
            };

            animation.Tweens.Add(tweenScale2);

            var tweenScale3 = new bwAnimationTween(PercentageOfDuration(75), animationFourthDuration)
            {
                TweenScale = CreateTweenScale(animationFourthDuration, -5, 60, 100, 100, eEasingType.linear,
                    eEasingDirection.easein)
            };

            animation.Tweens.Add(tweenScale3);

        }
        /// <summary>
        /// Six chained segments, each starting where the previous one ends: 100,100 to 1,80 to
        /// 150,100 to 100,100 to 10,80, a hold at 10,80, then back to 100,100. The exit path calls
        /// this with the default linear and easein arguments, and the whole run lasts 70 percent of
        /// Duration.
        /// </summary>
        private bwTweenScale CreateMultiTweenScale(eEasingType easingType = eEasingType.linear, eEasingDirection easingDirection = eEasingDirection.easein)
        {
            return new bwTweenScale(PercentageOfDuration(70), easingType, easingDirection)
            {
                Segments =
                {
                    CreateBwScaleSegment(100, 100, 1, 80),
                    CreateBwScaleSegment( 1, 80, 150, 100),
                    CreateBwScaleSegment(150, 100, 100, 100),
                    CreateBwScaleSegment(100, 100, 10, 80),
                    CreateBwScaleSegment(10, 80, 10, 80),
                    CreateBwScaleSegment(10, 80, 100, 100)
                }
            };
        }
        public FlipAnimator(IAnimation animation) : base(animation) { }
    }
}

/*
 * Builds a float effect in which the object glides along a straight line between an offset point
 * and its own origin while fading and turning a quarter turn. CreateAnimation splits Duration into
 * an 80 percent leg and a 20 percent leg. The entrance glides from a far offset to a near offset,
 * then settles onto the origin. The exit reverses this, first stepping from the origin to the near
 * offset and then gliding out to the far offset. Four position helpers each build one sine-eased
 * line segment from offsets added to the stage RotatedOrigin and then converted to local
 * coordinates.
 */
using System;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class FloatAnimator : Animator
    {
        /// <summary>
        /// Far offset added to the stage RotatedOrigin, giving x + 240 and y - 180. The entrance
        /// begins here and the exit ends here.
        /// </summary>
        private const int StartXOffsetPixels = 240;
        private const int StartYOffsetPixels = -180;

        /// <summary>
        /// Near offset, x - 35 and y + 55 from the origin. Both directions pass through this point
        /// next to the origin.
        /// </summary>
        private const int EndXOffsetPixels = -35;
        private const int EndYOffsetPixels = 55;

        /// <summary>
        /// Degrees subtracted from the local rotation to get the tilted end of the turn. At 10
        /// degrees the object turns between -80 and 10.
        /// </summary>
        private const int OffsetRotation = 90;

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            var animation = CreateBwAnimation(animatable);
            // Shared by both branches. The exit uses it as the length of its second tween and the
            // entrance as the length of its first.
            var animationPercentEighty = PercentageOfDuration(80);

            if (Animation.Exit)
            {
                var animationPercentTwenty = PercentageOfDuration(20);

                var animationTweenDown = new bwAnimationTween(TimeSpan.Zero, animationPercentTwenty)
                {
                    TweenPosition = CreateTweenPositionDownExit(animationPercentTwenty, animatable)
                };

                animation.Tweens.Add(animationTweenDown);

                // Starts at the 20 percent mark and lasts 80 percent, so it ends with Duration.
                // Its alpha is built with a 60 percent length while the tween spans 80 percent.
                // The rotation reads LocalGeometry, and the int cast truncates it to whole
                // degrees.
                var animationTweenUp = new bwAnimationTween(animationPercentTwenty, animationPercentEighty)
                {
                    TweenPosition = CreateTweenPositionUpExit(animationPercentEighty, animatable),
                    TweenAlpha = CreateTweenAlpha(PercentageOfDuration(60), 100, 0,
                            eEasingType.linear, eEasingDirection.easein),
                    TweenRotation = CreateTweenRotation(animationPercentEighty,
                        (int)animatable.LocalGeometry.RotationDegrees,
                        (int)animatable.LocalGeometry.RotationDegrees - OffsetRotation,
                        eEasingType.linear, eEasingDirection.easein)
                };

                animation.Tweens.Add(animationTweenUp);
            }
            else
            {

                // Fade-in and the turn back to the current angle run for the same 80 percent as
                // the glide from the far offset to the near offset.
                var animationTweenDown = new bwAnimationTween(TimeSpan.Zero, animationPercentEighty)
                {
                    TweenPosition = CreateTweenPositionDown(animationPercentEighty, animatable),
                    TweenAlpha = CreateTweenAlpha(animationPercentEighty, 0, 100,
                        eEasingType.linear, eEasingDirection.easein),
                    TweenRotation = CreateTweenRotation(animationPercentEighty,
                        (int)animatable.LocalGeometry.RotationDegrees - OffsetRotation,
                        (int)animatable.LocalGeometry.RotationDegrees,
                        eEasingType.linear, eEasingDirection.easein)
                };

                animation.Tweens.Add(animationTweenDown);

                var animationPercentTwenty = PercentageOfDuration(20);

                // Starts where the first tween ends and covers the final 20 percent, moving only
                // position, from the near offset back onto the origin.
                var animationTweenUp = new bwAnimationTween(animationPercentEighty, animationPercentTwenty)
                {
                    TweenPosition = CreateTweenPositionUp(animationPercentTwenty, animatable)
                };

                animation.Tweens.Add(animationTweenUp);
            }

            return animation;
        }

        /// <summary>
        /// Entrance glide from the far offset to the near offset. Offsets are added in stage space
        /// and then converted, so both points end up in local coordinates.
        /// </summary>
        private bwTweenPosition CreateTweenPositionDown(TimeSpan duration, IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(
                animatable.StageGeometry.RotatedOrigin.X + StartXOffsetPixels,
                animatable.StageGeometry.RotatedOrigin.Y + StartYOffsetPixels);
            var toPoint = animatable.TransformStagePointToLocalPoint(
                animatable.StageGeometry.RotatedOrigin.X + EndXOffsetPixels,
                animatable.StageGeometry.RotatedOrigin.Y + EndYOffsetPixels);

            return new bwTweenPosition(duration, eEasingType.sine, eEasingDirection.easeout)
            {
                Segments =
                {
                    new bwPositionSegment(new bwVarPoint(fromPoint.X, fromPoint.Y),
                        new bwVarPoint(toPoint.X, toPoint.Y), eSegmentType.line)
                }
            };
        }
        /// <summary>
        /// First step of the exit, from the origin to the near offset.
        /// </summary>
        private bwTweenPosition CreateTweenPositionDownExit(TimeSpan duration, IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(
                animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);
            var toPoint = animatable.TransformStagePointToLocalPoint(
                animatable.StageGeometry.RotatedOrigin.X + EndXOffsetPixels,
                animatable.StageGeometry.RotatedOrigin.Y + EndYOffsetPixels);

            return new bwTweenPosition(duration, eEasingType.sine, eEasingDirection.easeout)
            {
                Segments =
                {
                    new bwPositionSegment(new bwVarPoint(fromPoint.X, fromPoint.Y),
                        new bwVarPoint(toPoint.X, toPoint.Y), eSegmentType.line)
                }
            };
        }

        /// <summary>
        /// Entrance settle from the near offset onto the origin. CreateTweenPositionUpExit uses the
        /// far offset as its end instead.
        /// </summary>
        private bwTweenPosition CreateTweenPositionUp(TimeSpan duration, IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(
                animatable.StageGeometry.RotatedOrigin.X + EndXOffsetPixels,
                animatable.StageGeometry.RotatedOrigin.Y + EndYOffsetPixels);
            var toPoint = animatable.TransformStagePointToLocalPoint(
                animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);

            return new bwTweenPosition(duration, eEasingType.sine, eEasingDirection.easeout)
            {
                Segments =
                {
                    new bwPositionSegment(new bwVarPoint(fromPoint.X, fromPoint.Y),
                        new bwVarPoint(toPoint.X, toPoint.Y), eSegmentType.line)
                }
            };
        }

        /// <summary>
        /// Exit glide from the near offset out to the far offset, the reverse of
        /// CreateTweenPositionDown.
        /// </summary>
        private bwTweenPosition CreateTweenPositionUpExit(TimeSpan duration, IAnimatable animatable)
        {
            var fromPoint = animatable.TransformStagePointToLocalPoint(
                animatable.StageGeometry.RotatedOrigin.X + EndXOffsetPixels,
                animatable.StageGeometry.RotatedOrigin.Y + EndYOffsetPixels);
            var toPoint = animatable.TransformStagePointToLocalPoint(
                animatable.StageGeometry.RotatedOrigin.X + StartXOffsetPixels,
                animatable.StageGeometry.RotatedOrigin.Y + StartYOffsetPixels);

            return new bwTweenPosition(duration, eEasingType.sine, eEasingDirection.easeout)
            {
                Segments =
                {
                    new bwPositionSegment(new bwVarPoint(fromPoint.X, fromPoint.Y),
                        new bwVarPoint(toPoint.X, toPoint.Y), eSegmentType.line)
                }
            };
        }
        internal FloatAnimator(IAnimation animation) : base(animation) { }
    }
}

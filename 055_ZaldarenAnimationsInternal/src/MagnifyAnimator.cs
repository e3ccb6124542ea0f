/*
 * Splits the animation into two half-length tweens around a center point computed from the stage
 * and bounding box. The first scales the object up to 200 by 350, and the second carries it
 * between that point and its rotated origin while scaling back. Entrances fade in during the first
 * half; exits fade from 100 to 10 during the second. Each helper picks its direction from
 * Animation.Exit.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using System;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Animations.Internal
{
    internal sealed class MagnifyAnimator : Animator
    {
        #region Constructors

        public MagnifyAnimator(IAnimation animation) : base (animation) { }

        #endregion

        #region Methods

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
                      var animation = CreateBwAnimation(animatable);
            // Tween A starts at zero and tween B at the 50 percent mark, each lasting half the
            // duration; alpha goes in A for entrance and in B for exit, leaving the other null.
            var animationTweenA = new bwAnimationTween(TimeSpan.Zero, PercentageOfDuration(50)) { TweenPosition = AddTweenPositionA(animatable), TweenAlpha = Animation.Exit ? null : CreateTweenAlpha(PercentageOfDuration(50), 0, 100, eEasingType.quintic, eEasingDirection.easeinout), TweenScale = AddTweenScaleA(animatable) };
            animation.Tweens.Add(animationTweenA);
            var animationTweenB = new bwAnimationTween(PercentageOfDuration(50), PercentageOfDuration(50)) { TweenPosition = AddTweenPositionB(animatable), TweenScale = AddTweenScaleB(animatable), TweenAlpha = Animation.Exit ? CreateTweenAlpha(PercentageOfDuration(50), 100, 10, eEasingType.quintic, eEasingDirection.easeinout) : null };
            animation.Tweens.Add(animationTweenB);

            return animation;
        }
        private PointF CalculateStartPoint(IAnimatable animatable)
        {
            // X is half the stage width left over after the box width; Y is Top plus half of what
            // remains below it. For example, stage 800×600 and box 200×100 at Top 40 give X = 300
            // and Y = 40 + (500 - 40) / 2 = 270, before conversion to local space.
            return animatable.TransformStagePointToLocalPoint((animatable.StageSize.Width - animatable.StageGeometry.BoundingBox.Width) / 2, animatable.StageGeometry.BoundingBox.Top + ((animatable.StageSize.Height - animatable.StageGeometry.BoundingBox.Height) - animatable.StageGeometry.BoundingBox.Top) / 2);
        }
        private bwTweenPosition AddTweenPositionA(IAnimatable animatable)
        {
            PointF _startPointF = CalculateStartPoint(animatable);
            // Start and end begin as the same center point.
            PointF _endPointF = _startPointF;

            if (Animation.Exit)
            {
                // On exit only the start is replaced, so the object moves from its rotated origin
                // to the center point.
                _startPointF = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
                return CreateTweenPosition(PercentageOfDuration(50), _startPointF.X, _startPointF.Y, _endPointF.X, _endPointF.Y, eEasingType.quintic, eEasingDirection.easeout);
            }
            // Both pairs resolve to the center point, so on entrance the position holds still for
            // the first half.
            return CreateTweenPosition(PercentageOfDuration(50), _startPointF.X, _endPointF.Y, _endPointF.X, _endPointF.Y, eEasingType.quintic, eEasingDirection.easein);
        }
        private bwTweenScale AddTweenScaleA(IAnimatable animatable)
        {
           // Scale starts at 10 on entrance and 100 on exit and reaches 200 by 350, built over 30
           // percent of Duration although the containing tween spans 50.
           var _scale = Animation.Exit ? 100 : 10;
           return CreateTweenScale(PercentageOfDuration(30), _scale, _scale, 200, 350, eEasingType.cubic, eEasingDirection.easeout, 0);
        }
        private bwTweenPosition AddTweenPositionB(IAnimatable animatable)
        {
           PointF _startPointF = CalculateStartPoint(animatable);
           PointF _endPointF = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);

            if (Animation.Exit)
            {
                // Exit ends at the centered X, with Y at the box's vertical middle: Bottom 140 and
                // Height 100 give 90 before conversion.
                _endPointF = animatable.TransformStagePointToLocalPoint((animatable.StageSize.Width - animatable.StageGeometry.BoundingBox.Width) /2, animatable.StageGeometry.BoundingBox.Bottom - (animatable.StageGeometry.BoundingBox.Height / 2));
                return CreateTweenPosition(PercentageOfDuration(50), _startPointF.X, _startPointF.Y, _endPointF.X, _endPointF.Y, eEasingType.cubic, eEasingDirection.easeout);
            }

            // Entrance moves from the center point back to the rotated origin.
            return CreateTweenPosition(PercentageOfDuration(50), _startPointF.X, _startPointF.Y, _endPointF.X, _endPointF.Y, eEasingType.cubic, eEasingDirection.easein);
        }

        private bwTweenScale AddTweenScaleB(IAnimatable animatable)
        {
             // Scale returns from 200 by 350 to 100 on entrance, or shrinks to 10 on exit.
             var _scale = Animation.Exit ? 10 : 100;
             return CreateTweenScale(PercentageOfDuration(50), 200, 350, _scale, _scale, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein, 0);
        }
        #endregion
    }
}

/*
 * Replaces the base CreateAnimation with a hand-built timeline of two bwAnimationTweens. The first
 * carries position and a later one carries skew, plus scale on exit. Position runs between the
 * object's rotated origin and a TopRight point from DirectionAnimator. The skew and scale helpers
 * apply a 0-to-45 skew and a 100-to-140 stretch, adding a return segment only for entrances. Start
 * times and lengths are slices of Duration taken from PercentageOfDuration.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using System;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Animations.Internal
{
    internal sealed class LightSpeedAnimator : Animator
    {
        #region Constructors
     
        public LightSpeedAnimator(IAnimation animation) : base (animation) {}
   
        #endregion
   
        #region Overridden Methods
        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            // CreateBwAnimation supplies the container; the entrance and exit builders only append
            // to its Tweens list and return nothing.
            var _animation = CreateBwAnimation(animatable);
 
            if (Animation.Exit)
                CreateExitAnimation(animatable, _animation);
            else
                CreateEntranceAnimation(animatable, _animation);

            return _animation;
        }

        private void CreateEntranceAnimation(IAnimatable animatable, bwAnimation animation)
        {
            // Entrance splits the timeline 60/40: with a 1-second Duration, position runs from 0
            // to 600 ms and skew starts at 600 ms for 400 ms, so skew begins where the position
            // slice ends.
            TimeSpan _firstTweenDuration = PercentageOfDuration(60);
            TimeSpan _secondTweenDuration = PercentageOfDuration(40);

            // First tween
            var _firstTween = new bwAnimationTween(TimeSpan.Zero, _firstTweenDuration) { TweenPosition = AddTweenPosition(_firstTweenDuration, animatable) };
            animation.Tweens.Add(_firstTween);

            // Second tween
            var _secondTween = new bwAnimationTween(_firstTweenDuration, _secondTweenDuration) { TweenSkew = AddTweenSkewA(_secondTweenDuration, animatable) };
            animation.Tweens.Add(_secondTween);
        }

        private void CreateExitAnimation(IAnimatable animatable, bwAnimation animation)
        {
            // Exit keeps position over the full Duration and starts the skew/scale tween at 20
            // percent. With 1 second, that tween starts at 200 ms and spans 800 ms, although the
            // skew and scale inside it are built with the 200 ms slice.
            TimeSpan _firstTweenHalfDuration = PercentageOfDuration(20);
        
            // First tween
            var _firstTween = new bwAnimationTween(TimeSpan.Zero, Duration) { TweenPosition = AddTweenPosition(Duration, animatable) };
            animation.Tweens.Add(_firstTween);

            // Second tween
            var _secondTween = new bwAnimationTween(_firstTweenHalfDuration, Duration - _firstTweenHalfDuration) { TweenSkew = AddTweenSkewA(_firstTweenHalfDuration, animatable), TweenScale = AddTweenScaleA(_firstTweenHalfDuration) };
            animation.Tweens.Add(_secondTween);
        }

        private bwTweenPosition AddTweenPosition(TimeSpan duration, IAnimatable animatable)
        {
            // Picks the direction from Animation.Exit; the caller supplies the length, which is
            // the 60 percent slice for entrance and the full Duration for exit.
            return Animation.Exit ? CreateExitPositionTween(duration, animatable) : CreateEntrancePositionTween(duration, animatable);
        }

        private bwTweenPosition CreateEntrancePositionTween(TimeSpan duration, IAnimatable animatable)
        {
            PointF _rotatedOrigin = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            // Entrance travels from the TopRight point to the rotated origin with cubic ease-in.
            PointF _startPointF = DirectionAnimator.GetStartPointF(animatable, Direction.TopRight, true, 5);
            return new bwTweenPosition(duration, eEasingType.cubic, eEasingDirection.easein)
            {
                Segments = { CreateBwPositionSegment(_startPointF.X, _startPointF.Y, _rotatedOrigin.X, _rotatedOrigin.Y) }
            };
        }
        private bwTweenPosition CreateExitPositionTween(TimeSpan duration, IAnimatable animatable)
        {
            PointF _rotatedOrigin = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            // Exit uses the same TopRight point but reverses the segment, origin to point, with
            // quintic ease-out.
            PointF _startPointF = DirectionAnimator.GetStartPointF(animatable, Direction.TopRight, true, 5);
            return new bwTweenPosition(duration, eEasingType.quintic, eEasingDirection.easeout)
            {
                Segments = { CreateBwPositionSegment(_rotatedOrigin.X, _rotatedOrigin.Y, _startPointF.X, _startPointF.Y)}
            };
        }

        private bwTweenSkew AddTweenSkewA(TimeSpan duration, IAnimatable animatable)
        {
            // The skew is anchored at the bounding box's bottom-right corner converted to local
            // space, with global axes and the Center corner set on the tween.
            var _startPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.BoundingBox.Right, animatable.StageGeometry.BoundingBox.Bottom);
            var _tweenSkew = new bwTweenSkew(duration, eEasingType.quintic, eEasingDirection.easeinout, new bwVarPoint(_startPoint.X, _startPoint.Y, 0, 0, 1, 1)) { UseGlobalAxes = true, Corner = eObjectCorner.Center };
            // The first segment moves one skew value from 0 to 45 and the last value from 100 to
            // 140. Entrances add a second segment reversing both, so the object ends unskewed,
            // while exits stop at the skewed state.
            _tweenSkew.Segments.Add(new bwSkewSegment(0, 0, 0, 0, 45, 0, 0, 0, 100, 100, 100, 140));
            if (!Animation.Exit)
                _tweenSkew.Segments.Add(new bwSkewSegment(45, 0, 0, 0, 0, 0, 0, 0, 100, 140, 100, 100));
            return _tweenSkew;
 
        }
        private bwTweenScale AddTweenScaleA(TimeSpan duration)
        {
            var _tweenScale = new bwTweenScale(duration, eEasingType.quintic, eEasingDirection.easeout) { UseGlobalAxes = true };
            // Relative scale stretches the second value from 100 to 140; the extra segment back to
            // 100 is added only when Animation.Exit is false.
            _tweenScale.Segments.Add(CreateRelativeBwScaleSegment(100,100,100,140,false,true));
            if (!Animation.Exit)
                _tweenScale.Segments.Add(new bwScaleSegment(100, 140, 0, 0, 100, 100, 0, 0, true, false));
            return _tweenScale;
        }

        protected override bool ShouldFade
        {
            get { return false; }
        }

        #endregion
    }
}

/*
 * Builds a two-phase blast. During the first half of the duration the object is rescaled through
 * two relative scale segments, and during the second half its fill color is tweened to the
 * animation's FillColor. The base fade is switched off, and text is not returned when the
 * animation ends.
 */
using System;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class BlastAnimator : Animator
    {
        #region private methods

        private IBlastAnimation BlastAnimation => (IBlastAnimation) Animation;


        #endregion

        #region protected methods

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            var bwAnimation = CreateBwAnimation(animatable);
            bwAnimation.ReturnTextAtEnd = false;

            // Half the duration is both the first tween's length and the second tween's start, so
            // the two phases run back to back with no gap or overlap.
            var duration = PercentageOfDuration(50);

            // resize tween
            var tweenA = new bwAnimationTween(TimeSpan.Zero, duration)
            {
                TweenScale = AddTweenScaleA(duration)
            };

            bwAnimation.Tweens.Add(tweenA);

            // fill tween
            var tweenB = new bwAnimationTween(duration,duration);
            tweenB.AddColorTween(CreateTweenColor(duration, BlastAnimation.FillColor, false, true, true, 0, 100, 0,
                0, 0, 0, eEasingType.exponential, eEasingDirection.easeinout));


            bwAnimation.Tweens.Add(tweenB);

            return bwAnimation;
        }

        private bwTweenScale AddTweenScaleA(TimeSpan duration)
        {
            // The second segment begins from 100, 1, the pair the first segment ends on, so the
            // two run as one continuous change.
            return new bwTweenScale(duration, eEasingType.square,
                eEasingDirection.easein)
                {
                    Segments =
                    {
                        CreateRelativeBwScaleSegment(100,100,100,1,false,true),
                        CreateRelativeBwScaleSegment(100,1,130,140,false,true)
                    }
                };
        }

        /// <summary>
        /// Opts out of the base fade, which leaves the color tween as the only change in appearance
        /// after the resize.
        /// </summary>
        protected override bool ShouldFade
        {
            get { return false; }
        }

        #endregion

        #region ctor

        public BlastAnimator(IBlastAnimation animation) : base(animation)
        {
        }
        #endregion
    }
}

/*
 * Replaces the flash entrance with a blink: alpha is set once at the start, and again for one
 * millisecond at half the duration.
 */
using System;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class BlinkAnimator : FlashOnceAnimator
    {
        protected override void CreateEntranceAnimation(bwAnimation bwAnimation)
        {
            var invisibleTween = new bwAnimationTween(0, 1)
            {
                TweenAlpha = CreateAlpha(100, 0)
            };

            bwAnimation.Tweens.Add(invisibleTween);

            // This tween is one millisecond long, so the alpha change at the midpoint is a jump
            // rather than a fade.
            var tween = new bwAnimationTween(PercentageOfDuration(50), TimeSpan.FromMilliseconds(1))
            {
                TweenAlpha = CreateAlpha(100, 100)
            };

            bwAnimation.Tweens.Add(tween);
        }

        #region ctor
        internal BlinkAnimator(IAnimation animation) : base(animation)
        {
        }
        #endregion
    }
}

using System;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    /// <summary>
    /// Shows the object at full alpha and hides it with instant 1 ms alpha steps instead of a
    /// gradual fade.
    /// </summary>
    internal class FlashOnceAnimator : Animator
    {
        /// <summary>
        /// Returns no alpha tween so the base class adds no fade on top of the timed steps.
        /// </summary>
        protected override bwTweenAlpha AddTweenAlpha()
        {
            return null;
        }

        protected bwTweenAlpha CreateAlpha(int startAlpha, int endAlpha)
        {
            // Each alpha step lasts 1 ms, making the change effectively instant at the tween's
            // start time.
            return new bwTweenAlpha(1, eEasingType.circular, eEasingDirection.easeout)
            {
                Segments =
                {
                    new bwAlphaSegment(startAlpha, endAlpha, 0, 0)
                }
            };
        }

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            var bwAnimation = CreateBwAnimation(animatable);

            // Setting the HideTextAtStart to false causes Bridgewater to draw the entire animation, which causes a flicker when masked animations
            // are playing in succession (because they don't overlap anymore). This flicker, for some reason, is quite noticable on a tablet. 
            bwAnimation.HideTextAtStart = HideTextAtStart;

            if (Animation.Exit)
            {
                CreateExitAnimation(bwAnimation);
            }
            else
            {
                CreateEntranceAnimation(bwAnimation);
            }

            return bwAnimation;
        }

        protected virtual void CreateEntranceAnimation(bwAnimation bwAnimation)
        {
            // flash once at 100% alpha
            var bwTween = new bwAnimationTween(0, 1) { TweenAlpha = CreateAlpha(100, 100) };
            bwAnimation.Tweens.Add(bwTween);

            // End by hiding at the very end of the animation
            bwTween = new bwAnimationTween(
                    Duration - TimeSpan.FromMilliseconds(1),
                    TimeSpan.FromMilliseconds(1))
            { TweenAlpha = CreateAlpha(100, 0) };

            bwAnimation.Tweens.Add(bwTween);
        }

        protected virtual void CreateExitAnimation(bwAnimation bwAnimation)
        {
            // start the animation invisible
            var bwTween = new bwAnimationTween(0, 1)
            {
                TweenAlpha = CreateAlpha(100, 0)
            };
            bwAnimation.Tweens.Add(bwTween);

            // Becomes visible at the halfway point, then is hidden again in the final millisecond,
            // so an exit flashes once during its second half.
            bwTween = new bwAnimationTween(PercentageOfDuration(50) - TimeSpan.FromMilliseconds(1), TimeSpan.FromMilliseconds(1))
            {
                TweenAlpha = CreateAlpha(100, 100)
            };
            bwAnimation.Tweens.Add(bwTween);

            bwTween = new bwAnimationTween(Duration - TimeSpan.FromMilliseconds(1), TimeSpan.FromMilliseconds(1))
            {
                TweenAlpha = CreateAlpha(100, 0)
            };
            bwAnimation.Tweens.Add(bwTween);

        }

        internal FlashOnceAnimator(IAnimation animation) : base(animation)
        {
        }

    }
}

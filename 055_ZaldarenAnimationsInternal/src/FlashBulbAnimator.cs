using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class FlashBulbAnimator : Animator
    {
        public FlashBulbAnimator(IThroughColorAnimation animation) : base(animation)
        {

        }

        private IThroughColorAnimation ThroughColorAnimation => Animation as IThroughColorAnimation;

        /// <summary>
        /// It is more efficient with Bridgewater animations to have the minimum number of tweens.
        /// An animation needs to contain at minimum one tween. Tweens after the 1st enable bridgewater
        /// to optimize the drawing to only redraw what is contained in those tweens. Therefore the 
        /// FlashBulb animation would be more efficient as 2 tweens.
        /// </summary>
        /// <param name="animatable"></param>
        /// <returns></returns>
        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            // Two tweens: a 1 ms white tint at the start, then a fade of that tint over the rest
            // of the duration.
            var bwAnimation = CreateBwAnimation(animatable);
           
            // Front takes 84% and the back 16%. For 1000 ms the fade tween starts at 160 ms and
            // runs 840 ms, ending at the total duration.
            var frontDuration = PercentageOfDuration(84);
            var backDuration = Duration - frontDuration;

            // The value is 1 ms, despite the variable name.
            var fiveMs = TimeSpan.FromMilliseconds(1);
            var blankTween = new bwAnimationTween(TimeSpan.Zero, fiveMs);
            var blankColor = new bwTweenColor(fiveMs,eEasingType.circular, eEasingDirection.easeout,true,true,true) { };
            blankColor.Segments.Add(new bwColorSegment(Color.White, 0, 0, 0, 100, 0, 0));
            blankTween.AddColorTween(blankColor);
            bwAnimation.Tweens.Add(blankTween);

            var fadeInTween = new bwAnimationTween(backDuration, frontDuration);
            var fadeInColor = new bwTweenColor(frontDuration, eEasingType.circular, eEasingDirection.easeout,true,true,true) { };
            fadeInColor.Segments.Add(new bwColorSegment(Color.White, 0, 0, 100, 0, 0, 0));
            fadeInTween.AddColorTween(fadeInColor);
            bwAnimation.Tweens.Add(fadeInTween);

            return bwAnimation;
        }

    }
}

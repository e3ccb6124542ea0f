/*
 * Fades an element's alpha from 0 to 100 on entrance with circular ease-in, or from 100 to 0 on
 * exit with circular ease-in-out, over the full duration.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class FadeAnimator : Animator
    {

        protected override bwTweenAlpha AddTweenAlpha()
        {
            if (!Animation.Exit)
                return CreateTweenAlpha(Duration, 0, 100, eEasingType.circular, eEasingDirection.easein);
            return CreateTweenAlpha(Duration, 100, 0, eEasingType.circular, eEasingDirection.easeinout);
        }

        public FadeAnimator(IAnimation animation) : base(animation)
        {
        }


    }
}

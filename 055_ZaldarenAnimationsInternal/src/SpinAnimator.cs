/*
 * Builds a spin effect in which the element rotates from 0 to the configured number of degrees
 * with cubic ease-in-out. When Grow is set it also scales between 10% and 100%, shrinking on exit
 * and growing on entry. Without Grow, scaling is left to the base animator. ShouldFade and
 * ReturnTextAtEnd are both overridden to false.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal;

internal sealed class SpinAnimator(ISpinAnimation animation) : Animator(animation)
{
    private ISpinAnimation SpinAnimation => (ISpinAnimation)Animation;

    protected override bwTweenScale AddTweenScale(IAnimatable animatable)
    {
        if (SpinAnimation.Grow)
        {
            return Animation.Exit
                ? CreateRelativeTweenScale(Duration, 100, 100, 10, 10, eEasingType.cubic, eEasingDirection.easeout)
                : CreateRelativeTweenScale(Duration, 10, 10, 100, 100, eEasingType.cubic, eEasingDirection.easeout);
        }

        return base.AddTweenScale(animatable);
    }

    protected override bwTweenRotation AddTweenRotation(IAnimatable animatable)
    {
        return CreateRelativeTweenRotation(Duration, 0, SpinAnimation.Degrees, eEasingType.cubic,
            eEasingDirection.easeinout);
    }

    protected override bool ShouldFade => false;
    protected override bool ReturnTextAtEnd => false;
}

/*
 * Animates scale between 190 and 100 in one component while the other stays at 100. An entrance
 * starts at 190 and settles to 100 with cubic ease-in-out; an exit grows from 100 to 190 with
 * cubic ease-in while fading out.
 */
namespace Zaldaren.Animations.Internal;

using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

internal sealed class CompressAnimator : Animator
{
    public CompressAnimator(IAnimation animation)
        : base(animation)
    {
    }

    protected override bwTweenScale AddTweenScale(IAnimatable animatable)
    {
        return this.Animation.Exit
            ? this.CreateTweenScale(this.Duration, 100, 100, 190, 100, eEasingType.cubic, eEasingDirection.easein, 0f)
            : this.CreateTweenScale(this.Duration, 190, 100, 100, 100, eEasingType.cubic, eEasingDirection.easeinout, 0f);
    }

    protected override bwTweenAlpha? AddTweenAlpha()
    {
        // Only exits get their own sine ease-in fade; entrances use the base alpha tween.
        return this.Animation.Exit
            ? this.CreateTweenAlpha(this.Duration, 100, 0, eEasingType.sine, eEasingDirection.easein)
            : base.AddTweenAlpha();
    }
}

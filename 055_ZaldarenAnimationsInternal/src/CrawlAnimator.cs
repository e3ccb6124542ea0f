/*
 * Slides the shape along its configured direction over the full duration with exponential
 * ease-out, using the shared GetTweenPosition path and no fade.
 */
namespace Zaldaren.Animations.Internal;

using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

internal sealed class CrawlAnimator : DirectionAnimator
{
    public CrawlAnimator(IDirectionAnimation animation)
        : base(animation)
    {
    }

    protected override bwTweenPosition AddTweenPosition(IAnimatable animatable) =>
        this.GetTweenPosition(animatable, this.Duration, eEasingType.exponential, eEasingDirection.easeout);

    protected override bool ShouldFade => false;
}

/*
 * Grows an emphasized object by a relative scale from 100 to 150 on both axes, eased in and out.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Animations.Internal
{
    internal sealed class GrowWithColorAnimator : EmphasisAnimator
    {
        public GrowWithColorAnimator(IEmphasisAnimation animation) : base (animation) { }

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            // Reads Animation.Duration directly instead of the inherited Duration property.
            return new bwTweenScale(Animation.Duration, eEasingType.quintic, eEasingDirection.easeinout) { Segments = { CreateRelativeBwScaleSegment(100,100,150,150, false, true) } };
        }
    }

}

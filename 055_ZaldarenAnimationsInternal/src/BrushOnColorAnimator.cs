/*
 * An emphasis that tweens color, including text, to the emphasis animation's Color in one segment.
 * Border and fill are each changed according to the animation's ChangeBorderColor and
 * ChangeFillColor flags.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class BrushOnColorAnimator : EmphasisAnimator
    {
        protected override bwTweenColor AddTweenColor()
        {
            return new bwTweenColor(0, eEasingType.exponential, eEasingDirection.easeinout,EmphasisAnimation.ChangeBorderColor,EmphasisAnimation.ChangeFillColor,true)
            {
                Text = true,
                Segments =
                    {
                        new bwColorSegment(EmphasisAnimation.Color, 100,100,0,0,0,0)
                    }
            };
        }

        #region ctor

        public BrushOnColorAnimator(IEmphasisAnimation animation) : base(animation)
        {
        }
        #endregion
    }
}

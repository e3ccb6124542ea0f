/*
 * Emphasizes an object by scaling it relative to its current size, from 100 percent to the
 * animation's ScaleX and ScaleY, with fade and text return turned off.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Animations.Internal
{
    internal sealed class GrowShrinkEmphasisAnimator : DirectionAnimator
    {
        #region Private Properties

        private IGrowShrinkAnimation GrowShrinkEmphasisAnimation
        {
            get { return (IGrowShrinkAnimation)Animation; }
        }

        #endregion

        #region Constructors

        public GrowShrinkEmphasisAnimator(IGrowShrinkAnimation animation) : base (animation) { }

        #endregion

        #region Methods

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            // There is no Animation.Exit check: the same relative scale and quintic ease-in are
            // built whatever the exit flag.
            return CreateRelativeTweenScale(Duration, 100, 100, GrowShrinkEmphasisAnimation.ScaleX, GrowShrinkEmphasisAnimation.ScaleY, eEasingType.quintic, eEasingDirection.easein);
        }
        protected override bool ShouldFade
        {
            get { return false; }
        }
        protected override bool ReturnTextAtEnd
        {
            get { return false; }
        }

        #endregion
    }

}

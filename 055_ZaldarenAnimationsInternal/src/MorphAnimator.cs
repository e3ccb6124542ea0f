/*
 * Supplies a single morph tween for an object, built from the animation's duration with quintic
 * ease-in.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Animations.Internal
{
    internal sealed class MorphAnimator : Animator
    {
        #region Constructors

        public MorphAnimator(IAnimation animation) : base (animation) { }

        #endregion

        #region Methods

        protected override bwTweenMorph AddTweenMorph(IAnimatable animatable)
        {
            // Only Duration and the easing go into the tween; no segments or settings are added
            // here.
            return new bwTweenMorph(Duration, eEasingType.quintic, eEasingDirection.easein);
        }

        #endregion
   }
}

/*
 * Scales and rotates an object relative to its current state, with entrance and exit built as
 * mirror images chosen from Animation.Exit.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Animations.Internal
{
    /// <summary>
    /// This animator only uses scale and rotation.
    /// </summary>
    internal sealed class GrowAndTurnAnimator : Animator
    {
        #region Constructors

        public GrowAndTurnAnimator(IAnimation animation) : base (animation) { }

        #endregion

        #region Methods

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            // Relative scale runs from 100 to 10 on exit and from 10 to 100 on entrance; both use
            // quintic ease-in rather than switching direction.
            return Animation.Exit
                     ? CreateRelativeTweenScale(Duration, 100, 100, 10, 10, eEasingType.quintic, eEasingDirection.easein)
                     : CreateRelativeTweenScale(Duration, 10, 10, 100, 100, eEasingType.quintic, eEasingDirection.easein);
        }
        protected override bwTweenRotation AddTweenRotation(IAnimatable animatable)
        {
            // Rotation turns from 0 to 90 on exit and back from 90 to 0 on entrance, eased in and
            // out.
            return Animation.Exit
                                 ? CreateRelativeTweenRotation(Duration, 0, 90, eEasingType.quintic, eEasingDirection.easeinout)
                                 : CreateRelativeTweenRotation(Duration, 90, 0, eEasingType.quintic, eEasingDirection.easeinout);
        }
        #endregion
    }
}

/*
 * Spins and scales a shape together over the full Duration with quintic ease-in-out: an entrance
 * passes 720 degrees of relative rotation while scaling from 0 to 100, and an exit passes -720
 * while scaling from 100 to 0.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class PinWheelAnimator : Animator
    {
        public PinWheelAnimator(IAnimation animation)
            : base(animation)
        {
        }

        protected override bwTweenRotation AddTweenRotation(IAnimatable animatable)
        {
            // Only the sign of the 720 separates exit from entrance; the other rotation arguments
            // are the same.
            return !Animation.Exit ? CreateRelativeTweenRotation(Duration, 720, 0, eEasingType.quintic, eEasingDirection.easeinout) : CreateRelativeTweenRotation(Duration, -720, 0, eEasingType.quintic, eEasingDirection.easeinout);
        }

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            return new bwTweenScale(Duration, eEasingType.quintic, eEasingDirection.easeinout)
            {
                Segments =
                {
                    Animation.Exit ? CreateRelativeBwScaleSegment(100, 100, 0, 0) : CreateRelativeBwScaleSegment(0, 0, 100, 100)
                }
            };
        }
    }
}

/*
 * Scales an element with a single circular ease-in-out tween on global axes over the whole
 * duration.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class ExpandAnimator : Animator
    {
        private const int StartScale = 60;

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            // Entrance passes StartScale as the first argument where exit passes 100, and exit
            // passes 0 as the third where entrance passes 100.
            return new bwTweenScale(Duration, eEasingType.circular, eEasingDirection.easeinout)
            {
                UseGlobalAxes = true,
                Segments = {
                    Animation.Exit ? 
                    CreateRelativeBwScaleSegment(100, 100, 0, 100) : 
                    CreateRelativeBwScaleSegment(StartScale, 100, 100, 100)
                }
            };
        }

        public ExpandAnimator(IAnimation animation) : base(animation)
        {

        }

    }
}

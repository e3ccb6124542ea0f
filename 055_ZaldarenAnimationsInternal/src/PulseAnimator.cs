/*
 * Makes a shape pulse in place without fading: over Duration a two-segment scale tween goes from
 * 100 up to 105 and back to 100, and a two-segment color tween runs alongside it with quintic
 * ease-in.
 */
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class PulseAnimator : Animator
    {
        internal PulseAnimator(IAnimation animation)
            : base(animation)
        {
        }

        /// <summary>
        /// Peak used by the first scale segment; the second segment spells out 105 directly, so
        /// both must change together.
        /// </summary>
        private const int ScalePixels = 105;

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            return new bwTweenScale(Duration, eEasingType.quintic, eEasingDirection.easeinout)
            {
                Segments =
                {
                    CreateRelativeBwScaleSegment(100, 100, ScalePixels, ScalePixels), new bwScaleSegment(105, 105, 0, 0, 100, 100, 0, 0, true)
                }
            };
        }

        protected override bwTweenColor AddTweenColor()
        {
            return new bwTweenColor(Duration, eEasingType.quintic, eEasingDirection.easein, true, true, false)
            {
                Segments =
                {
                    new bwColorSegment(Color.Empty, 0, 0, 0, 50, 0, 0), new bwColorSegment(Color.Empty, 0, 0, 50, 0, 0, 0)
                }
            };
        }

        protected override bool ShouldFade => false;
    }
}

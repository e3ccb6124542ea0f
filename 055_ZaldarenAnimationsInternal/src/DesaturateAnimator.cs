/*
 * Desaturates the border and fill over the full duration with exponential ease-in, without fading.
 */
namespace Zaldaren.Animations.Internal;

using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

internal sealed class DesaturateAnimator : Animator
{
    /// <summary>
    /// This value is passed as the last colour-segment value; it is negative, so the saturation is
    /// reduced.
    /// </summary>
    private const int EndSaturation = -80;

    public DesaturateAnimator(IAnimation animation)
        : base(animation)
    {
    }

    protected override bwTweenColor AddTweenColor() =>
        new bwTweenColor(this.Duration, eEasingType.exponential, eEasingDirection.easein, true, true, false)
        {
            Segments = { new bwColorSegment(Color.Empty, 0, 0, 0, 0, 0, EndSaturation) },
        };

    protected override bool ShouldFade => false;
}

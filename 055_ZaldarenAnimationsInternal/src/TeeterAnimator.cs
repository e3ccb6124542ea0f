/*
 * Rocks an element around its resting angle using a single rotation tween over the whole duration.
 * Its eight relative segments tilt to -5 degrees, return to 0, tilt to +5 degrees and return, then
 * repeat that cycle once more. Easing is cubic ease-in-out, and fading is off.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal;

internal sealed class TeeterAnimator(IAnimation animation) : Animator(animation)
{
    private const int TeeterDegrees = 5;

    protected override bwTweenRotation AddTweenRotation(IAnimatable animatable)
    {
        return new bwTweenRotation(Duration, eEasingType.cubic, eEasingDirection.easeinout)
        {
            Segments =
            {
                CreateRelativeBwRotationSegment(0, -TeeterDegrees),
                CreateRelativeBwRotationSegment(-TeeterDegrees, 0),
                CreateRelativeBwRotationSegment(0, TeeterDegrees),
                CreateRelativeBwRotationSegment(TeeterDegrees, 0),
                CreateRelativeBwRotationSegment(0, -TeeterDegrees),
                CreateRelativeBwRotationSegment(-TeeterDegrees, 0),
                CreateRelativeBwRotationSegment(0, TeeterDegrees),
                CreateRelativeBwRotationSegment(TeeterDegrees, 0)
            }
        };
    }

    protected override bool ShouldFade => false;
}

/*
 * Builds a spinner effect from a direction animation: the element unwinds one full relative turn
 * to 0 degrees while scaling between 20% and 100%. The two double-spinner directions fix the sign
 * of the turn and use quadratic ease-in. Every other direction picks the sign and easing from
 * Exit. Slide-transition animations get no alpha tween, and ShouldFade is overridden to false.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Animations.Internal;

internal sealed class SpinnerAnimator(IDirectionAnimation animation) : DirectionAnimator(animation)
{
    protected override bwTweenRotation AddTweenRotation(IAnimatable animatable)
    {
        bwTweenRotation result;
        switch (DirectionAnimation.Direction)
        {
            case Direction.SpinnerDoubleClockWise:
                // Starts 360 degrees behind and unwinds to 0, so the element ends at its own
                // rotation.
                result = CreateRelativeTweenRotation(Duration, -360, 0, eEasingType.quadratic, eEasingDirection.easein);
                break;
            case Direction.SpinnerDoubleCounterClockwise:
                result = CreateRelativeTweenRotation(Duration, 360, 0, eEasingType.quadratic, eEasingDirection.easein);
                break;
            default:
                // Exit starts at -360 with ease-out, and entry starts at +360 with ease-in, so the
                // two spin in opposite directions.
                result = Animation.Exit
                    ? CreateRelativeTweenRotation(Duration, -360, 0, eEasingType.quadratic, eEasingDirection.easeout)
                    : CreateRelativeTweenRotation(Duration, 360, 0, eEasingType.quadratic, eEasingDirection.easein);
                break;
        }

        return result;
    }

    protected override bwTweenAlpha AddTweenAlpha()
    {
        // For slide transitions this returns null instead of the base alpha tween; every other
        // animation uses the base tween.
        if (Animation is ISlideTransitionAnimation)
        {
            return null;
        }

        return base.AddTweenAlpha();
    }

    protected override bwTweenScale AddTweenScale(IAnimatable animatable)
    {
        // Exit shrinks from 100% to 20% with ease-in, and entry grows from 20% to 100% with
        // ease-out.
        return new bwTweenScale(Duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easein : eEasingDirection.easeout)
        {
            Segments =
            {
                Animation.Exit
                    ? CreateRelativeBwScaleSegment(100, 100, 20, 20, false)
                    : CreateRelativeBwScaleSegment(20, 20, 100, 100, false)
            }
        };
    }

    protected override bool ShouldFade => false;
}

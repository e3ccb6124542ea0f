/*
 * Pulses the colour toward the animation's FillColor and back again. The first tween covers the
 * first half of the duration and moves the first numeric value from 0 to 100 with ease-in. The
 * second tween starts at the halfway point and lasts another half, moving that value from 100 back
 * to 0 with ease-out, so the colour ends where it started.
 */
using System;
namespace Zaldaren.Animations.Internal;

using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

internal sealed class ColorPulseAnimator : Animator
{
    public ColorPulseAnimator(IFillColorAnimation animation)
        : base(animation)
    {
    }

    private IFillColorAnimation ColorPulseAnimation => (IFillColorAnimation)this.Animation;

    protected override bwAnimation CreateAnimation(IAnimatable animatable)
    {
        var animation = this.CreateBwAnimation(animatable);

        var tweenStartTime = this.PercentageOfDuration(50);

        var tween1 = new bwAnimationTween(TimeSpan.Zero, tweenStartTime);

        var color = this.CreateTweenColor(
            tweenStartTime,
            this.ColorPulseAnimation.FillColor,
            false,
            true,
            false,
            0,
            100,
            0,
            0,
            0,
            0,
            eEasingType.exponential,
            eEasingDirection.easein);

        color.Text = true;

        tween1.AddColorTween(color);
        animation.Tweens.Add(tween1);

        // The tween starts at 50% and lasts 50%, so it ends at the full duration.
        var tween2 = new bwAnimationTween(tweenStartTime, tweenStartTime);

        color = this.CreateTweenColor(
            tweenStartTime,
            this.ColorPulseAnimation.FillColor,
            false,
            true,
            false,
            100,
            0,
            0,
            0,
            0,
            0,
            eEasingType.exponential,
            eEasingDirection.easeout);

        color.Text = true;
        // ResetBefore is set only on the second tween, which begins exactly where the first one
        // ends.
        color.ResetBefore = true;

        tween2.AddColorTween(color);
        animation.Tweens.Add(tween2);

        return animation;
    }

    protected override bwTweenAlpha? AddTweenAlpha() => null;
}

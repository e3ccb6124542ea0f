/*
 * Produces a through-black color effect. For the first slide it adds a 1 ms black color tween at
 * time zero, then a black blend that ends with the animation and lasts either 80% of the duration
 * (when FadeIn is set) or the configured transition-to-color duration. For any other slide it
 * halves the transition duration. It then places a black color tween after the remaining time and
 * follows it with an alpha tween from 100 to 0 over the same half.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using System;
using System.Drawing;

namespace Zaldaren.Animations.Internal;

internal sealed class ThroughBlackAnimator(IThroughColorAnimation animation) : Animator(animation)
{
    private IThroughColorAnimation ThroughBlackAnimation => Animation as IThroughColorAnimation;

    /// <summary>
    /// FadeIn drives ShouldFade, which further down also decides whether the black color tween
    /// takes time or is instant.
    /// </summary>
    protected override bool ShouldFade => ThroughBlackAnimation.FadeIn;

    protected override bwAnimation CreateAnimation(IAnimatable animatable)
    {
        var result = CreateBwAnimation(animatable);

        var transitionToColorDuration = ThroughBlackAnimation.TransitionToColorDuration;
        // This is computed before the halving below, so the two half-length tweens exactly fill
        // the last transitionToColorDuration. For example, Duration 3000 ms with a 1000 ms
        // transition gives tweens at 2000–2500 ms and 2500–3000 ms.
        var remainingDuration = Duration - transitionToColorDuration;

        if (ThroughBlackAnimation.FirstSlide)
        {
            // Since the first slide is blank we need to add a zero colored normal to force it to render. 
            // After the rendering we then create another animation to render the through
            // transparent effect afterwards

            var first = TimeSpan.FromMilliseconds(1);

            var bwAnimationTweenA = new bwAnimationTween(TimeSpan.Zero, first);
            var tweenColorA = new bwTweenColor(first, eEasingType.cubic, eEasingDirection.easeinout)
            { ResetBefore = true, ResetAfter = false };
            tweenColorA.Segments.Add(new bwColorSegment(Color.Black, 0, 0, 0, -100,
                0, 0));
            bwAnimationTweenA.AddColorTween(tweenColorA);
            result.Tweens.Add(bwAnimationTweenA);

            // Tween B starts at Duration - fadeIn, so whichever length is chosen, it ends exactly
            // with the animation.
            var fadeIn = ThroughBlackAnimation.FadeIn ? PercentageOfDuration(80) : transitionToColorDuration;

            var bwAnimationTweenB = new bwAnimationTween(Duration - fadeIn, fadeIn);
            var tweenColorB = new bwTweenColor(fadeIn, eEasingType.cubic, eEasingDirection.easeinout)
            { ResetBefore = true, ResetAfter = true };
            tweenColorB.Segments.Add(new bwColorSegment(Color.Black, 0, 0, -100, 0,
                0, 0));
            bwAnimationTweenB.AddColorTween(tweenColorB);
            result.Tweens.Add(bwAnimationTweenB);

            return result;
        }

        // Integer division of ticks halves the span, dropping one tick when the count is odd.
        transitionToColorDuration = new TimeSpan(transitionToColorDuration.Ticks / 2);

        var bwAnimationTweenTransitionTo = new bwAnimationTween(remainingDuration, transitionToColorDuration);
        // When ShouldFade is false this color tween has zero duration, so the change to black
        // happens at once at the tween's start.
        var tweenColorTransitionTo = new bwTweenColor(
            ShouldFade ? transitionToColorDuration : TimeSpan.Zero, eEasingType.cubic, eEasingDirection.easeinout)
        { ResetBefore = true, ResetAfter = false };
        tweenColorTransitionTo.Segments.Add(new bwColorSegment(Color.Black, 0, 100,
            0, 0, 0, 0));
        bwAnimationTweenTransitionTo.AddColorTween(tweenColorTransitionTo);
        result.Tweens.Add(bwAnimationTweenTransitionTo);

        var bwAnimationTweenTransitionFrom = new bwAnimationTween(
            remainingDuration + transitionToColorDuration,
            transitionToColorDuration) 
        { TweenAlpha = new bwTweenAlpha(transitionToColorDuration, eEasingType.cubic, eEasingDirection.easeout) };
        // Alpha runs from 100 to 0 with ease-out and finishes exactly at Duration.
        bwAnimationTweenTransitionFrom.TweenAlpha.Segments.Add(new bwAlphaSegment(100, 0, 0, 0));
        result.Tweens.Add(bwAnimationTweenTransitionFrom);

        return result;
    }
}

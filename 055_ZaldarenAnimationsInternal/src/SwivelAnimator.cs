/*
 * Swivels an element by splitting the duration into four equal quarters, each an animation tween
 * that scales one dimension while the other stays at 100% and the rotation stays at 0. For
 * LeftRight the width goes 100, 0, -100, 0, 100 across the quarter boundaries; for any other
 * direction the height follows that path. When Fade is set, each quarter also carries an alpha
 * step: 0, 25, 50, 75, 100 on entry and 100, 75, 50, 25, 0 on exit. Without Fade the alpha tweens
 * are null.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using System;
using System.Collections.Generic;

namespace Zaldaren.Animations.Internal;

internal sealed class SwivelAnimator(ISwivelAnimation animation) : Animator(animation)
{
    private ISwivelAnimation SwivelAnimation => Animation as ISwivelAnimation;

    /// <summary>
    /// Serves both as the 25 percent passed to PercentageOfDuration and as the alpha level 25 used
    /// at quarter boundaries.
    /// </summary>
    private const int OneQuarter = 25;

    /// <summary>
    /// Later quarters start at multiples of this span.
    /// </summary>
    private TimeSpan QuarterOfDuration => PercentageOfDuration(OneQuarter);

    /// <summary>
    /// The millisecond count is multiplied, so a 500 ms quarter times 3 gives the fourth tween's
    /// start at 1500 ms.
    /// </summary>
    private TimeSpan CompoundedDuration(TimeSpan duration, int multiplier)
    {
        return TimeSpan.FromMilliseconds(duration.TotalMilliseconds * multiplier);
    }

    /// <summary>
    /// Start times are 0, Q, 2Q and 3Q, and each tween lasts Q, so the four tweens meet end to end
    /// without overlap and finish at 4Q.
    /// </summary>
    protected override IList<bwAnimationTween> CreateAnimationTweens(IAnimatable animatable)
    {
        return [
            BwAnimationTweenA(TimeSpan.Zero, QuarterOfDuration),
            BwAnimationTweenB(QuarterOfDuration, QuarterOfDuration),
            BwAnimationTweenC(CompoundedDuration(QuarterOfDuration, 2), QuarterOfDuration),
            BwAnimationTweenD(CompoundedDuration(QuarterOfDuration, 3), QuarterOfDuration)
        ];
    }

    /// <summary>
    /// Returns null when Fade is off, leaving that quarter without an alpha tween.
    /// </summary>
    private bwTweenAlpha CreateAlphaTween(TimeSpan duration, int startAlpha, int endAlpha)
    {
        if (!SwivelAnimation.Fade)
        {
            return null;
        }

        return CreateTweenAlpha(duration, startAlpha: startAlpha, endAlpha: endAlpha, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout);
    }

    /// <summary>
    /// First quarter: the chosen dimension goes from 100% to 0%.
    /// </summary>
    private bwAnimationTween BwAnimationTweenA(TimeSpan startTime, TimeSpan duration)
    {
        return new bwAnimationTween(startTime, duration)
        {
            TweenScale = SwivelAnimation.SwivelDirection == Direction.LeftRight
                ? CreateTweenScale(duration, startWidthPercentage: 100, startHeightPercentage: 100, endWidthPercentage: 0,
                    endHeightPercentage: 100, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: 0)
                : CreateTweenScale(duration, startWidthPercentage: 100, startHeightPercentage: 100, endWidthPercentage: 100,
                    endHeightPercentage: 0, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: 0),
            TweenAlpha = Animation.Exit
                ? CreateAlphaTween(duration, startAlpha: 100, endAlpha: 75)
                : CreateAlphaTween(duration, startAlpha: 0, endAlpha: OneQuarter)
        };
    }

    /// <summary>
    /// Second quarter: the chosen dimension goes from 0% to -100%, so the element passes into
    /// negative scale.
    /// </summary>
    private bwAnimationTween BwAnimationTweenB(TimeSpan startTime, TimeSpan duration)
    {
        return new bwAnimationTween(startTime, duration)
        {
            TweenScale = SwivelAnimation.SwivelDirection == Direction.LeftRight
                ? CreateTweenScale(duration, startWidthPercentage: 0, startHeightPercentage: 100, endWidthPercentage: -100,
                    endHeightPercentage: 100, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: 0)
                : CreateTweenScale(duration, startWidthPercentage: 100, startHeightPercentage: 0, endWidthPercentage: 100,
                    endHeightPercentage: -100, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: 0),
            TweenAlpha =
                Animation.Exit
                    ? CreateAlphaTween(duration, startAlpha: 75, endAlpha: 50)
                    : CreateAlphaTween(duration, startAlpha: OneQuarter, endAlpha: 50)
        };
    }

    /// <summary>
    /// Third quarter: the chosen dimension goes from -100% back to 0%.
    /// </summary>
    private bwAnimationTween BwAnimationTweenC(TimeSpan startTime, TimeSpan duration)
    {
        return new bwAnimationTween(startTime, duration)
        {
            TweenScale = SwivelAnimation.SwivelDirection == Direction.LeftRight
                ? CreateTweenScale(duration, startWidthPercentage: -100, startHeightPercentage: 100, endWidthPercentage: 0,
                    endHeightPercentage: 100, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: 0)
                : CreateTweenScale(duration, startWidthPercentage: 100, startHeightPercentage: -100, endWidthPercentage: 100,
                    endHeightPercentage: 0, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: 0),
            TweenAlpha =
                Animation.Exit
                    ? CreateAlphaTween(duration, startAlpha: 50, endAlpha: OneQuarter)
                    : CreateAlphaTween(duration, startAlpha: 50, endAlpha: 75)
        };
    }

    /// <summary>
    /// Last quarter: the dimension returns from 0% to 100%, and the alpha reaches 100 on entry or 0
    /// on exit.
    /// </summary>
    private bwAnimationTween BwAnimationTweenD(TimeSpan startTime, TimeSpan duration)
    {
        return new bwAnimationTween(startTime, duration)
        {
            TweenScale = SwivelAnimation.SwivelDirection == Direction.LeftRight
                ? CreateTweenScale(duration, startWidthPercentage: 0, startHeightPercentage: 100, endWidthPercentage: 100,
                    endHeightPercentage: 100, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: 0)
                : CreateTweenScale(duration, startWidthPercentage: 100, startHeightPercentage: 0, endWidthPercentage: 100,
                    endHeightPercentage: 100, easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: 0),
            TweenAlpha =
                Animation.Exit
                    ? CreateAlphaTween(duration, startAlpha: OneQuarter, endAlpha: 0)
                    : CreateAlphaTween(duration, startAlpha: 75, endAlpha: 100)
        };
    }
}
